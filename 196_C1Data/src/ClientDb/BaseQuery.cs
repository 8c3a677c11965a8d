/*
 * Base for query keys bound to a ClientDatabase; subclasses define equality and hashing so the
 * database can index tables by query.
 */
using System;

namespace C1.Data.ClientDb
{
	internal abstract class BaseQuery : IEquatable<BaseQuery>
	{
		public ClientDatabase Database { get; private set; }

		public abstract Type EntityType { get; }

		public abstract bool Equals(BaseQuery other);
		public abstract override int GetHashCode();

		public BaseQuery(ClientDatabase db)
		{
			Database = db;
		}

		public override bool Equals(object obj)
		{
			// Non-BaseQuery arguments become null, leaving the typed overload to decide.
			return Equals(obj as BaseQuery);
		}
	}

	internal abstract class BaseQuery<T> : BaseQuery
	{
		public override Type EntityType
		{
			get { return typeof(T); }
		}

		public BaseQuery(ClientDatabase db)
			: base(db)
		{ }

		public abstract IRemoteQuery<T> Query { get; }
	}
}
