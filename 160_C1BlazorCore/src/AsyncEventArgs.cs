using System;
using System.Threading.Tasks;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Base class for arguments of async events.
    /// </summary>
    public class AsyncEventArgs : EventArgs
    {
        /// <summary>
        /// Gets obejct with wait list.
        /// </summary>
        protected AsyncEventArgsDeferralsAwaiter Awaiter { get; } = new AsyncEventArgsDeferralsAwaiter();

        /// <summary>
        /// Because the constructor is internal, only this assembly can create or derive from these
        /// arguments.
        /// </summary>
        internal AsyncEventArgs()
        {
        }

        /// <summary>
        /// Gets deferral object to notificate about end of async operation.
        /// </summary>
        public AsyncEventArgsDeferral GetDeferral() => this.Awaiter.GetDeferral();

        /// <summary>
        /// The raiser awaits this after handlers have taken deferrals with GetDeferral and before
        /// they called Complete.
        /// </summary>
        internal Task WaitDeferralsAsync() => this.Awaiter.WaitDeferralsAsync();
    }

    /// <summary>
    /// Deferral object to notificate about end of async operation.
    /// </summary>
    public sealed class AsyncEventArgsDeferral
    {
        /// <summary>
        /// Raised each time Complete is called. With no subscriber, Complete does nothing.
        /// </summary>
        internal event EventHandler Completed;

        internal AsyncEventArgsDeferral()
        {
        }

        /// <summary>
        /// Close deferral, notificate about async operation end.
        /// </summary>
        public void Complete() => this.Completed?.Invoke(this, new EventArgs());
    }
}
