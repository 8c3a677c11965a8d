// The client view operators' base (ClientViewOperator<T>), the root operator over a client table
// (BaseDataClientView<T>) and the paging/progressive view wrappers, which no part holds; written from their callers
// (ClientView, FilteredView, the operators in ClientViews/, ClientScope). An operator is a LiveLinq proxy view: its
// rows come from the view it wraps (BaseOp), and it loads its data by sending the query its chain generates to the
// client table (which serves it from the cache or from the server).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Data.ClientDb;
using C1.Data.ClientViews;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Relation;
using C1.LiveLinq.Utils;

namespace C1.Data.ClientViews
{
    /// <summary>Subscribers to a parameterless notification.</summary>
    internal class Notification
    {
        private readonly List<Action> _handlers = new List<Action>();

        public IDisposable Subscribe(Action handler)
        {
            _handlers.Add(handler);
            return Disposable.Create(() => _handlers.Remove(handler));
        }

        public void Raise()
        {
            foreach (var handler in _handlers.ToArray())
                handler();
        }
    }
}

namespace C1.Data
{
    /// <summary>Base of the client view operators.</summary>
    internal abstract class ClientViewOperator<T> : ProxyViewImpl<T>
    {
        private bool _constructed;
        private bool _autoLoad = true;
        private bool _isLoading;
        private bool _isLoaded;
        private IDisposable _currentLoading = Disposable.Empty;
        private IClientQueryResult<T> _currentResult;
        /// <summary>Counts the loads started; a load that finishes after a newer one started is dropped.</summary>
        internal int _loadVersion;

        protected ClientViewOperator(ViewImpl<T> baseOp) : base(baseOp)
        {
        }

        /// <summary>Marks the end of construction: query changes from then on may reload the view.</summary>
        protected void FinalizeConstruction()
        {
            _constructed = true;
        }

        public abstract ClientViewOperatorType ClientOpType { get; }

        internal abstract ClientTable<T> Table { get; }

        public abstract ClientScope Scope { get; }

        /// <summary>The view whose rows this operator shows.</summary>
        internal ViewImpl<T> BaseOp
        {
            get { return Real; }
            set { Real = value; }
        }

        internal new ClientView<T> Wrapper => (ClientView<T>)base.Wrapper;

        internal override View<T> CreateWrapper() => new ClientView<T>(this);

        /// <summary>Whether another client operator may be applied on top of this one.</summary>
        internal virtual bool CanBeArgumentForClientView => true;

        /// <summary>A final operator (paging, progressive loading) takes no further client operators.</summary>
        public virtual bool IsFinal => false;

        internal void CheckIfCanApplyClientOp()
        {
            if (IsFinal)
                throw new InvalidOperationException("A client view operator can't be applied to a " + ClientOpType + " view.");
        }

        /// <summary>Whether an invalidated result makes the view load again.</summary>
        protected virtual bool RefetchOnInvalidate => false;

        /// <summary>Raised when the query of this operator changes.</summary>
        internal readonly Notification QueryChanged = new Notification();

        internal virtual ClientQuery<T> GenerateQuery() => ClientQuery<T>.Empty;

        /// <summary>The query changed: tell the operators built on this one, and load again if the view was loaded.</summary>
        protected void OnQueryChanged()
        {
            QueryChanged.Raise();
            if (_constructed && AutoLoad && WasAttemptedToLoad)
                Load(false);
        }

        public bool AutoLoad
        {
            get { return _autoLoad; }
            set
            {
                if (_autoLoad == value) return;
                _autoLoad = value;
                OnPropertyChanged("AutoLoad");
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            private set
            {
                if (_isLoading == value) return;
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        public bool IsLoaded
        {
            get { return _isLoaded; }
            private set
            {
                if (_isLoaded == value) return;
                _isLoaded = value;
                OnPropertyChanged("IsLoaded");
            }
        }

        public event Action<ClientViewLoadedEventArgs> Loaded;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override void OnExpectedToBeLoaded()
        {
            if (AutoLoad)
                EnsureLoaded();
            base.OnExpectedToBeLoaded();
        }

        /// <summary>Sends this operator's query to the table; a newer load replaces a running one.</summary>
        public override void Load(bool ignoreCache)
        {
            MarkLoadAttempt();
            if (Table == null)
                return;
            Table.Group.Database.CheckDisposed();
            CancelLoad();
            var version = ++_loadVersion;
            IsLoading = true;
            var request = new ClientTableRequest<T>(GenerateQuery(), ignoreCache);
            _currentLoading = StartLoading(request, result =>
            {
                if (version != _loadVersion)
                    return;
                OnLoadFinished(result);
            }) ?? Disposable.Empty;
        }

        /// <summary>Requests the table and calls onFinished with the result when it has finished.</summary>
        internal virtual IDisposable StartLoading(ClientTableRequest<T> request, Action<IClientQueryResult<T>> onFinished)
        {
            var result = Table.Request(request);
            result.Finished += () => onFinished(result);
            return result;
        }

        private void OnLoadFinished(IClientQueryResult<T> result)
        {
            _currentLoading = Disposable.Empty;
            _currentResult = result;
            if (result.State == QueryResultState.Success && RefetchOnInvalidate)
            {
                var version = _loadVersion;
                result.Invalidated += () =>
                {
                    if (version == _loadVersion && AutoLoad)
                        Load(false);
                };
            }
            IsLoading = false;
            IsLoaded = result.State == QueryResultState.Success;
            if (result.State != QueryResultState.Canceled)
                Loaded?.Invoke(ClientViewLoadedEventArgs.FromQueryResult(result));
        }

        /// <summary>Cancels a load that has not finished.</summary>
        public void CancelLoad()
        {
            if (!IsLoading) return;
            ++_loadVersion;
            var loading = _currentLoading;
            _currentLoading = Disposable.Empty;
            loading.Dispose();
            IsLoading = false;
        }

        protected override void Dispose(bool disposing)
        {
            CancelLoad();
            base.Dispose(disposing);
        }
    }

    /// <summary>The root operator of a scope's view of a client table: its rows are the table's loaded entities.</summary>
    internal class BaseDataClientView<T> : ClientViewOperator<T>
    {
        private readonly ClientScope _scope;
        private readonly ClientTable<T> _table;

        public BaseDataClientView(ClientScope scope, ClientTable<T> table, ViewImpl<T> activeObjects)
            : base(activeObjects)
        {
            _scope = scope;
            _table = table;
            UseItemFactory(scope);
            FinalizeConstruction();
        }

        public override ClientViewOperatorType ClientOpType => ClientViewOperatorType.Root;

        internal override ClientTable<T> Table => _table;

        public override ClientScope Scope => _scope;

        protected override ViewImpl<T> Clone(ViewImpl<T> real) => new BaseDataClientView<T>(_scope, _table, real);
    }

    /// <summary>
    /// A <see cref="ClientView{T}"/> that shows one page of its source at a time, loading each page from the server.
    /// </summary>
    public class PagingView<T> : ClientView<T>, C1.Data.DataSource.IPagingView
    {
        internal PagingView(PagingViewOp<T> op) : base(op)
        {
        }

        internal new PagingViewOp<T> RootOp => (PagingViewOp<T>)base.RootOp;

        /// <summary>The zero-based index of the current page.</summary>
        public int PageIndex
        {
            get { return RootOp.PageIndex; }
            set
            {
                if (value == RootOp.PageIndex) return;
                var e = new PageChangingEventArgs(value);
                PageChanging?.Invoke(this, e);
                if (!e.Cancel)
                    RootOp.PageIndex = value;
            }
        }

        /// <summary>The number of items on a page.</summary>
        public int PageSize
        {
            get { return RootOp.PageSize; }
            set { RootOp.PageSize = value; }
        }

        /// <summary>The number of items in all pages (-1 while unknown).</summary>
        public int TotalItemCount => RootOp.TotalItemCount;

        /// <summary>The number of pages.</summary>
        public int PageCount => RootOp.PageCount;

        /// <summary>How many items around the current page are loaded ahead.</summary>
        public int LoadSize
        {
            get { return RootOp.LoadSize; }
            set { RootOp.LoadSize = value; }
        }

        /// <summary>Occurs before the page changes; the change can be canceled.</summary>
        public event EventHandler<PageChangingEventArgs> PageChanging;

        /// <summary>Moves to a page; false when the page does not exist or the change was canceled.</summary>
        public bool MoveToPage(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex == PageIndex) return false;
            var e = new PageChangingEventArgs(pageIndex);
            PageChanging?.Invoke(this, e);
            return !e.Cancel && RootOp.MoveToPage(pageIndex);
        }
    }

    /// <summary>
    /// A <see cref="ClientView{T}"/> that loads all of its source in portions of <see cref="LoadSize"/> items.
    /// </summary>
    public class ProgressiveView<T> : ClientView<T>, IProgressiveView
    {
        internal ProgressiveView(ProgressiveViewOp<T> op) : base(op)
        {
        }

        internal new ProgressiveViewOp<T> RootOp => (ProgressiveViewOp<T>)base.RootOp;

        /// <summary>The number of items loaded by one request.</summary>
        public int LoadSize
        {
            get { return RootOp.LoadSize; }
            set { RootOp.LoadSize = value; }
        }
    }
}
