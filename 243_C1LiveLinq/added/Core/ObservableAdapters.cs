// Written for the build: the list-aware observable adapter WpfExtensions.AsLive uses for notifying lists,
// and the dependency-property observer CollectionExtensions.ListenChanges subscribes with (no part holds
// them).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.Collections.Adapters
{
    /// <summary>
    /// An observable source over a notifying list: like <see cref="ObservableAdapter{T}"/>, and a modified
    /// item is reported with its position in the list.
    /// </summary>
    internal sealed class NotifyCollectionChangedToObservableAdapter<T> : ObservableAdapter<T>
    {
        public NotifyCollectionChangedToObservableAdapter(INotifyCollectionChanged source, PropertyChangeListener<T> itemListener)
            : base(source, itemListener)
        {
            if (!(source is IList))
                throw new ArgumentException(null, "source");
        }

        protected override int FindOrdinal(T item)
        {
            return ((IList)_source).IndexOf(item);
        }

        public override bool SupportsItemOrdinals
        {
            get { return true; }
        }
    }
}

namespace C1
{
    /// <summary>Calls a handler when a dependency property of an object changes.</summary>
    internal static class BindingObserver
    {
        /// <summary>
        /// Calls handler on every change of the dependency property named propertyName of obj (nothing when
        /// the object has no such property); disposing the result ends it.
        /// </summary>
        public static IDisposable Subscribe(DependencyObject obj, string propertyName, Action handler)
        {
            C1.Argument.NotNull(obj, "obj");
            C1.Argument.NotNull(handler, "handler");
            var descriptor = DependencyPropertyDescriptor.FromName(propertyName, obj.GetType(), obj.GetType());
            if (descriptor == null)
                return C1.LiveLinq.Utils.Disposable.Create(() => { });
            EventHandler changed = (s, e) => handler();
            descriptor.AddValueChanged(obj, changed);
            return C1.LiveLinq.Utils.Disposable.Create(() => descriptor.RemoveValueChanged(obj, changed));
        }
    }
}
