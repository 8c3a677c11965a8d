/*
 * Connects the viewer to a C1DocumentSource. Attaching subscribes to the source's page, busy,
 * progress and completion events, reconciles the requested Paginated mode with the source,
 * prepares parameters, and then either generates the document or shows pages already produced;
 * detaching reverses all of that and clears the views. Source events may arrive on other threads,
 * so each handler marshals through Invoke to a UI-thread method that rechecks disposal. Page
 * holders grow as pages arrive, with layout refreshes throttled by PageRefreshRate, and the
 * busy-state handler finishes each generation by applying any pending Paginated request, filling
 * the remaining pages and restoring the panels. Export errors and generation errors both end in
 * OperationError, and the zoom and scroll handlers keep ZoomMode and the external scroll bars in
 * step with the active viewer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Win.Document;
using C1.Win.Document.Export;
using C1.Win.DxToolkit;
using C1.Win.FlexViewer.Localization;
using C1.Win.Themes.Shared;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Represents a control showing the preview of the associated document.
    /// </summary>
    [Designer("C1.Win.Design.C1ControlDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
    public partial class SelbeVexPane : C1.Win.DxToolkit.DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, IC1ThemeControl
    {
        #region Export
        /// <summary>
        /// Indicates if the Options dialog should be shown before exporting the document.
        /// </summary>
        [C1Description("SelbeVexPane.ShowExportOptions", "Indicates if the Options dialog should be shown before exporting the document.")]
        [C1Category("Export")]
        [DefaultValue(true)]
        public bool ShowExportOptions
        {
            get { return _showExportOptions; }
            set { _showExportOptions = value; }
        }

        /// <summary>
        /// Indicates if the exported document should be opened after exporting to a file.
        /// </summary>
        [C1Description("SelbeVexPane.OpenExportedFile", "Indicates if the exported document should be opened after exporting to a file.")]
        [C1Category("Export")]
        [DefaultValue(false)]
        public bool OpenExportedFile
        {
            get { return _openExportedFile; }
            set { _openExportedFile = value; }
        }

        /// <summary>
        /// Shows the export dialog where the user may select required export format, 
        /// the destination file name and export options. 
        /// </summary>
        public void Export()
        {
            // Export does nothing while a generation or other operation is running, or before the
            // document has produced a page.
            if (Busy || !HasPages)
                return;

            var dlg = new SaveFileDialog();
            dlg.AddExtension = true;
            dlg.AutoUpgradeEnabled = true;
            dlg.OverwritePrompt = true;
            dlg.Title = this.MiscStrings.Export;
            if (!String.IsNullOrEmpty(_docSource.DocumentName))
            {
                // Slashes, colons, backslashes, dots and double quotes become underscores, so a
                // document named "Sales.Report/Final" is offered as "Sales_Report_Final" and the
                // dot cannot be mistaken for an extension.
                dlg.FileName = Regex.Replace(_docSource.DocumentName, @"[/:\\\.""]", "_"); // remove invalid path chars
            }
            dlg.ValidateNames = true;

            // Builds one filter entry per export provider, joined by '|'. A provider with
            // FormatName "PDF" and DefaultExtension "pdf" adds "PDF (*.pdf)|*.pdf". The order of
            // entries matches the provider array, which is what lets the chosen filter index
            // select the provider later.
            var filter = new StringBuilder();
            var list = _docSource.SupportedExportProviders;
            for (var i = 0; i < list.Length; i++)
            {
                if (i > 0)
                    filter.Append('|');

                var provider = list[i];

                filter.Append(provider.FormatName);
                filter.Append(" (*.");
                filter.Append(provider.DefaultExtension);
                filter.Append(")|*.");
                filter.Append(provider.DefaultExtension);
            }
            dlg.Filter = filter.ToString();

            // The result, filter index and file name are read before the dialog is disposed,
            // because they are needed afterwards.
            var result = dlg.ShowDialog();
            // FilterIndex is 1-based, so with two providers, picking the second filter gives
            // FilterIndex 2 and array index 1. The range check below drops an index that matches
            // no provider.
            var formatIndex = dlg.FilterIndex - 1;
            var fileName = dlg.FileName;

            dlg.Dispose();

            if (result == DialogResult.OK)
            {
                if (formatIndex >= 0 && formatIndex < list.Length)
                {
                    var exportProvider = list[formatIndex];

                    var exportName = Path.GetFileName(fileName);

                    var exporter = exportProvider.NewExporter();
                    exporter.FileName = fileName;

                    // ShowOptions and Preview are taken from ShowExportOptions and
                    // OpenExportedFile, so those properties take effect at each export.
                    exporter.ShowOptions = this.ShowExportOptions;
                    exporter.Preview = this.OpenExportedFile;

                    try
                    {
                        StatusText = String.Format(MiscStrings.ExportingFmt, _docSource.DocumentName, exportName);
                        _docSource.Export(exporter);
                        StatusText = String.Format(MiscStrings.ExportedFmt, _docSource.DocumentName, exportName);
                    }
                    catch (Exception ex)
                    {
                        // Failures go to OnOperationError. If no handler marks the error handled
                        // and it asks to be thrown, the exception leaves Export, and the finally
                        // block still disposes the exporter.
                        OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Export));
                    }
                    finally
                    {
                        exporter.Dispose();
                    }
                }
            }
        }
        #endregion

        #region Document Source
        /// <summary>
        /// Indicates if the document should be generated asynchronously.
        /// </summary>
        [C1Description("SelbeVexPane.UseAsyncRendering", "Indicates if the document should be generated asynchronously.")]
        [C1Category("DocumentSource")]
        [DefaultValue(true)]
        public bool UseAsyncRendering
        {
            get { return _asyncRendering; }
            set { _asyncRendering = value; }
        }

        /// <summary>
        /// Gets or sets the number of pages generated between the viewer refreshes its layout.
        /// </summary>
        [C1Description("SelbeVexPane.PageRefreshRate", "Gets or sets the number of pages generated between the viewer refreshes its layout.")]
        [C1Category("DocumentSource")]
        [DefaultValue(10)]
        public int PageRefreshRate
        {
            get { return _pageRefreshRate; }
            // Values below 1 are stored as 1. For example, 0 or -5 becomes 1, which keeps the
            // modulo in OnDocSourcePageCountChanged from dividing by zero.
            set { _pageRefreshRate = Math.Max(1, value); }
        }

        /// <summary>
        /// Specifies the document shown by the viewer.
        /// </summary>
        [C1Description("SelbeVexPane.DocumentSource", "Specifies the document shown by the viewer.")]
        [C1Category("DocumentSource")]
        [TypeConverter(typeof(DocumentTypeConverter))]
        [DefaultValue(null)]
        public C1DocumentSource DocumentSource
        {
            get { return _docSource; }
            set
            {
                // Assigning the same source again still reattaches it when it is Dirty, which
                // forces a fresh generation. Assigning an unchanged, clean source does nothing.
                if (!ReferenceEquals(_docSource, value) ||
                    value != null && value.Dirty)
                {
                    ClearHistory();
                    UpdateDocumentSource(value);
                }
            }
        }

        /// <summary>
        /// Indicates whether the content should be represented as set of fixed sized pages.
        /// </summary>
        [C1Description("SelbeVexPane.Paginated", "Indicates whether the content should be represented as set of fixed sized pages.")]
        [C1Category("DocumentSource")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Paginated
        {
            // While no explicit request is pending, the value comes from the source, or is true
            // when there is no source. While a request is pending (_paginatedSet), the requested
            // value is reported instead.
            get { return !_paginatedSet ? _docSource == null || _docSource.Paginated : _paginated; }
            set
            {
                _paginated = value;

                // During initialization, in design mode, or with no source, the value is only
                // recorded as pending; InitDocumentSource applies it on attach. Switching it off
                // still drops thumbnails at once.
                if (Initializing || DesignMode || _docSource == null)
                {
                    _paginatedSet = true;
                    if (!value)
                        CleanUpThumbnails(true);
                    return;
                }

                _paginatedSet = false;

                if (_docSource.Paginated != value)
                {
                    // A mode the source cannot show is ignored: the stored value reverts to the
                    // source's current mode and nothing else happens.
                    if ((value && !_docSource.Features.SupportsPaginated) ||
                        (!value && !_docSource.Features.SupportsNonPaginated))
                    {
                        _paginated = _docSource.Paginated;
                    }
                    else
                    {
                        var busy = _docSource.IsBusy;
                        if (busy)
                        {
                            // While the source is busy, the request stays pending and the running
                            // work is cancelled. OnDocSourceBusyStateChanged applies the request
                            // and regenerates once the source reports Ready.
                            _paginatedSet = true;

                            // cancel
                            CancelLongOperation();

                            if (_docSource.IsAsyncOperationActive())
                            {
                                _docSource.CancelAsync();
                            }
                        }
                        else
                        {
                            // When the source is idle, the mode is applied to it directly, the
                            // viewer appearance is updated, and the document is regenerated in the
                            // new mode.
                            _docSource.Paginated = value;

                            HandlePaginatedChanged();

                            DoGenerate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="Paginated"/> property should be persisted.
        /// </summary>
        protected bool ShouldSerializePaginated()
        {
            // The value is persisted only while a request is pending and a source exists, so a
            // mode that simply follows the source is not written out.
            return _paginatedSet && _docSource != null;
        }

        /// <summary>
        /// Resets the value of the <see cref="Paginated"/> property to the default one.
        /// </summary>
        protected void ResetPaginated()
        {
            _paginatedSet = false;
        }

        /// <summary>
        /// Gets the value indicating if the document has parameters, and the parameter panel is shown.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasParameters
        {
            // True only while a source is attached and the parameter panel holds at least one
            // item; PrepareParameters fills the panel during attach.
            get { return _docSourceAttached && _paramPanel.Items.Count > 0; }
        }

        /// <summary>
        /// Gets the value indicating if generated document has at least one page.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasPages
        {
            get { return _hasPages; }
        }

        /// <summary>
        /// Gets the value indicating if generated document has pages that cannot fit into view area.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasWidePages
        {
            get { return _hasWidePages; }
            internal set { _hasWidePages = value; }
        }

        /// <summary>
        /// Gets the value indicating if generated document has outline information.
        /// </summary>
        /// <seealso cref="C1DocumentSource.Document"/> 
        /// <seealso cref="C1.Win.Document.C1Document.Outlines"/> 
        /// <seealso cref="C1.Win.Document.OutlineNode"/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasOutlines
        {
            get { return _hasOutlines; }
        }

        /// <summary>
        /// Gets the value indicating if the source of the document is SsrsReportDocumentSource.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SsrsMode
        {
            get { return _ssrsMode; }
        }

        /// <summary>
        /// Set when the source starts generating, or when it is attached while busy; cleared when
        /// it returns to Ready or is detached.
        /// </summary>
        internal bool Generating
        {
            get { return _generating; }
        }

        internal bool LoadingPageSizeUpdated
        {
            get { return _loadingPageSizeUpdated; }
            set { _loadingPageSizeUpdated = value; }
        }

        internal List<C1PageHolder> PageHolders
        {
            get { return _pageHolders; }
        }

        internal bool Reflowable
        {
            // Regeneration is possible only while a source is attached and that source allows
            // generating.
            get { return _docSourceAttached && _docSource.IsGenerateAllowed(); }
        }

        /// <summary>
        /// Re-runs generation so that content can lay out again, but only when the viewer is idle
        /// and a source is attached that allows it.
        /// </summary>
        internal void Reflow()
        {
            if (!Busy && Reflowable)
            {
                DoGenerate();
            }
        }

        /// <summary>
        /// The old source is detached first, so its handlers are removed and its pages cleared
        /// while _docSource still refers to it.
        /// </summary>
        private void UpdateDocumentSource(C1DocumentSource newDocSource)
        {
            DetachDocumentSource();

            _docSource = newDocSource;
            // This is assigned after detaching because ClearPages nulls _activeTarget, which would
            // otherwise wipe out the navigation target carried over from _docTarget. FillPages
            // resolves that target once pages exist.
            _activeTarget = _docTarget;
            _docTarget = null;

            // Without a window handle, or during initialization or design mode, attaching waits;
            // OnHandleCreated performs it later.
            if (newDocSource != null && IsHandleCreated && !Initializing && !DesignMode)
                InitDocumentSource();

            OnPropertyChanged("DocumentSource");
        }

        /// <summary>
        /// Performs the attach that UpdateDocumentSource put off because the handle did not exist
        /// yet.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if (_docSource != null && !Initializing && !DesignMode)
                InitDocumentSource();
        }

        /// <summary>
        /// Detaching before the handle goes away removes the source handlers, so no later source
        /// event tries to Invoke onto a control without a handle.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            ClearHistory();
            DetachDocumentSource();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Returns the viewer to an idle, empty state. The source's seven event handlers, which
        /// InitDocumentSource added, are removed, and all pages are cleared. _docSource itself
        /// stays assigned, so the same source can be attached again. Calling it while nothing is
        /// attached does nothing.
        /// </summary>
        internal void DetachDocumentSource()
        {
            if (_docSourceAttached == false)
                return;

            Busy = false;
            _generating = false;

            _pageViewer.DoubleBuffered = true;
            _thumbViewer.DoubleBuffered = true;
            _paramPanel.Enabled = true;

            // Parameters are cleared only if any were shown, and HasParameters is raised only in
            // that case.
            if (this._paramPanel.Items.Count > 0)
            {
                ParamPanelVisible = false;
                ClearParameters();
                OnPropertyChanged("HasParameters");
            }

            DestroySearchManager();

            _docSource.PageCountChanged -= DocSource_PageCountChanged;
            _docSource.PagesLoaded -= DocSource_PagesLoaded;
            _docSource.BusyStateChanged -= DocSource_BusyStateChanged;
            _docSource.LongOperation -= DocSource_LongOperation;
            _docSource.GenerateCompleted -= DocSource_GenerateCompleted;
            _docSource.ExecuteActionCompleted -= DocSource_ExecuteActionCompleted;
            _docSource.ExportCompleted -= DocSource_ExportCompleted;

            _docSourceAttached = false;

            ClearPages();
        }

        /// <summary>
        /// Subscribes to the source and brings the viewer in line with it. Calling it again while
        /// attached does nothing.
        /// </summary>
        internal void InitDocumentSource()
        {
            if (_docSourceAttached == true)
                return;

            // Resetting this flag makes PrepareParameters validate and build the parameter panel
            // once for this attach.
            _paramsPrepared = false;

            if (_pageHolders == null)
                _pageHolders = new List<C1PageHolder>();

            _docSource.PageCountChanged += DocSource_PageCountChanged;
            _docSource.PagesLoaded += DocSource_PagesLoaded;
            _docSource.BusyStateChanged += DocSource_BusyStateChanged;
            _docSource.LongOperation += DocSource_LongOperation;
            _docSource.GenerateCompleted += DocSource_GenerateCompleted;
            _docSource.ExecuteActionCompleted += DocSource_ExecuteActionCompleted;
            _docSource.ExportCompleted += DocSource_ExportCompleted;

            CreateSearchManager();

            _docSourceAttached = true;

            // The Paginated mode is reconciled here. If the stored value already matches the
            // source, nothing is pending. If no request was made, the viewer adopts the source's
            // mode. Otherwise the pending request is resolved further below, depending on whether
            // the source is busy.
            if (_docSource.Paginated == _paginated) // all is predefined
                _paginatedSet = false;
            else if (!_paginatedSet) // _paginatedSet can be true if _paginated is changed in UCs ctor
            {
                _paginated = _docSource.Paginated;
                HandlePaginatedChanged();
            }

            // The source is already generating, so the viewer enters its generating state, with
            // double buffering and the parameter panel switched off, just as
            // OnDocSourceBusyStateChanged does for a new generation.
            if (_docSource.IsBusy)
            {
                _generating = true;

                _pageViewer.DoubleBuffered = false;
                _thumbViewer.DoubleBuffered = false;
                _paramPanel.Enabled = false;

                if (!_busySetting)
                    Busy = true;

                // A request that is missing or unsupported is dropped, and pages already produced
                // are shown. A supported request stays pending until the busy-state handler sees
                // Ready.
                if (!_paginatedSet || (_paginated && !_docSource.Features.SupportsPaginated) || (!_paginated && !_docSource.Features.SupportsNonPaginated))
                {
                    _paginatedSet = false;
                    _paginated = _docSource.Paginated;
                    if (_docSource.PageCount > 0)
                        FillPages();
                }
            }
            else
            {
                // The source is idle, so a supported pending request is applied to it now; an
                // unsupported one is ignored.
                if (_paginatedSet)
                {
                    _paginatedSet = false;
                    if ((_paginated && !_docSource.Features.SupportsPaginated) || (!_paginated && !_docSource.Features.SupportsNonPaginated))
                    {
                        _paginated = _docSource.Paginated; // ignore
                    }
                    else
                    {
                        _docSource.Paginated = _paginated;
                        HandlePaginatedChanged();
                    }
                }

                var valid = PrepareParameters(); // always call unconditionally, because it is possible to have ValidationErrors without parameters

                // With invalid parameters nothing is generated or shown, leaving the user to fix
                // the values. Otherwise the document is generated when it has no pages or is
                // Dirty, and existing pages are shown as they are.
                if (valid)
                {
                    if (_docSource.PageCount == 0 || _docSource.Dirty)
                    {
                        DoGenerate();
                    }
                    else
                    {
                        FillPages();
                    }
                }
            }
        }

        /// <summary>
        /// In async mode this returns at once; progress and failures arrive later through the
        /// PageCountChanged, BusyStateChanged and GenerateCompleted handlers. In synchronous mode a
        /// thrown exception goes straight to OnOperationError.
        /// </summary>
        internal void DoGenerate()
        {
            if (_asyncRendering)
                _docSource.GenerateAsync();
            else
            {
                try
                {
                    _docSource.Generate();
                }
                catch (Exception ex)
                {
                    OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Generate));
                }
            }
        }

        void DocSource_PageCountChanged(object sender, EventArgs e)
        {
            // Invoke runs the work on the UI thread and blocks the raising thread until it
            // finishes.
            Invoke((Action)(() => OnDocSourcePageCountChanged()));
        }

        // we can call Invoke as DocSource_PageCountChanged can be called directly without invoke or through invoke
        private void OnDocSourcePageCountChanged()
        {
            // The control or the source may have been disposed between the event being raised and
            // this code running on the UI thread.
            if (IsDisposed || _docSource == null || _docSource.IsDisposed)
                return;

            // Layout is refreshed only at multiples of PageRefreshRate. With the default of 10,
            // counts 10, 20 and 30 call FillPages, while 15 does not. Pages beyond the last
            // multiple are added when the busy-state handler sees Ready and _pageCount is below
            // the source's count. A count of zero clears pages that were shown.
            var pageCount = _docSource.PageCount;
            if (pageCount > 0)
            {
                if (pageCount % _pageRefreshRate == 0)
                    FillPages();
            }
            else if (_hasPages)
                ClearPages();
        }

        void DocSource_PagesLoaded(object sender, PagesLoadedEventArgs e)
        {
            Invoke((Action<int, int>)((startIndex, pageCount) => OnDocSourcePagesLoaded(startIndex, pageCount)), e.StartIndex, e.Count);
        }

        // we can call Invoke as DocSource_PagesLoaded can be called directly without invoke or through invoke
        private void OnDocSourcePagesLoaded(int startIndex, int pageCount)
        {
            if (IsDisposed || _docSource == null || _docSource.IsDisposed)
                return;

            // Updating starts at the smaller of the first page not yet refreshed and the reported
            // start, and runs through every existing holder. Example: with _nextPageToLoad 10,
            // startIndex 4 and 12 holders, pages 4 to 11 are updated and _nextPageToLoad becomes
            // 12. Pages without a holder yet are handled when FillPages creates them.
            var index = Math.Min(_nextPageToLoad, startIndex);
            _nextPageToLoad = _pageHolders.Count;

            for (; index < _nextPageToLoad; index++)
            {
                var ph = _pageHolders[index];
                ph.UpdatePage();
            }
        }

        void DocSource_BusyStateChanged(object sender, EventArgs e)
        {
            Invoke(new Action(() => OnDocSourceBusyStateChanged()));
        }

        // we can call Invoke as DocSource_BusyStateChanged can be called directly without invoke or through invoke
        private void OnDocSourceBusyStateChanged()
        {
            // The handler is skipped while _busySetting is true or when no source is set.
            if (_busySetting || _docSource == null)
                return;

            if (IsDisposed || _docSource.IsDisposed)
            {
                // do not write anything here - we can use _docSource
                DetachDocumentSource();
                return;
            }

            var busyState = _docSource.BusyState;
            // When generation starts, double buffering is switched off on both viewers, the
            // parameter panel is disabled, and link cursor mode ends.
            if (busyState == C1DocumentSourceBusyState.Generating)
            {
                _generating = true;
                _pageViewer.DoubleBuffered = false;
                _thumbViewer.DoubleBuffered = false;
                _paramPanel.Enabled = false;
                StopLinkCursorMode();
            }

            // Every state other than Ready counts as busy, not only Generating.
            var busy = busyState != C1DocumentSourceBusyState.Ready;
            if (Busy != busy)
                Busy = busy;

            if (!busy)
            {
                // Once a source has been prepared during this attach, PrepareParameters does no
                // more work and returns true.
                var valid = PrepareParameters();
                // The pending Paginated request is resolved here in four cases: it already
                // matches; none was made, so the source's mode is adopted; it is unsupported, so
                // it is dropped; or it is supported, so it is applied to the source.
                if (_docSource.Paginated == _paginated) // all is predefined
                    _paginatedSet = false;
                else if (!_paginatedSet) // _paginatedSet can be true if _paginated is changed in UCs ctor
                {
                    _paginated = _docSource.Paginated;
                    HandlePaginatedChanged();
                }
                else if ((_paginated && !_docSource.Features.SupportsPaginated) || (!_paginated && !_docSource.Features.SupportsNonPaginated))
                {
                    _paginatedSet = false;
                    _paginated = _docSource.Paginated;
                }
                else
                {
                    _paginatedSet = false;
                    _docSource.Paginated = _paginated;
                    HandlePaginatedChanged();
                    // After a supported mode change, valid parameters lead to regeneration and an
                    // early return. The new generation passes through this handler again, so the
                    // stale layout is not filled and the generating state is kept.
                    if (valid)
                    {
                        DoGenerate();
                        return;
                    }
                }

                // Pages are filled when the source has more pages than the viewer shows, or when
                // wide pages are laid out in a single non-facing column, where the layout is
                // rebuilt again.
                if (_pageCount < _docSource.PageCount || 
                    (_hasWidePages && _wideLayout && !_facingPages && _cols == 1)) // non full page zoom mode
                {
                    FillPages();
                }

                // Generation has finished, so double buffering and the parameter panel are
                // restored. Outlines are refreshed with forced set to true, so the outline panel
                // reflects the final document.
                _generating = false;
                _pageViewer.DoubleBuffered = true;
                _thumbViewer.DoubleBuffered = true;
                _paramPanel.Enabled = true;

                UpdateOutlines(true);

                // Only the panel currently shown is repainted.
                if (ThumbViewActive)
                    _thumbPanel.Invalidate();
                else
                    _pagePanel.Invalidate();
            }
        }

        void DocSource_LongOperation(object sender, LongOperationEventArgs e)
        {
            // Invoke is synchronous, so any Cancel set by OnLongOperation is already on the args
            // when control returns to the source.
            Invoke((Action<LongOperationEventArgs>)((args) => OnLongOperation(args)), e);
        }

        /// <summary>
        /// Only failures are forwarded, each tagged with its operation kind. A successful
        /// completion is handled through the busy-state and page events instead.
        /// </summary>
        void DocSource_GenerateCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null && !IsDisposed)
            {
                Invoke((Action<OperationErrorEventArgs>)((args) => OnOperationError(args)), new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.Generate));
            }
        }

        void DocSource_ExecuteActionCompleted(object sender, ExecuteActionCompletedEventArgs e)
        {
            if (e.Error != null && !IsDisposed)
            {
                Invoke((Action<OperationErrorEventArgs>)((args) => OnOperationError(args)), new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.CustomAction));
            }
        }

        void DocSource_ExportCompleted(object sender, ExportCompletedEventArgs e)
        {
            if (e.Error != null && !IsDisposed)
            {
                Invoke((Action<OperationErrorEventArgs>)((args) => OnOperationError(args)), new OperationErrorEventArgs(this, e.Error, FlexViewerErrorOperation.Export));
            }
        }

        /// <summary>
        /// Returns every page-related counter, target and panel to the empty state. Thumbnail
        /// images are kept (false), while outlines and their panel are cleared. HasPages,
        /// PageSetCount and PageCount are raised only if pages were shown before.
        /// </summary>
        private void ClearPages()
        {
            ClearSelection();
            ResetSearch();

            var oldHasPages = _hasPages;
            _hasPages = false;
            _hasWidePages = false;

            StopLinkCursorMode();

            _pageCount = 0;
            _viewPageCount = 0;
            _nextPageToLoad = 0;
            _pageIndex = 0;
            _loadingPageSizeUpdated = false;
            CleanUpThumbnails(false);

            if (_hasOutlines)
            {
                _hasOutlines = false;
                OnPropertyChanged("HasOutlines");
                CleanUpOutlines();
            }

            _pageViewer.SetScrollOffset(0, 0);

            _activeTarget = null;

            _pagePanel.Elements.Clear(true);
            _pagePanel.ClearColumns();
            _pagePanel.ClearRows();

            if (_pageHolders != null)
            {
                for (var i = 0; i < _pageHolders.Count; i++)
                {
                    // Each holder is disposed before the list is cleared; this is the only place
                    // where holders are removed.
                    _pageHolders[i].Dispose();
                }
                _pageHolders.Clear();
            }

            if (oldHasPages)
            {
                OnPropertyChanged("HasPages");
                OnPropertyChanged("PageSetCount");
                OnPropertyChanged("PageCount");
            }
        }

        /// <summary>
        /// Brings the view up to the source's current page count. The old counts are saved so that
        /// only the properties that actually change raise notifications.
        /// </summary>
        private void FillPages()
        {
            var oldPageCount = _pageCount;
            var oldPageSetCount = PageSetCount;

            _pageCount = _docSource.PageCount;

            var oldHasPages = _hasPages;
            _hasPages = true;

            // A pending link target is resolved to a page index and a rectangle now that pages
            // exist, so navigation can reach it.
            if (_activeTarget?.LinkTarget != null)
            {
                var bp = _docSource.GetLinkTargetPosition(_activeTarget.LinkTarget);
                var r = RectFFromUnits(_docSource.Document, bp.PageBounds);
                _activeTarget = new NavigationTarget(bp.PageIndex, r);
            }

            // Select mode is turned off when the source cannot select text in paginated mode.
            if (SelectMouseMode && Paginated && !_docSource.Features.SupportsTextSelectionInPaginatedMode)
                SelectMouseMode = false;

            // Holders are only added, one per new page index; for example, going from 10 to 20
            // pages adds holders 10 to 19.
            for (var i = _pageHolders.Count; i < _pageCount; i++)
                _pageHolders.Add(new C1PageHolder(this, i));

            UpdatePagesGrid(false); // _rows reset if _wideLayout

            // Thumbnails exist only in paginated mode. An active thumbnail view is refreshed, or
            // it is opened when ShowThumbnails is set and it can be shown.
            if (Paginated)
            {
                if (ThumbViewActive)
                    InitThumbnails();
                else if (ShowThumbnails && CanShowThumbnails)
                    ThumbViewActive = true;
            }

            // The update is not forced here, so the outline panel is rebuilt only if outlines have
            // just appeared or disappeared.
            UpdateOutlines(false);

            if (!oldHasPages)
                OnPropertyChanged("HasPages");

            if (oldPageSetCount != PageSetCount)
                OnPropertyChanged("PageSetCount");

            if (oldPageCount != _pageCount)
                OnPropertyChanged("PageCount");
        }

        /// <summary>
        /// Applies the visual settings of the current mode. Paginated mode uses the page area color
        /// with centered pages. Non-paginated mode uses the page fill color and its own alignment,
        /// and drops thumbnails with their images.
        /// </summary>
        private void HandlePaginatedChanged()
        {
            if (Paginated)
            {
                _pageViewer.BackColor = new ColorF(PageAreaBackColor);
                _pageViewer.HorizontalAlignment = DxAlignment.Center;
            }
            else
            {
                _pageViewer.BackColor = new ColorF(PageFillColor);
                UpdateNonPaginatedAlignment(); // can be wide layout, vertical alignment
                CleanUpThumbnails(true);
            }
            OnPropertyChanged("Paginated");
        }

        /// <summary>
        /// Leaves thumbnail view and empties the thumbnail panel. The images themselves are cleared
        /// only when clearThumbImages is true, which happens when pagination is switched off;
        /// ClearPages keeps them.
        /// </summary>
        private void CleanUpThumbnails(bool clearThumbImages)
        {
            if (ThumbViewActive)
            {
                _thumbViewer.SetScrollOffset(0, 0);
                ThumbViewActive = false;
            }

            if (_thumbViewer.Content != null)
            {
                _thumbViewer.Content = null;
                var elems = _thumbPanel.Elements;
                if (clearThumbImages)
                    ClearThumbImages(elems);
                elems.Clear(true);
                _lastThumbOffset = 0f;
                _storedTarget = null;
            }
        }

        /// <summary>
        /// Hides the outline panel, resetting its scroll, and clears its content, selection and
        /// text layouts.
        /// </summary>
        private void CleanUpOutlines()
        {
            if (OutlinePanelVisible)
            {
                _outlineViewer.SetScrollOffset(0, 0);
                OutlinePanelVisible = false;
            }

            if (_outlineViewer.Content != null)
            {
                _outlinePanel.SelectedIndex = -1;
                _lastOutlineOffsetSet = false;
                _outlineViewer.Content = null;
                _outlinePanel.ClearTextLayouts();
                _outlinePanel.Elements.Clear();
            }
        }

        /// <summary>
        /// A change in whether outlines exist raises HasOutlines and forces the panel update. For
        /// example, going from 0 to 3 outlines makes forced true, while going from 3 to 5 with
        /// forced false leaves the panel alone.
        /// </summary>
        private void UpdateOutlines(bool forced)
        {
            var oldHasOutlines = _hasOutlines;
            _hasOutlines = _docSource.Document.Outlines.Count > 0;
            if (_hasOutlines != oldHasOutlines)
            {
                OnPropertyChanged("HasOutlines");
                forced = true;
            }

            if (_hasOutlines)
            {
                if (forced)
                {
                    if (OutlinePanelVisible)
                    {
                        InitOutlines();
                    }
                    else if (ShowOutlines && CanShowOutlines)
                    {
                        // The panel is opened only when ShowOutlines is set and it can be shown;
                        // an already visible panel is reinitialised instead.
                        OutlinePanelVisible = true;
                    }
                }
            }
            else if (oldHasOutlines)
            {
                CleanUpOutlines();
            }
        }

        /// <summary>
        /// Runs validation and builds the parameter panel once per attach; every later call returns
        /// true without checking again.
        /// </summary>
        private bool PrepareParameters()
        {
            var valid = true;
            if (!_paramsPrepared)
            {
                _paramsPrepared = true;

                var validationErrors = _docSource.ValidateParameters(); // possible compare with null here because ValidateParameters has been changed
                // Any validation error makes the result false, even when the source has no visible
                // parameters.
                if (validationErrors != null && validationErrors.Count > 0)
                {
                    valid = false;
                }

                if (_docSource.Parameters.ContainsVisibleParameters())
                {
                    InitParameters();
                    // The panel opens when ShowParameters is set. Otherwise, invalid parameters
                    // turn ShowParameters on, so the user sees the values that need fixing.
                    if (CanShowParameters)
                    {
                        if (ShowParameters)
                            ParamPanelVisible = true;
                        else if (!valid)
                            ShowParameters = true;
                    }

                    OnPropertyChanged("HasParameters");
                }
            }
            return valid;
        }
        #endregion

        #region PropertyChanged event

        /// <summary>
        /// Occurs when a property of the <see cref="SelbeVexPane"/> that is not inherited from the base class changes.
        /// </summary>
        [C1Description("SelbeVexPane.PropertyChanged", "Occurs when a property of the SelbeVexPane that is not inherited from the base class changes.")]
        [C1Category("Viewer")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises a <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Changed property name.</param>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            // Does nothing when no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region ContextMenuPopup event

        /// <summary>
        /// Occurs when the user right-clicked <see cref="SelbeVexPane"/> to display the context menu.
        /// </summary>
        [C1Description("SelbeVexPane.ContextMenuPopup", "Occurs when the user right-clicked SelbeVexPane to display the context menu.")]
        [C1Category("Viewer")]
        public event EventHandler<ContextMenuPopupEventArgs> ContextMenuPopup;

        /// <summary>
        /// Raises the <see cref="ContextMenuPopup"/> event.
        /// </summary>
        /// <param name="fromKeyboard">Indicates if the context menu has been requested via context menu key. If so, the coordinates should be ignored.</param>
        /// <param name="x">Mouse x-coordinate</param>
        /// <param name="y">Mouse y-coordinate</param>
        protected internal virtual void OnContextMenuPopup(bool fromKeyboard, int x, int y)
        {
            ContextMenuPopupEventArgs args;
            // A request from the keyboard produces args without coordinates, so x and y are
            // ignored in that case.
            if (!fromKeyboard)
                args = new ContextMenuPopupEventArgs(x, y);
            else
                args = new ContextMenuPopupEventArgs();

            if (ContextMenuPopup != null)
                ContextMenuPopup(this, args);
        }

        internal bool HasContextMenuHandler()
        {
            return ContextMenuPopup != null;
        }
        #endregion

        #region LongOperation event
        /// <summary>
        /// Occurs periodically when a long operation is in progress.
        /// </summary>
        [C1Description("SelbeVexPane.LongOperation", "Occurs periodically when a long operation is in progress.")]
        [C1Category("Viewer")]
        public event LongOperationEventHandler LongOperation;

        /// <summary>
        /// Raises a LongOperation event.
        /// </summary>
        /// <param name="e">A <see cref="LongOperationEventArgs"/> that contains the event data.</param>
        protected virtual void OnLongOperation(LongOperationEventArgs e)
        {
            // After the user cancels, every cancellable progress report is marked Cancel and not
            // raised to subscribers. The first report that cannot be cancelled clears the flag,
            // raises LongOperationCanceled, and is then raised as usual.
            if (IsDisposed)
                return;

            if (_longOperationCanceled)
            {
                if (e.CanCancel)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    _longOperationCanceled = false;
                    OnPropertyChanged("LongOperationCanceled");
                }
            }

            if (LongOperation != null)
                LongOperation(this, e);
        }
        #endregion

        #region OperationError event
        /// <summary>
        /// Occurs in case of an exception thrown during a report operation, such as Generate or Export.
        /// </summary>
        [C1Description("SelbeVexPane.OperationError", "Occurs in case of an exception thrown during a report operation, such as Generate or Export.")]
        [C1Category("Viewer")]
        public event EventHandler<OperationErrorEventArgs> OperationError;

        /// <summary>
        /// Raises an <see cref="OperationError"/> event.
        /// </summary>
        /// <param name="e">A <see cref="OperationErrorEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnOperationError(OperationErrorEventArgs e)
        {
            // Handlers can set Handled to take over the error. If it is left unhandled, the
            // exception is either rethrown to the caller or its StatusText is shown, depending on
            // ThrowException.
            if (IsDisposed)
                return;

            if (OperationError != null)
                OperationError(this, e);

            if (!e.Handled)
            {
                if (e.ThrowException)
                    throw e.Exception;
                else
                    StatusText = e.StatusText;
            }
        }
        #endregion

        #region HyperlinkClicked event
        /// <summary>
        /// Occurs when the user clicked some active element, such as a hyperlink or expanding/collapsing icon.
        /// </summary>
        [C1Description("SelbeVexPane.HyperlinkClicked", "Occurs when the user clicked some active element, such as a hyperlink or expanding/collapsing icon.")]
        [C1Category("Viewer")]
        public event EventHandler<HyperlinkClickedEventArgs> HyperlinkClicked;

        /// <summary>
        /// Raises the <see cref="HyperlinkClicked"/> event.
        /// </summary>
        /// <param name="e">A <see cref="HyperlinkClickedEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnHyperlinkClicked(HyperlinkClickedEventArgs e)
        {
            // Raised only when a handler is attached; handlers run before the caller continues.
            if (HyperlinkClicked != null)
                HyperlinkClicked(this, e);
        }
        #endregion

        #region HyperlinkHovered event
        /// <summary>
        /// Occurs when the mouse pointer hovered some active element, such as a hyperlink or expanding/collapsing icon.
        /// </summary>
        [C1Description("SelbeVexPane.HyperlinkHovered", "Occurs when the mouse pointer hovered some active element, such as a hyperlink or expanding/collapsing icon.")]
        [C1Category("Viewer")]
        public event EventHandler<HyperlinkHoveredEventArgs> HyperlinkHovered;

        /// <summary>
        /// Raises the <see cref="HyperlinkHovered"/> event.
        /// </summary>
        /// <param name="e">A <see cref="HyperlinkHoveredEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnHyperlinkHovered(HyperlinkHoveredEventArgs e)
        {
            if (HyperlinkHovered != null)
                HyperlinkHovered(this, e);
        }
        #endregion

        #region OutlineClicked event
        /// <summary>
        /// Occurs when the user clicked an outline element.
        /// </summary>
        [C1Description("SelbeVexPane.OutlineClicked", "Occurs when the user clicked an outline element.")]
        [C1Category("Viewer")]
        public event EventHandler<OutlineClickedEventArgs> OutlineClicked;

        /// <summary>
        /// Raises the <see cref="OutlineClicked"/> event.
        /// </summary>
        /// <param name="e">A <see cref="OutlineClickedEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnOutlineClicked(OutlineClickedEventArgs e)
        {
            if (OutlineClicked != null)
                OutlineClicked(this, e);
        }
        #endregion

        private void svZoomFactorChanged(object sender, EventArgs e)
        {
            // Only zoom changes made outside SetZoomMode recompute the mode. A factor within 0.005
            // of 1 counts as actual size, so 0.998 gives ActualSize and 1.01 gives Custom.
            // ZoomFactor is raised in every case.
            if (!_inSetZoomMode)
            {
                if (Math.Abs(_pageViewer.ZoomFactor - 1f) < 0.005f) // compare the float values carefully
                    ZoomMode = FlexViewerZoomMode.ActualSize;
                else
                    ZoomMode = FlexViewerZoomMode.Custom;
            }
            OnPropertyChanged("ZoomFactor");
        }

        private void svMinMaxZoomChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("MinMaxZoomChanged");
        }

        /// <summary>
        /// Copies the extent, viewport and offset of the visible viewer (thumbnail or page) onto
        /// the external scroll bars. _inUpdateScrollBar marks that the bars are being set from the
        /// viewer.
        /// </summary>
        private void svScrollExtentChanged(object sender, EventArgs e)
        {
            _inUpdateScrollBar = true;

            var svc = ThumbViewActive ? _thumbViewer : _pageViewer;

            if (!svc.VerticalScrollEnabled)
            {
                _vScrollBar.Enabled = false;
            }
            else
            {
                _vScrollBar.Enabled = true;
                // Maximum is the full pixel extent, and LargeChange is the visible pixel size. For
                // example, a 5000-pixel extent seen through an 800-pixel view gives Maximum 5000
                // and LargeChange 800.
                _vScrollBar.Maximum = svc.PixelExtentHeight;
                _vScrollBar.LargeChange = svc.PixelHeight;
                _vScrollBar.SmallChange = svc.PixelSmallChangeY;

                // Scroll bar is slightly different from our viewer componenet.
                // We've chosen to update the scroll bar value from our viewer component.
                // This has issue of potentially conflicting with XtraScrollBar, b/c conflicting updates of scroll value cancel each other.

                _vScrollBar.Value = svc.PixelVerticalOffset;
            }

            if (!svc.HorizontalScrollEnabled)
            {
                _hScrollBar.Enabled = false;
            }
            else
            {
                _hScrollBar.Enabled = true;
                _hScrollBar.Maximum = svc.PixelExtentWidth;
                _hScrollBar.LargeChange = svc.PixelWidth;
                _hScrollBar.SmallChange = svc.PixelSmallChangeX;
                _hScrollBar.Value = svc.PixelHorizontalOffset;
            }
            _inUpdateScrollBar = false;

            // In page view, with no pending navigation target, the current page index is estimated
            // from the new layout.
            if (_activeTarget == null && !ThumbViewActive)
                GuessPageIndex();
        }

        private void svScrollOffsetChanged(object sender, EventArgs e)
        {
            // Scroll bar values are left untouched while _inSetScrollOffset is true.
            if (!_inSetScrollOffset)
            {
                _inUpdateScrollBar = true;
                var svc = ThumbViewActive ? _thumbViewer : _pageViewer;
                if (svc.VerticalScrollEnabled)
                {
                    _vScrollBar.Value = svc.PixelVerticalOffset;
                }
                if (svc.HorizontalScrollEnabled)
                {
                    _hScrollBar.Value = svc.PixelHorizontalOffset;
                }
                _inUpdateScrollBar = false;
            }

            // In thumbnail view the horizontal offset is remembered in _lastThumbOffset, which
            // CleanUpThumbnails resets to 0. In page view the current page is estimated again
            // instead.
            if (ThumbViewActive)
                _lastThumbOffset = _thumbViewer.HorizontalOffset;
            else
            {
                if (_activeTarget == null && !ThumbViewActive)
                    GuessPageIndex();
            }
        }
    }
}
