// Written for the build: the weak event subscriptions that indexes, queries and adapters keep on their
// sources (no part holds the class); only the members the files call. A subscription holds its handler's
// target weakly: once the target is collected, the next event drops the subscription.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Xml.Linq;

namespace C1.LiveLinq.Listeners.Weak
{
    /// <summary>
    /// Event descriptions the weak listeners subscribe through, and the factories of per-event weak listeners.
    /// </summary>
    internal static partial class EventWeakListener
    {
        /// <summary>
        /// How to subscribe a handler to, and unsubscribe it from, one event of TSource whose arguments are TArgs.
        /// </summary>
        internal sealed class Factory<TSource, TArgs> where TArgs : EventArgs
        {
            public Factory(Action<TSource, EventHandler<TArgs>> subscribe, Action<TSource, EventHandler<TArgs>> unsubscribe)
            {
                Subscribe = subscribe;
                Unsubscribe = unsubscribe;
            }

            public Action<TSource, EventHandler<TArgs>> Subscribe { get; }
            public Action<TSource, EventHandler<TArgs>> Unsubscribe { get; }
        }

        public static readonly Factory<IBindingList, ListChangedEventArgs> BindingListChanged =
            new Factory<IBindingList, ListChangedEventArgs>(
                (s, h) => s.ListChanged += new ListChangedEventHandler(h), (s, h) => s.ListChanged -= new ListChangedEventHandler(h));

        public static readonly Factory<INotifyCollectionChanged, NotifyCollectionChangedEventArgs> CollectionChanged =
            new Factory<INotifyCollectionChanged, NotifyCollectionChangedEventArgs>(
                (s, h) => s.CollectionChanged += new NotifyCollectionChangedEventHandler(h), (s, h) => s.CollectionChanged -= new NotifyCollectionChangedEventHandler(h));

        /// <summary>
        /// The factory of the public instance event eventName of TSource, found by reflection.
        /// </summary>
        public static Factory<TSource, TArgs> Prepare<TSource, TArgs>(string eventName) where TArgs : EventArgs
        {
            EventInfo info = typeof(TSource).GetEvent(eventName, BindingFlags.Instance | BindingFlags.Public);
            if (info == null)
                throw new ArgumentException(eventName, "eventName");
            Func<EventHandler<TArgs>, Delegate> convert = h => Delegate.CreateDelegate(info.EventHandlerType, h, "Invoke");
            return new Factory<TSource, TArgs>((s, h) => info.AddEventHandler(s, convert(h)), (s, h) => info.RemoveEventHandler(s, convert(h)));
        }
    }

    /// <summary>
    /// Listens to one event of the sources it is started on; the handler's target is held weakly.
    /// </summary>
    internal abstract class EventWeakListener<T> : WeakListener<T>
    {
    }

    internal sealed class EventWeakListener<T, TArgs> : EventWeakListener<T> where TArgs : EventArgs
    {
        private readonly EventWeakListener.Factory<T, TArgs> _factory;
        private readonly EventHandler<TArgs> _handler;
        private readonly Dictionary<object, EventWeakListenerManager> _subscriptions = new Dictionary<object, EventWeakListenerManager>();

        public EventWeakListener(EventWeakListener.Factory<T, TArgs> factory, EventHandler<TArgs> handler)
        {
            Argument.NotNull(factory, "factory");
            Argument.NotNull(handler, "handler");
            _factory = factory;
            _handler = handler;
        }

        public override void StartListening(T source)
        {
            CheckDisposed();
            if (source == null || _subscriptions.ContainsKey(source))
                return;
            var manager = new EventWeakListenerManager();
            manager.StartListening(source, _factory, _handler);
            _subscriptions.Add(source, manager);
        }

        public override void StopListening(T source)
        {
            EventWeakListenerManager manager;
            if (source != null && _subscriptions.TryGetValue(source, out manager))
            {
                manager.Clear();
                _subscriptions.Remove(source);
            }
        }

        public override void Clear()
        {
            foreach (var manager in _subscriptions.Values)
                manager.Clear();
            _subscriptions.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Clear();
            base.Dispose(disposing);
        }
    }

    internal sealed partial class EventWeakListenerManager
    {
        private readonly List<Action> _unsubscribers = new List<Action>();

        /// <summary>
        /// Subscribes handler to the event of source; the handler's target is held weakly (a compiler-made
        /// closure, which only the handler refers to, is held as it is).
        /// </summary>
        public void StartListening<TSource, THandler, TArgs>(TSource source, Action<TSource, THandler> subscribe,
            Action<TSource, THandler> unsubscribe, EventHandler<TArgs> handler, Func<EventHandler<TArgs>, THandler> toHandler)
            where TArgs : EventArgs
        {
            Listen(source, subscribe, unsubscribe, handler, toHandler);
        }

        internal void Listen<TSource, THandler, TArgs>(TSource source, Action<TSource, THandler> subscribe,
            Action<TSource, THandler> unsubscribe, Delegate handler, Func<EventHandler<TArgs>, THandler> toHandler)
            where TArgs : EventArgs
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(handler, "handler");
            object strongTarget = handler.Target;
            WeakReference weakTarget = null;
            if (strongTarget != null && !strongTarget.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
            {
                weakTarget = new WeakReference(strongTarget);
                strongTarget = null;
            }
            MethodInfo method = handler.Method;
            THandler forwarder = default(THandler);
            bool subscribed = true;
            Action unsubscribeAction = () =>
            {
                if (subscribed)
                {
                    subscribed = false;
                    unsubscribe(source, forwarder);
                }
            };
            forwarder = toHandler((sender, e) =>
            {
                object receiver = weakTarget != null ? weakTarget.Target : strongTarget;
                if (weakTarget != null && receiver == null)
                {
                    // The listening object is gone: nobody is left to tell.
                    unsubscribeAction();
                    return;
                }
                try
                {
                    method.Invoke(receiver, new object[] { sender, e });
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            });
            subscribe(source, forwarder);
            lock (_unsubscribers)
                _unsubscribers.Add(unsubscribeAction);
        }

        public void StartListening<TSource, TArgs>(TSource source, EventWeakListener.Factory<TSource, TArgs> factory, EventHandler<TArgs> handler)
            where TArgs : EventArgs
        {
            Listen<TSource, EventHandler<TArgs>, TArgs>(source, factory.Subscribe, factory.Unsubscribe, handler, h => h);
        }

        public void StartListening<TSource, THandler, TArgs>(TSource source, EventWeakListener.Factory<TSource, TArgs> factory, EventHandler<TArgs> handler)
            where TArgs : EventArgs
        {
            StartListening(source, factory, handler);
        }

        public void OnCollectionChanged(INotifyCollectionChanged source, EventHandler<NotifyCollectionChangedEventArgs> handler)
        {
            StartListening(source, EventWeakListener.CollectionChanged, handler);
        }

        public void OnBindingListChanged(IBindingList source, EventHandler<ListChangedEventArgs> handler)
        {
            StartListening(source, EventWeakListener.BindingListChanged, handler);
        }

        public void OnXObjectChanged(XObject source, EventHandler<XObjectChangeEventArgs> handler)
        {
            StartListening<XObject, EventHandler<XObjectChangeEventArgs>, XObjectChangeEventArgs>(source,
                (s, h) => s.Changed += h, (s, h) => s.Changed -= h, handler, h => h);
        }

        /// <summary>
        /// Ends every subscription made through this manager.
        /// </summary>
        public void Clear()
        {
            Action[] unsubscribers;
            lock (_unsubscribers)
            {
                unsubscribers = _unsubscribers.ToArray();
                _unsubscribers.Clear();
            }
            foreach (var unsubscribe in unsubscribers)
                unsubscribe();
        }
    }
}
