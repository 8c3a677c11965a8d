/*
 * Event arguments that let handlers postpone completion. A handler takes a deferral from the
 * shared awaiter, the code raising the event awaits WaitDeferralsAsync, and each deferral's
 * Complete raises Completed.
 */
using System;
using System.Threading.Tasks;

namespace C1.WinUI.Core
{
    public class AsyncEventArgs : EventArgs
    {
        internal AsyncEventArgs() { }

        /// <summary>
        /// A single awaiter for each args instance, shared by every deferral handed out from it.
        /// </summary>
        protected AsyncEventArgsDeferralsAwaiter Awaiter { get; } = new AsyncEventArgsDeferralsAwaiter();

        public AsyncEventArgsDeferral GetDeferral()
        {
            return Awaiter.GetDeferral();
        }

        internal Task WaitDeferralsAsync()
        {
            return Awaiter.WaitDeferralsAsync();
        }
    }
    public sealed class AsyncEventArgsDeferral
    {
        internal AsyncEventArgsDeferral()
        {
        }
        /// <summary>
        /// The deferral object being completed.
        /// </summary>
        internal event EventHandler Completed;
        /// <summary>
        /// Mark the deferral complete.
        /// </summary>
        public void Complete()
        {
            // With no subscribers, Complete does nothing.
            if (Completed != null)
            {
                Completed(this, new EventArgs());
            }
        }
    }
}
