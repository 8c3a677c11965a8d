/*
 * View operator that loads a query's results in successive pages of LoadSize items and hands back
 * one combined result. Each finished page is posted to the trampoline and appended, and a full
 * page triggers the next fetch; a short page or a failure ends the loop through onFinished. View
 * maintenance is deferred until the first page finishes so repeated query changes don't rebuild
 * the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Data.ClientDb;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;

namespace C1.Data.ClientViews
{
	internal class ProgressiveViewOp<T> : UnaryClientViewOp<T>, IProgressiveView
	{
		private readonly PageDescriptor<T> _basePage;

		public int LoadSize { get; set; }

		public override ClientViewOperatorType ClientOpType
		{
			get { return ClientViewOperatorType.ProgressiveLoading; }
		}

		public ProgressiveViewOp(ClientViewOperator<T> source, IEnumerable<IRemoteQueryOrderKey<T>> order, int loadSize)
			: this(source, source.BaseOp, order, loadSize)
		{
		}

		private ProgressiveViewOp(ClientViewOperator<T> source, ViewImpl<T> baseOp, IEnumerable<IRemoteQueryOrderKey<T>> order, int loadSize)
			: base(source, baseOp)
		{
			// Only the ordering is kept; index and size are replaced per load.
			_basePage = PageDescriptor<T>.PrepareBaseDescriptor(order);
			LoadSize = loadSize;
		}

		internal override View<T> CreateWrapper()
		{
			return new ProgressiveView<T>(this);
		}

		public override bool ReducesQueryOutput { get { return false; } }

		protected override ViewImpl<T> Clone(ViewImpl<T> baseOp)
		{
			return new ProgressiveViewOp<T>(Source, baseOp, _basePage.Order, LoadSize);
		}

		internal override IDisposable StartLoading(ClientTableRequest<T> request, Action<IClientQueryResult<T>> onFinished)
		{
			var remainingLoadSize = LoadSize;
			// A non-positive LoadSize falls back to a single ordinary load.
			if (remainingLoadSize <= 0)
				return base.StartLoading(request, onFinished);

			// below we assume that we will change the underlying query, but preserve all of the other parameters
			ClientQueryResult<T> currentResult = null;

			var allItems = new List<T>();

			// Until the gesture has completed, we will be iteratively changing the ViewImpl filters, page, etc. This
			// would result in excessive rebuilding, so we defer all maintenance until the load has completed...
			var deferredMaintenanceDuringLoading = DeferMaintenance();

			var page = _basePage.With(0, remainingLoadSize);

			// Page results call this through a closure, so once ClientQueryResult.Create assigns
			// the real action, invalidating any page invalidates the combined result; before that
			// it does nothing.
			Action invalidate = Disposable.Empty.Dispose;

			var synced = new Synced();

			Action fetch = null;

			fetch = () =>
			{
				var result = currentResult = Table.Request(request.WithQuery(request.Query.WithPaging(page)));

				result.Finished += () => Trampoline.Current.Post(() =>
				{
					if (result.IsSuccess)
					{
						// Only the first successful page rebuilds the view and releases the
						// deferral.
						if (deferredMaintenanceDuringLoading != null)
						{
							Rebuild();
							deferredMaintenanceDuringLoading.Dispose();
							deferredMaintenanceDuringLoading = null;
						}

						allItems.AddRange(result.Items);

						result.Invalidated += () => invalidate();

						// A full page means more may exist: with LoadSize 50, a 50-item page
						// advances to page 1 and fetches again, while 30 items ends the loop.
						if (result.Items.Count >= page.PageSize)
						{
							page = page.NextPage();
							synced.Post(fetch, true);
						}
						else
						{
							IQueryResult<T> result2;
							if (result.State != QueryResultState.Success)
								result2 = result;
							else
								result2 = QueryResult.CreateCompleted(allItems, result.TotalItemCount,
									result.ValidationErrors);

							onFinished(ClientQueryResult.Create(result2, request.Query, out invalidate));
						}
					}
					else
					{
						if (deferredMaintenanceDuringLoading != null)
						{
							deferredMaintenanceDuringLoading.Dispose();
							deferredMaintenanceDuringLoading = null;
						}

						IQueryResult<T> result2;
						if (result.State != QueryResultState.Success)
							result2 = result;
						else
							result2 = QueryResult.CreateCompleted(allItems, result.TotalItemCount,
								result.ValidationErrors);

						onFinished(ClientQueryResult.Create(result2, request.Query, out invalidate));
					}
				});
			};

			fetch();

			// Disposal cancels only the page in flight and releases the maintenance deferral if it
			// is still held.
			return Disposable.Create(() => {
				if (currentResult != null)
					currentResult.Cancel();
				
				if (deferredMaintenanceDuringLoading != null)
					deferredMaintenanceDuringLoading.Dispose();
			});

		}

		public override bool IsFinal
		{
			get { return true; }
		}
	}
}
