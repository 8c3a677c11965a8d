/*
 * Immutable page specification: ordering keys, page index and size, plus a flag asking the remote
 * query for a total count. It pages remote queries and in-memory sequences the same way. Equality
 * ignores the total-count flag, so two descriptors differing only there compare equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq;
using C1.LiveLinq.Utils;

namespace C1.Data.ClientDb
{
	internal class PageDescriptor<T> : IEquatable<PageDescriptor<T>>
	{
		public ReadOnlyCollection<IRemoteQueryOrderKey<T>> Order { get; private set; }
		public int PageIndex { get; private set; }
		public int PageSize { get; private set; }
		public bool UpdateTotalCount { get; private set; }

		public int LastItemIndex
		{
			// Zero-based index of the page's last item: page 2 of size 10 ends at (2+1)*10-1 = 29.
			get { return (PageIndex + 1)*PageSize - 1; }
		}

		public override int GetHashCode()
		{
			// Omits UpdateTotalCount, matching Equals.
			return PageIndex ^ PageSize ^ Sequence.GetSequenceHashCode(Order);
		}

		public bool Equals(PageDescriptor<T> other)
		{
            if (ReferenceEquals(this, other))
                return true;

			return other != null
				&& PageIndex == other.PageIndex
				&& PageSize == other.PageSize
				&& Order.SequenceEqual(other.Order);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PageDescriptor<T>);
		}

		public IRemoteQuery<T> Apply(IRemoteQuery<T> query)
		{
			query = query.Page(Order, PageIndex, PageSize);
			query.IncludeTotalCount = UpdateTotalCount;
			return query;
		}

		private PageDescriptor(ReadOnlyCollection<IRemoteQueryOrderKey<T>> order, int pageIndex, int pageSize, bool updateTotalCount)
		{
			Order = order;
			PageIndex = pageIndex;
			PageSize = pageSize;
			UpdateTotalCount = updateTotalCount;
		}

        public PageDescriptor(IEnumerable<IRemoteQueryOrderKey<T>> order, int pageIndex, int pageSize, bool updateTotalCount = false)
            : this(Argument.ArgNotNull(order, "order").ToList().AsReadOnly(), pageIndex, pageSize, updateTotalCount)
        {
        }


		/// <summary>
		/// A one-item first page, used as a base whose order is kept while With replaces index and
		/// size.
		/// </summary>
		public static PageDescriptor<T> Stub(IEnumerable<IRemoteQueryOrderKey<T>> order)
		{
			return new PageDescriptor<T>(order, 0, 1);
		}

	    public static PageDescriptor<T> PrepareBaseDescriptor(IEnumerable<IRemoteQueryOrderKey<T>> order)
	    {
            return Stub(RemoteQuery.PrepareOrderKeys(order));
	    }

	    /// <summary>
	    /// Null arguments keep the current values.
	    /// </summary>
	    public PageDescriptor<T> With(int? pageIndex = null, int? pageSize = null, bool? updateTotalCount = null)
	    {
	        return new PageDescriptor<T>(
	            Order,
	            pageIndex ?? PageIndex,
	            pageSize ?? PageSize,
	            updateTotalCount ?? UpdateTotalCount);
	    }

		internal IEnumerable<T> Apply(IEnumerable<T> query)
		{
			// Order must be non-empty, since First throws otherwise; later keys are applied as
			// ThenBy, so the first key dominates.
			query = Order.First().OrderBy(query);

			foreach (var component in Order.Skip(1))
				query = component.ThenBy((IOrderedEnumerable<T>) query);

			// Page 3 of size 20 skips 60 items and takes the next 20; on page 0 the Skip is left
			// out.
			var toSkip = PageIndex*PageSize;
			if (toSkip > 0)
				query = query.Skip(toSkip);

			query = query.Take(PageSize);
			
			return query;
		}

	    internal PageDescriptor<T> NextPage()
	    {
            return With(PageIndex + 1);
	    }
	}
}
