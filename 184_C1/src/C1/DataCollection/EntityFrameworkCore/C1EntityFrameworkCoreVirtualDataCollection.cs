/*
 * Wraps an Entity Framework Core query as a virtual data collection that, when built from a
 * DbContext, also writes inserts, removals and replacements back to the database. The DbContext
 * constructor hands context.Set<T>() to the base class as the paging query and keeps the context.
 * The IQueryable constructor leaves the context null, so every Can* check returns false and each
 * write override throws. Paging, filtering and sorting come from the base class. The write
 * overrides save at once, and insert then works out where the new item lands under the current
 * filter and first sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.EntityFrameworkCore;

namespace C1.DataCollection.EntityFrameworkCore
{
    public class C1EntityFrameworkCoreVirtualDataCollection<T> : C1EntityFrameworkCoreVirtualDataCollectionBase<T> where T : class
    {
        /// <summary>
        /// Null when the collection is built from a bare IQueryable; this field alone decides
        /// whether writes are allowed.
        /// </summary>
        private DbContext _dbContext;

        public C1EntityFrameworkCoreVirtualDataCollection(DbContext context, int maxParallelRequests = 4, int maxActiveRequests = 4, TimeSpan? requestDelay = null) 
            : base(context.Set<T>(), maxParallelRequests, maxActiveRequests, requestDelay)
        {
            _dbContext = context;
        }

        /// <summary>
        /// No context is stored here, so the collection is read-only.
        /// </summary>
        public C1EntityFrameworkCoreVirtualDataCollection(IQueryable<T> query, int maxParallelRequests = 4, int maxActiveRequests = 4, TimeSpan? requestDelay = null)
            : base(query, maxParallelRequests, maxActiveRequests, requestDelay) { }

        /// <inheritdoc />
        public override bool CanInsert(int index, T item)
        {
            return _dbContext != null;
        }

        /// <inheritdoc />
        public override bool CanRemove(int index)
        {
            return _dbContext != null;
        }

        /// <inheritdoc />
        public override bool CanReplace(int index, T item)
        {
            return _dbContext != null;
        }

        /// <inheritdoc />
        protected override async Task<int> InsertAsyncOverride(int index, T item, CancellationToken cancellationToken)
        {
            if (_dbContext == null)
            {
                throw new Exception("Can not insert a new item in a data collection created from an IQueryable");
            }

            // Add starts tracking the entity and SaveChangesAsync commits it before the position
            // lookup, so the queries below already see the new row.
            var entry = _dbContext.Add(item);
            await _dbContext.SaveChangesAsync(cancellationToken);

            // The position is computed against the whole set with the current filter and sort
            // applied again, not against Query.
            IQueryable<T> query = _dbContext.Set<T>();

            if (FilterExpression != null || SortDescriptions?.Count > 0)
            {
                if (FilterExpression != null)
                {
                    query = query.Where(Helper.GetLinqExpression<T>(FilterExpression));
                }

                if (SortDescriptions?.Count > 0)
                {
                    // Only the first sort description is used, which matches CanSort in the base
                    // class allowing at most one.
                    var sortDescription = SortDescriptions[0];
                    var expression = sortDescription.GetSortExpression<T>();
                    if (sortDescription.Direction == SortDirection.Ascending)
                    {
                        query = query.OrderBy(expression);
                    }
                    else
                    {
                        query = query.OrderByDescending(expression);
                    }
                }

                // Loads every matching row to find the new entity's position; IndexOf gives -1
                // when the entity is not among them, e.g. a new item the filter rejects.
                var items = await query.ToListAsync(cancellationToken);
                index = entry.Entity != null ? items.IndexOf(entry.Entity) : -1;
            }
            else
            {
                // With no filter or sort the new row is taken to be last: with 10 rows after
                // saving, index becomes 9.
                var count = await query.CountAsync(cancellationToken);
                index = count - 1;
            }

            return index;
        }

        /// <inheritdoc />
        protected override async Task RemoveAsyncOverride(int index, CancellationToken cancellationToken)
        {
            if (_dbContext == null)
            {
                throw new Exception("Can not remove an item from a data collection created from an IQueryable");
            }

            // The item is read from the collection at the given index before it is marked for
            // deletion.
            var item = this[index];
            _dbContext.Remove(item);
            await _dbContext.SaveChangesAsync(cancellationToken);
        }

        /// <inheritdoc />
        protected override async Task<int> ReplaceAsyncOverride(int index, T item, CancellationToken cancellationToken)
        {
            if (_dbContext == null)
            {
                throw new Exception("Can not replace an item in a data collection created from an IQueryable");
            }

            // The index is looked up in InternalList before the update is saved and is returned
            // unchanged, or -1 if the item is not there.
            var nonVirtualIndex = InternalList.IndexOf(item);
            _dbContext.Update(item);
            await _dbContext.SaveChangesAsync(cancellationToken);
            return nonVirtualIndex;
        }
    }
}
