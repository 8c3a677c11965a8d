// Written for the build: the per-thread task runner the files call as Trampoline.Current (no part
// holds it); only the members the built files call. Work started while the trampoline is already
// running is queued, not nested; the outermost call runs the queue when its own work is done.
using System;
using System.Collections.Generic;

namespace C1.LiveLinq.Threading
{
    internal sealed class Trampoline
    {
        [ThreadStatic]
        private static Trampoline _current;

        private readonly Queue<Action> _posted = new Queue<Action>();
        private bool _running;

        public static Trampoline Current => _current ?? (_current = new Trampoline());

        public void EnsureRunning(Action action)
        {
            if (_running)
            {
                _posted.Enqueue(action);
                return;
            }
            _running = true;
            try
            {
                action();
                while (_posted.Count > 0)
                    _posted.Dequeue()();
            }
            finally
            {
                _running = false;
            }
        }

        /// <summary>
        /// Runs the function as <see cref="EnsureRunning(Action)"/> runs an action and returns its result;
        /// when the trampoline is already running, the queued work is run at once so the result is there.
        /// </summary>
        public TResult EnsureRunning<TResult>(Func<TResult> function)
        {
            TResult result = default(TResult);
            bool ran = false;
            EnsureRunning(() => { result = function(); ran = true; });
            if (!ran)
                ExecutePostedTasks();
            return result;
        }

        /// <summary>
        /// Runs the action after the work the trampoline is running now (at once when it runs nothing).
        /// </summary>
        public void Post(Action action)
        {
            EnsureRunning(action);
        }

        /// <summary>
        /// Runs the posted actions that are waiting now; true when there were any.
        /// </summary>
        public bool ExecutePostedTasks()
        {
            bool any = false;
            while (_posted.Count > 0)
            {
                any = true;
                _posted.Dequeue()();
            }
            return any;
        }

        /// <summary>
        /// Wraps an action so that, run later (from another thread's queue), it runs through this
        /// trampoline.
        /// </summary>
        public Action MakePosted(Action action)
        {
            return () => EnsureRunning(action);
        }
    }
}
