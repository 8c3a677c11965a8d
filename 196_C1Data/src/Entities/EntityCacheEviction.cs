/*
 * Cache eviction over every entity the ObjectContext tracks, with references included. Change
 * state and detaching go through the context's ObjectStateManager.
 */
using System.Linq;
using System.Data.Entity;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using C1.Data.ClientDb;

namespace C1.Data.Entities
{
	internal class EntityCacheEviction : CacheEviction
	{
		protected override bool ShouldIncludeReferences
		{
			get { return true; }
		}
		public EntityCacheEviction(EntityClientCache clientCache)
			: base(clientCache)
		{
		}

		protected override IEnumerable<object> GetAllEntities()
		{
			return ((EntityClientCache)ClientCache).ObjectContext.ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Deleted | EntityState.Modified | EntityState.Unchanged).Select(e => e.Entity);
		}

		protected override bool IsChanged(object entity)
		{
			var state = ((EntityClientCache)ClientCache).ObjectContext.ObjectStateManager.GetObjectStateEntry(entity).State;
			// True when the state has no bits outside Added, Deleted and Modified: Added (4) gives
			// 4 & 28 = 4, true; Unchanged (2) gives 0, false.
			return (state & (EntityState.Added | EntityState.Deleted | EntityState.Modified)) == state;
		}

		protected override void Detach(object entity)
		{
			((EntityClientCache)ClientCache).ObjectContext.Detach(entity);
		}
	}
}
