using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace C1.DataCollection.EntityFrameworkCore
{
  /// <summary>
  /// Provides a base data collection for Entity Framework Core,
  /// its data supports paging sorting and filtering.
  /// </summary>
  /// <typeparam name="T">The data collection item type.</typeparam>
  public abstract class C1EntityFrameworkCoreCursorDataCollectionBase<T> : C1CursorDataCollection<T, int?> where T : class
  {
    /// <summary>
    /// The <see cref="IQueryable"/> from which data is fetched.
    /// </summary>
    protected IQueryable<T> Queryable
    {
      get;
      // Only the constructor assigns this, so every page query starts from the same source.
      private set;
    }

    /// <summary>
    /// Gets or sets the page size.
    /// </summary>
    public int PageCount { get; set; } = 50;

    internal C1EntityFrameworkCoreCursorDataCollectionBase(IQueryable<T> query)
    {
      Queryable = query;
    }

    /// <summary>
    /// Determines whether the data collection can sort items using the given <see cref="SortDescription" />s.
    /// </summary>
    /// <param name="sortDescriptions">The descriptions of the sortings to be applied.</param>
    /// <returns>
    /// <c>true</c> if the data collection can sort items using the given <see cref="SortDescription" />s;
    /// otherwise, <c>false</c>.
    /// </returns>
    public override bool CanSort(params SortDescription[] sortDescriptions)
    {
      if (sortDescriptions == null)
      {
        // A null array is refused, while an empty one passes the length check below and means no
        // sorting.
        return false;
      }

      return sortDescriptions.Length <= 1; // Only supports sorting of one column.
    }

    /// <summary>
    /// Determines whether the data collection can filter items using the given <see cref="FilterExpression"/>.
    /// </summary>
    /// <param name="filterExpression">The filter expression to be applied.</param>
    /// <returns>
    /// <c>true</c> if the data collection can filter items using the given <see cref="FilterExpression" />; otherwise,
    /// <c>false</c>.
    /// </returns>
    public override bool CanFilter(FilterExpression filterExpression)
    {
      // A null filter is always accepted so that filtering can be cleared.
      return filterExpression == null || Helper.CanConvertToLinqExpression(filterExpression);
    }

    /// <summary>
    /// When implemented in a derived class, asynchronously gets a page from the data source using the given arguments.
    /// </summary>
    /// <param name="startingIndex">The starting index.</param>
    /// <param name="pageToken">The page token.</param>
    /// <param name="count">The maximum number of items to be returned.</param>
    /// <param name="sortDescriptions">The descriptions of the sortings to be applied.</param>
    /// <param name="filterExpression">The filter expression to be applied.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>
    /// A <see cref="T:Tuple{TPageToken, IReadOnlyList{T}}" /> containing a new page token
    /// and the items of the fetched page.
    /// </returns>
    protected override async Task<Tuple<int?, IReadOnlyList<T>>> GetPageAsync(int startingIndex, int? pageToken, int? count = null,
        IReadOnlyList<SortDescription> sortDescriptions = null, FilterExpression filterExpression = null, CancellationToken cancellationToken = default(CancellationToken))
    {
      var queryable = Queryable;

      // When no count is given, PageCount (50 by default) is used, so count.Value below is never
      // null.
      count = count ?? this.PageCount;

      // The filter comes first, then the sort, then Skip/Take. Paging therefore runs over the
      // filtered, sorted rows. Without a sort, the order of pages rests on the source query.
      if (filterExpression != null)
      {
        queryable = queryable.Where(Helper.GetLinqExpression<T>(filterExpression));
      }

      if (sortDescriptions?.Count > 0)
      {
        var sortDescription = sortDescriptions[0];
        var expression = sortDescription.GetSortExpression<T>();
        if (sortDescription.Direction == SortDirection.Ascending)
        {
          queryable = queryable.OrderBy(expression);
        }
        else
        {
          queryable = queryable.OrderByDescending(expression);
        }
      }

      queryable = queryable.Skip(startingIndex).Take(count.Value);

      var list = await queryable.ToListAsync(cancellationToken);
      // The token is the next starting index only when a full page came back. With startingIndex
      // 100 and count 50, 50 rows give 150 and 20 rows give null, which ends paging. If the last
      // page is exactly full, one more fetch returns no rows and then null.
      int? newPageToken = list.Count == count ? (int?)(startingIndex + list.Count) : null;
      return new Tuple<int?, IReadOnlyList<T>>(newPageToken, list);
    }
  }
}
