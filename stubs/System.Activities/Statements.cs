// Stand-in for the WF4 runtime (System.Activities of .NET Framework), which UiPath hosts and no registry here serves.
// Only what MailbodyGeneratorLegacy calls; written from those callers.
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace System.Activities.Statements
{
    public sealed class Sequence : Activity
    {
        public Collection<Variable> Variables { get; } = new Collection<Variable>();

        public Collection<Activity> Activities { get; } = new Collection<Activity>();

        internal override object Execute(Scope scope)
        {
            var inner = new Scope(scope, null, null);
            foreach (var variable in this.Variables)
            {
                inner.Declare(variable);
            }
            foreach (var activity in this.Activities)
            {
                activity.Execute(inner);
            }
            return null;
        }
    }

    public sealed class If : Activity
    {
        public InArgument<bool> Condition { get; set; }

        public Activity Then { get; set; }

        public Activity Else { get; set; }

        internal override object Execute(Scope scope)
        {
            return ((bool)this.Condition.Evaluate(scope) ? this.Then : this.Else)?.Execute(scope);
        }
    }

    public sealed class Assign : Activity
    {
        public OutArgument To { get; set; }

        public InArgument Value { get; set; }

        internal override object Execute(Scope scope)
        {
            this.To.GetLocation(scope).Value = this.Value.Evaluate(scope);
            return null;
        }
    }

    public sealed class TryCatch : Activity
    {
        public Activity Try { get; set; }

        public Collection<Catch> Catches { get; } = new Collection<Catch>();

        public Activity Finally { get; set; }

        internal override object Execute(Scope scope)
        {
            try
            {
                this.Try?.Execute(scope);
            }
            catch (Exception exception) when (this.Catches.FirstOrDefault(c => c.ExceptionType.IsInstanceOfType(exception)) is Catch handling)
            {
                handling.Handler?.Execute(new Scope(scope, null, exception));
            }
            finally
            {
                this.Finally?.Execute(scope);
            }
            return null;
        }
    }

    public abstract class Catch
    {
        internal abstract Type ExceptionType { get; }

        internal abstract Activity Handler { get; }
    }

    public sealed class Catch<TException> : Catch
        where TException : Exception
    {
        public ActivityAction<TException> Action { get; set; }

        internal override Type ExceptionType => typeof(TException);

        internal override Activity Handler => this.Action?.Handler;
    }

    public sealed class Rethrow : Activity
    {
        internal override object Execute(Scope scope)
        {
            // This stub does not check that Rethrow sits inside a Catch handler, unlike
            // System.Activities, whose validation rejects it elsewhere; here such a Rethrow fails
            // only when it runs, because Caught is then null.
            ExceptionDispatchInfo.Capture(scope.Caught).Throw();
            return null;
        }
    }
}
