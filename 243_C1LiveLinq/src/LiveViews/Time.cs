/*
 * Keeps one process-wide counter that Increment advances atomically, so concurrent callers each
 * get distinct, increasing values.
 */
using System.Threading;

namespace C1.LiveLinq.LiveViews
{
    internal class Time
    {
        private static long _currentTime;

        internal static long Current { get { return _currentTime; } }

        internal static long Increment()
        {
            return Interlocked.Increment(ref _currentTime);
        }
   }
}
