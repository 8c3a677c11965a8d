// Core types of the client database (namespace C1.Data.ClientDb) that no part holds, written from their callers:
// the client table and its query tree (CachedTable.*), the client database, the scopes and the client views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using C1.Data.ClientDb.Metadata;
using C1.LiveLinq.Utils;

namespace C1.Data.ClientDb
{
    /// <summary>Something that can rebuild its state from its source after changes were missed.</summary>
    internal interface IRepairable
    {
        void Repair();
    }

    /// <summary>A query result of a client table: it knows its query, stays valid until the cache drops it,
    /// and reports changes of its items and total.</summary>
    internal interface IClientQueryResult<T> : IQueryResult<T>
    {
        ClientQuery<T> Query { get; }
        bool IsValid { get; }
        event NotifyCollectionChangedEventHandler ItemsChanged;
        event Action TotalItemCountChanged;
        event Action Invalidated;
    }

    /// <summary>A request to a client table: a query, and whether the cached results may serve it.</summary>
    internal class ClientTableRequest<T>
    {
        public ClientTableRequest(ClientQuery<T> query, bool ignoreCache = false)
        {
            Query = query;
            IgnoreCache = ignoreCache;
        }

        public ClientQuery<T> Query { get; private set; }

        public bool IgnoreCache { get; private set; }

        public ClientTableRequest<T> WithQuery(ClientQuery<T> query)
        {
            return new ClientTableRequest<T>(query, IgnoreCache);
        }

        public static explicit operator ClientTableRequest<T>(ClientQuery<T> query)
        {
            return new ClientTableRequest<T>(query);
        }
    }

    /// <summary>Helpers for client query results.</summary>
    internal static class ClientQueryResult
    {
        /// <summary>A result that was canceled before it finished.</summary>
        public static IClientQueryResult<T> CreateCanceled<T>(ClientQuery<T> query)
        {
            Action invalidate;
            return Create(QueryResult.CreateCanceled<T>(), query, out invalidate);
        }

        /// <summary>Wraps a plain result for a query; calling invalidate marks it invalid and raises Invalidated.</summary>
        public static IClientQueryResult<T> Create<T>(IQueryResult<T> result, ClientQuery<T> query, out Action invalidate)
        {
            var ret = new Simple<T>(result, query);
            invalidate = ret.Invalidate;
            return ret;
        }

        /// <summary>The items of a result as an observable collection that follows its changes.</summary>
        public static ReadOnlyObservableCollection<T> AsNotifyCollectionChanged<T>(this IClientQueryResult<T> result)
        {
            var copy = new ObservableCollection<T>(result.Items);
            result.ItemsChanged += (s, e) => Collections.CollectionSync.Apply(copy, e, result.Items);
            return new ReadOnlyObservableCollection<T>(copy);
        }

        private class Simple<T> : QueryResult.Proxy<T>, IClientQueryResult<T>
        {
            private readonly ClientQuery<T> _query;

            public Simple(IQueryResult<T> real, ClientQuery<T> query) : base(real)
            {
                _query = query;
                IsValid = true;
            }

            public ClientQuery<T> Query => _query;
            public bool IsValid { get; private set; }
            public event NotifyCollectionChangedEventHandler ItemsChanged { add { } remove { } }
            public event Action TotalItemCountChanged { add { } remove { } }
            public event Action Invalidated;

            public void Invalidate()
            {
                if (!IsValid) return;
                IsValid = false;
                Invalidated?.Invoke();
            }
        }

        /// <summary>Forwards a client result; replacing Real moves the event subscriptions to the new result.</summary>
        internal class Proxy<T> : QueryResult.Proxy<T>, IClientQueryResult<T>
        {
            private NotifyCollectionChangedEventHandler _itemsChanged;
            private Action _totalItemCountChanged;
            private Action _invalidated;

            public Proxy(IClientQueryResult<T> real) : base(real)
            {
                Subscribe(real);
            }

            protected new IClientQueryResult<T> Real
            {
                get { return (IClientQueryResult<T>)base.Real; }
                set
                {
                    var old = Real;
                    if (old == value) return;
                    if (old != null) Unsubscribe(old);
                    base.Real = value;
                    if (value != null) Subscribe(value);
                    if (old != null && value != null && !ReferenceEquals(old.Items, value.Items))
                        OnItemsChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }

            void Subscribe(IClientQueryResult<T> r)
            {
                r.ItemsChanged += RealItemsChanged;
                r.TotalItemCountChanged += RealTotalItemCountChanged;
                r.Invalidated += RealInvalidated;
            }

            void Unsubscribe(IClientQueryResult<T> r)
            {
                r.ItemsChanged -= RealItemsChanged;
                r.TotalItemCountChanged -= RealTotalItemCountChanged;
                r.Invalidated -= RealInvalidated;
            }

            void RealItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => OnItemsChanged(e);
            void RealTotalItemCountChanged() => _totalItemCountChanged?.Invoke();
            void RealInvalidated() => _invalidated?.Invoke();

            protected void OnItemsChanged(NotifyCollectionChangedEventArgs e) => _itemsChanged?.Invoke(this, e);

            public virtual ClientQuery<T> Query => Real.Query;

            public virtual bool IsValid => Real.IsValid;

            public virtual event NotifyCollectionChangedEventHandler ItemsChanged
            {
                add { _itemsChanged += value; }
                remove { _itemsChanged -= value; }
            }

            public event Action TotalItemCountChanged
            {
                add { _totalItemCountChanged += value; }
                remove { _totalItemCountChanged -= value; }
            }

            public event Action Invalidated
            {
                add { _invalidated += value; }
                remove { _invalidated -= value; }
            }
        }

        /// <summary>Hands one stored result to many consumers. Each consumer may cancel its view of it; when every
        /// consumer has canceled an unfinished result, the result itself is canceled and Canceled is raised.</summary>
        internal class ManyConsumers<T>
        {
            private readonly IClientQueryResult<T> _result;
            private int _activeConsumers;

            public ManyConsumers(IClientQueryResult<T> result)
            {
                _result = result;
            }

            public event Action Canceled;

            public IClientQueryResult<T> CreateConsumer()
            {
                _activeConsumers++;
                return new Consumer(this);
            }

            void OnConsumerCanceled()
            {
                if (--_activeConsumers > 0 || _result.State != QueryResultState.Pending)
                    return;
                _result.Cancel();
                Canceled?.Invoke();
            }

            private class Consumer : Proxy<T>
            {
                private readonly ManyConsumers<T> _owner;
                private bool _canceled;

                public Consumer(ManyConsumers<T> owner) : base(owner._result)
                {
                    _owner = owner;
                }

                public override QueryResultState State => _canceled && base.State == QueryResultState.Pending ? QueryResultState.Canceled : base.State;

                public override void Cancel()
                {
                    if (_canceled || base.State != QueryResultState.Pending) return;
                    _canceled = true;
                    _owner.OnConsumerCanceled();
                    OnFinished();
                }
            }
        }
    }

    /// <summary>Counts references of a scope to entities and entity types, which keep them in the cache.</summary>
    internal class EntityReferenceTracker
    {
        private readonly Dictionary<object, int> _entities = new Dictionary<object, int>();
        private readonly Dictionary<Type, int> _types = new Dictionary<Type, int>();

        public IEnumerable<object> LockedEntities => _entities.Keys;

        public IEnumerable<Type> LockedEntityTypes => _types.Keys;

        public void AddRef(object entity)
        {
            int count;
            _entities.TryGetValue(entity, out count);
            _entities[entity] = count + 1;
        }

        /// <summary>Returns true while the entity is still referenced after this release.</summary>
        public bool Release(object entity)
        {
            int count;
            if (!_entities.TryGetValue(entity, out count))
                return false;
            if (--count == 0)
            {
                _entities.Remove(entity);
                return false;
            }
            _entities[entity] = count;
            return true;
        }

        public void AddRef(Type entityType)
        {
            int count;
            _types.TryGetValue(entityType, out count);
            _types[entityType] = count + 1;
        }

        public bool Release(Type entityType)
        {
            int count;
            if (!_types.TryGetValue(entityType, out count))
                return false;
            if (--count == 0)
            {
                _types.Remove(entityType);
                return false;
            }
            _types[entityType] = count;
            return true;
        }
    }

    /// <summary>Non-generic base of the tables of one entity type. It listens to the entities' property changes
    /// and tells the tables and the registered dependencies.</summary>
    internal abstract class ClientTableGroup : IEnumerable, IDisposable
    {
        private readonly List<ClientTable> _tables = new List<ClientTable>();
        private readonly Dictionary<string, List<Action<object>>> _dependencies = new Dictionary<string, List<Action<object>>>();
        private readonly HashSet<INotifyPropertyChanged> _listened = new HashSet<INotifyPropertyChanged>();

        protected ClientTableGroup(ClientDatabase database, ClientEntityType entityType)
        {
            Database = database;
            EntityType = entityType;
        }

        public ClientDatabase Database { get; private set; }

        public ClientEntityType EntityType { get; private set; }

        public bool IsDisposed { get; private set; }

        public IEnumerable<ClientTable> Tables => _tables;

        public abstract ClientTable DefaultTableUntyped { get; }

        public ClientTable DefaultTable => DefaultTableUntyped;

        public virtual void Dispose()
        {
            IsDisposed = true;
            ClearListener();
        }

        /// <summary>Adds a table of this type; the database then serves its base query with it.</summary>
        public virtual void AddTable(ClientTable table)
        {
            if (!_tables.Contains(table))
                _tables.Add(table);
            Database._tables[table.BaseQuery] = table;
        }

        /// <summary>Calls onChanged with an entity of this type whenever its property propertyName changes.</summary>
        public IDisposable AddDependency(string propertyName, Action<object> onChanged)
        {
            List<Action<object>> list;
            if (!_dependencies.TryGetValue(propertyName, out list))
                _dependencies[propertyName] = list = new List<Action<object>>();
            list.Add(onChanged);
            return Disposable.Create(() => list.Remove(onChanged));
        }

        public void StartListening(object entity)
        {
            var npc = entity as INotifyPropertyChanged;
            if (npc != null && _listened.Add(npc))
                npc.PropertyChanged += OnEntityPropertyChanged;
        }

        public void StopListening(object entity)
        {
            var npc = entity as INotifyPropertyChanged;
            if (npc != null && _listened.Remove(npc))
                npc.PropertyChanged -= OnEntityPropertyChanged;
        }

        public void ClearListener()
        {
            foreach (var npc in _listened)
                npc.PropertyChanged -= OnEntityPropertyChanged;
            _listened.Clear();
        }

        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsDisposed || Database.IsSyncSuspended)
                return;
            var props = string.IsNullOrEmpty(e.PropertyName) ? new string[0] : new[] { e.PropertyName };
            OnEntityModified(sender, props);
            List<Action<object>> list;
            if (!string.IsNullOrEmpty(e.PropertyName) && _dependencies.TryGetValue(e.PropertyName, out list))
            {
                foreach (var action in list.ToArray())
                    action(sender);
            }
        }

        protected abstract void OnEntityModified(object entity, string[] modifiedProperties);

        protected abstract IEnumerator GetEnumeratorCore();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumeratorCore();
    }

    /// <summary>The tables of entity type T; one of them is the default table of the type.</summary>
    internal abstract class ClientTableGroup<T> : ClientTableGroup, IEnumerable<T>
    {
        protected ClientTableGroup(ClientDatabase database, ClientEntityType entityType) : base(database, entityType)
        {
        }

        public new ClientTable<T> DefaultTable { get; protected set; }

        public override ClientTable DefaultTableUntyped => DefaultTable;

        /// <summary>Whether a table may serve as the type's default table.</summary>
        internal virtual bool CanBeDefaultTable(ClientTable<T> table) => true;

        public override void AddTable(ClientTable table)
        {
            AddTable((ClientTable<T>)table);
        }

        public virtual void AddTable(ClientTable<T> table)
        {
            base.AddTable(table);
            if (DefaultTable == null && CanBeDefaultTable(table))
                DefaultTable = table;
        }

        /// <summary>Every loaded entity of the type, over all its tables.</summary>
        protected virtual IEnumerable<T> EnumerateAll()
        {
            return Tables.Cast<ClientTable<T>>().SelectMany(t => t.Entities).Distinct();
        }

        protected override void OnEntityModified(object entity, string[] modifiedProperties)
        {
            if (!(entity is T))
                return;
            foreach (ClientTable<T> table in Tables.ToArray())
                table.OnEntityModified((T)entity, modifiedProperties);
        }

        public IEnumerator<T> GetEnumerator() => EnumerateAll().GetEnumerator();

        protected override IEnumerator GetEnumeratorCore() => GetEnumerator();
    }
}
