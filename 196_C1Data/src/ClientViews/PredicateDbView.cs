/*
 * Filters a source view by a predicate in two places: the live view is a SelectionSetView over the
 * source's base view, and GenerateQuery adds an item filter built from the same predicate to the
 * source query. The Predicate setter rebuilds that item filter, so the two stay in step.
 */
using System;
using System.Linq;
using C1.Data.ClientDb;
using C1.LiveLinq;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Selection;

namespace C1.Data.ClientViews
{
	internal class PredicateDbView<T> : UnaryClientViewOp<T>
	{
		private Function<T, bool> _predicate;
		private IItemFilter<T> _itemFilter;

		public Function<T, bool> Predicate
		{
			get { return _predicate; }
			// Each assignment rebuilds the item filter from the new predicate.
			private set { _predicate = value; _itemFilter = ItemFilter.Create<T>(value); }
		}

		public override ClientViewOperatorType ClientOpType
		{
			get
			{
				return ClientViewOperatorType.Predicate;
			}
		}

		internal override ClientQuery<T> GenerateQuery()
		{
			var query = base.GenerateQuery();
			// A null query from the source passes through unfiltered.
			if (query != null)
				query = query.Where(this._itemFilter);
			return query;
		}

		public PredicateDbView(ClientViewOperator<T> source, Function<T, bool> predicate)
			: this(source, new SelectionSetView<T>(source.BaseOp.MakeUnaryViewArgs(), predicate), predicate)
		{
		}

		private PredicateDbView(ClientViewOperator<T> source, LiveLinq.LiveViews.ViewImpl<T> baseOp, Function<T, bool> predicate)
			: base(source, baseOp)
		{
			this.Predicate = predicate;
		}

		protected override LiveLinq.LiveViews.ViewImpl<T> Clone(LiveLinq.LiveViews.ViewImpl<T> real)
		{
			// The clone reuses the predicate over the given base view, and its constructor
			// rebuilds the item filter.
			return new PredicateDbView<T>(Source, real, _predicate);
		}
	}
}
