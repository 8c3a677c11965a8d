/*
 * Root query over one Entity Framework entity set, identified by set name and database. The remote
 * query is created on first access and reused.
 */
using System.Data.Entity.Core.Objects;
using C1.Data.ClientDb;

namespace C1.Data.Entities
{
	internal class EntityBaseQuery<T> : BaseQuery<T>
	{
		private IRemoteQuery<T> _query;

		public string EntitySetName { get; private set; }

		public new EntityDatabase Database
		{
			get { return (EntityDatabase)base.Database; }
		}

		public override IRemoteQuery<T> Query
		{
			get
			{
				if (_query == null)
					_query = new EntityRemoteQuery<T>(Database, Database.Context.CreateQuery<T>("[" + EntitySetName + "]"), null);
				return _query;
			}
		}

		public EntityBaseQuery(EntityDatabase db, string entitySetName) : base(db)
		{
			this.EntitySetName = entitySetName;
		}

		public override bool Equals(BaseQuery other)
		{
			var oeq = other as EntityBaseQuery<T>;
			// Two queries are equal only with the same set name and the same database; the hash
			// code combines the same two values.
			return oeq != null
				? (EntitySetName == oeq.EntitySetName) && Database == other.Database
				: false;
		}

		public override int GetHashCode()
		{
			return EntitySetName.GetHashCode() ^ Database.GetHashCode();
		}
	}
}
