/*
 * Abstract client-side database that groups tables by CLR entity type and by query key. Table
 * groups are created lazily through reflection so a runtime Type can reach the generic
 * CreateTableGroupCore; tables are created on first request per BaseQuery and registered in their
 * group. BulkChanges nests suspensions and runs Repair once when the outermost one ends, and
 * RegisterDependent chains change callbacks along a property path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using C1.Data.ClientDb.Metadata;
using C1.LiveLinq.Utils;
using SmartAssembly.Attributes;

namespace C1.Data.ClientDb
{
    internal abstract class ClientDatabase : IDisposable, IRepairable, IClientMetadataWorkspace
	{
        /// <summary>
        /// Generic CreateTableGroup, closed over a runtime type in GetTableGroup; it is looked up
        /// by name, so renaming that method breaks group creation.
        /// </summary>
        private static readonly MethodInfo _methodCreateTableGroup = typeof(ClientDatabase).GetMethod("CreateTableGroup", BindingFlags.NonPublic | BindingFlags.Instance);
        private readonly Dictionary<Type, ClientTableGroup> _tableGroups = new Dictionary<Type, ClientTableGroup>();

        /// <summary>
        /// Keyed by BaseQuery, so lookups depend on the subclasses' Equals and GetHashCode.
        /// </summary>
        internal Dictionary<BaseQuery, ClientTable> _tables = new Dictionary<BaseQuery, ClientTable>();
        private int _suspendSync;

        protected IEnumerable<ClientTableGroup> TableGroups
        {
            get { return _tableGroups.Values; }
        }

        public IEnumerable<ClientTable> Tables
        {
            get { return _tables.Values; }
        }

		public virtual bool IsValidEntityType(Type clrType)
		{
			// Rejects primitives, structs and types from this library's own assembly; for example
			// string passes while int does not.
			return !clrType.IsPrimitive && !clrType.IsValueType && clrType.Assembly != typeof(ClientDatabase).Assembly;
		}

		public bool IsDisposed { get; private set; }

		public virtual void Dispose()
		{
			IsDisposed = true;

			foreach (var tableGroup in TableGroups)
				tableGroup.Dispose();
		}

		internal void CheckDisposed()
		{
			if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
		}

		[DoNotObfuscate, DoNotPrune]
        internal ClientTableGroup<T> CreateTableGroup<T>()
		{
			return CreateTableGroupCore<T>();
		}

        protected abstract ClientTableGroup<T> CreateTableGroupCore<T>();

		internal ClientTableGroup GetTableGroup(Type clrType, bool create = true)
		{
            // Overrides can map a proxy type to its entity type here so both share one group.
            clrType = StripProxyType(clrType);

            if (!IsValidEntityType(clrType))
                return null;

			ClientTableGroup result;
			// With create false a missing group yields null instead of being built.
			if (!_tableGroups.TryGetValue(clrType, out result) && create)
			{
			    result = (ClientTableGroup) _methodCreateTableGroup.MakeGenericMethod(clrType).Invoke(this, null);
            
                _tableGroups[clrType] = result;
			}

			return result;
		}

	    protected virtual Type StripProxyType(Type type)
	    {
            return type;
	    }

		[DoNotObfuscate, DoNotPrune]
		public ClientEntityType GetEntityType(Type clrType)
		{
            clrType = StripProxyType(clrType);

		    if (!IsValidEntityType(clrType))
				return null;

			// The group is created if missing, since GetTableGroup defaults create to true.
			return GetTableGroup(clrType).EntityType;
		}

		public ClientTable<T> GetTable<T>(BaseQuery<T> baseQuery)
		{
			CheckDisposed();

			if (!IsValidEntityType(typeof(T)))
				throw new InvalidOperationException((EMData.ClientDb_InvalidEntityType.InvariantFormat(typeof(T))));

			ClientTable result;
			if (!_tables.TryGetValue(baseQuery, out result))
			{
				var tableGroup = (ClientTableGroup<T>) GetTableGroup(typeof(T));

			    // Double check _tables to detect the case where a recursive call to GetTable created a table
			    // for this baseQuery while executing one of the protected/virtual methods below.
				if (!_tables.TryGetValue(baseQuery, out result))
				{
          result = CreateTable(tableGroup, baseQuery);
					tableGroup.AddTable(result);
				}
			}

			return (ClientTable<T>) result;
		}

		public IEnumerable<ClientTable> FindTables(Type entityType)
		{
            entityType = StripProxyType(entityType);

            ClientTableGroup tableGroup;
			// Does not create a group: an unknown type gives an empty sequence.
			if (_tableGroups.TryGetValue(entityType, out tableGroup))
				return tableGroup.Tables;

			return Enumerable.Empty<ClientTable>();
		}

		protected abstract ClientTable<T> CreateTable<T>(ClientTableGroup<T> tableGroup, BaseQuery<T> baseQuery);

		internal bool IsSyncSuspended
		{
			get { return _suspendSync > 0; }
		}

		internal IDisposable BulkChanges()
		{
			// The counter allows nesting: two nested scopes raise it to 2, the inner disposal only
			// drops it to 1, and the outer one sees 1, runs Repair, then drops to 0. The finally
			// block decrements even when Repair throws.
			++_suspendSync;
			return Disposable.Create(() =>
			{
				try
				{
					if (_suspendSync == 1)
						Repair();
				}
				finally
				{
					--_suspendSync;
				}
			});
		}

		public abstract void InvalidateQueriesFor(IList<object> entities);

		public virtual void Repair()
		{
			CheckDisposed();

			foreach (var table in Tables)
				table.Repair();
		}

		internal void InvalidateAllQueries()
		{
            if (IsDisposed)
                return;

		    foreach (var table in Tables)
				table.InvalidateAllQueries();
		}

        /// <summary>
        /// For a path of properties, registers on the group declaring the next property a callback
        /// that, for a changed object x, reports each loaded entity of the current property's
        /// declaring type whose value equals x or, for a collection, contains it. Recursion links
        /// each level's callback to the previous one, so deep changes surface at the root; the path
        /// needs at least two properties.
        /// </summary>
        public IDisposable RegisterDependent(ClientEntityProperty[] propertyPath, Action<object> onChanged, int startAt = 0)
        {
            var prop = propertyPath[startAt];

            var source = this.GetTableGroup(prop.ClrDeclaringType);

            Action<object> localOnChanged = x =>
            {
                foreach (var obj in source)
                {
                    if (prop.IsLoaded(obj))
                    {
                        object other = prop.GetValue(obj);
                        var enumerable = other as System.Collections.IEnumerable;
                        if (prop.IsCollection && enumerable != null)
                        {
                            if (!enumerable.Cast<object>().Contains(x))
                                continue;
                        }
                        else
                        {
                            if (!object.Equals(x, other))
                                continue;
                        }

                        onChanged(obj);
                    }
                }
            };

            var nextProp = propertyPath[startAt + 1];
	        IDisposable result = GetTableGroup(nextProp.ClrDeclaringType).AddDependency(nextProp.Name, localOnChanged);

            if (startAt + 2 < propertyPath.Length)
	        {
                result = Disposable.Concat(result, RegisterDependent(propertyPath, localOnChanged, startAt + 1));
	        }

            return result;
        }
    }
}
