// The Entity Framework edition of the data source layer that no part holds, written from its callers
// (EntityClientCache, 125's C1DataSource): the data source scope with the default caches per context type, and the
// view source of an entity set.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using C1.Data.DataSource;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Utils;

namespace C1.Data.Entities
{
    /// <summary>
    /// The scope of a data source over an Entity Framework context. Each context type has one default cache:
    /// the cache of a context registered for that type, else of a context created with the type's parameterless
    /// constructor.
    /// </summary>
    public class C1EntityDataSourceScope : C1DataSourceScope
    {
        private static readonly Dictionary<Type, EntityClientCache> _defaults = new Dictionary<Type, EntityClientCache>();

        internal C1EntityDataSourceScope(IC1DataSource owner) : base(owner)
        {
        }

        internal override ClientCacheBase CreateDefaultClientCache(Type contextType)
        {
            return GetDefault(contextType);
        }

        public static EntityClientCache GetDefault(Type contextType)
        {
            Argument.NotNull(contextType, "contextType");
            EntityClientCache cache;
            if (!_defaults.TryGetValue(contextType, out cache) || cache.IsDisposed)
            {
                var context = Activator.CreateInstance(contextType);
                var dbContext = context as DbContext;
                cache = dbContext != null ? new EntityClientCache(dbContext) : new EntityClientCache((ObjectContext)context);
                _defaults[contextType] = cache;
            }
            return cache;
        }

        /// <summary>Makes a cache of the given context the default of the context type until the result is disposed.</summary>
        public static IDisposable RegisterContext(ObjectContext context, Type contextType)
        {
            return Register(new EntityClientCache(context), contextType);
        }

        public static IDisposable RegisterContext(DbContext context, Type contextType)
        {
            return Register(new EntityClientCache(context), contextType);
        }

        private static IDisposable Register(EntityClientCache cache, Type contextType)
        {
            EntityClientCache previous;
            _defaults.TryGetValue(contextType, out previous);
            _defaults[contextType] = cache;
            return Disposable.Create(() =>
            {
                EntityClientCache current;
                if (_defaults.TryGetValue(contextType, out current) && current == cache)
                {
                    if (previous != null && !previous.IsDisposed)
                        _defaults[contextType] = previous;
                    else
                        _defaults.Remove(contextType);
                }
                cache.Dispose();
            });
        }

        /// <summary>The ObjectContext of a context object (an ObjectContext, or a DbContext's), or null.</summary>
        public static ObjectContext GetObjectContext(object context)
        {
            var objectContext = context as ObjectContext;
            if (objectContext != null)
                return objectContext;
            var adapter = context as IObjectContextAdapter;
            return adapter == null ? null : adapter.ObjectContext;
        }
    }

    /// <summary>A view source over an entity set of the data source's context.</summary>
    public class EntityViewSource : ClientViewSource
    {
        /// <summary>The entity set the rows come from.</summary>
        public string EntitySetName { get; set; }

        internal override View CreateBaseView(ClientScope scope)
        {
            var entityScope = (EntityClientScope)scope;
            return entityScope.GetItems(EntitySetName);
        }

        internal override Type GetExpectedItemType()
        {
            var cache = DataSourceOwner == null || DataSourceOwner.ClientScope == null ? null : DataSourceOwner.ClientScope.ClientCache as EntityClientCache;
            return cache == null || string.IsNullOrEmpty(EntitySetName) ? typeof(object) : cache.GetClrType(EntitySetName);
        }
    }
}
