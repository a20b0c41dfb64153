// Plays the host's part (UiPath Robot): each name=value argument becomes an input of the activity,
// which runs through WorkflowInvoker; prints out_BodyText.
using System;
using System.Activities;
using System.Collections.Generic;

// Collects the command line as string inputs, runs the activity once, and exits 0 with the body
// printed or 1 with the error message.
var inputs = new Dictionary<string, object>();
try
{
    foreach (var argument in args)
    {
        // Split at the first '=', so a=b=c sets a to b=c; a repeated name keeps its last value.
        var equals = argument.IndexOf('=');
        if (equals < 0)
        {
            throw new ArgumentException($"'{argument}' is not name=value");
        }
        inputs[argument.Substring(0, equals)] = argument.Substring(equals + 1);
    }
    Console.WriteLine(WorkflowInvoker.Invoke(new MailbodyGeneratorLegacy.MailbodyGeneratorLegacy(), inputs)["out_BodyText"]);
    return 0;
}
catch (Exception exception)
{
    Console.Error.WriteLine(exception.Message);
    return 1;
}
