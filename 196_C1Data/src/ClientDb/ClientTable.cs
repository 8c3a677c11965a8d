/*
 * Base for a table that serves one entity type within a client database. A table takes its group
 * and base query at construction; the database, entity type and disposed state are all read
 * through the group and are never stored. Subclasses supply enumeration, adding entities, repair
 * and query invalidation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.Data.ClientDb.Metadata;

namespace C1.Data.ClientDb
{
	#region ClientTable API

	abstract class ClientTable : IEnumerable
	{
		internal abstract void InvalidateQueriesFor(IEnumerable<object> entities);

		internal abstract void InvalidateAllQueries();

		public abstract void Repair();

		public abstract void AddEntity(object entity);

		/// <summary>
		/// Non-generic enumeration is routed here so each subclass decides what the table yields.
		/// </summary>
		protected abstract IEnumerator GetEnumeratorCore();

		//-------------------------------------------------------------------------------------------------
		public ClientTable(ClientTableGroup group, BaseQuery baseQuery)
		{
			Group = group;
			BaseQuery = baseQuery;
		}

		//-------------------------------------------------------------------------------------------------
		public ClientTableGroup Group { get; private set; }

		//-------------------------------------------------------------------------------------------------
		protected ClientDatabase Database => Group.Database;

		//-------------------------------------------------------------------------------------------------
		public ClientEntityType EntityType => Group.EntityType;

		//-------------------------------------------------------------------------------------------------
		public BaseQuery BaseQuery { get; private set; }

		//-------------------------------------------------------------------------------------------------
		internal bool IsDisposed => Group.IsDisposed;

		//-------------------------------------------------------------------------------------------------
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumeratorCore();
		}

		//-------------------------------------------------------------------------------------------------
		protected void CheckDisposed()
		{
			// Disposal is tracked by the group, so every table sharing a group becomes unusable
			// together; subclasses call this before doing work.
			if (IsDisposed)
				throw new ObjectDisposedException(nameof(ClientTable));
		}
	}

	#endregion ClientTable API
}
