/*
 * Runs the activity through WorkflowInvoker and compares out_BodyText, with and without inputs,
 * against the expected body. The tests also query a fresh compiled expression root directly, to
 * check the folder expression and the entries it refuses.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.IO;
using Xunit;

// One class, so that no two tests change the process's current directory at once.
public class MailbodyGeneratorLegacyTests
{
    /// <summary>
    /// The fixed end of every body, so each expected string spells out only the part built from the
    /// inputs.
    /// </summary>
    private const string Closing = "<br><br>Venlig hilsen<br>TALDAVIO<br><br><font size='2' color='black'><strong>*Denne e-mail er autogenereret og kan ikke besvares. Oplever du fejl, eller har du spørgsmål til produktet, kan TALDAVIO support & DevOps team kontaktes på mail: Support@taldavio.example</strong></font>";

    private static string Run(Dictionary<string, object> inputs)
    {
        return (string)WorkflowInvoker.Invoke(new MailbodyGeneratorLegacy.MailbodyGeneratorLegacy(), inputs)["out_BodyText"];
    }

    private static MailbodyGeneratorLegacy.MailbodyGeneratorLegacy_Expressions Root()
    {
        return new MailbodyGeneratorLegacy.MailbodyGeneratorLegacy_Expressions(new MailbodyGeneratorLegacy.MailbodyGeneratorLegacy());
    }

    [Fact]
    public void GivenInputsMakeTheBody()
    {
        var inputs = new Dictionary<string, object> { ["in_ProcessName"] = "Faktura", ["in_ReceiverName"] = "Anna", ["in_BodyText"] = "Din faktura er klar" };
        Assert.Equal("Vedrørende Faktura<br><br>Kære Anna<br><br>Din faktura er klar" + Closing, Run(inputs));
    }

    [Fact]
    public void InputsNotGivenTakeTheConstructorsLiterals()
    {
        // With no inputs, each In argument falls back to the expression it already carries, which
        // yields TestProces, Jens and TestBodyText.
        Assert.Equal("Vedrørende TestProces<br><br>Kære Jens<br><br>TestBodyText" + Closing, Run(new Dictionary<string, object>()));
    }

    [Fact]
    public void RunsInTheLibraryFolderAndPutsTheCallersFolderBack()
    {
        var folderExpression = "System.IO.Path.Combine(new System.IO.FileInfo(System.Type.GetType(\"MailbodyGeneratorLegacy.MailbodyGeneratorLegacy, MailbodyGeneratorLegacy\").Assembly.Location).Directory.FullName, \"\".Replace(\"\\\"C, System.IO.Path.DirectorySeparatorChar))";
        Assert.True(Root().CanExecuteExpression(folderExpression, false, new List<LocationReference>(), out int expressionId));
        // Path.Combine with an empty second part returns the first part unchanged, so the result
        // equals the assembly's own directory.
        Assert.Equal(Path.GetDirectoryName(typeof(MailbodyGeneratorLegacy.MailbodyGeneratorLegacy).Assembly.Location), Root().InvokeExpression(expressionId, new List<Location>()));

        var caller = Environment.CurrentDirectory;
        var temporary = Directory.CreateTempSubdirectory().FullName;
        try
        {
            Environment.CurrentDirectory = temporary;
            Run(new Dictionary<string, object>());
            Assert.Equal(temporary, Environment.CurrentDirectory);
        }
        finally
        {
            // Restored before the delete, so the process no longer stands in the folder being
            // removed; Delete without recursion succeeds only if the run left that folder empty.
            Environment.CurrentDirectory = caller;
            Directory.Delete(temporary);
        }
    }

    [Fact]
    public void RootRefusesExpressionsItDoesNotHold()
    {
        // in_BodyText is read only inside the body expression, and out_BodyText is held only as a
        // reference, so neither text matches as a value.
        Assert.False(Root().CanExecuteExpression("in_BodyText", false, new List<LocationReference>(), out _));
        Assert.False(Root().CanExecuteExpression("out_BodyText", false, new List<LocationReference>(), out _));
    }
}
