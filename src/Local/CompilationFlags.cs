/*
 * One constant, which the compiled expression root returns unchanged when the activity asks for
 * it.
 */
namespace __MailbodyGeneratorLegacy.MailbodyGeneratorLegacy__
{
    // Switches of the compiled library: the current-directory wrapper that MailbodyGeneratorLegacy carries runs only while it is on.
    public static class CompilationFlags
    {
        public const bool EnableCurrentDirectoryWrapper = true;
    }
}
