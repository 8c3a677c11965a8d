/*
 * Wraps an Entity Framework ObjectQuery as a composable remote query. Each Where, Include,
 * OrderBy, Skip or Take call returns a new instance built by Create. Create applies the operator
 * to the current query and also tracks a parallel query without paging, so a total count can still
 * be computed. Execute runs on the current Trampoline. It materializes the query and reports
 * either the list and count or the exception through the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.Objects;
using System.Linq.Expressions;
using C1.LiveLinq.Threading;

namespace C1.Data.Entities
{
    internal class EntityRemoteQuery<T> : IRemoteQuery<T>
    {
        EntityDatabase _database;
        ObjectQuery<T> _query;
        /// <summary>
        /// Holds the same filters and ordering as _query but without Skip or Take. It stays null
        /// until a paging operator is applied.
        /// </summary>
        ObjectQuery<T> _nonPagedQuery;

        /// <summary>
        /// Carried over by Create to every derived query.
        /// </summary>
        public bool IncludeTotalCount { get; set; }

        public EntityRemoteQuery(EntityDatabase database, ObjectQuery<T> query, ObjectQuery<T> nonPagedQuery = null)
        {
            _database = database;
            _query = query;
            _nonPagedQuery = nonPagedQuery;
        }

        public void Execute(QueryCallback<T> callback, out Action cancel)
        {
            // The returned cancel action does nothing, so a started query runs to completion.
            cancel = () =>
            {
            };

            Trampoline.Current.EnsureRunning(() =>
            {
                List<T> result;
                int totalCount;
                try
                {
                    // With PreserveChanges, entities already tracked with local edits keep their
                    // current values instead of being overwritten by store values.
                    _query.MergeOption = MergeOption.PreserveChanges;

                    result = _query.ToList();

                    // The value -1 means no count was requested.
                    totalCount = -1;
                    if (IncludeTotalCount)
                    {
                        // After paging, the count is a second store query over the unpaged query.
                        // Without paging, the fetched rows are the whole set, so their number is
                        // the total.
                        if (_nonPagedQuery != null)
                            totalCount = _nonPagedQuery.Count();
                        else
                            totalCount = result.Count;
                    }
                }
                catch (Exception ex)
                {
                    // With no callback, the exception is rethrown out of the trampoline work item
                    // instead of being reported.
                    if (callback == null)
                        throw;
                    callback(QueryResult.CreateFailed<T>(ex));
                    return;
                }

                if (callback != null)
                    callback(QueryResult.CreateCompleted<T>(result, totalCount));
            });
        }

        IRemoteQuery<T> Create(Func<ObjectQuery<T>, IQueryable<T>> selector, bool isPaging = false)
        {
            // The cast relies on each selector returning an ObjectQuery, which the Entity
            // Framework query operators used here produce.
            ObjectQuery<T> query = (ObjectQuery<T>)selector(_query);
            ObjectQuery<T> nonPagedQuery = null;
            // The first paging operator records the query as it was before paging, and later
            // paging operators keep that record. Non-paging operators are applied to both queries.
            // Example: Where(p).Skip(20).Take(10) leaves the unpaged query as Where(p), so the
            // count covers every row that matches p.
            if (isPaging)
                nonPagedQuery = _nonPagedQuery ?? _query;
            else if (_nonPagedQuery != null)
                nonPagedQuery = (ObjectQuery<T>)(selector(_nonPagedQuery));
            return new EntityRemoteQuery<T>(_database, query, nonPagedQuery)
            {
                IncludeTotalCount = IncludeTotalCount,
            };
        }

        public IRemoteQuery<T> Where(Expression<Func<T, bool>> predicate)
        {
            return Create(q => q.Where(predicate));
        }

        public IRemoteQuery<T> Include(string path)
        {
            return Create(q => q.Include(path));
        }
        
        public IRemoteQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector, bool ascending, bool useThenBy)
        {
            return Create(q =>
            {
                // With useThenBy the key is added as a secondary sort after an existing ordering.
                // Otherwise it replaces any ordering.
                if (useThenBy)
                {
                    if (!ascending)
                        return q.ThenByDescending(keySelector);
                    return q.ThenBy(keySelector);
                }
                else
                {
                    if (!ascending)
                        return q.OrderByDescending(keySelector);
                    return q.OrderBy(keySelector);
                }
            });
        }

        public IRemoteQuery<T> Skip(int count)
        {
            return Create(q => q.Skip(count), true);
        }

        public IRemoteQuery<T> Take(int count)
        {
            return Create(q => q.Take(count), true);
        }
    }
}
