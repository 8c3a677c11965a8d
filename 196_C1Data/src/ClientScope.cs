using System;
using System.Collections.Generic;
using System.Reflection;
using C1.Data.ClientDb;
using C1.Data.ClientViews;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Relation;

namespace C1.Data
{
    /// <summary>
    /// Provides a scope for working with client views.
    /// </summary>
    public class ClientScope : IDisposable, IItemFactoryProvider
    {
        /// <summary>
        /// Holds this scope's entity references. They keep entities in the client cache until the
        /// scope is released.
        /// </summary>
        ClientDb.EntityReferenceTracker _entityTracker = new ClientDb.EntityReferenceTracker();
        /// <summary>
        /// Resolved once through reflection so that GetItems(BaseQuery) can reach the generic
        /// overload when the entity type is only known at run time.
        /// </summary>
        MethodInfo _getItemsMethod = typeof(ClientScope).GetMethod("GetItemsLateBound", BindingFlags.NonPublic | BindingFlags.Instance);
        bool _disposed;

        /// <summary>
        /// Gets the client cache this scope is associated with.
        /// </summary>
        public ClientCacheBase ClientCache { get; private set; }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public ClientScope(ClientCacheBase clientCache)
        {
            Argument.NotNull(clientCache, "clientCache");
            ClientCache = clientCache;
            // Registration happens in the constructor, and Dispose unregisters, so the cache
            // always knows every live scope.
            clientCache.AddScope(this);
        }

        /// <summary>
        /// Releases all client views associated with this scope.
        /// </summary>
        public void Dispose()
        {
            // The flag is set before unregistering, so later AddRef or GetItems calls throw
            // instead of touching a removed scope.
            _disposed = true;
            ClientCache.RemoveScope(this);
        }

        internal void CheckDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);
        }

        internal ClientDb.EntityReferenceTracker EntityTracker
        {
            get { return _entityTracker; }
        }

        Dictionary<ClientDb.BaseQuery, object> _views = new Dictionary<ClientDb.BaseQuery, object>();

        /// <summary>
        /// Starts with an empty handler, so Refresh can raise the event without a null check.
        /// </summary>
        internal event Action RefreshNeeded = () => { };

        /// <summary>
        /// Adds a reference to the specified entity.
        /// </summary>
        /// <remarks>
        /// This forces the entity to remain in the local cache until all
        /// <see cref="ClientScope" /> instances that hold such a reference have been disposed.
        /// </remarks>
        /// <param name="entity">the entity to add a reference to</param>
        public void AddRef(object entity)
        {
            CheckDisposed();
            _entityTracker.AddRef(entity);
        }

        /// <summary>
        /// Removes a reference to the specified entity as added through <see cref="AddRef(Object)" />.
        /// </summary>
        /// <param name="entity">the entity to release</param>
        /// <returns><c>true</c> if the entity was still referenced by another scope, <c>false</c> otherwise.</returns>
        public bool Release(object entity)
        {
            // Release skips CheckDisposed, so references can still be dropped after Dispose.
            return _entityTracker.Release(entity);
        }

        /// <summary>
        /// Creates a reference on all entities of the specified type currently in the client cache.
        /// </summary>
        /// <remarks>
        /// This forces the entities to remain in the local cache until all
        /// <see cref="ClientScope" /> instances that hold such a reference have been disposed.
        /// </remarks>
        /// <param name="entityType">an entity type</param>
        public void AddRef(Type entityType)
        {
            CheckDisposed();
            _entityTracker.AddRef(entityType);
        }

        /// <summary>
        /// Removes references on all entities of the specified type as added through 
        /// <see cref="AddRef(Type)" />.
        /// </summary>
        /// <param name="entityType">the entity to release</param>
        /// <returns><c>true</c> if any entity was still referenced by another scope, <c>false</c> otherwise.</returns>
        public bool Release(Type entityType)
        {
            return _entityTracker.Release(entityType);
        }

        internal virtual EntityRefBag CreateEntityRefBag(int maxPinCount = 5)
        {
            return new EntityRefBag(this, maxPinCount);
        }

        internal ClientView<T> GetItems<T>(BaseQuery<T> baseQuery)
        {
            CheckDisposed();
            object view;

            // Views are cached per query. Repeated requests for the same query return the same
            // view instance within this scope.
            if (!_views.TryGetValue(baseQuery, out view))
            {
                var clientTable = ClientCache.Database.GetTable(baseQuery);
                var activeObjects = new BaseDataSetView<T>(clientTable.Entities, true);
                // The updater is attached after construction because it needs the view instance
                // itself.
                activeObjects._updater = clientTable.CreateViewUpdater(activeObjects);

                _views[baseQuery] = view = new BaseDataClientView<T>(this, clientTable, activeObjects).Wrapper;
            }

            return (ClientView<T>)view;
        }
        
        /// <summary>
        /// The method is found by name through reflection, so it must keep its name and must not be
        /// removed as unused.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [SmartAssembly.Attributes.DoNotPrune]
        internal ClientView<T> GetItemsLateBound<T>(BaseQuery<T> baseQuery)
        {
            return GetItems(baseQuery);
        }

        internal IClientView GetItems(BaseQuery baseQuery)
        {
            // Builds the closed generic method for the query's entity type. Exceptions thrown
            // inside GetItems arrive wrapped by Invoke.
            return (IClientView)_getItemsMethod.MakeGenericMethod(baseQuery.EntityType)
                                               .Invoke(this, new object[] { baseQuery });
        }

        ItemFactory<T> IItemFactoryProvider.Provide<T>()
        {
            return ProvideItemFactory<T>();
        }

        internal virtual ItemFactory<T> ProvideItemFactory<T>()
        {
            // Returns null unless a derived scope overrides it.
            return null;
        }

        internal void Refresh()
        {
            RefreshNeeded();
        }
    }
}
