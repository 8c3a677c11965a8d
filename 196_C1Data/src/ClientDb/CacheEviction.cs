/*
 * Evicts entities from a client cache. Anything GetAllEntities returns is detached unless a scope
 * locks it, it has pending changes, it is reachable from such entities, or its type is or derives
 * from a locked type. PerformEviction gathers the needed set, expands it through collections and,
 * when a subclass allows, relationships, filters out everything else, detaches it and then has the
 * database invalidate queries covering those entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Data.ClientDb.Metadata;

namespace C1.Data.ClientDb
{
	internal abstract class CacheEviction
	{
		protected ClientCacheBase ClientCache { get; private set; }

		private IEnumerable<EntityReferenceTracker> EntityRefs
		{
			get { return ClientCache.Scopes.Select(c => c.EntityTracker); }
		}

		public CacheEviction(ClientCacheBase clientCache)
		{
			ClientCache = clientCache;
		}

		protected abstract bool ShouldIncludeReferences { get; }

		/// <summary>
		/// Breadth-first closure: only newly added items are queued, so cycles between entities
		/// terminate. Collections are flattened into their elements, and other objects have their
		/// relationships followed only when ShouldIncludeReferences is true.
		/// </summary>
		private void ExpandRefs(HashSet<object> items)
		{
			// Ensure that referenced entities are loaded
			var entitiesToProcess = new Queue<object>(items);

			Action<object> queueEntity = e =>
			{
				if (items.Add(e))
					entitiesToProcess.Enqueue(e);
			};
			
			Action<IEnumerable<Object>> queueAll = es => { foreach (var m in es) queueEntity(m); };

			var db = ClientCache.Database;

			ClientEntityType lastEntityType = null;

			while (entitiesToProcess.Any())
			{
				var e = entitiesToProcess.Dequeue();
				if (e is System.Collections.IEnumerable)
					queueAll(((System.Collections.IEnumerable)e).OfType<object>());
				else if (ShouldIncludeReferences)
				{
					var type = e.GetType();
					// Remembers the last entity type so runs of same-typed entities skip the
					// lookup; objects with no entity metadata are skipped.
					if (lastEntityType == null || lastEntityType.ClrType != type)
					{
						var entityType = db.GetEntityType(e.GetType());
						if (entityType == null)
							continue;
						lastEntityType = entityType;
					}

					queueAll(lastEntityType.ExtractRelationships(e));
				}
			}
		}

		protected abstract IEnumerable<object> GetAllEntities();
		protected abstract bool IsChanged(object entity);
		protected abstract void Detach(object entity);

		public void PerformEviction()
		{
			var allItems = GetAllEntities();
			var allItemsList = allItems.ToList();

			// locked + dirty
			var neededEntities = new HashSet<object>(
				EntityRefs.SelectMany(t => t.LockedEntities)
				.Concat(allItemsList.Where(IsChanged)));

			// Inelegant, but easier to implement with references and similar bits when using a grab bag to
			// specify necessary items.
			ExpandRefs(neededEntities);

			// locked
			var neededEntityTypes = new HashSet<Type>(
				EntityRefs
				.SelectMany(e => e.LockedEntityTypes)
				);

			// IsAssignableFrom also keeps instances of subclasses of a locked type, not just exact
			// matches.
			var unlocked = allItemsList
				.Where(e => !neededEntityTypes.Contains(e.GetType()) && !neededEntities.Contains(e) && !neededEntityTypes.Any(bt => bt.IsAssignableFrom(e.GetType())))
				.ToList();

			if (unlocked.Count == 0)
				return;

			foreach (var item in unlocked)
				Detach(item);

			ClientCache.Database.InvalidateQueriesFor(unlocked);
		}
	}
}
