/*
 * Presents an Entity Framework ObjectContext as a ClientDatabase by mirroring the context's state
 * entries into client tables, one table per entity set. The constructor subscribes to
 * ObjectStateManagerChanged, and the handler routes each change to the table for the entity's set,
 * or to every table of its type's group when the entity has no state entry. Each EntityTable keeps
 * current, added and deleted entity sets; ProcessChange updates them one event at a time, and
 * Repair rebuilds them from the whole state manager. _tableIndex, filled by
 * EntityTableGroup.AddTable, maps entity-set names to tables so that changes and repairs can find
 * their table.
 */
namespace C1.Data.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Entity;
    using System.Linq;
    using C1.Data.ClientDb;
    using C1.LiveLinq.Threading;

    using ES = System.Data.Entity.Core.Objects;
    using Edm = System.Data.Entity.Core.Metadata.Edm;


    internal class EntityDatabase : ClientDatabase
    {
        /// <summary>
        /// Keyed by entity-set name only, so two sets with the same name in different containers
        /// cannot both be indexed, because Dictionary.Add throws on the second.
        /// </summary>
        private Dictionary<string, ClientTable> _tableIndex = new Dictionary<string, ClientTable>();

        public EntityDatabase(ES.ObjectContext context)
        {
            Context = context;
            Context.ObjectStateManager.ObjectStateManagerChanged += stateManager_ObjectStateManagerChanged;
        }

        public ES.ObjectContext Context { get; private set; }

        public override void Dispose()
        {
            // Unsubscribing before base disposal stops the context from calling into this database
            // afterwards; the handler also checks IsDisposed for events that are already being
            // raised.
            Context.ObjectStateManager.ObjectStateManagerChanged -= stateManager_ObjectStateManagerChanged;
            base.Dispose();
        }

        private void stateManager_ObjectStateManagerChanged(object sender, CollectionChangeEventArgs e)
        {
            // While sync is suspended, changes are dropped rather than queued, so the tables only
            // match the context again after Repair runs.
            if (IsSyncSuspended || IsDisposed)
            {
                return;
            }
            var element = e.Element;
            var tableGroup = GetTableGroup(element.GetType(), false);
            // Entity types with no table group yet are ignored. CreateTableGroupCore picks up
            // their Unchanged, Added and Modified entries when the group is first created.
            if (tableGroup == null)
            {
                return;
            }

            IEnumerable<ClientTable> tables;
            ES.ObjectStateEntry entry;
            // A tracked entity updates only the table for its own set; for example, with tables
            // for sets Products and Archive, an entity tracked in Products reaches just that
            // table. An entity with no entry reaches both tables, with state Detached.
            if (Context.ObjectStateManager.TryGetObjectStateEntry(element, out entry))
            {
                var table = FindTable(entry.EntitySet.Name);
                // An entry whose set has no indexed table updates no table, but the listener is
                // still started or stopped below.
                tables = table == null ? Enumerable.Empty<ClientTable>() : Enumerable.Repeat(table, 1);
            }
            else
            {
                tables = tableGroup.Tables;
            }

            Trampoline.Current.EnsureRunning(() =>
            {
                // Tables are updated before listening starts or stops, so the sets already hold
                // the entity when its notifications begin.
                foreach (IEntityTable table in tables)
                {
                    table.ProcessChange(e.Action, element, entry != null ? entry.State : EntityState.Detached);
                }
                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        tableGroup.StartListening(element);
                        break;
                    case CollectionChangeAction.Remove:
                        tableGroup.StopListening(element);
                        break;
                }
            });
        }

        public override void Repair()
        {
            CheckDisposed();
            // The query is deferred, so FindTable runs during the foreach below, after the
            // listeners have been cleared. Deleted entries are included so that the tables can
            // rebuild their deleted sets.
            var values = (from e in Context.ObjectStateManager.GetObjectStateEntries(EntityState.Unchanged | EntityState.Added | EntityState.Modified | EntityState.Deleted)
                          where e.Entity != null && e.EntitySet != null
                          group e by e.EntitySet.Name into entries
                          select new { entries, table = (IEntityTable)FindTable(entries.Key) } into a
                          where a.table != null
                          select new { a.table, a.entries });

            // All listeners are cleared first and then restarted only for entities that still have
            // entries, so entities that are no longer tracked lose their listeners.
            foreach (var tableGroup in TableGroups)
            {
                tableGroup.ClearListener();
            }

            foreach (var value in values)
            {
                value.table.Repair(value.entries.ToList());
                foreach (var entry in value.entries)
                {
                    // Listening also restarts for Deleted entries, unlike CreateTableGroupCore,
                    // which skips them.
                    GetTableGroup(entry.Entity.GetType(), false).StartListening(entry.Entity);
                }
            }
        }

        private ClientTable FindTable(string entitySetName)
        {
            ClientTable table;
            _tableIndex.TryGetValue(entitySetName, out table);

            return table;
        }

        protected override Type StripProxyType(Type type)
        {
            // GetObjectType maps an EF proxy type to its entity type and returns other types
            // unchanged, so proxies and plain entities share one table group.
            return ES.ObjectContext.GetObjectType(type);
        }


        public override bool IsValidEntityType(Type clrType)
        {
            clrType = StripProxyType(clrType);
            return EntityUtil.IsValidEntityType(Context.MetadataWorkspace, clrType);
        }

        protected override ClientTable<T> CreateTable<T>(ClientTableGroup<T> tableGroup, BaseQuery<T> baseQuery)
        {
            var query = (EntityBaseQuery<T>)baseQuery;
            return new EntityTable<T>((EntityTableGroup<T>)tableGroup, query);
        }

        protected override ClientTableGroup<T> CreateTableGroupCore<T>()
        {
            // Deleted entries are not listened to here, which differs from Repair.
            var group = new EntityTableGroup<T>(this, new EFEntityType(Context, typeof(T), this));

            // We need to simulate adding event so that entities the context already tracks are listened to.
            foreach (var st in Context.ObjectStateManager.GetObjectStateEntries(EntityState.Unchanged | EntityState.Added | EntityState.Modified))
            {
                if (st.Entity != null && st.Entity is T)
                {
                    group.StartListening(st.Entity);
                }
            }

            return group;
        }

        public override void InvalidateQueriesFor(IList<object> entities)
        {
            // After disposal this returns without doing anything.
            if (IsDisposed)
            {
                return;
            }
            foreach (var table in Tables)
            {
                table.InvalidateQueriesFor(entities);
            }
        }

        #region EntityTable

        private class EntityTable<T> : ClientTable<T>, IEntityTable
        {
            public EntityTable(EntityTableGroup<T> group, EntityBaseQuery<T> query)
                : base(group, query)
            {
                // A new table starts from the context's existing entries for its set rather than
                // starting empty.
                Repair();
            }

            public ES.ObjectContext ObjectContext
            {
                get { return ((EntityDatabase)Database).Context; }
            }

            public string EntitySetName
            {
                get { return ((EntityBaseQuery<T>)BaseQuery).EntitySetName; }
            }

            protected override void AddEntityCore(T entity)
            {
                Argument.NotNull(entity, "entity");
                ObjectContext.AddObject(EntitySetName, entity);
            }

            protected override void DeleteEntityCore(T entity)
            {
                ObjectContext.DeleteObject(entity);
            }

            protected override void ClearEntitiesCore()
            {
                // The list is a snapshot, so enumeration stays valid if a Detach changes
                // _currentEntities through the state-change handler.
                foreach (var t in _currentEntities.ToList())
                {
                    ObjectContext.Detach(t);
                }
            }

            internal override EntityState GetEntityState(T entity)
            {
                ES.ObjectStateEntry state;
                // An entity with no state entry reports Detached, which is the same default the
                // change handler passes to ProcessChange.
                if (ObjectContext.ObjectStateManager.TryGetObjectStateEntry(entity, out state))
                    return state.State;

                return EntityState.Detached;
            }

            public void Repair(List<ES.ObjectStateEntry> allEntries)
            {
                Trampoline.Current.EnsureRunning(() =>
                {
                    // Added entities go into both the current list and the added list; Modified
                    // and Unchanged entities are current only; Deleted entities are only in the
                    // deleted list. Any other state is ignored.
                    var currents = new List<T>(allEntries.Count);
                    var adds = new List<T>(allEntries.Count);
                    var deletes = new List<T>(allEntries.Count);

                    foreach (var st in allEntries)
                    {
                        var e = (T)st.Entity;
                        switch (st.State)
                        {
                            case EntityState.Added:
                                currents.Add(e);
                                adds.Add(e);
                                break;
                            case EntityState.Modified:
                                currents.Add(e);
                                break;
                            case EntityState.Deleted:
                                deletes.Add(e);
                                break;
                            case EntityState.Unchanged:
                                currents.Add(e);
                                break;
                        }
                    }

                    _currentEntities.SyncOnce(currents);
                    _addedEntities.SyncOnce(adds);
                    _deletedEntities.SyncOnce(deletes);
                });
            }

            public override void Repair()
            {
                CheckDisposed();

                var entitySetName = EntitySetName;
                // Entries are filtered by entity-set name, so each table picks up only its own set
                // from the shared state manager.
                var stateEntries = ObjectContext.ObjectStateManager.GetObjectStateEntries(EntityState.Unchanged | EntityState.Added | EntityState.Modified | EntityState.Deleted)
                    .Where(e => e.Entity != null && e.EntitySet.Name == entitySetName).ToList();

                Repair(stateEntries);
            }

            internal override void Attach(T entity)
            {
                ObjectContext.AttachTo(EntitySetName, entity);
            }

            internal override void Detach(T entity)
            {
                ObjectContext.Detach(entity);
            }

            public void ProcessChange(CollectionChangeAction change, object obj, EntityState state)
            {
                var entity = (T)obj;
                switch (change)
                {
                    case CollectionChangeAction.Add:
                        // A duplicate Add for an entity that is already current is ignored, which
                        // leaves the added and deleted sets unchanged.
                        if (!_currentEntities.Add(entity))
                        {
                            return;
                        }
                        if (state == EntityState.Added)
                        {
                            _addedEntities.Add(entity);
                        }
                        else
                        {
                            // An entity added in any state other than Added leaves the deleted
                            // set, for example when it is attached again.
                            _deletedEntities.Remove(entity);
                        }
                        break;

                    case CollectionChangeAction.Remove:
                        _currentEntities.Remove(entity);
                        // A removed entity counts as deleted only if it was not pending as added
                        // and its state is not Detached. For example, a Remove with state Deleted
                        // for an Unchanged entity puts it in the deleted set, while a Remove for
                        // an entity in the added set just drops it from both.
                        if (!(_addedEntities.Remove(entity) || state == EntityState.Detached))
                        {
                            _deletedEntities.Add(entity);
                        }
                        else
                        {
                            _deletedEntities.Remove(entity);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// This non-generic view lets the database call ProcessChange and Repair on tables without
        /// knowing their entity type.
        /// </summary>
        private interface IEntityTable
        {
            void ProcessChange(CollectionChangeAction change, object entity, EntityState state);

            void Repair(List<ES.ObjectStateEntry> allEntries);
        }

        #endregion

        private class EntityTableGroup<T> : ClientTableGroup<T>
        {
            public EntityTableGroup(EntityDatabase db, EFEntityType entityType)
                : base(db, entityType)
            {
                // The containers come from the conceptual space (CSpace) and are matched by
                // reference to the entity type's CSpaceType, so one table is created for each
                // entity set of exactly this type.
                var storeSpace = db.Context.MetadataWorkspace.GetItems<Edm.EntityContainer>(Edm.DataSpace.CSpace);
                foreach (var entityContainer in storeSpace)
                {
                    foreach (var entitySet in entityContainer.BaseEntitySets)
                    {
                        if (ReferenceEquals(entitySet.ElementType, entityType.CSpaceType))
                        {
                            var query = new EntityBaseQuery<T>(db, entitySet.Name);
                            var table = new EntityTable<T>(this, query);
                            // The default table is the first matching set in the context's default
                            // container; if there is none, DefaultTable stays null here.
                            if (DefaultTable == null && entityContainer.Name == db.Context.DefaultContainerName)
                            {
                                DefaultTable = table;
                            }
                            AddTable(table);
                        }
                    }
                }
            }

            internal override bool CanBeDefaultTable(ClientTable<T> table)
            {
                var query = (EntityBaseQuery<T>)table.BaseQuery;
                var context = ((EntityDatabase)Database).Context;

                Edm.EntityContainer entityContainer;
                Edm.EntitySet entitySet;
                // The default container and its entity set must both exist in CSpace, and the set
                // name is matched case-sensitively.
                return context.MetadataWorkspace.TryGetEntityContainer(context.DefaultContainerName, Edm.DataSpace.CSpace, out entityContainer) &&
                    entityContainer.TryGetEntitySetByName(query.EntitySetName, false, out entitySet);
            }

            protected override IEnumerable<T> EnumerateAll()
            {
                // Entities are yielded lazily, table by table, in the order the tables were added.
                foreach (var view in Tables)
                {
                    var table = (ClientTable<T>)view;
                    foreach (var e in table.Entities)
                        yield return e;
                }
            }

            public override void AddTable(ClientTable<T> table)
            {
                base.AddTable(table);
                var db = (EntityDatabase)Database;
                var query = (EntityBaseQuery<T>)table.BaseQuery;
                // Registering the table here means that every table added to a group is reachable
                // from the change handler and Repair by its set name.
                db._tableIndex.Add(query.EntitySetName, table);
            }
        }
    }
}
