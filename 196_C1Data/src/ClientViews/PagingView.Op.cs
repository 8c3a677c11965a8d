/*
 * Shows one page of a source view's items at a time. The base view wraps a local
 * ObservableCollection, which OnQueryLoaded fills by syncing it one way from the latest query
 * result. GenerateQuery adds page information to the source query. StartLoading serves a page from
 * the preloaded set when it can. Otherwise it requests the page from the table, updates
 * TotalItemCount and jumps to a valid page when the index is past the end. When LoadSize is above
 * zero, it preloads neighbouring pages before reporting the result. PagedUpdater sends add and
 * delete edits to both the page content and the table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using C1.Data.ClientDb;
using C1.Data.Collections;
using C1.LiveLinq;
using C1.LiveLinq.Collections.Adapters;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.LiveViews.Relation;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;

namespace C1.Data.ClientViews
{
	internal class PagingViewOp<T> : UnaryClientViewOp<T>
	{
		internal const int DefaultPageSize = 50;

		private int _pageIndex, _pageSize;

		/// <summary>
		/// TotalItemCount is -1 until a paged result reports a count. _loadSize is the number of
		/// items to preload around the current page, and 0 turns preloading off.
		/// </summary>
		int _totalItemCount, _loadSize;

		readonly PageDescriptor<T> _basePage;
		ObservableCollection<T> _currentPageContent;
		/// <summary>
		/// Handle for the preload in progress. It is disposed when a new non-preloaded load starts
		/// or when LoadSize drops to 0.
		/// </summary>
		IDisposable _currentPagePreloading = Disposable.Empty;

		private PreloadedPageSet _preloadedPages;
		/// <summary>
		/// Passed to the page descriptor in GenerateQuery and cleared by the first paged result in
		/// OnQueryLoaded.
		/// </summary>
		bool _neverLoadedTotalCount = true;

		/// <summary>
		/// Undoes the content sync and the event subscription of the result currently shown; it
		/// starts as a no-op.
		/// </summary>
		Action _unwireCurrentQuery = Disposable.Empty.Dispose;
		/// <summary>
		/// PagedUpdater reads this after an add commits, to decide whether the new item stays on
		/// the page.
		/// </summary>
		ClientQueryResult<T> _currentResult;

		internal override bool CanBeArgumentForClientView
		{
			get { return false; }
		}

		public override ClientViewOperatorType ClientOpType
		{
			get
			{
				return ClientViewOperatorType.Paging;
			}
		}

		internal override View<T> CreateWrapper()
		{
			return new PagingView<T>(this);
		}

		public int PageIndex
		{
			get { return _pageIndex; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException();

				MoveToPage(value);
			}
		}

		/// <summary>
		/// Returns false for the same index, a negative index, or, once loaded, an index at or past
		/// PageCount. For example, with 3 pages, moving to 3 is refused. Before the first load any
		/// non-negative index is accepted.
		/// </summary>
		internal bool MoveToPage(int value)
		{
			if (_pageIndex == value || value < 0 || IsLoaded && value >= PageCount)
				return false;

			_pageIndex = value;

			OnQueryChanged();
			OnPropertyChanged("PageIndex");
			return true;
		}

		/// <summary>
		/// Changing the size clears the preloaded pages, because their indexes refer to the old
		/// size.
		/// </summary>
		public int PageSize
		{
			get { return _pageSize; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException();

				if (_pageSize == value)
					return;

				_pageSize = value;

				_preloadedPages.Clear();
				OnQueryChanged();

				OnPropertyChanged("PageSize");
				OnPropertyChanged("PageCount");
			}
		}

		/// <summary>
		/// Sets both values and raises OnQueryChanged at most once. MoveToPage raises it when the
		/// index changes; otherwise it is raised here only if the size changed.
		/// </summary>
		public void Change(int pageSize, int pageIndex)
		{
			bool needReload = false;
			if (this._pageSize != pageSize)
			{
				this._pageSize = pageSize;
				needReload = true;

				_preloadedPages.Clear();
				OnPropertyChanged("PageSize");
			}

			if (!MoveToPage(pageIndex))
			{
				if (needReload)
					OnQueryChanged();
			}
		}

		public int TotalItemCount
		{
			get { return _totalItemCount; }
			private set
			{
				if (_totalItemCount == value)
					return;

				_totalItemCount = value;

				OnPropertyChanged("TotalItemCount");
				OnPropertyChanged("PageCount");
			}
		}

		public int PageCount
		{
			get { return Util.Misc.CalcPageCount(TotalItemCount, PageSize); }
		}

		/// <summary>
		/// The base view is built here instead of being passed to the base constructor, because it
		/// wraps this instance's page collection. Its updater routes edits back through this
		/// operator.
		/// </summary>
		public PagingViewOp(ClientViewOperator<T> source, IEnumerable<IRemoteQueryOrderKey<T>> order)
			: base(source, null)
		{
			_pageSize = DefaultPageSize;
			_currentPageContent = new ObservableCollection<T>();

			var baseData = new BaseDataSetView<T>(new NotifyCollectionChangedToObservableAdapter<T>((INotifyCollectionChanged)_currentPageContent, PropertyChangeListener<T>.CreateDefault()), false);
			BaseOp = baseData;

			baseData._updater = new PagedUpdater(this);

			_basePage = PageDescriptor<T>.PrepareBaseDescriptor(order);

			this.TotalItemCount = -1;
			_preloadedPages = new PagingViewOp<T>.PreloadedPageSet(this.Table, Scope.CreateEntityRefBag(0));
		}

		internal override ClientQuery<T> GenerateQuery()
		{
			var query = base.GenerateQuery();
			// A page size of 0 adds no paging, so the query returns every item.
			if (this.PageSize > 0)
				query = query.WithPaging(_basePage.With(PageIndex, PageSize, _neverLoadedTotalCount));
			return query;
		}

		protected override bool RefetchOnInvalidate
		{
			get { return true; }
		}

		internal override IDisposable StartLoading(ClientTableRequest<T> request, Action<IClientQueryResult<T>> onFinished)
		{
			var page = request.Query.Page;

			var loadSize = this.LoadSize;
			// Snapshot used later to tell whether another load started while this request was
			// running.
			var loadVersion = _loadVersion;

			// A preloaded page is handed back as the load handle. Its one-shot Finished handler
			// loads it into the view and reports it.
			if (page != null && _preloadedPages.TryGetPage(page.PageIndex, out var preloadedPage))
			{
				Action preloadedPageFinished = null;
				preloadedPageFinished = () => {
					preloadedPage.Finished -= preloadedPageFinished;

					OnQueryLoaded(preloadedPage);
					onFinished(preloadedPage);
				};
				preloadedPage.Finished += preloadedPageFinished;

				return preloadedPage;
			}

			// Any earlier preload is dropped before a new request starts.
			_currentPagePreloading.Dispose();

			// Reports this request as canceled and moves to the given page. If the load version
			// did not change, meaning the move started no new load, it loads explicitly.
			Action<int> loadAnotherPage = pageIndex => {
				onFinished(ClientQueryResult.CreateCanceled(request.Query));

				var prevLoadVersion = _loadVersion;

				this.MoveToPage(pageIndex);
				if (prevLoadVersion == _loadVersion)
					this.Load(request.IgnoreCache);
			};

			var result = Table.Request(request);
			result.Finished += () => {
				Trampoline.Current.Post(
					() => {
						// Failed and unpaged results are reported right away; only successful ones
						// are loaded into the view.
						if (!result.IsSuccess || page == null)
						{
							if (result.IsSuccess)
								OnQueryLoaded(result);
							onFinished(result);
							return;
						}

						TotalItemCount = result.TotalItemCount;

						// The index is corrected only if the result matches the current index and
						// size. For example, with PageCount 2 and PageIndex 4, page 1 is loaded
						// instead; with PageCount 0 and PageIndex 3, page 0 is loaded.
						if (page.PageIndex == PageIndex && page.PageSize == PageSize)
						{
							// If OK - nothing to do.
							if (PageCount == 0)
							{
								if (PageIndex != 0)
								{
									loadAnotherPage(0);
									return;
								}
							}
							else if (PageIndex >= PageCount)
							{
								loadAnotherPage(PageCount - 1);
								return;
							}
						}

						var prelaodingStarted = false;

						// Пытаемся заранее загрузить страницы вокруг текущей.
						if (loadVersion == this._loadVersion /*и страница не сменилась*/
							&& loadSize > 0
							&& GetPagesAround(page.PageIndex, loadSize, page.PageSize, this.TotalItemCount, out var startPage, out var endPage)
							)
						{
							_preloadedPages.Add(result);

							_currentPagePreloading = _preloadedPages.Preload(request, startPage, endPage, () => {
								if (loadVersion == this._loadVersion /*и страница не сменилась*/)
									OnQueryLoaded(result);
								onFinished(result);
							});
							prelaodingStarted = true;
						}

						if (!prelaodingStarted)
						{
							OnQueryLoaded(result);
							onFinished(result);
						}
					});
			};

			return result;
		}

		public int LoadSize
		{
			get
			{
				return _loadSize;
			}
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException();

				if (_loadSize == value)
					return;

				_loadSize = value;
				if (value == 0)
				{
					_currentPagePreloading.Dispose();
					_preloadedPages.Clear();
				}

				OnPropertyChanged("LoadSize");
			}
		}

		/// <summary>
		/// Gives a page range around pageIndex, with endPage used as an exclusive bound by Preload.
		/// For example, pageIndex 5, loadSize 120, pageSize 50 gives range ceil(2.4) = 3 and half
		/// 1, so startPage is 4; with 1000 items the page count is 20, so endPage is min(19, 7) = 7
		/// and pages 4 to 6 are requested. With loadSize 100 the range is 2 and half drops to 0, so
		/// the pages are 5 to 6.
		/// </summary>
		private static bool GetPagesAround(int pageIndex, int loadSize, int pageSize, int totalCount, out int startPage, out int endPage)
		{
			if (totalCount == 0 || pageSize <= 0)
			{
				startPage = endPage = -1;
				return false;
			}

			var loadingPagesRange = (int)Math.Ceiling((float)loadSize / pageSize);
			var halfRange = loadingPagesRange / 2;
			if (loadingPagesRange % 2 == 0) halfRange--;

			startPage = Math.Max(0, pageIndex - halfRange);

			var pageCount = (int)Math.Ceiling((float)totalCount / pageSize);
			endPage = Math.Min(pageCount - 1, startPage + loadingPagesRange);

			return startPage < endPage;
		}

		void OnQueryLoaded(ClientQueryResult<T> result)
		{
			// The previous result is unwired first, so only one result ever feeds the page
			// content.
			_unwireCurrentQuery();

			Action onTotalItemCountChanged = () => {
				this.TotalItemCount = result.TotalItemCount;

				// Clamps the index when the count shrinks. For example, on page 4 with PageCount
				// now 3, it moves to page 2; with no pages it moves to 0.
				if (this.PageIndex >= this.PageCount)
					this.PageIndex = (this.PageCount == 0) ? 0 : this.PageCount - 1;
			};

			if (result.Query.Page != null)
			{
				_neverLoadedTotalCount = false;

				result.TotalItemCountChanged += onTotalItemCountChanged;
				onTotalItemCountChanged();
			}

			var rows = this.Wrapper.CollectionView;

			// Start a new transation, abandon any current ones.
			// This is needed to prevent one pending transaction - 
			// now invalid since the page changed.
			// (e.g. user changed some value, but then changed the page
			// probably not saving changes)
			((IEditableCollectionView)rows).CommitEdit();
			((IEditableCollectionView)rows).CommitNew();

			// Preserve the current item so that the updates of the view below
			// do not mess up the current position.
			using (BindingHelper.PreserveCurrentItem(rows))
			{
				// Mirrors the result into the page collection, including resets, while the current
				// item is preserved.
				var contentSync = result.AsNotifyCollectionChanged().SyncOneWay(_currentPageContent, synchronizeReset: true);

				_currentResult = result;

				_unwireCurrentQuery = () => {
					contentSync.Dispose();
					result.TotalItemCountChanged -= onTotalItemCountChanged;
				};

				// The base view is rebuilt only after the content has been synced.
				this.BaseOp.Rebuild();
			}
		}

		protected override LiveLinq.LiveViews.ViewImpl<T> Clone(LiveLinq.LiveViews.ViewImpl<T> baseOp)
		{
			// The clone ignores the given base view and starts with the same order but the default
			// size and index.
			return new PagingViewOp<T>(Source, _basePage.Order);
		}

		public override bool IsFinal
		{
			get { return true; }
		}

		class PagedUpdater : BaseDataView<T>.SourceUpdater
		{
			PagingViewOp<T> _paging;

			public PagedUpdater(PagingViewOp<T> paging)
				: base((BaseDataView<T>)paging.BaseOp)
			{
				this._paging = paging;
			}

			public override bool CanAddNew
			{
				get { return true; }
			}

			/// <summary>
			/// The new item goes into both the page and the table at once, and Cancel undoes both.
			/// Commit posts a check that takes the item off the page when the current result lacks
			/// it; the item stays in the table.
			/// </summary>
			public override void AddNew(LiveLinq.LiveViews.ViewImpl.ItemAddingOutput output)
			{
				var item = _owner.ItemFactory.Create();
				_paging._currentPageContent.Add(item);
				_paging.Table.AddEntity(item);

				output.Cancel = () => {
					_paging._currentPageContent.Remove(item);
					_paging.Table.DeleteEntity(item);
				};
				var synced = new Synced();
				output.Commit = () => {
					synced.Post(() => {
						if (_paging._currentResult != null
							&& !_paging._currentResult.Items.Contains(item))
						{
							// will be added after next load
							_paging._currentPageContent.Remove(item);
						}
					}, false);
				};
			}

			public override bool CanDelete
			{
				get { return true; }
			}

			/// <summary>
			/// Deleting removes the item from the page and deletes it from the table.
			/// </summary>
			public override void Delete(ViewRow row)
			{
				T item = (T)row.Value;
				_paging._currentPageContent.Remove(item);
				_paging.Table.DeleteEntity(item);
			}

			public override bool CanClear
			{
				get { return false; }
			}

			public override void Clear()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Cache of page results keyed by page index, with each result also held in the entity bag.
		/// A result removes itself when it is invalidated.
		/// </summary>
		class PreloadedPageSet
		{
			EntityRefBag _bag;
			ClientTable<T> _table;

			Dictionary<int, ClientQueryResult<T>> _pages = new Dictionary<int, ClientQueryResult<T>>();

			internal PreloadedPageSet(ClientTable<T> table, EntityRefBag bag)
			{
				this._table = table;
				this._bag = bag;
			}

			/// <summary>
			/// True only if the stored result for that index is this same instance, so an old
			/// result cannot remove a newer page at the same index.
			/// </summary>
			internal bool IsActual(ClientQueryResult<T> page)
			{
				var index = page.Query.Page.PageIndex;

				ClientQueryResult<T> persisted;
				return _pages.TryGetValue(index, out persisted) && persisted == page;
			}

			internal bool TryGetPage(int pageIndex, out ClientQueryResult<T> page)
			{
				return _pages.TryGetValue(pageIndex, out page);
			}

			/// <summary>
			/// Disposes every cached result before clearing both the bag and the map.
			/// </summary>
			internal void Clear()
			{
				foreach (var page in _pages.Values)
					page.Dispose();

				_bag.Clear();
				_pages.Clear();
			}

			internal void Add(ClientQueryResult<T> page)
			{
				var index = page.Query.Page.PageIndex;

				_bag.Add(_table, page);
				_pages[index] = page;

				page.Invalidated += () => Remove(page);
			}

			/// <summary>
			/// Removes an entry without disposing it.
			/// </summary>
			internal void Remove(int index)
			{
				if (TryGetPage(index, out var page))
				{
					_pages.Remove(index);
					_bag.Remove(page.Query);
				}
			}

			internal void Remove(ClientQueryResult<T> page)
			{
				if (IsActual(page))
					Remove(page.Query.Page.PageIndex);
			}

			/// <summary>
			/// Drops cached pages outside [startPage, endPage) and requests only the missing pages
			/// in that range. The callback runs once after all of them finish, or at once if none
			/// were requested. Failed pages are removed, and disposing the handle disposes and
			/// removes any page that has not succeeded.
			/// </summary>
			internal IDisposable Preload(ClientTableRequest<T> baseRequest, int startPage, int endPage, Action callback)
			{
				var baseQuery = baseRequest.Query;

				// Removing them all from cache first is faster than select-where-negative-predicate.
				foreach (var index in _pages.Keys.ToList())
				{
					if (index < startPage || index >= endPage)
						Remove(index);
				}

				List<ClientQueryResult<T>> loadingPages = new List<ClientQueryResult<T>>();

				// previously cached values with startPage <= index < endPage are discarded and reloaded for consistency
				for (int i = startPage; i < endPage; i++)
				{
					if (!_pages.ContainsKey(i))
					{
						var page = _table.Request(baseRequest.WithQuery(baseQuery.WithPaging(pageIndex: i)));
						loadingPages.Add(page);

						Add(page);
					}
				}

				if (!loadingPages.Any())
				{
					if (callback != null)
						callback();
					return Disposable.Create(() => { });
				}

				// Counts finished requests so the callback fires only after the last one, whatever
				// order they finish in.
				int finishedPageCount = 0;
				for (int i = 0; i < loadingPages.Count; i++)
				{
					var page = loadingPages[i];

					// when finished
					page.Finished += () => {
						if (!page.IsSuccess)
							Remove(page);

						if (++finishedPageCount >= loadingPages.Count)
						{
							if (callback != null)
								callback();
						}
					};
				}

				return Disposable.Create(() => {
					foreach (var page in loadingPages)
					{
						if (!page.IsSuccess)
						{
							page.Dispose();
							Remove(page);
						}
					}
				});
			}
		}
	}
}
