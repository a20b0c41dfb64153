/*
 * CanExecuteExpression finds a table entry by its exact text and by whether a reference is wanted,
 * and that entry's index becomes the id for the two later calls. GetRequiredLocations names what
 * the entry reads, and InvokeExpression runs the entry's lambda on the Locations resolved for
 * those names, in that order. The table is static, so every instance answers alike whatever root
 * it is given.
 */
using System.Activities;
using System.Collections.Generic;

namespace MailbodyGeneratorLegacy
{
    // The compiled expression root of MailbodyGeneratorLegacy: each Visual Basic expression of the activity,
    // with whether it is a reference, the locations it reads, and its meaning written in C#.
    public class MailbodyGeneratorLegacy_Expressions : System.Activities.XamlIntegration.ICompiledExpressionRoot
    {
        private static readonly string[] NoLocations = new string[0];

        /// <summary>
        /// Lookup matches text and IsReference together, so System.Environment.CurrentDirectory
        /// appears twice: as a value it reads the directory, and as a reference it yields a
        /// CurrentDirectoryLocation that can also write it. The out_BodyText reference likewise
        /// returns the Location itself, so a caller can assign through it. In the body entry,
        /// locations[0..2] are in_ProcessName, in_ReceiverName and in_BodyText: Faktura, Anna and
        /// Din faktura er klar give Vedrørende Faktura&lt;br&gt;&lt;br&gt;Kære
        /// Anna&lt;br&gt;&lt;br&gt;Din faktura er klar, followed by the fixed closing.
        /// </summary>
        private static readonly (string ExpressionText, bool IsReference, string[] Locations, System.Func<IList<Location>, object> Invoke)[] Expressions =
        {
            ("__MailbodyGeneratorLegacy.MailbodyGeneratorLegacy__.CompilationFlags.EnableCurrentDirectoryWrapper", false, NoLocations,
                locations => __MailbodyGeneratorLegacy.MailbodyGeneratorLegacy__.CompilationFlags.EnableCurrentDirectoryWrapper),
            ("System.Environment.CurrentDirectory", false, NoLocations,
                locations => System.Environment.CurrentDirectory),
            ("System.Environment.CurrentDirectory", true, NoLocations,
                locations => new CurrentDirectoryLocation()),
            ("____currentDirectory____", false, new[] { "____currentDirectory____" },
                locations => locations[0].Value),
            // VB's "\"C is the char \, so the second part of the path is empty.
            ("System.IO.Path.Combine(new System.IO.FileInfo(System.Type.GetType(\"MailbodyGeneratorLegacy.MailbodyGeneratorLegacy, MailbodyGeneratorLegacy\").Assembly.Location).Directory.FullName, \"\".Replace(\"\\\"C, System.IO.Path.DirectorySeparatorChar))", false, NoLocations,
                locations => System.IO.Path.Combine(new System.IO.FileInfo(System.Type.GetType("MailbodyGeneratorLegacy.MailbodyGeneratorLegacy, MailbodyGeneratorLegacy").Assembly.Location).Directory.FullName, "".Replace('\\', System.IO.Path.DirectorySeparatorChar))),
            ("out_BodyText", true, new[] { "out_BodyText" },
                locations => locations[0]),
            (@"""Vedrørende "" + in_ProcessName + ""<br><br>Kære "" + in_ReceiverName + ""<br><br>"" + in_BodyText + ""<br><br>Venlig hilsen<br>TALDAVIO<br><br><font size='2' color='black'><strong>*Denne e-mail er autogenereret og kan ikke besvares. Oplever du fejl, eller har du spørgsmål til produktet, kan TALDAVIO support & DevOps team kontaktes på mail: Support@taldavio.example</strong></font>""", false, new[] { "in_ProcessName", "in_ReceiverName", "in_BodyText" },
                locations => "Vedrørende " + locations[0].Value + "<br><br>Kære " + locations[1].Value + "<br><br>" + locations[2].Value + "<br><br>Venlig hilsen<br>TALDAVIO<br><br><font size='2' color='black'><strong>*Denne e-mail er autogenereret og kan ikke besvares. Oplever du fejl, eller har du spørgsmål til produktet, kan TALDAVIO support & DevOps team kontaktes på mail: Support@taldavio.example</strong></font>"),
        };

        // The root activity is where a generated root keeps its data contexts; these expressions need none.
        public MailbodyGeneratorLegacy_Expressions(Activity root)
        {
        }

        /// <summary>
        /// FindIndex gives -1 when no entry matches, so a false result comes with an id that must
        /// not be passed on.
        /// </summary>
        public bool CanExecuteExpression(string expressionText, bool isReference, IList<LocationReference> locations, out int expressionId)
        {
            expressionId = System.Array.FindIndex(Expressions, e => e.ExpressionText == expressionText && e.IsReference == isReference);
            return expressionId >= 0;
        }

        public IList<string> GetRequiredLocations(int expressionId)
        {
            return Expressions[expressionId].Locations;
        }

        public object InvokeExpression(int expressionId, IList<Location> locations)
        {
            // locations must hold one Location per required name, in the order
            // GetRequiredLocations gave, because each lambda reads them by index.
            return Expressions[expressionId].Invoke(locations);
        }

        /// <summary>
        /// Keeps no value of its own: every read gives the process's current directory at that
        /// moment, and every write moves the whole process there.
        /// </summary>
        private sealed class CurrentDirectoryLocation : Location<string>
        {
            public override string Value
            {
                get { return System.Environment.CurrentDirectory; }
                set { System.Environment.CurrentDirectory = value; }
            }
        }
    }
}
