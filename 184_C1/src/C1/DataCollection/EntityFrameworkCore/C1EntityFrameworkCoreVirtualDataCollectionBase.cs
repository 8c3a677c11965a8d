/*
 * Serves as the base for virtual collections that fetch pages on demand from an EF Core
 * IQueryable. Each page request applies the optional filter again, counts the filtered rows and
 * applies at most one sort. It then skips to the starting index and takes the requested count.
 * CanSort and CanFilter tell callers which sort and filter requests GetPageAsync can translate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.CodeAnalysis;
using Microsoft.EntityFrameworkCore;

namespace C1.DataCollection.EntityFrameworkCore
{
    /// <summary>
    /// Defines a base abstract class for creating data collections with EntityFramework Core using.
    /// </summary>
    /// <typeparam name="T">A type of elements this collection can contain.</typeparam>
    public abstract class C1EntityFrameworkCoreVirtualDataCollectionBase<T> : C1VirtualDataCollection<T> where T : class
    {
        /// <summary>
        /// The source query, set only by the constructor and reused as the starting point of every
        /// page request.
        /// </summary>
        public IQueryable<T> Query { get; private set; }

        public C1EntityFrameworkCoreVirtualDataCollectionBase(IQueryable<T> query, int maxParallelRequests = 4, int maxActiveRequests = 4, TimeSpan? requestDelay = null) 
            : base(maxParallelRequests, maxActiveRequests, requestDelay)
        {
            Query = query;
        }

        /// <inheritdoc />
        public override bool CanSort(params SortDescription[] sortDescriptions)
        {
            // A null array is rejected, while an empty one passes the length check below.
            if (sortDescriptions == null)
            {
                return false;
            }
            
            // we do not support sorting by multiple columns yet
            return sortDescriptions.Length <= 1;
        }

        /// <inheritdoc />
        public override bool CanFilter(FilterExpression filterExpression)
        {
            // A null filter means no filtering and is always accepted.
            return filterExpression == null || Helper.CanConvertToLinqExpression(filterExpression);
        }

        /// <inheritdoc />
        protected override async Task<Tuple<int, IReadOnlyList<T>>> GetPageAsync(int pageIndex, int startingIndex, int count, IReadOnlyList<SortDescription> sortDescriptions = null, FilterExpression filterExpression = null, CancellationToken cancellationToken = default)
        {
            var query = Query;

            if (filterExpression != null)
            {
                query = query.Where(Helper.GetLinqExpression<T>(filterExpression));
            }

            // Counted after filtering but before Skip/Take, so the total covers all matches, not
            // just this page.
            var totalCount = await query.CountAsync(cancellationToken);

            if (sortDescriptions?.Count > 0)
            {
                var sortDescription = sortDescriptions[0];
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

            // Example: startingIndex 40 with count 20 fetches rows 40 to 59 of the filtered,
            // sorted result.
            query = query.Skip(startingIndex).Take(count);
            var items = await query.ToListAsync(cancellationToken);
            return new Tuple<int, IReadOnlyList<T>>(totalCount, items);
        }
    }
}
