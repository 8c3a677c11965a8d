/*
 * Turns loader parameters into a configured ClientView and starts loading it. Gen converts sort
 * descriptions into order keys and filter descriptors into a predicate, adds includes, then wraps
 * the view for paging or progressive loading; a conversion failure comes back through the out
 * error with a null view. LoadCore runs Gen, subscribes to the view's Changed and Loaded events
 * before calling Load, and reports to the two callbacks. It returns a handle whose disposal
 * cancels the load.
 */
using System;
using C1.Data.ClientDb;
using C1.LiveLinq;
using System.Linq;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Utils;
using System.Linq.Expressions;

namespace C1.Data.DataSource.Loaders
{
    class ClientViewLoader : ClientViewSourceLoader
    {
		public ClientView<T> Gen<T>(ClientView<T> view, Parameters parameters, 
            out ClientViewSourceException error)
        {
			error = null;
            // A positive PageSize or LoadSize means rows arrive in chunks, which needs a stable
            // order; that is why missing sort keys are rejected below.
            bool forPaging = parameters.PageSize > 0 || parameters.LoadSize > 0;
            var orderKeys = ClientViewSourceHelper.ToOrderKeys<T>(parameters.SortDescriptions, 
                parameters.Cache.Group.Database, forPaging, out error);
            if (error != null)
            {
                return null;
            }
            if (forPaging && !orderKeys.Any())
            {
                error = new ClientViewSourceException(EMData.ClientViewSource_SortsAreMissing);
                return null;
            }
            foreach (var prop in parameters.Include)
            {
                view = (ClientView<T>)view.Include(prop);
            }
            var pred = ClientViewSourceHelper.ToPredicate<T>(parameters.FilterDescriptors,
                parameters.FilterOperator, parameters.Culture, out error);
            if (error != null)
            {
                return null;
            }
            if (pred != null)
            {
                view = view.AsFiltered(pred);
            }
            // With sort keys, PageSize 20 gives a paging view positioned at PageIndex, while
            // PageSize 0 with LoadSize 50 gives progressive loading in chunks of 50. Reaching here
            // without sort keys means neither size is positive, so the view is only filtered.
            if (orderKeys.Any())
            {
                if (parameters.PageSize > 0)
                {
                    var pagingView = view.Paging(orderKeys, parameters.PageSize);
                    pagingView.LoadSize = parameters.LoadSize;
                    pagingView.PageIndex = parameters.PageIndex;
                    view = pagingView;
                }
                else
                {
                    view = view.ProgressiveLoading(orderKeys, parameters.LoadSize);
                }
            }
            view.MoveToFirstOnReset = parameters.MoveToFirstOnLoad;
			return view;
		}

	    public override IDisposable LoadCore<T>(ClientView<T> baseView, Parameters parameters, Action<IClientViewSourceData> onLoaded, Action<ClientViewLoadedEventArgs> onLoadedCompletely, 
	        out ClientView<T> view, out ClientViewSourceException error) 
		{
            var view1 = Gen(baseView, parameters, out error);
            view = view1;
            if (error != null) 
            {
				return Disposable.Empty;
			}

			// raisedLoaded makes onLoaded fire at most once, whichever comes first: a Reset or
			// Remove change, or the Loaded event.
			bool raisedLoaded = false;
			// Declared before it is assigned so the lambdas can unsubscribe this same delegate
			// instance.
			EventHandler<SourceChangeEventArgs<T>> onViewChanged = null;

			Action onViewLoaded = () =>
			{
				if (!raisedLoaded)
				{
					view1.Changed -= onViewChanged;
					raisedLoaded = true;
					onLoaded(new ViewLoadedData<T>(parameters, view1));
				}
			};

			onViewChanged = (s, e) =>
			{
				if (e.ChangeType == SourceChangeType.Reset ||
					e.ChangeType == SourceChangeType.Remove)
				{
					onViewLoaded();
				}
			};
			view.Changed += onViewChanged;
			EventHandler<ClientViewLoadedEventArgs> onViewLoadedCompletely = null;
			onViewLoadedCompletely = (s, e) =>
			{
				// Called first so onLoaded always precedes onLoadedCompletely, even when no Reset
				// or Remove change arrived.
				onViewLoaded();
				view1.Loaded -= onViewLoadedCompletely;
				onLoadedCompletely(e);
			};
			view.Loaded += onViewLoadedCompletely;
			view.Load(parameters.IgnoreCache);

			return Disposable.Create(view.CancelLoad);
	    }

		private class ViewLoadedData<T> : LoadedDataBase
		{
			private readonly ClientView<T> _view;

			public ViewLoadedData(Parameters parameters, ClientView<T> view)
				: base(parameters, view) 
			{
				_view = view;
			}

			public override void SetLoadSize(int value)
			{
				var progressiveView = _view as IProgressiveView;
				if (progressiveView != null)
				{
					progressiveView.LoadSize = value;
				}
			}

			public override void SetMoveToFirstOnLoad(bool value)
			{
				_view.MoveToFirstOnReset = value;
			}
		}
    }
}
