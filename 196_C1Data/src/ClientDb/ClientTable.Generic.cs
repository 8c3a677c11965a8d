using C1.Data.ClientDb.Metadata;
using C1.Data.Util;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Relation;
using static C1.LiveLinq.LiveViews.ViewImpl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace C1.Data.ClientDb {
    /// <summary>
    /// Base class of client table for entities of a specified type.
    /// ClientTable&lt;T&gt; maintains a collection of entities of type T in client.
    /// Entities are fetched from server through provided BaseQuery&lt;T&gt;.
    /// </summary>
    /// <typeparam name="T">Type of the entity to manage</typeparam>
    /// <remarks>
    /// ClientTable&lt;T&gt; provide query optimization to minimize requests to database when loading entities.
    /// </remarks>
    internal abstract partial class ClientTable<T> : ClientTable, IRepairable, IEnumerable<T> {
        /// <summary>
        /// Entities created on the client and not yet reported by a server query; RootNode listens
        /// to this collection to adjust cached results.
        /// </summary>
        protected readonly NewItemCollection _addedEntities;
        protected readonly CurrentEntitySet _currentEntities;
        /// <summary>
        /// Entities deleted on the client; RootNode listens to Add and Remove here to exclude or
        /// restore them in cached results.
        /// </summary>
        protected readonly ObservableSet<T> _deletedEntities;

        // cached data:
        RootNode _queryTree;

        /// <summary>
        /// Initializes and returns a new instance of ClientTable&lt;T&gt; class.
        /// </summary>
        /// <param name="group">ClientTableGroup passed to the base class</param>
        /// <param name="baseQuery">The BaseQuery&lt;T&gt; object defines the server query and mapping between client/server entities.</param>
        public ClientTable(ClientTableGroup<T> group, BaseQuery<T> baseQuery)
            : base(group, baseQuery) {
            _currentEntities = new CurrentEntitySet();
            _addedEntities = new NewItemCollection();
            // Reset notifications are turned off so subscribers always receive per-item Add and
            // Remove changes, which RootNode needs to tell a deletion apart from a restore.
            _deletedEntities = new ObservableSet<T>(false) { _allowRaiseReset = false };
            // Built last because RootNode subscribes to _addedEntities and _deletedEntities, which
            // must already exist.
            _queryTree = new RootNode(this);
        }

        /// <summary>
        /// Gets the BaseQuery&lt;T&gt; object defines the server query and mapping between client/server entities.
        /// </summary>
        public new BaseQuery<T> BaseQuery { get { return (BaseQuery<T>)base.BaseQuery; } }

        /// <summary>
        /// Gets an IObservableSource containing collection of loaded entities of type T.
        /// </summary>
        public IObservableSource<T> Entities { get { return _currentEntities; } }

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator() {
            return Entities.GetEnumerator();
        }

        protected override IEnumerator GetEnumeratorCore() {
            return Entities.GetEnumerator();
        }

        #endregion

        internal void OnEntityModified(T entity, string[] modifiedProps) {
            // Entities not loaded into this table have no cached results to update.
            if (!_currentEntities.Contains(entity)) return;
            // A property name is given only when exactly one property changed, null when none or
            // several did.
            _currentEntities.TriggerModified(entity, modifiedProps.Length == 1 ? modifiedProps[0] : null);
            _queryTree.OnEntityModified(entity, modifiedProps);
        }

        /// <summary>
        /// Requests the specified entities from datasource asynchronously.
        /// If the query is as same as/smaller than a previous one,
        /// the request is served by local cache without roundtrip to datasource.
        /// </summary>
        /// <param name="request">The request holding an optional query to limit the returned query result.</param>
        /// <returns>A ClientQueryResult&lt;T&gt; instance which represents the result of the query.</returns>
        public ClientQueryResult<T> Request(ClientTableRequest<T> request) {
            return new ClientQueryResult<T>(_queryTree.Request(request));
        }

        /// <summary>
        /// Only entities of type T can appear in this table's cached results, so others are
        /// filtered out before invalidation.
        /// </summary>
        internal override void InvalidateQueriesFor(IEnumerable<object> entities) {
            var hashset = new HashSet<T>(entities.OfType<T>());
            _queryTree.Invalidate(hashset);
        }
        internal override void InvalidateAllQueries() {
            _queryTree.Invalidate();
        }

        internal BaseDataView<T>.SourceUpdater CreateViewUpdater(BaseDataView<T> view) {
            return new Updater(view, this);
        }
        class Updater : BaseDataView<T>.SourceUpdater {
            ClientTable<T> _table;
            public Updater(BaseDataView<T> owner, ClientTable<T> table) : base(owner) {
                _table = table;
            }
            public override bool CanAddNew {
                get { return _owner.ItemFactory.CanCreate; }
            }

            public override void AddNew(ItemAddingOutput output) {
                var newItem = _owner.ItemFactory.Create();
                _table.AddEntity(newItem);
            }

            public override bool CanDelete {
                get { return true; }
            }

            public override void Delete(ViewRow row) {
                _table.DeleteEntity((T)row.Value);
            }

            public override bool CanClear {
                get { return true; }
            }

            public override void Clear() {
                _table.ClearEntities();
            }
        }

        public override void AddEntity(object entity) {
            AddEntity((T)entity);
        }

        internal virtual void AddEntity(T entity) {
            Argument.NotNull(entity, "entity");
            // Adding an entity that is already loaded does nothing, so a repeated add never
            // produces a duplicate.
            if (_currentEntities.Contains(entity)) return;
            AddEntityCore(entity);
        }

        protected abstract void AddEntityCore(T entity);

        internal void DeleteEntity(T entity) {
            var state = GetEntityState(entity);
            // Detached or already deleted entities have nothing to delete, so the call does
            // nothing.
            if (state == EntityState.Detached || state == EntityState.Deleted) return;
            DeleteEntityCore(entity);
        }
        protected abstract void DeleteEntityCore(T entity);

        internal void ClearEntities() {
            ClearEntitiesCore();
        }
        protected abstract void ClearEntitiesCore();

        internal abstract EntityState GetEntityState(T entity);
        internal abstract void Attach(T entity);
        internal abstract void Detach(T entity);

        protected class CurrentEntitySet : ObservableSet<T> {
            public CurrentEntitySet() : base(false) { }

            internal void TriggerModified(T entity, string propertyName) {
                OnChanged(entity, SourceChangeType.Modify, propertyName);
            }
        }

        /// <summary>
        /// ObservableCollection.Clear raises Reset with no old items, so the removed items are kept
        /// in BeforeClearing while the Reset handlers run.
        /// </summary>
        protected class NewItemCollection : System.Collections.ObjectModel.ObservableCollection<T> {
            public T[] BeforeClearing;
            protected override void ClearItems() {
                // Clearing an empty collection raises no event, so BeforeClearing is never read as
                // null.
                if (Count == 0) return;
                BeforeClearing = Items.ToArray();
                base.ClearItems();
                BeforeClearing = null;
            }
        }
    }
}
