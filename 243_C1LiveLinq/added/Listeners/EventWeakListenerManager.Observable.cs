// Written for the build: the weak subscriptions to an observable source's Changed event (needs IObservableSource<T> of CoreInterfaces.cs).
using System;

namespace C1.LiveLinq.Listeners.Weak
{
    internal static partial class EventWeakListener
    {
        /// <summary>
        /// A weak listener to the Changed event of observable sources.
        /// </summary>
        public static EventWeakListener<T> ObservableSourceChanged<T, TElement>(EventHandler<SourceChangeEventArgs<TElement>> handler)
            where T : IObservableSource<TElement>
        {
            return new EventWeakListener<T, SourceChangeEventArgs<TElement>>(
                new Factory<T, SourceChangeEventArgs<TElement>>((s, h) => s.Changed += h, (s, h) => s.Changed -= h), handler);
        }
    }

    internal sealed partial class EventWeakListenerManager
    {
        public void OnObservableSourceChanged<T>(IObservableSource<T> source, EventHandler<SourceChangeEventArgs<T>> handler)
        {
            Listen<IObservableSource<T>, EventHandler<SourceChangeEventArgs<T>>, SourceChangeEventArgs<T>>(source,
                (s, h) => s.Changed += h, (s, h) => s.Changed -= h, handler, h => h);
        }

    }
}
