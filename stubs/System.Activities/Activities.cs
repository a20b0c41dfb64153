// Stand-in for the WF4 runtime (System.Activities of .NET Framework), which UiPath hosts and no registry here serves.
// Only what MailbodyGeneratorLegacy calls, plus WorkflowInvoker; written from those callers.
using System.Activities.XamlIntegration;
using System.Collections.Generic;
using System.Linq;

namespace System.Activities
{
    public abstract class Activity
    {
        public string DisplayName { get; set; }

        protected virtual Func<Activity> Implementation { get; set; }

        internal ICompiledExpressionRoot CompiledExpressionRoot { get; set; }

        internal virtual object Execute(Scope scope)
        {
            return this.Implementation?.Invoke()?.Execute(scope);
        }
    }

    public abstract class Activity<TResult> : Activity
    {
        public OutArgument<TResult> Result { get; set; }
    }

    public abstract class Argument
    {
        /// <summary>
        /// This stub never reads EvaluationOrder; WorkflowInvoker binds arguments in the order
        /// reflection lists the properties, unlike System.Activities, which evaluates arguments by
        /// this value.
        /// </summary>
        public int EvaluationOrder { get; set; }
    }

    public abstract class InArgument : Argument
    {
        internal abstract object Evaluate(Scope scope);
    }

    public sealed class InArgument<T> : InArgument
    {
        public InArgument()
        {
        }

        public InArgument(Activity<T> expression)
        {
            this.Expression = expression;
        }

        public Activity<T> Expression { get; set; }

        internal override object Evaluate(Scope scope)
        {
            return this.Expression?.Execute(scope) ?? default(T);
        }
    }

    public abstract class OutArgument : Argument
    {
        internal abstract Location GetLocation(Scope scope);
    }

    public sealed class OutArgument<T> : OutArgument
    {
        public Activity<Location<T>> Expression { get; set; }

        internal override Location GetLocation(Scope scope)
        {
            return (Location)this.Expression.Execute(scope);
        }
    }

    public abstract class Location
    {
        public object Value
        {
            get { return this.ValueCore; }
            set { this.ValueCore = value; }
        }

        protected abstract object ValueCore { get; set; }
    }

    public class Location<T> : Location
    {
        private T value;

        public new virtual T Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        protected sealed override object ValueCore
        {
            get { return this.Value; }
            set { this.Value = (T)value; }
        }
    }

    public abstract class LocationReference
    {
        public string Name { get; set; }
    }

    public abstract class Variable : LocationReference
    {
        public VariableModifiers Modifiers { get; set; }

        internal abstract Location CreateLocation();
    }

    public sealed class Variable<T> : Variable
    {
        internal override Location CreateLocation()
        {
            return new Location<T>();
        }
    }

    [Flags]
    public enum VariableModifiers
    {
        /// <summary>
        /// Only None exists in this stub; the System.Activities enum also defines ReadOnly and
        /// Mapped.
        /// </summary>
        None = 0,
    }

    public sealed class ActivityAction<T>
    {
        public string DisplayName { get; set; }

        public Activity Handler { get; set; }
    }

    public static class WorkflowInvoker
    {
        public static IDictionary<string, object> Invoke(Activity workflow, IDictionary<string, object> inputs)
        {
            var arguments = workflow.GetType().GetProperties().Where(p => typeof(Argument).IsAssignableFrom(p.PropertyType)).ToList();
            var unknown = inputs.Keys.FirstOrDefault(name => arguments.All(p => p.Name != name));
            if (unknown != null)
            {
                throw new ArgumentException($"'{unknown}' is not an argument of {workflow.GetType().Name}", nameof(inputs));
            }
            var scope = new Scope(null, workflow.CompiledExpressionRoot, null);
            foreach (var property in arguments)
            {
                // Each argument is held like a variable of its type, under its name.
                var variable = (Variable)Activator.CreateInstance(typeof(Variable<>).MakeGenericType(property.PropertyType.GetGenericArguments()));
                variable.Name = property.Name;
                var location = scope.Declare(variable);
                if (inputs.TryGetValue(property.Name, out var value))
                {
                    location.Value = value;
                }
                else if (property.GetValue(workflow) is InArgument argument)
                {
                    location.Value = argument.Evaluate(scope);
                }
            }
            workflow.Execute(scope);
            return arguments.Where(p => typeof(OutArgument).IsAssignableFrom(p.PropertyType))
                .ToDictionary(p => p.Name, p => scope.Find(p.Name, declared => declared.Name == p.Name).Value);
        }
    }

    // What a running activity sees: the locations declared around it, the attached expression root,
    // and the exception that an enclosing Catch handles.
    internal sealed class Scope
    {
        private readonly Scope parent;
        private readonly ICompiledExpressionRoot root;
        private readonly Exception caught;
        private readonly Dictionary<LocationReference, Location> locations = new Dictionary<LocationReference, Location>();

        internal Scope(Scope parent, ICompiledExpressionRoot root, Exception caught)
        {
            this.parent = parent;
            this.root = root;
            this.caught = caught;
        }

        internal Exception Caught => this.caught ?? this.parent?.Caught;

        private ICompiledExpressionRoot Root => this.root ?? this.parent?.Root;

        internal Location Declare(Variable variable)
        {
            return this.locations[variable] = variable.CreateLocation();
        }

        internal Location Find(string name, Func<LocationReference, bool> match)
        {
            for (var scope = this; scope != null; scope = scope.parent)
            {
                foreach (var declared in scope.locations)
                {
                    if (match(declared.Key))
                    {
                        return declared.Value;
                    }
                }
            }
            throw new InvalidOperationException($"'{name}' is not declared here");
        }

        // Runs a Visual Basic expression through the attached compiled root: nothing here compiles VB.
        internal object Run(string expressionText, bool isReference)
        {
            var references = new List<LocationReference>();
            for (var scope = this; scope != null; scope = scope.parent)
            {
                references.AddRange(scope.locations.Keys);
            }
            var root = this.Root;
            if (root == null || !root.CanExecuteExpression(expressionText, isReference, references, out int expressionId))
            {
                throw new NotSupportedException($"No compiled expression for '{expressionText}'");
            }
            return root.InvokeExpression(expressionId, root.GetRequiredLocations(expressionId).Select(name => this.Find(name, declared => declared.Name == name)).ToList());
        }
    }
}

namespace System.Activities.XamlIntegration
{
    public interface ICompiledExpressionRoot
    {
        bool CanExecuteExpression(string expressionText, bool isReference, IList<LocationReference> locations, out int expressionId);

        IList<string> GetRequiredLocations(int expressionId);

        object InvokeExpression(int expressionId, IList<Location> locations);
    }
}

namespace System.Activities.Validation
{
    // Only so that the activity's `using System.Activities.Validation;` resolves.
    public sealed class ValidationSettings
    {
    }
}
