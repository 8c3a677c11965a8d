using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Taken by a change handler that finishes its work asynchronously; the collection that raised the change
    /// waits for every deferral to be completed before its operation ends.
    /// </summary>
    public sealed class Deferral : IDisposable
    {
        private readonly TaskCompletionSource<bool> _completion = new TaskCompletionSource<bool>();

        internal Task Task => _completion.Task;

        public void Complete()
        {
            _completion.TrySetResult(true);
        }

        public void Dispose()
        {
            Complete();
        }
    }

    public static class DeferralEx
    {
        private static readonly ConditionalWeakTable<EventArgs, List<Deferral>> _deferrals = new ConditionalWeakTable<EventArgs, List<Deferral>>();

        /// <summary>
        /// Gets a deferral that holds the raiser of <paramref name="e"/> until it is completed.
        /// </summary>
        public static Deferral GetDeferral(this NotifyCollectionChangedEventArgs e)
        {
            var deferral = new Deferral();
            var list = _deferrals.GetOrCreateValue(e);
            lock (list)
                list.Add(deferral);
            return deferral;
        }

        /// <summary>
        /// Waits for the deferrals taken on <paramref name="e"/>.
        /// </summary>
        internal static Task WaitDeferralsAsync(this EventArgs e)
        {
            if (!_deferrals.TryGetValue(e, out var list))
                return Task.CompletedTask;
            lock (list)
                return Task.WhenAll(list.ConvertAll(d => d.Task));
        }
    }
}
