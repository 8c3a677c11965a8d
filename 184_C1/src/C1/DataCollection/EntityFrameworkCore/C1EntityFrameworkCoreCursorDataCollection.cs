using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace C1.DataCollection.EntityFrameworkCore
{
  /// <summary>
  /// A cursor based data collection for an Entity Framework Core <see cref="DbSet{TEntity}"/>.
  /// </summary>
  /// <typeparam name="T">The data collection item type.</typeparam>
  /// <seealso cref="C1EntityFrameworkCoreCursorDataCollectionBase{T}" />
  public class C1EntityFrameworkCoreCursorDataCollection<T>
      : C1EntityFrameworkCoreCursorDataCollectionBase<T>, ISupportEditing<T> where T : class, new()
  {
    /// <summary>
    /// Null when built from an IQueryable. Every Can* check and edit override tests it, which keeps
    /// that form read-only.
    /// </summary>
    private DbContext _dbContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="C1EntityFrameworkCoreCursorDataCollection{T}"/> class using a <see cref="DbContext"/>.
    /// </summary>
    /// <param name="context">The <see cref="DbContext"/> from which its <see cref="DbSet{TEntity}" /> will be used.</param>
    public C1EntityFrameworkCoreCursorDataCollection(DbContext context)
        : base(context.Set<T>())
    {
      _dbContext = context;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1EntityFrameworkCoreCursorDataCollection{T}"/> class using an <see cref="IQueryable"/>.
    /// </summary>
    /// <param name="queryable">The <see cref="IQueryable"/> used for the data collection.</param>
    public C1EntityFrameworkCoreCursorDataCollection(IQueryable<T> queryable)
        : base(queryable)
    {
      _dbContext = null;
    }

    /// <summary>
    /// Determines whether the data collection can insert items from/to the data source.
    /// </summary>
    /// <param name="index">The index which insertion is proposed to take place.</param>
    /// <param name="item">The item to be inserted at the specified index.</param>
    /// <returns>
    /// <c>true</c> if the data collection can insert the item; otherwise, <c>false</c>.
    /// </returns>
    public override bool CanInsert(int index, T item)
    {
      // Only whether a context exists decides this; index and item are not examined.
      return _dbContext != null;
    }

    /// <summary>
    /// Determines whether the data collection can remove an item from the data source.
    /// </summary>
    /// <param name="index">The index of the item.</param>
    /// <returns>
    ///   <c>true</c> if item can be removed; otherwise, false.
    /// </returns>
    public override bool CanRemove(int index)
    {
      return _dbContext != null;
    }

    /// <summary>
    /// Determines whether the data collection can replace an item in the data source.
    /// </summary>
    /// <param name="index">The index of the item to be replaced.</param>
    /// <param name="item">The item which will be used to replace.</param>
    /// <returns>
    /// <c>true</c> if the data collection can replace; otherwise, <c>false</c>.
    /// </returns>
    public override bool CanReplace(int index, T item)
    {
      return _dbContext != null;
    }

    /// <summary>
    /// When implemented in a derived class, asynchronously adds a new item into the data source.
    /// </summary>
    /// <param name="index">The index the item should be added at.</param>
    /// <param name="item">The item to be added.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>
    /// A <see cref="Task" /> representing the asynchronous insert operation.
    /// </returns>
    protected override async Task<int> InsertAsyncOverride(int index, T item, CancellationToken cancellationToken)
    {
      if (_dbContext == null)
      {
        throw new Exception("Can not insert a new item in a data collection created from an IQueryable");
      }

      // The record is saved before its position is looked up, so the count or query below already
      // includes it.
      var entityEntry = _dbContext.Add(item);
      await _dbContext.SaveChangesAsync(cancellationToken);

      // Position is computed against the whole set with the collection's current filter and sort.
      // This mirrors GetPageAsync, so the index matches what paging would show.
      IQueryable<T> dbQueryable = _dbContext.Set<T>();

      int newIndex = -1;
      // A null SortDescriptions counts as unsorted. With no filter and no sort, the new record is
      // taken to be the last row: with 10 rows after saving, the index is 9.
      if (FilterExpression == null && (SortDescriptions?.Count ?? 0) == 0)
      {
        // Optimization if the dbContext directly has all the items.
        newIndex = await dbQueryable.CountAsync(cancellationToken) - 1;
      }
      else
      {
        if (FilterExpression != null)
        {
          dbQueryable = dbQueryable.Where(Helper.GetLinqExpression<T>(FilterExpression));
        }

        if (SortDescriptions?.Count > 0)
        {
          // Only the first description is applied, matching CanSort's limit of one column.
          var sortDescription = SortDescriptions[0];
          var expression = sortDescription.GetSortExpression<T>();
          if (sortDescription.Direction == SortDirection.Ascending)
          {
            dbQueryable = dbQueryable.OrderBy(expression);
          }
          else
          {
            dbQueryable = dbQueryable.OrderByDescending(expression);
          }
        }

        // Every matching row is loaded to locate the new one, so cost grows with the size of the
        // filtered set.
        var list = await dbQueryable.ToListAsync(cancellationToken);
        // The context tracks the added entity, so the query returns that same instance and IndexOf
        // can find it. The result is -1 when the filter excludes the record.
        newIndex = entityEntry.Entity == null ? -1 : list.IndexOf(entityEntry.Entity);
      }

      return newIndex;
    }

    /// <summary>
    /// When implemented in a derived class, asynchronously removes an item from the data source.
    /// </summary>
    /// <param name="index">The index of the item.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>
    /// A <see cref="Task" /> representing the asynchronous remove operation.
    /// </returns>
    protected override async Task RemoveAsyncOverride(int index, CancellationToken cancellationToken)
    {
      if (_dbContext == null)
      {
        throw new Exception("Can not remove an item from a data collection created from an IQueryable");
      }

      // The item is read through the indexer before removal, so index must refer to a current
      // position in this collection.
      var item = this[index];
      _dbContext.Remove(item);
      await _dbContext.SaveChangesAsync(cancellationToken);
    }

    /// <summary>
    /// When implemented in a derived class, asynchronously replaces an item in the data source.
    /// </summary>
    /// <param name="index">The index of the item.</param>
    /// <param name="item">The item which will be used to replace.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>
    /// A <see cref="Task" /> representing the asynchronous replace operation.
    /// </returns>
    protected override async Task<int> ReplaceAsyncOverride(int index, T item, CancellationToken cancellationToken)
    {
      if (_dbContext == null)
      {
        throw new Exception("Can not replace an item in a data collection created from an IQueryable");
      }

      // The returned position comes from where the item sits in the internal list, not from the
      // index argument.
      index = InternalList.IndexOf(item);
      // Update marks the whole entity as modified, so all its properties are written on save.
      _dbContext.Update(item);
      await _dbContext.SaveChangesAsync(cancellationToken);
      return index;
    }
  }
}
