// Stand-in for the WF4 runtime (System.Activities of .NET Framework), which UiPath hosts and no registry here serves.
// Only what MailbodyGeneratorLegacy calls; written from those callers. Nothing here compiles Visual Basic:
// its expressions run through the compiled root that the activity attaches.
using System.Activities.XamlIntegration;
using System.Collections.Generic;
using System.Reflection;

namespace System.Activities.Expressions
{
    public sealed class Literal<T> : Activity<T>
    {
        public T Value { get; set; }

        internal override object Execute(Scope scope)
        {
            return this.Value;
        }
    }

    public sealed class VariableReference<T> : Activity<Location<T>>
    {
        public Variable Variable { get; set; }

        internal override object Execute(Scope scope)
        {
            return scope.Find(this.Variable.Name, declared => declared == this.Variable);
        }
    }

    public sealed class AssemblyReference
    {
        public AssemblyName AssemblyName { get; set; }
    }

    public static class TextExpression
    {
        // With no Visual Basic compiler here, nothing reads what these two are given, so they keep nothing.
        public static void SetNamespacesForImplementation(object target, IList<string> namespaces)
        {
        }

        public static void SetReferencesForImplementation(object target, IList<AssemblyReference> references)
        {
        }
    }

    public static class CompiledExpressionInvoker
    {
        public static void SetCompiledExpressionRootForImplementation(object target, ICompiledExpressionRoot compiledExpressionRoot)
        {
            ((Activity)target).CompiledExpressionRoot = compiledExpressionRoot;
        }
    }
}

namespace Microsoft.VisualBasic.Activities
{
    using System.Activities;

    public sealed class VisualBasicValue<TResult> : Activity<TResult>
    {
        public VisualBasicValue(string expressionText)
        {
            this.ExpressionText = expressionText;
        }

        public string ExpressionText { get; set; }

        internal override object Execute(Scope scope)
        {
            return scope.Run(this.ExpressionText, false);
        }
    }

    /// <summary>
    /// This stub has only the parameterless constructor, so the text goes through ExpressionText;
    /// Microsoft.VisualBasic.Activities also offers a constructor that takes the expression text.
    /// </summary>
    public sealed class VisualBasicReference<TResult> : Activity<Location<TResult>>
    {
        public string ExpressionText { get; set; }

        internal override object Execute(Scope scope)
        {
            return scope.Run(this.ExpressionText, true);
        }
    }
}
