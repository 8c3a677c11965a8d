/*
 * Client cache over an Entity Framework context, built from either a DbContext or an
 * ObjectContext. Each construction path leaves ObjectContext set, and the database, scope,
 * eviction and transaction source all wrap that ObjectContext. Saving, rejecting and accepting
 * changes run inside the AcceptingChanges scope. Entity sets are resolved from the metadata
 * workspace: by container and CLR type with a per-pair cache, or by name across all conceptual
 * containers. Static RegisterContext overloads pass registration to C1EntityDataSourceScope after
 * checking the declared context type.
 */
using System;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using C1.Data.ClientDb;
using C1.Data.Transactions;
using C1.LiveLinq;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Utils;

namespace C1.Data.Entities
{
	public class EntityClientCache : ClientCacheBase
	{
		private DbContext _dbContext;

		static EntityClientCache()
		{
			EntityCollectionPropertyDescriptorInitializer.Init();
		}

		public ObjectContext ObjectContext { get; private set; }

		internal override object InternalContext
		{
			get { return ObjectContext; }
		}

		public DbContext DbContext
		{
			get { return _dbContext; }
			private set
			{
				// Assigning a DbContext also sets ObjectContext through IObjectContextAdapter,
				// keeping both properties on the same underlying context.
				if (_dbContext == value) return;
				_dbContext = value;
				ObjectContext = ((IObjectContextAdapter)value).ObjectContext;
			}
		}
		
		private readonly Dictionary<string, Type, EntitySetBase> _entitySetCache = new Dictionary<string, Type, EntitySetBase>();
		public EntityClientCache(DbContext baseContext)
		{
			Argument.NotNull(baseContext, "dbContext");
			this.DbContext = baseContext;
		}
		/// <summary>
		/// On this path DbContext stays null; only ObjectContext is set.
		/// </summary>
		public EntityClientCache(ObjectContext baseContext)
		{
			Argument.NotNull(baseContext, "objectContext");
			this.ObjectContext = baseContext;
		}

		internal new EntityDatabase Database
		{
			get { return (EntityDatabase)base.Database; }
		}

		internal override ClientDatabase CreateDatabase()
		{
			return new EntityDatabase(ObjectContext);
		}

		internal override ClientScope CreateScopeCore()
		{
			return new EntityClientScope(this);
		}

		public new EntityClientScope CreateScope()
		{
			return (EntityClientScope)base.CreateScope();
		}

		public static EntityClientCache GetDefault(Type contextType)
		{
			return C1EntityDataSourceScope.GetDefault(contextType);
		}

		public static IDisposable RegisterContext(ObjectContext context, Type contextType)
		{
			Argument.NotNull(context, "context");
			Argument.NotNull(contextType, "contextType");

			// The declared type may be a base of the actual context, for example registering a
			// derived context under its base type; an unrelated type throws ArgumentException.
			if(!contextType.IsAssignableFrom(context.GetType()))
				throw new ArgumentException(EMData.ClientCache_ContextTypeIsNotAssignableFromSpecified.InvariantFormat(contextType, context.GetType()), "context");

			return C1EntityDataSourceScope.RegisterContext(context, contextType);
		}

		public static IDisposable RegisterContext(ObjectContext context)
		{
			Argument.NotNull(context, "context");
			// Without an explicit type, the context is registered under its runtime type.
			return RegisterContext(context, context.GetType());
		}

		public static IDisposable RegisterContext(DbContext context, Type contextType)
		{
			Argument.NotNull(context, "context");
			Argument.NotNull(contextType, "contextType");
			if(!contextType.IsAssignableFrom(context.GetType()))
				throw new ArgumentException(EMData.ClientCache_ContextTypeIsNotAssignableFromSpecified.InvariantFormat(contextType, context.GetType()), "context");
			
			return C1EntityDataSourceScope.RegisterContext(context, contextType);
		}

		public static IDisposable RegisterContext(DbContext context)
		{
			Argument.NotNull(context, "context");
			return RegisterContext(context, context.GetType());
		}

		internal override CacheEviction CreateCacheEviction()
		{
			return new EntityCacheEviction(this);
		}
		

		internal override ITransactableSource CreateTransactableSource()
		{
			return new EntityTransactionSource(ObjectContext);
		}

		internal override IDisposable SaveChangesCore(Action<Exception> callback = null)
		{
			// Saving is synchronous: if SaveChanges throws, the exception propagates and the
			// callback is not called. The callback receives null only after a successful save.
			using (AcceptingChanges())
				ObjectContext.SaveChanges();
			if (callback != null)
				callback(null);
			return Disposable.Empty; //it's synchronous, this needs to be blocking
		}

		internal override void RejectChangesCore()
		{
			using (AcceptingChanges())
			{
				var objectStateEntries = new List<ObjectStateEntry>();
				// Added entries are deleted and not collected. Deleted entries are restored to
				// Unchanged and collected, and Modified entries are collected as they are.
				foreach (var entry in ObjectContext.ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Modified | EntityState.Deleted))
				{
					switch (entry.State)
					{
						case EntityState.Added:
							entry.Delete();
							continue;
						case EntityState.Deleted:
							entry.ChangeState(EntityState.Unchanged);
							break;
						case EntityState.Modified:
							break;
						default:
							continue;
					}
					objectStateEntries.Add(entry);
				}
				if (objectStateEntries.Any())
				{
					// StoreWins overwrites current values with store values for the collected
					// entities, which are then marked Unchanged.
					ObjectContext.Refresh(RefreshMode.StoreWins, objectStateEntries.Select(e => e.Entity));
					foreach (var e in objectStateEntries)
						e.ChangeState(EntityState.Unchanged);
				}
			}
		}

		
		public void AcceptChanges()
		{
			using (AcceptingChanges())
				ObjectContext.AcceptAllChanges();
		}

		internal EntitySetBase GetEntitySet(string entityContainer, Type entityType)
		{
			EntitySetBase eset;
			// Results are cached per (container, CLR type) pair, so each metadata lookup runs at
			// most once per pair.
			if (!_entitySetCache.TryGetValue(entityContainer, entityType, out eset))
			{
				_entitySetCache[entityContainer, entityType] = eset = EntityUtil.GetEntitySet(ObjectContext.MetadataWorkspace, entityContainer, entityType);
			}
			return eset;
		}

		internal EntitySetBase GetEntitySet(string entitySetName, bool throwIfNotFound = true)
		{
			// Searches every conceptual-space container and takes the first set with that name;
			// returns null only when throwIfNotFound is false.
			var result = ObjectContext.MetadataWorkspace.GetItems<EntityContainer>(DataSpace.CSpace)
				.SelectMany(c => c.BaseEntitySets.Where(es => es.Name == entitySetName))
				.FirstOrDefault();

			if (result == null & throwIfNotFound)
				throw new InvalidOperationException(EMData.EF_EntitySetNotFoundByName.InvariantFormat(entitySetName));

			return result;
		}

		internal Type GetClrType(string entitySetName)
		{
			// Uses the throwing lookup, so an unknown set name raises InvalidOperationException.
			return EntityUtil.GetClrType(ObjectContext, GetEntitySet(entitySetName).ElementType);
		}
	}
}
