/*
 * Defines a workflow activity that builds an HTML e-mail body from three string inputs and returns
 * it through one output argument. The constructor sets default input values, registers the
 * namespaces and assemblies that the Visual Basic expression text needs, and gives the runtime a
 * delegate that builds the activity tree on demand. That tree wraps a single assignment to the
 * output in a try/catch/finally. When a flag is on, it saves the process working directory, points
 * it at the folder holding this type's assembly, and restores the saved value on both the failure
 * path and the normal path. Init records chosen tree nodes with an id string in a dictionary that
 * the constructor must create before the tree is built.
 */
using System.Activities;
using System.Activities.Statements;
using System.Activities.Validation;
using System.Activities.XamlIntegration;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime;
using System;
using Microsoft.VisualBasic.Activities;
using Microsoft.VisualBasic;

namespace MailbodyGeneratorLegacy
{
    /// <summary>
    /// These attributes only control how the activity is listed and labelled in a designer's
    /// toolbox and property grid; none of them affects what the activity computes at run time.
    /// </summary>
    [Browsable(true), Category("MailbodyGeneratorLegacy"), DisplayName("MailbodyGeneratorLegacy"), Description("UPTF000000B4eyI8SGVscExpbms+a19fQmFja2luZ0ZpZWxkIjpudWxsLCI8SW5pdGlhbFRvb2x0aXA+a19fQmFja2luZ0ZpZWxkIjpudWxsLCI8VG9vbHRpcD5rX19CYWNraW5nRmllbGQiOm51bGwsIjxWZXJzaW9uPmtfX0JhY2tpbmdGaWVsZCI6MX0=")]
    public class MailbodyGeneratorLegacy : System.Activities.Activity
    {
        /// <summary>
        /// Bound to the greeting line of the body; the Visual Basic expression that builds the
        /// output reads this argument by its exact name, so renaming the property breaks that
        /// expression.
        /// </summary>
        [Category("Input")]
        public InArgument<string> in_ReceiverName { get; set; }
        
        /// <summary>
        /// Placed at the very start of the body, ahead of the greeting; it is also read by name
        /// from the expression text.
        /// </summary>
        [Category("Input")]
        public InArgument<string> in_ProcessName { get; set; }
        
        /// <summary>
        /// Copied unchanged into the body between the greeting and the sign-off, so any HTML it
        /// contains is rendered as markup.
        /// </summary>
        [Category("Input")]
        public InArgument<string> in_BodyText { get; set; }
        
        /// <summary>
        /// Receives one concatenated HTML string. For process P, receiver R and text B it begins
        /// "Vedrørende P&lt;br&gt;&lt;br&gt;Kære R&lt;br&gt;&lt;br&gt;B&lt;br&gt;&lt;br&gt;" and
        /// ends with a fixed sign-off and a small bold footer notice. Visual Basic string
        /// concatenation treats a Nothing input as empty text, so a missing input only drops out of
        /// the result.
        /// </summary>
        [Category("Output")]
        public OutArgument<string> out_BodyText { get; set; }
        
        /// <summary>
        /// Argument defaults are set first, then expression settings, then the implementation
        /// delegate and the id dictionary; the tree itself is not built here, only when the runtime
        /// calls the delegate.
        /// </summary>
        public MailbodyGeneratorLegacy()
        {
            // A fixed literal serves as the default. When a caller binds the property, the
            // caller's argument replaces this whole object, so this value applies only while
            // nothing is bound.
            this.in_ReceiverName = new System.Activities.InArgument<string>()
            {
                Expression = new System.Activities.Expressions.Literal<string>()
                {
                    Value = "Jens",
                    Result = null,
                    DisplayName = "Literal<String>",
                },
                EvaluationOrder = -1,
            };
            // Default process name used only while no caller argument is bound.
            this.in_ProcessName = new System.Activities.InArgument<string>()
            {
                Expression = new System.Activities.Expressions.Literal<string>()
                {
                    Value = "TestProces",
                    Result = null,
                    DisplayName = "Literal<String>",
                },
                EvaluationOrder = -1,
            };
            // Default body text used only while no caller argument is bound.
            this.in_BodyText = new System.Activities.InArgument<string>()
            {
                Expression = new System.Activities.Expressions.Literal<string>()
                {
                    Value = "TestBodyText",
                    Result = null,
                    DisplayName = "Literal<String>",
                },
                EvaluationOrder = -1,
            };
            // These imports let the Visual Basic expression text inside the tree use short type
            // names. An expression that uses a type from a namespace not listed here fails to
            // resolve.
            System.Activities.Expressions.TextExpression.SetNamespacesForImplementation(this, new System.Collections.Generic.List<string>()
            {
                "System.Activities",
                "System.Activities.Statements",
                "System.Activities.Expressions",
                "System.Activities.Validation",
                "System.Activities.XamlIntegration",
                "Microsoft.VisualBasic",
                "Microsoft.VisualBasic.Activities",
                "System",
                "System.Collections",
                "System.Collections.Generic",
                "System.Data",
                "System.Diagnostics",
                "System.Drawing",
                "System.IO",
                "System.Linq",
                "System.Net.Mail",
                "System.Xml",
                "System.Xml.Linq",
                "UiPath.Core",
                "UiPath.Core.Activities",
                "System.Windows.Markup",
                "System.Collections.ObjectModel",
                "System.Runtime.InteropServices",
                "System.Reflection",
                "System.Activities.DynamicUpdate",
                "UiPath.Mail",
                "UiPath.Mail.Outlook.Activities",
                "UiPath.Mail.Activities",
                "UiPath.Shared.Activities",
            });
            // These assembly references tell the expression engine where to look up the types
            // named in expression text. Each is given by simple name only, so whichever matching
            // assembly the host loads is used.
            System.Activities.Expressions.TextExpression.SetReferencesForImplementation(this, new System.Collections.Generic.List<System.Activities.Expressions.AssemblyReference>()
            {
                new System.Activities.Expressions.AssemblyReference
                {
                    // This is the workflow runtime assembly itself, needed for the activity and
                    // argument types.
                    AssemblyName = new System.Reflection.AssemblyName("System.Activities"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("Microsoft.VisualBasic"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("mscorlib"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("System.Data"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("System"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("System.Drawing"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("System.Core"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("System.Xml"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("System.Xml.Linq"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("PresentationFramework"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("WindowsBase"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("PresentationCore"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("System.Xaml"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("UiPath.System.Activities"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("UiPath.UiAutomation.Activities"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("UiPath.Studio.Constants"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("System.Memory"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("System.Reflection.Metadata"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("System.ComponentModel.Composition"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("System.ServiceModel"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("UiPath.Mail.Activities"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("UiPath.Mail"),
                },
                new System.Activities.Expressions.AssemblyReference
                {
                    AssemblyName = new System.Reflection.AssemblyName("UiPath.Mail.Activities.Design"),
                },
            });
            // The runtime calls this delegate when it builds the child tree. Each call returns a
            // new set of nodes, so every call also adds new keys through Init.
            this.Implementation = () => GetImplementation();
            // Registers a compiled-expression root for this activity's implementation, so the
            // runtime can evaluate the Visual Basic expressions below through that object instead
            // of interpreting the text.
            System.Activities.Expressions.CompiledExpressionInvoker.SetCompiledExpressionRootForImplementation(this, new MailbodyGeneratorLegacy_Expressions(this));
            // Must exist before GetImplementation runs, because Init adds to it. The delegate
            // above runs later, so creating it last in the constructor still comes early enough.
            this.IdRefDictionary = new System.Collections.Generic.Dictionary<object, string>();
        }

        /// <summary>
        /// Builds the whole body of the activity. An outer Sequence owns the saved-directory
        /// variable, so both the catch handler and the finally block can read it after the try part
        /// has set it.
        /// </summary>
        private System.Activities.Activity GetImplementation()
        {
            // The Visual Basic restore expressions look this variable up by its Name string.
            // Changing the name here without changing those texts makes the restores fail to
            // resolve.
            var currentDirectory = new System.Activities.Variable<System.String>
            {
                Name = "____currentDirectory____",
                Modifiers = System.Activities.VariableModifiers.None,
            };
            // The outer Sequence exists only to scope the variable; its single child is the
            // TryCatch that does all the work.
            return new System.Activities.Statements.Sequence
            {
                Variables = 
                {
                    currentDirectory,
                },
                Activities = 
                {
                    new System.Activities.Statements.TryCatch
                    {
                        // Only System.Exception is caught. Since every exception type derives from
                        // it, any failure in the try part reaches this handler.
                        Catches = 
                        {
                            new System.Activities.Statements.Catch<System.Exception>
                            {
                                // The handler first restores the working directory when the flag
                                // is on, then rethrows. Because the rethrow comes second, the
                                // caller still sees the original exception after the directory has
                                // been put back.
                                Action = new System.Activities.ActivityAction<System.Exception>
                                {
                                    DisplayName = "ActivityAction`1",
                                    Handler = new System.Activities.Statements.Sequence
                                    {
                                        Activities = 
                                        {
                                            new System.Activities.Statements.If
                                            {
                                                // This reads the same flag as the try part and the
                                                // finally block. If the three conditions disagreed,
                                                // the directory could be changed without being
                                                // restored.
                                                Condition = new System.Activities.InArgument<System.Boolean>(new Microsoft.VisualBasic.Activities.VisualBasicValue<System.Boolean>("__MailbodyGeneratorLegacy.MailbodyGeneratorLegacy__.CompilationFlags.EnableCurrentDirectoryWrapper")),
                                                Then = new System.Activities.Statements.Sequence
                                                {
                                                    Activities = 
                                                    {
                                                        new System.Activities.Statements.Assign
                                                        {
                                                            // A Visual Basic reference used as the target makes
                                                            // this assignment set the process-wide working
                                                            // directory rather than a local copy.
                                                            To = new System.Activities.OutArgument<System.String>
                                                            {
                                                                Expression = new Microsoft.VisualBasic.Activities.VisualBasicReference<System.String>
                                                                {
                                                                    ExpressionText = "System.Environment.CurrentDirectory",
                                                                    Result = null,
                                                                    DisplayName = "VisualBasicReference<String>",
                                                                },
                                                                EvaluationOrder = -1,
                                                            },
                                                            Value = new System.Activities.InArgument<System.String>(new Microsoft.VisualBasic.Activities.VisualBasicValue<System.String>("____currentDirectory____")),
                                                            DisplayName = "Assign",
                                                        },
                                                    },
                                                    DisplayName = "Sequence",
                                                },
                                                Else = null,
                                                DisplayName = "If",
                                            },
                                            new System.Activities.Statements.Rethrow
                                            {
                                                DisplayName = "Rethrow",
                                            },
                                        },
                                        DisplayName = "Sequence",
                                    },
                                },
                            },
                        },
                        Try = new System.Activities.Statements.Sequence
                        {
                            Activities = 
                            {
                                new System.Activities.Statements.If
                                {
                                    // When the flag is on, this step runs before the body is
                                    // built. It saves the current directory first and only then
                                    // changes it; reversing these two assignments would save the
                                    // new path, and every later restore would leave the changed
                                    // directory in place.
                                    Condition = new System.Activities.InArgument<System.Boolean>(new Microsoft.VisualBasic.Activities.VisualBasicValue<System.Boolean>("__MailbodyGeneratorLegacy.MailbodyGeneratorLegacy__.CompilationFlags.EnableCurrentDirectoryWrapper")),
                                    Then = new System.Activities.Statements.Sequence
                                    {
                                        Activities = 
                                        {
                                            new System.Activities.Statements.Assign
                                            {
                                                // This target refers to the same Variable object
                                                // directly, while the restores reach it by name.
                                                // Both must point at the one variable declared at
                                                // the top of the method.
                                                To = new System.Activities.OutArgument<System.String>
                                                {
                                                    Expression = new System.Activities.Expressions.VariableReference<System.String>
                                                    {
                                                        Variable = currentDirectory,
                                                        Result = null,
                                                        DisplayName = "VariableReference<String>",
                                                    },
                                                    EvaluationOrder = -1,
                                                },
                                                Value = new System.Activities.InArgument<System.String>(new Microsoft.VisualBasic.Activities.VisualBasicValue<System.String>("System.Environment.CurrentDirectory")),
                                                DisplayName = "Assign",
                                            },
                                            new System.Activities.Statements.Assign
                                            {
                                                To = new System.Activities.OutArgument<System.String>
                                                {
                                                    Expression = new Microsoft.VisualBasic.Activities.VisualBasicReference<System.String>
                                                    {
                                                        ExpressionText = "System.Environment.CurrentDirectory",
                                                        Result = null,
                                                        DisplayName = "VisualBasicReference<String>",
                                                    },
                                                    EvaluationOrder = -1,
                                                },
                                                Value = new System.Activities.InArgument<System.String>(new Microsoft.VisualBasic.Activities.VisualBasicValue<System.String>("System.IO.Path.Combine(new System.IO.FileInfo(System.Type.GetType(\"MailbodyGeneratorLegacy.MailbodyGeneratorLegacy, MailbodyGeneratorLegacy\").Assembly.Location).Directory.FullName, \"\".Replace(\"\\\"C, System.IO.Path.DirectorySeparatorChar))")),
                                                DisplayName = "Assign",
                                            },
                                        },
                                        DisplayName = "Sequence",
                                    },
                                    Else = null,
                                    DisplayName = "If",
                                },
                                (System.Activities.Statements.Sequence)Init(
                                    new System.Activities.Statements.Sequence
                                    {
                                        Variables = 
                                        {
                                            new System.Activities.Variable<System.String>
                                            {
                                                Name = "HtmlTable",
                                                Modifiers = System.Activities.VariableModifiers.None,
                                            },
                                        },
                                        Activities = 
                                        {
                                            (System.Activities.Statements.Assign)Init(
                                                new System.Activities.Statements.Assign
                                                {
                                                    To = new System.Activities.OutArgument<System.String>
                                                    {
                                                        Expression = new Microsoft.VisualBasic.Activities.VisualBasicReference<System.String>
                                                        {
                                                            ExpressionText = "out_BodyText",
                                                            Result = null,
                                                            DisplayName = "VisualBasicReference<String>",
                                                        },
                                                        EvaluationOrder = -1,
                                                    },
                                                    Value = new System.Activities.InArgument<System.String>(new Microsoft.VisualBasic.Activities.VisualBasicValue<System.String>(@"""Vedrørende "" + in_ProcessName + ""<br><br>Kære "" + in_ReceiverName + ""<br><br>"" + in_BodyText + ""<br><br>Venlig hilsen<br>TALDAVIO<br><br><font size='2' color='black'><strong>*Denne e-mail er autogenereret og kan ikke besvares. Oplever du fejl, eller har du spørgsmål til produktet, kan TALDAVIO support & DevOps team kontaktes på mail: Support@taldavio.example</strong></font>""")),
                                                    DisplayName = "Assign",
                                                },
                                                "Assign_2"),
                                        },
                                        DisplayName = "Sequence",
                                    },
                                    "Sequence_1"),
                            },
                            DisplayName = "Sequence",
                        },
                        Finally = new System.Activities.Statements.If
                        {
                            Condition = new System.Activities.InArgument<System.Boolean>(new Microsoft.VisualBasic.Activities.VisualBasicValue<System.Boolean>("__MailbodyGeneratorLegacy.MailbodyGeneratorLegacy__.CompilationFlags.EnableCurrentDirectoryWrapper")),
                            Then = new System.Activities.Statements.Sequence
                            {
                                Activities = 
                                {
                                    new System.Activities.Statements.Assign
                                    {
                                        // Runs on every exit from the try part, whether it
                                        // succeeded or not. On the failure path the catch handler
                                        // has already restored the same saved value, so doing it a
                                        // second time changes nothing.
                                        To = new System.Activities.OutArgument<System.String>
                                        {
                                            Expression = new Microsoft.VisualBasic.Activities.VisualBasicReference<System.String>
                                            {
                                                ExpressionText = "System.Environment.CurrentDirectory",
                                                Result = null,
                                                DisplayName = "VisualBasicReference<String>",
                                            },
                                            EvaluationOrder = -1,
                                        },
                                        Value = new System.Activities.InArgument<System.String>(new Microsoft.VisualBasic.Activities.VisualBasicValue<System.String>("____currentDirectory____")),
                                        DisplayName = "Assign",
                                    },
                                },
                                DisplayName = "Sequence",
                            },
                            Else = null,
                            DisplayName = "If",
                        },
                        DisplayName = "TryCatch",
                    },
                },
                DisplayName = "Sequence",
            };
        }

        /// <summary>
        /// Maps each node passed to Init, keyed on the node object itself, to its id string.
        /// Different nodes may share an id string because only the keys must be unique.
        /// </summary>
        internal System.Collections.Generic.Dictionary<object, string> IdRefDictionary { get; set; }

        /// <summary>
        /// Records the node, then returns it unchanged, so a call can wrap an object initializer
        /// and the result can be cast back to the node's own type in place.
        /// </summary>
        private object Init(object node, string idRef)
        {
            // Dictionary.Add throws on a key that is already present, so passing the same node
            // object twice fails. A null node throws as well.
            this.IdRefDictionary.Add(node, idRef);
            // The same reference goes back to the caller, which lets the node be used directly
            // inside the tree it is being added to.
            return node;
        }
    }
}
