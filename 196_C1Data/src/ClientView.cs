using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using C1.Data.Internal;
using C1.Data.ClientDb;
using C1.Data.ClientViews;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Utils;
using C1.LiveLinq.Expressions;
using C1.Data.DataSource;

namespace C1.Data
{
    /// <summary>
    /// A <see cref="View" /> of a local client cache that is bound to a specific <see cref="ClientScope" />.
    /// </summary>
    /// <typeparam name="T">the entity type of the view</typeparam>
    public class ClientView<T> : View<T>, IClientView, IControlHandlerSource
    {
        internal new ClientViewOperator<T> RootOp
        {
            get { return (ClientViewOperator<T>)base.RootOp; }
        }

        /// <summary>
        /// Gets the scope of this view.
        /// </summary>
        public ClientScope Scope
        {
            get { return RootOp.Scope; }
        }

        ClientTable IClientView.Table
        {
            get { return RootOp.Table; }
        }

        internal ClientView(ClientViewOperator<T> rootOp)
			: base(rootOp)
		{
			AutoLoad = true;
            // The operator keeps a back reference to this wrapper. Derived operators return it
            // through Wrapper, which the factory methods cast.
            rootOp._wrapper = this;

            // The view subscribes to operator events, so the operator keeps the wrapper alive as
            // long as the operator lives.
            rootOp.Loaded += OnLoaded;
            rootOp.PropertyChanged += OnRootOpPropertyChanged;
		}

        /// <summary>
        /// Returns a new <see cref="ClientView{T}" /> that reflects the specified sub set 
        /// of this view.
        /// </summary>
        /// <param name="predicate">the filter as a lambda expression</param>
        /// <returns>a new view</returns>
        public virtual ClientView<T> AsFiltered(Expression<Func<T, bool>> predicate)
        {
            Argument.NotNull(predicate, "predicate");
            // Each call builds a new operator on top of this view's root, so filters stack rather
            // than replace each other.
            return new PredicateDbView<T>(RootOp, predicate.ToFunc()).Wrapper;
        }

        /// <summary>
        /// Returns a new <see cref="FilteredView{T}" /> that reflects the specified sub set 
        /// of this view.
        /// </summary>
        /// <typeparam name="TKey">the type of the value returned by the key selector</typeparam>
        /// <param name="keySelector">a lambda expression determining the filter key</param>
        /// <returns>a new filtered view</returns>
        public virtual FilteredView<T> AsFilteredBound<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            Argument.NotNull(keySelector, "keySelector");

            // box keyselector:
            var keySelectorObj = Expression.Lambda<Func<T, object>>(Expression.Convert(keySelector.Body, typeof(object)), keySelector.Parameters);
            // The cast relies on FilteredViewOp producing a FilteredView wrapper.
            return (FilteredView<T>)new FilteredViewOp<T>(RootOp, keySelector, keySelectorObj.Compile()).Wrapper;
        }

        /// <summary>
        /// Indicates whether this view should automatically load and refresh its data on any property change.
        /// Set to false to supress any automatic reloading.
        /// </summary>
        public bool AutoLoad
        {
            get { return RootOp.AutoLoad; }
            set
            {
                RootOp.AutoLoad = value;
            }
        }

        /// <summary>
        /// Returns a new <see cref="PagingView" /> that reflects the specified sub set 
        /// of this view.
        /// </summary>
        /// <typeparam name="TKey">the type of the value returned by the sort key selector</typeparam>
        /// <param name="sortKeySelector">a lambda expression that evaluates to the key by which to sort</param>
        /// <param name="pageSize">the size of a single page</param>
        /// <returns>a new paging view</returns>
        /// <remarks>In order to use this method, the underlying data source must support efficient querying of sub sets.</remarks>
        public PagingView<T> Paging<TKey>(Expression<Func<T, TKey>> sortKeySelector, int pageSize)
        {
            return Paging(sortKeySelector, true, pageSize);
        }

        /// <summary>
        /// Returns a new <see cref="PagingView" /> that reflects the specified sub set 
        /// of this view.
        /// </summary>
        /// <typeparam name="TKey">the type of the value returned by the sort key selector</typeparam>
        /// <param name="sortKeySelector">a lambda expression that evaluates to the key by which to sort</param>
        /// <param name="ascending">indicates whether to sort ascending (<c>true</c>) or descending (<c>false</c>)</param>
        /// <param name="pageSize">the size of a single page</param>
        /// <returns>a new paging view</returns>
        /// <remarks>In order to use this method, the underlying data source must support efficient querying of sub sets.</remarks>
        public PagingView<T> Paging<TKey>(Expression<Func<T, TKey>> sortKeySelector, bool ascending, int pageSize)
        {
            var orderKeys = ToOrderKeys(sortKeySelector, ascending);
            return Paging(orderKeys, pageSize);
        }

        internal virtual PagingView<T> Paging(IList<IRemoteQueryOrderKey<T>> order, int pageSize)
        {
            // PageSize is set through an initializer, so it is assigned after the operator is
            // constructed.
            return (PagingView<T>)new PagingViewOp<T>(RootOp, order) { PageSize = pageSize }.Wrapper;
        }

        /// <summary>
        /// Returns a new <see cref="ProgressiveView" /> that reflects the specified sub set
        /// of this view.
        /// </summary>
        /// <typeparam name="TKey">the type of the value returned by the sort key selector</typeparam>
        /// <param name="sortKeySelector">a lambda expression that evaluates to the key by which to sort</param>
        /// <param name="loadSize">the number of items by which to extend the view</param>
        /// <returns>a new progressive loading view</returns>
        /// <remarks>In order to use this method, the underlying data source must support efficient querying of sub sets.</remarks>
        public ProgressiveView<T> ProgressiveLoading<TKey>(Expression<Func<T, TKey>> sortKeySelector, int loadSize)
        {
            return ProgressiveLoading(sortKeySelector, true, loadSize);
        }

        /// <summary>
        /// Returns a new <see cref="ProgressiveView" /> that reflects the specified sub set
        /// of this view.
        /// </summary>
        /// <typeparam name="TKey">the type of the value returned by the sort key selector</typeparam>
        /// <param name="sortKeySelector">a lambda expression that evaluates to the key by which to sort</param>
        /// <param name="ascending">indicates whether to sort ascending (<c>true</c>) or descending (<c>false</c>)</param>
        /// <param name="loadSize">the number of items by which to extend the view</param>
        /// <returns>a new progressive loading view</returns>
        /// <remarks>In order to use this method, the underlying data source must support efficient querying of sub sets.</remarks>
        public ProgressiveView<T> ProgressiveLoading<TKey>(Expression<Func<T, TKey>> sortKeySelector, bool ascending, int loadSize)
        {
            var orderKeys = ToOrderKeys(sortKeySelector, ascending);
            return ProgressiveLoading(orderKeys, loadSize);
        }

        internal virtual ProgressiveView<T> ProgressiveLoading(IEnumerable<IRemoteQueryOrderKey<T>> order, int loadSize)
        {
            return (ProgressiveView<T>)new ProgressiveViewOp<T>(RootOp, order, loadSize).Wrapper;
        }

        IRemoteQueryOrderKey<T>[] ToOrderKeys<TKey>(Expression<Func<T, TKey>> sortKeySelector, bool ascending)
        {
            Argument.NotNull(sortKeySelector, "sortKeySelector");
            // A single order key only. Callers needing several keys use the internal overloads
            // taking a list.
            return new IRemoteQueryOrderKey<T>[] { 
                new RemoteQueryOrderKey<T, TKey>(sortKeySelector.ToFunc(), ascending) 
            };
        }

        /// <summary>
        /// Returns a new <see cref="ClientView{T}" /> that will fetch the navigation properties 
        /// specified by the path.
        /// </summary>
        /// <param name="path">a dot-separated path of the navigation property(s) to fetch</param>
        /// <returns>a new view that includes the specified navigation properties</returns>
        public virtual ClientView<T> Include(string path)
        {
            return new IncludeView<T>(RootOp, path).Wrapper;
        }

        IClientView IClientView.Include(string path)
        {
            return Include(path);
        }

        /// <summary>
        /// Loads or refetches the view, if necessary.
        /// </summary>
        internal void Load(bool ignoreCache)
        {
            // With ignoreCache true the operator refetches even when cached results would satisfy
            // the view.
            RootOp.Load(ignoreCache);
        }

        /// <summary>
        /// Loads the view, if it is not already loaded.
        /// </summary>
        /// <remarks>
        /// Asynchronous sources internally trigger an immediate load operation when the view is first accessed.
        /// This method can be used to load the view at an earlier time.
        /// </remarks>
        public void Load()
        {
            Load(false);
        }

        /// <summary>
        /// Refreshes the view from its underlying source, ignoring any locally cached results.
        /// </summary>
        public void Refresh()
        {
            Load(true);
        }

        /// <summary>
        /// Cancels an any pending request to load the view.
        /// </summary>
        public void CancelLoad()
        {
            RootOp.CancelLoad();
        }

        /// <summary>
        /// Indicates whether the view is currently loading.
        /// </summary>
        public bool IsLoading
        {
            get { return RootOp.IsLoading; }
        }

        /// <summary>
        /// Indicates whether the view has been successfully loaded.
        /// </summary>
        public bool IsLoaded
        {
            get { return RootOp.IsLoaded; }
        }

        /// <summary>
        /// Occurs when the view has been successfully loaded or an error has occurred.
        /// </summary>
        public event EventHandler<ClientViewLoadedEventArgs> Loaded;

        internal virtual void OnLoaded(ClientViewLoadedEventArgs e)
        {
            // The handler is copied to a local so that an unsubscribe between the check and the
            // call cannot cause a null invocation.
            var h = Loaded;
            if (h != null)
                h(this, e);
        }

        LookupInfo IControlHandlerSource.GetLookupInfo(string propertyName)
        {
            return LookupInfo.GetFrom(Scope, ItemType, propertyName);
        }

        IDisposable IControlHandlerSource.AttachControlHandler(object control, BaseControlHandler handler)
        {
            // This view attaches nothing to controls, so it returns a no-op disposable.
            return Disposable.Empty;
        }

        ICollectionView IControlHandlerSource.View
        {
            get { return this; }
        }

        IDisposable IClientView.Bind(Action<SourceChangeEventArgs<object>> handler)
        {
            return Bind(handler);
        }

        ICollectionView IClientView.CreateCollectionView()
        {
            return CreateCollectionView();
        }

        void OnRootOpPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            // Operator property changes are re-raised with this view as sender, so bound UI sees
            // the public view.
            _propertyChanged(this, e);
        }
    }
}
