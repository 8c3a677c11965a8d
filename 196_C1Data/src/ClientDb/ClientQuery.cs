/*
 * Immutable description of a client-side query: filters, include paths and an optional page. It
 * can be applied to a remote query or to an in-memory sequence, and Includes tests whether this
 * query's results cover another one's. Builder methods return new instances instead of mutating.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using C1.LiveLinq;

namespace C1.Data.ClientDb
{
	internal abstract class ClientQuery
	{
		public abstract bool Includes(ClientQuery other);
	}

	internal class ClientQuery<T> : ClientQuery
	{
		public ReadOnlyCollection<IItemFilter<T>> Filters { get; private set; }

		public ReadOnlyCollection<string> IncludedProperties { get; private set; }

		public PageDescriptor<T> Page { get; private set; }

		public static readonly ClientQuery<T> Empty = new ClientQuery<T>(Enumerable.Empty<IItemFilter<T>>(), Enumerable.Empty<string>(), null);

		public ClientQuery(IEnumerable<IItemFilter<T>> filters, IEnumerable<string> includedProperties, PageDescriptor<T> page)
		{
			// Copies the inputs into read-only lists so later changes to the caller's sequences
			// don't affect this query.
			Filters = filters.ToList().AsReadOnly();
			IncludedProperties = includedProperties.ToList().AsReadOnly();
			Page = page;
		}

		public IRemoteQuery<T> Apply(IRemoteQuery<T> query, bool applyPaging = true)
		{
			foreach (var path in IncludedProperties)
				query = query.Include(path);

			if (Filters.Any())
				query = query.Where(ItemFilter.ToPredicateExpression(Filters));

			if (Page != null && applyPaging)
				query = Page.Apply(query);

			return query;
		}

        /// <summary>
        /// The in-memory variant ignores include paths and applies only filters and paging.
        /// </summary>
        public IEnumerable<T> Apply(IEnumerable<T> query, bool applyPaging = true)
        {
            if (Filters.Any())
                query = query.Where(PassesFilter);

            if (Page != null && applyPaging)
                query = Page.Apply(query);

            return query;
        }

		public override bool Includes(ClientQuery other)
		{
			var clientQuery = other as ClientQuery<T>;
			return clientQuery != null && Includes(clientQuery);
		}

		/// <summary>
		/// Coverage needs an equal page (both null counts as equal), no include paths beyond this
		/// query's own, and filters that PredicateAnalysis judges to include the other's.
		/// </summary>
		public bool Includes(ClientQuery<T> other)
		{
			return object.Equals(Page, other.Page)
				&& !other.IncludedProperties.Except(IncludedProperties).Any()
				&& PredicateAnalysis.Includes(Filters, other.Filters);
		}

		public bool FiltersEqualTo(IEnumerable<IItemFilter<T>> filters)
		{
			return PredicateAnalysis.Match(Filters, filters);
		}

		internal bool PassesFilter(T item)
		{
			if (!Filters.Any())
				return true;

			return Filters.All(f => f.PassesFilter(item));
		}

		public ClientQuery<T> Where(IItemFilter<T> filter)
		{
			// Union drops a filter already present by equality, so repeating Where with the same
			// filter doesn't duplicate it.
			return new ClientQuery<T>(Filters.Union(Enumerable.Repeat(filter, 1)), IncludedProperties, Page);
		}

		public ClientQuery<T> Include(string path)
		{
			return new ClientQuery<T>(Filters, IncludedProperties.Union(Enumerable.Repeat(path, 1)), Page);
		}

		public ClientQuery<T> WithPaging(PageDescriptor<T> page)
		{
			return new ClientQuery<T>(Filters, IncludedProperties, page);
		}

        /// <summary>
        /// Requires a non-null Page; keeps its order, size and total-count flag.
        /// </summary>
        public ClientQuery<T> WithPaging(int pageIndex)
        {
            return WithPaging(Page.With(pageIndex));
        }
	}
}
