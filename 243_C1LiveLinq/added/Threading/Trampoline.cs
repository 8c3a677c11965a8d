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
        /// Wraps an action so that, run later (from another thread's queue), it runs through this
        /// trampoline.
        /// </summary>
        public Action MakePosted(Action action)
        {
            return () => EnsureRunning(action);
        }
    }
}
