// The client cache core of C1.Data that no part holds, written from its callers: the Entity Framework client cache
// (EntityClientCache), the scopes, the cache eviction and the data source. ClientCacheBase owns the client database,
// its scopes and the save/reject steps that its edition (EntityClientCache) carries out.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using C1.Data.ClientDb;
using C1.Data.Transactions;
using C1.LiveLinq.Utils;

namespace C1.Data
{
    /// <summary>
    /// A client-side cache of entities of one data context. Views are taken through a <see cref="ClientScope"/>.
    /// </summary>
    public abstract class ClientCacheBase : IDisposable
    {
        private ClientDatabase _database;
        private readonly List<ClientScope> _scopes = new List<ClientScope>();

        internal ClientCacheBase()
        {
        }

        /// <summary>The data context the cache works on.</summary>
        internal abstract object InternalContext { get; }

        internal ClientDatabase Database
        {
            get
            {
                if (_database == null)
                    _database = CreateDatabase();
                return _database;
            }
        }

        internal abstract ClientDatabase CreateDatabase();

        internal abstract ClientScope CreateScopeCore();

        internal abstract CacheEviction CreateCacheEviction();

        internal abstract ITransactableSource CreateTransactableSource();

        internal abstract IDisposable SaveChangesCore(Action<Exception> callback = null);

        internal abstract void RejectChangesCore();

        /// <summary>Creates a new scope on this cache.</summary>
        public ClientScope CreateScope()
        {
            CheckDisposed();
            return CreateScopeCore();
        }

        internal IEnumerable<ClientScope> Scopes => _scopes;

        internal void AddScope(ClientScope scope)
        {
            CheckDisposed();
            _scopes.Add(scope);
        }

        internal void RemoveScope(ClientScope scope)
        {
            _scopes.Remove(scope);
        }

        /// <summary>Holds back the tables' step-by-step sync while the cache itself changes many entities at once
        /// (saving, rejecting); when the outermost block ends the tables are rebuilt from the context's state.</summary>
        internal IDisposable AcceptingChanges()
        {
            return Database.BulkChanges();
        }

        /// <summary>Occurs before changes are saved; setting Cancel stops the save.</summary>
        public event EventHandler<CancelEventArgs> SavingChanges;

        /// <summary>Occurs after changes were saved, or the save failed.</summary>
        public event EventHandler<SavedChangesEventArgs> SavedChanges;

        /// <summary>Saves every change made through the cache to the data source.</summary>
        public void SaveChanges()
        {
            CheckDisposed();
            var saving = new CancelEventArgs();
            SavingChanges?.Invoke(this, saving);
            if (saving.Cancel)
                return;
            Exception error = null;
            try
            {
                SaveChangesCore(e => error = e);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            var saved = new SavedChangesEventArgs(error);
            SavedChanges?.Invoke(this, saved);
            if (error != null && !saved.Handled)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Drops every change not yet saved.</summary>
        public void RejectChanges()
        {
            CheckDisposed();
            RejectChangesCore();
        }

        public bool IsDisposed { get; private set; }

        internal void CheckDisposed()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
        }

        public virtual void Dispose()
        {
            if (IsDisposed) return;
            foreach (var scope in _scopes.ToList())
                scope.Dispose();
            if (_database != null)
                _database.Dispose();
            IsDisposed = true;
        }
    }

    /// <summary>Event data of SavedChanges: the error of a failed save, which a handler may mark handled.</summary>
    public class SavedChangesEventArgs : EventArgs
    {
        public SavedChangesEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; private set; }

        public bool Succeeded => Error == null;

        /// <summary>Set to true to keep SaveChanges from throwing the error.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>Keeps the entities of some query results in the cache while the results are held: each held
    /// result's items get a reference in the scope. With a limit above zero, the oldest results are let go first.</summary>
    internal class EntityRefBag
    {
        private readonly ClientScope _scope;
        private readonly int _maxPinCount;
        private readonly List<KeyValuePair<ClientQuery, object[]>> _pins = new List<KeyValuePair<ClientQuery, object[]>>();

        public EntityRefBag(ClientScope scope, int maxPinCount)
        {
            _scope = scope;
            _maxPinCount = maxPinCount;
        }

        public void Add<T>(ClientTable<T> table, IClientQueryResult<T> result)
        {
            Remove(result.Query);
            Action pin = () =>
            {
                if (result.State != QueryResultState.Success)
                    return;
                var items = result.Items.Cast<object>().ToArray();
                foreach (var item in items)
                    _scope.AddRef(item);
                _pins.Add(new KeyValuePair<ClientQuery, object[]>(result.Query, items));
                while (_maxPinCount > 0 && _pins.Count > _maxPinCount)
                    Remove(_pins[0].Key);
            };
            result.Finished += pin;
        }

        public void Remove(ClientQuery query)
        {
            int index = _pins.FindIndex(p => Equals(p.Key, query));
            if (index < 0) return;
            foreach (var item in _pins[index].Value)
                _scope.Release(item);
            _pins.RemoveAt(index);
        }

        public void Clear()
        {
            while (_pins.Count > 0)
                Remove(_pins[0].Key);
        }
    }
}

namespace C1.Data.Transactions
{
    /// <summary>The entities of a data context as a transaction source: their states, snapshots and rejection.</summary>
    internal interface ITransactableSource : IEnumerable<object>, INotifyCollectionChanged
    {
        int StoreVersion { get; }
        void IncreaseStoreVersion();
        void DetectChanges();
        void RejectChanges(object item);
        bool IsUnchanged(object item);
        bool IsDetached(object item);
        object TakeSnapshot(object item);
        void RestoreEntityState(object entity, object snapshot);
    }
}
