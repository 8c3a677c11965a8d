using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Ribbon;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// The viewer control (in no part, written from the files that name it): a <see cref="SelbeVexPane"/> with a
    /// ribbon (the View, Navigation, Zoom, Pages and Tools groups, and a tool bar shown with the minimized ribbon), a
    /// status bar, a text search bar and the items of the pane's context menu. Every item is wrapped in an action
    /// element (<see cref="BaseActionElement"/> and the element collections), which the viewer keeps per action: the
    /// user's enabled state is held per action and each element's visibility is applied to its item. A click on an
    /// item (a text box: Enter; the zoom track bar: its value) raises <see cref="UserFlexViewerAction"/> and, unless
    /// cancelled, does the item's action through the pane's own members; toggle buttons and page boxes show the
    /// pane's state.
    /// </summary>
    [ToolboxItem(true)]
    public class SelbeVex : UserControl
    {
        internal RibbonButton _printButton;
        internal RibbonButton _exportButton;
        internal RibbonToggleButton _paginatedButton;
        internal RibbonToggleButton _parametersButton;
        internal RibbonButton _stopLoadingButton;
        internal RibbonButton _refreshButton;
        internal RibbonButton _firstPageButton;
        internal RibbonButton _prevPageButton;
        internal RibbonTextBox _pageNumberBox;
        internal RibbonLabel _pageCountLabel;
        internal RibbonButton _nextPageButton;
        internal RibbonButton _lastPageButton;
        internal RibbonButton _backButton;
        internal RibbonButton _forwardButton;
        internal RibbonToggleButton _pageSetsCheck;
        internal RibbonButton _zoomLevelButton;
        internal RibbonButton _zoom100Button;
        internal RibbonButton _pageWidthButton;
        internal RibbonButton _wholePageButton;
        internal RibbonToggleButton _singlePageButton;
        internal RibbonToggleButton _continuousViewButton;
        internal RibbonToggleButton _twoPagesButton;
        internal RibbonToggleButton _twoPagesContinuousButton;
        internal RibbonButton _rotateCCWButton;
        internal RibbonButton _rotateCWButton;
        internal RibbonButton _pageSetupButton;
        internal RibbonToggleButton _portraitButton;
        internal RibbonToggleButton _landscapeButton;
        internal RibbonToggleButton _handToolButton;
        internal RibbonToggleButton _selectToolButton;
        internal RibbonToggleButton _outlineButton;
        internal RibbonToggleButton _thumbnailsButton;
        internal RibbonToggleButton _findTextButton;
        internal RibbonButton _copyTextButton;
        internal RibbonToggleButton _tbPaginatedButton;
        internal RibbonToggleButton _tbParametersButton;
        internal RibbonButton _tbExportButton;
        internal RibbonButton _tbPrintButton;
        internal RibbonSeparator _tbSeparator1;
        internal RibbonButton _tbFirstPageButton;
        internal RibbonButton _tbPrevPageButton;
        internal RibbonTextBox _tbPageNumberBox;
        internal RibbonLabel _tbPageCountLabel;
        internal RibbonButton _tbNextPageButton;
        internal RibbonButton _tbLastPageButton;
        internal RibbonSeparator _tbSeparator2;
        internal RibbonToggleButton _tbOutlinesButton;
        internal RibbonToggleButton _tbThumbnailsButton;
        internal RibbonToggleButton _tbFindTextButton;
        internal RibbonButton _tbMinimizeRibbonButton;
        internal RibbonButton _tbExpandRibbonButton;
        internal RibbonLabel _statusLabel;
        internal RibbonProgressBar _sbProgressBar;
        internal RibbonButton _sbZoomLevelButton;
        internal RibbonTrackBar _zoomTrackBar;
        internal RibbonButton _closeSearchButton;
        internal RibbonTextBox _searchTextBox;
        internal RibbonSeparator _sbSearchSeparator1;
        internal RibbonButton _searchNextButton;
        internal RibbonButton _searchPrevButton;
        internal RibbonSeparator _sbSearchSeparator2;
        internal RibbonToggleButton _matchCaseButton;
        internal RibbonToggleButton _matchWholeWordButton;
        internal RibbonSeparator _sbSearchSeparator3;
        internal RibbonSeparator _sbSearchSeparator4;
        internal RibbonToggleButton _searchOnCurrentPageButton;
        internal RibbonButton _ctxCopyButton;
        internal RibbonButton _ctxSelectAllButton;
        internal RibbonButton _ctxDeselectAllButton;
        internal RibbonButton _ctxSelectToolButton;
        internal RibbonButton _ctxZoomInButton;
        internal RibbonButton _ctxZoomOutButton;
        internal RibbonButton _ctxFindTextButton;
        internal RibbonGroup _viewGroup;
        internal RibbonGroup _navigationGroup;
        internal RibbonGroup _zoomGroup;
        internal RibbonGroup _pagesGroup;
        internal RibbonGroup _toolsGroup;
        internal C1Ribbon _rpcRibbon;

        private readonly SelbeVexPane _pane;
        private readonly C1StatusBar _statusBar;
        private readonly C1StatusBar _searchBar;
        private readonly Dictionary<FlexViewerAction, BaseActionElement> _actionElements = new Dictionary<FlexViewerAction, BaseActionElement>();
        private readonly HashSet<FlexViewerAction> _userDisabledActions = new HashSet<FlexViewerAction>();
        private bool _inActionStateChange;
        private bool _pageSets, _matchCase, _matchWholeWord, _searchBarVisible = true;
        private readonly RibbonElements _ribbonElements;
        private readonly RibbonGroups _ribbonGroups;
        private readonly ToolBarElements _toolBarElements;
        private readonly StatusBarElements _statusBarElements;
        private readonly SearchBarElements _searchBarElements;
        private readonly ContextMenuElements _contextMenuElements;

        public SelbeVex()
        {
            _pane = new SelbeVexPane();
            _pane.Dock = DockStyle.Fill;
            // The ribbon's built-in visual styles read theme resources that no part holds (the ribbon's theme
            // fails to load them), so the bars use the custom style.
            _rpcRibbon = new C1Ribbon();
            _rpcRibbon.VisualStyle = VisualStyle.Custom;
            _statusBar = new C1StatusBar();
            _statusBar.VisualStyle = VisualStyle.Custom;
            _searchBar = new C1StatusBar();
            _searchBar.VisualStyle = VisualStyle.Custom;
            _searchBar.Dock = DockStyle.Bottom;

            _viewGroup = new RibbonGroup(Strings.RibbonItems.ViewGroupText);
            _navigationGroup = new RibbonGroup(Strings.RibbonItems.NavigationGroupText);
            _zoomGroup = new RibbonGroup(Strings.RibbonItems.ZoomGroupText);
            _pagesGroup = new RibbonGroup(Strings.RibbonItems.PagesGroupText);
            _toolsGroup = new RibbonGroup(Strings.RibbonItems.ToolsGroupText);

            _printButton = new RibbonButton() { Text = Strings.RibbonItems.PrintButtonText, ToolTip = Strings.RibbonItems.PrintButtonToolTip };
            _exportButton = new RibbonButton() { Text = Strings.RibbonItems.ExportButtonText, ToolTip = Strings.RibbonItems.ExportButtonToolTip };
            _paginatedButton = new RibbonToggleButton() { Text = Strings.RibbonItems.PaginatedButtonText, ToolTip = Strings.RibbonItems.PaginatedButtonToolTip };
            _parametersButton = new RibbonToggleButton() { Text = Strings.RibbonItems.ParametersButtonText, ToolTip = Strings.RibbonItems.ParametersButtonToolTip };
            _stopLoadingButton = new RibbonButton() { Text = Strings.RibbonItems.StopLoadingButtonText, ToolTip = Strings.RibbonItems.StopLoadingButtonToolTip };
            _refreshButton = new RibbonButton() { Text = Strings.RibbonItems.RefreshButtonText, ToolTip = Strings.RibbonItems.RefreshButtonToolTip };
            _viewGroup.Items.AddRange(new RibbonItem[] { _printButton, _exportButton, _paginatedButton, _parametersButton, _stopLoadingButton, _refreshButton });

            _firstPageButton = new RibbonButton() { ToolTip = Strings.RibbonItems.FirstPageButtonToolTip };
            _prevPageButton = new RibbonButton() { ToolTip = Strings.RibbonItems.PrevPageButtonToolTip };
            _pageNumberBox = new RibbonTextBox() { Label = Strings.RibbonItems.PageNumberBoxLabel, ToolTip = Strings.RibbonItems.PageNumberBoxToolTip };
            _pageCountLabel = new RibbonLabel() { Text = Strings.RibbonItems.PageCountLabelText, ToolTip = Strings.RibbonItems.PageCountLabelToolTip };
            _nextPageButton = new RibbonButton() { ToolTip = Strings.RibbonItems.NextPageButtonToolTip };
            _lastPageButton = new RibbonButton() { ToolTip = Strings.RibbonItems.LastPageButtonToolTip };
            _backButton = new RibbonButton() { Text = Strings.RibbonItems.BackButtonText, ToolTip = Strings.RibbonItems.BackButtonToolTip };
            _forwardButton = new RibbonButton() { Text = Strings.RibbonItems.ForwardButtonText, ToolTip = Strings.RibbonItems.ForwardButtonToolTip };
            _pageSetsCheck = new RibbonToggleButton() { Text = Strings.RibbonItems.PageSetsCheckBoxText, ToolTip = Strings.RibbonItems.PageSetsCheckBoxToolTip };
            _navigationGroup.Items.AddRange(new RibbonItem[] { _firstPageButton, _prevPageButton, _pageNumberBox, _pageCountLabel, _nextPageButton, _lastPageButton, _backButton, _forwardButton, _pageSetsCheck });

            _zoomLevelButton = new RibbonButton() { Text = Strings.RibbonItems.ZoomLevelButtonText, ToolTip = Strings.RibbonItems.ZoomLevelButtonToolTip };
            _zoom100Button = new RibbonButton() { Text = Strings.RibbonItems.Zoom100ButtonText, ToolTip = Strings.RibbonItems.Zoom100ButtonToolTip };
            _pageWidthButton = new RibbonButton() { Text = Strings.RibbonItems.PageWidthButtonText, ToolTip = Strings.RibbonItems.PageWidthButtonToolTip };
            _wholePageButton = new RibbonButton() { Text = Strings.RibbonItems.WholePageButtonText, ToolTip = Strings.RibbonItems.WholePageButtonToolTip };
            _singlePageButton = new RibbonToggleButton() { ToolTip = Strings.RibbonItems.SinglePageButtonToolTip };
            _continuousViewButton = new RibbonToggleButton() { ToolTip = Strings.RibbonItems.ContinuousViewButtonToolTip };
            _twoPagesButton = new RibbonToggleButton() { ToolTip = Strings.RibbonItems.TwoPagesButtonToolTip };
            _twoPagesContinuousButton = new RibbonToggleButton() { ToolTip = Strings.RibbonItems.TwoPagesContinuousButtonToolTip };
            _rotateCCWButton = new RibbonButton() { ToolTip = Strings.RibbonItems.RotateCounterClockwiseButtonToolTip };
            _rotateCWButton = new RibbonButton() { ToolTip = Strings.RibbonItems.RotateClockwiseButtonToolTip };
            _zoomGroup.Items.AddRange(new RibbonItem[] { _zoomLevelButton, _zoom100Button, _pageWidthButton, _wholePageButton, _singlePageButton, _continuousViewButton, _twoPagesButton, _twoPagesContinuousButton, _rotateCCWButton, _rotateCWButton });

            _pageSetupButton = new RibbonButton() { Text = Strings.RibbonItems.PageSetupButtonText, ToolTip = Strings.RibbonItems.PageSetupButtonToolTip };
            _portraitButton = new RibbonToggleButton() { Text = Strings.RibbonItems.PortraitButtonText, ToolTip = Strings.RibbonItems.PortraitButtonToolTip };
            _landscapeButton = new RibbonToggleButton() { Text = Strings.RibbonItems.LandscapeButtonText, ToolTip = Strings.RibbonItems.LandscapeButtonToolTip };
            _pagesGroup.Items.AddRange(new RibbonItem[] { _pageSetupButton, _portraitButton, _landscapeButton });

            _handToolButton = new RibbonToggleButton() { Text = Strings.RibbonItems.HandToolButtonText, ToolTip = Strings.RibbonItems.HandToolButtonToolTip };
            _selectToolButton = new RibbonToggleButton() { Text = Strings.RibbonItems.SelectToolButtonText, ToolTip = Strings.RibbonItems.SelectToolButtonToolTip };
            _outlineButton = new RibbonToggleButton() { Text = Strings.RibbonItems.OutlineButtonText, ToolTip = Strings.RibbonItems.OutlineButtonToolTip };
            _thumbnailsButton = new RibbonToggleButton() { Text = Strings.RibbonItems.ThumbnailsButtonText, ToolTip = Strings.RibbonItems.ThumbnailsButtonToolTip };
            _findTextButton = new RibbonToggleButton() { Text = Strings.RibbonItems.FindTextButtonText, ToolTip = Strings.RibbonItems.FindTextButtonToolTip };
            _copyTextButton = new RibbonButton() { Text = Strings.RibbonItems.CopyTextButtonText, ToolTip = Strings.RibbonItems.CopyTextButtonToolTip };
            _toolsGroup.Items.AddRange(new RibbonItem[] { _handToolButton, _selectToolButton, _outlineButton, _thumbnailsButton, _findTextButton, _copyTextButton });

            _tbPaginatedButton = new RibbonToggleButton() { ToolTip = Strings.RibbonItems.TbPaginatedButtonToolTip };
            _tbParametersButton = new RibbonToggleButton() { ToolTip = Strings.RibbonItems.TbParametersButtonToolTip };
            _tbExportButton = new RibbonButton() { ToolTip = Strings.RibbonItems.TbExportButtonToolTip };
            _tbPrintButton = new RibbonButton() { ToolTip = Strings.RibbonItems.TbPrintButtonToolTip };
            _tbSeparator1 = new RibbonSeparator();
            _tbFirstPageButton = new RibbonButton() { ToolTip = Strings.RibbonItems.TbFirstPageButtonToolTip };
            _tbPrevPageButton = new RibbonButton() { ToolTip = Strings.RibbonItems.TbPrevPageButtonToolTip };
            _tbPageNumberBox = new RibbonTextBox() { Label = Strings.RibbonItems.TbPageNumberBoxLabel, ToolTip = Strings.RibbonItems.TbPageNumberBoxToolTip };
            _tbPageCountLabel = new RibbonLabel() { Text = Strings.RibbonItems.TbPageCountLabelText, ToolTip = Strings.RibbonItems.TbPageCountLabelToolTip };
            _tbNextPageButton = new RibbonButton() { ToolTip = Strings.RibbonItems.TbNextPageButtonToolTip };
            _tbLastPageButton = new RibbonButton() { ToolTip = Strings.RibbonItems.TbLastPageButtonToolTip };
            _tbSeparator2 = new RibbonSeparator();
            _tbOutlinesButton = new RibbonToggleButton() { ToolTip = Strings.RibbonItems.TbOutlineButtonToolTip };
            _tbThumbnailsButton = new RibbonToggleButton() { ToolTip = Strings.RibbonItems.TbThumbnailsButtonToolTip };
            _tbFindTextButton = new RibbonToggleButton() { ToolTip = Strings.RibbonItems.TbFindTextButtonToolTip };
            _tbMinimizeRibbonButton = new RibbonButton() { ToolTip = Strings.RibbonItems.TbMinimizeRibbonButtonToolTip };
            _tbExpandRibbonButton = new RibbonButton() { ToolTip = Strings.RibbonItems.TbExpandRibbonButtonToolTip };
            _rpcRibbon.TopToolBar.Items.AddRange(new RibbonItem[] { _tbPaginatedButton, _tbParametersButton, _tbExportButton, _tbPrintButton, _tbSeparator1, _tbFirstPageButton, _tbPrevPageButton, _tbPageNumberBox, _tbPageCountLabel, _tbNextPageButton, _tbLastPageButton, _tbSeparator2, _tbOutlinesButton, _tbThumbnailsButton, _tbFindTextButton, _tbMinimizeRibbonButton, _tbExpandRibbonButton });

            // The status label's text is the format of the pane's status text.
            _statusLabel = new RibbonLabel() { Text = "{0}" };
            _sbProgressBar = new RibbonProgressBar();
            _statusBar.LeftPaneItems.AddRange(new RibbonItem[] { _statusLabel, _sbProgressBar });

            _sbZoomLevelButton = new RibbonButton() { Text = Strings.RibbonItems.SbZoomLevelButtonText, ToolTip = Strings.RibbonItems.SbZoomLevelButtonToolTip };
            _zoomTrackBar = new RibbonTrackBar() { ToolTip = Strings.RibbonItems.ZoomTrackBarToolTip,
                Minimum = (int)(_pane.MinZoomFactor * 100), Maximum = (int)(_pane.MaxZoomFactor * 100) };
            _statusBar.RightPaneItems.AddRange(new RibbonItem[] { _sbZoomLevelButton, _zoomTrackBar });

            _closeSearchButton = new RibbonButton() { ToolTip = Strings.RibbonItems.CloseSearchButtonToolTip };
            _searchTextBox = new RibbonTextBox() { Label = Strings.RibbonItems.SearchTextBoxLabel, ToolTip = Strings.RibbonItems.SearchTextBoxToolTip };
            _sbSearchSeparator1 = new RibbonSeparator();
            _searchNextButton = new RibbonButton() { Text = Strings.RibbonItems.SearchNextButtonText, ToolTip = Strings.RibbonItems.SearchNextButtonToolTip };
            _searchPrevButton = new RibbonButton() { Text = Strings.RibbonItems.SearchPrevButtonText, ToolTip = Strings.RibbonItems.SearchPrevButtonToolTip };
            _sbSearchSeparator2 = new RibbonSeparator();
            _matchCaseButton = new RibbonToggleButton() { Text = Strings.RibbonItems.MatchCaseButtonText, ToolTip = Strings.RibbonItems.MatchCaseButtonToolTip };
            _matchWholeWordButton = new RibbonToggleButton() { Text = Strings.RibbonItems.MatchWholeWordButtonText, ToolTip = Strings.RibbonItems.MatchWholeWordButtonToolTip };
            _sbSearchSeparator3 = new RibbonSeparator();
            _sbSearchSeparator4 = new RibbonSeparator();
            _searchOnCurrentPageButton = new RibbonToggleButton() { Text = Strings.RibbonItems.SearchOnCurrentPageButtonText, ToolTip = Strings.RibbonItems.SearchOnCurrentPageButtonToolTip };
            _searchBar.LeftPaneItems.AddRange(new RibbonItem[] { _closeSearchButton, _searchTextBox, _sbSearchSeparator1, _searchNextButton, _searchPrevButton, _sbSearchSeparator2, _matchCaseButton, _matchWholeWordButton, _sbSearchSeparator3, _sbSearchSeparator4, _searchOnCurrentPageButton });

            _ctxCopyButton = new RibbonButton() { Text = Strings.RibbonItems.CtxCopyButtonText };
            _ctxSelectAllButton = new RibbonButton() { Text = Strings.RibbonItems.CtxSelectAllButtonText };
            _ctxDeselectAllButton = new RibbonButton() { Text = Strings.RibbonItems.CtxDeselectAllButtonText };
            _ctxSelectToolButton = new RibbonButton() { Text = Strings.RibbonItems.CtxSelectToolButtonText };
            _ctxZoomInButton = new RibbonButton() { Text = Strings.RibbonItems.CtxZoomInButtonText };
            _ctxZoomOutButton = new RibbonButton() { Text = Strings.RibbonItems.CtxZoomOutButtonText };
            _ctxFindTextButton = new RibbonButton() { Text = Strings.RibbonItems.CtxFindTextButtonText };
            // The ribbon shows them as its context menu (at the pane's right click, or centred on the pane from the keys),
            // and disposes them with itself.
            _rpcRibbon.ContextMenuItems.AddRange(new RibbonItem[] { _ctxCopyButton, _ctxSelectAllButton, _ctxDeselectAllButton, _ctxSelectToolButton, _ctxZoomInButton, _ctxZoomOutButton, _ctxFindTextButton });

            var tab = new RibbonTab();
            foreach (var group in new[] { _viewGroup, _navigationGroup, _zoomGroup, _pagesGroup, _toolsGroup })
                tab.Groups.Add(group);
            _rpcRibbon.Tabs.Add(tab);

            // The element collections wrap the items made above; each element registers itself here.
            _ribbonElements = new RibbonElements(this);
            _ribbonGroups = new RibbonGroups(this);
            _toolBarElements = new ToolBarElements(this);
            _statusBarElements = new StatusBarElements(this);
            _searchBarElements = new SearchBarElements(this);
            _contextMenuElements = new ContextMenuElements(this);

            // The texts that are formats ("{0}%", " of {0}") show the pane's zoom, page count and status.
            UpdateActionText(FlexViewerAction.ZoomLevel);
            UpdateActionText(FlexViewerAction.PageCountLabel);
            UpdateActionText(FlexViewerAction.StatusLabel);
            _pane.PropertyChanged += Pane_PropertyChanged;
            UpdateActionStates(true);
            _rpcRibbon.RibbonEvent += Bar_RibbonEvent;
            _statusBar.RibbonEvent += Bar_RibbonEvent;
            _searchBar.RibbonEvent += Bar_RibbonEvent;
            _pane.ContextMenuPopup += Pane_ContextMenuPopup;
            // The ribbon minimizes itself too (its own button): the minimized ribbon's tool bar follows.
            _rpcRibbon.MinimizedChanged += (s, e) => UpdateAllVisible();

            Controls.Add(_pane);
            Controls.Add(_searchBar);
            Controls.Add(_statusBar);
            Controls.Add(_rpcRibbon);
            UpdateAllVisible();
        }

        /// <summary>The pane showing the document.</summary>
        public SelbeVexPane Pane
        {
            get { return _pane; }
        }

        /// <summary>
        /// Keeps an element with the others of its action (elements of one action are chained through
        /// <see cref="BaseActionElement.NextElement"/>) and gives its item the action's enabled state.
        /// </summary>
        internal void AddActionElement(BaseActionElement element)
        {
            BaseActionElement first;
            if (_actionElements.TryGetValue(element.Action, out first))
                element.NextElement = first;
            _actionElements[element.Action] = element;
            element.RibbonItem.Enabled = GetUserEnabledState(element.Action);
        }

        /// <summary>Whether the user lets the action's items be enabled (all actions are, until set otherwise).</summary>
        internal bool GetUserEnabledState(FlexViewerAction action)
        {
            return !_userDisabledActions.Contains(action);
        }

        /// <summary>Lets the action's items be enabled or not, and applies that to every item of the action.</summary>
        internal void SetUserEnabledState(FlexViewerAction action, bool enabled)
        {
            if (enabled)
                _userDisabledActions.Remove(action);
            else
                _userDisabledActions.Add(action);
            BaseActionElement element;
            _actionElements.TryGetValue(action, out element);
            for (; element != null; element = element.NextElement)
                element.RibbonItem.Enabled = enabled;
        }

        /// <summary>True while the viewer refreshes the texts of an action's items.</summary>
        internal bool InActionStateChange
        {
            get { return _inActionStateChange; }
        }

        private void Pane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ZoomFactor": UpdateActionText(FlexViewerAction.ZoomLevel); break;
                case "PageCount": UpdateActionText(FlexViewerAction.PageCountLabel); break;
                case "StatusText": UpdateActionText(FlexViewerAction.StatusLabel); break;
            }
            UpdateActionStates(e.PropertyName == "PageIndex" || e.PropertyName == "PageCount");
        }

        private void Pane_ContextMenuPopup(object sender, ContextMenuPopupEventArgs e)
        {
            if (e.FromKeyboard)
                _rpcRibbon.ShowContextMenu(_pane);
            else
                _rpcRibbon.ShowContextMenu(new Point(e.X, e.Y));
        }

        /// <summary>
        /// Occurs when the user clicks an item of the viewer's bars; setting Cancel suppresses the item's action.
        /// </summary>
        public event EventHandler<UserFlexViewerActionEventArgs> UserFlexViewerAction;

        private void Bar_RibbonEvent(object sender, RibbonEventArgs e)
        {
            var element = (e.Item as RibbonItem)?.Tag as BaseActionElement;
            var type = e.Item is RibbonTextBox ? RibbonEventType.ChangeCommitted
                : e.Item is RibbonTrackBar ? RibbonEventType.ValueChanged : RibbonEventType.Click;
            if (element != null && e.EventType == type && !_inActionStateChange)
                DoUserAction(element);
        }

        /// <summary>Raises <see cref="UserFlexViewerAction"/> for the element's action and does it unless cancelled.</summary>
        internal void DoUserAction(BaseActionElement element)
        {
            var e = new UserFlexViewerActionEventArgs(element.Action);
            UserFlexViewerAction?.Invoke(this, e);
            try
            {
                if (!e.Cancel)
                    DoAction(element);
            }
            catch (Exception ex)
            {
                // An action fails as the pane's operations do: its error shows in the status bar (printing, page
                // setup and orientation need a printer, which this host may lack).
                _pane.OnOperationError(new OperationErrorEventArgs(_pane, ex, element.Action == FlexViewerAction.Print
                    ? FlexViewerErrorOperation.Print : FlexViewerErrorOperation.Unexpected));
            }
            UpdateActionStates(element.Action == FlexViewerAction.PageNumberBox);
        }

        private static readonly FlexViewerRotateView[] s_rotations = { FlexViewerRotateView.NoRotation,
            FlexViewerRotateView.Rotation90Clockwise, FlexViewerRotateView.Rotation180, FlexViewerRotateView.Rotation90CounterClockwise };

        /// <summary>
        /// Does an action through the pane's members, as <see cref="FlexViewerAction"/> tells of each; with Page Sets
        /// pressed the navigation buttons move by page sets (in a non-continuous view).
        /// </summary>
        private void DoAction(BaseActionElement element)
        {
            var pane = _pane;
            var action = element.Action;
            bool bySets = _pageSets && !pane.Continuous;
            int page;
            switch (action)
            {
                case FlexViewerAction.PrintLayout: pane.Paginated = !pane.Paginated; break;
                case FlexViewerAction.StopLoading: pane.DocumentSource?.CancelAsync(); break;
                case FlexViewerAction.Refresh: if (pane.DocumentSource != null) pane.DoGenerate(); break;
                case FlexViewerAction.Parameters: pane.ShowParameters = !pane.ShowParameters; break;
                case FlexViewerAction.Outlines: pane.ShowOutlines = !pane.ShowOutlines; break;
                case FlexViewerAction.Thumbnails: pane.ShowThumbnails = !pane.ShowThumbnails; break;
                case FlexViewerAction.FirstPage: GoTo(bySets, 0, 0); break;
                case FlexViewerAction.PrevPage: GoTo(bySets, pane.PageSetIndex - 1, pane.PageIndex - 1); break;
                case FlexViewerAction.NextPage: GoTo(bySets, pane.PageSetIndex + 1, pane.PageIndex + 1); break;
                case FlexViewerAction.LastPage: GoTo(bySets, pane.PageSetCount - 1, pane.PageCount - 1); break;
                case FlexViewerAction.PageNumberBox:
                    if (int.TryParse(((RibbonTextBox)element.RibbonItem).Text, out page))
                        GoTo(false, 0, page - 1);
                    break;
                case FlexViewerAction.NavigateBack: pane.NavigateBackward(); break;
                case FlexViewerAction.NavigateForward: pane.NavigateForward(); break;
                case FlexViewerAction.PageSets: _pageSets = !_pageSets; break;
                case FlexViewerAction.ZoomLevel: pane.ShowZoomDialog(); break;
                case FlexViewerAction.PageWidth: pane.ZoomMode = FlexViewerZoomMode.PageWidth; break;
                case FlexViewerAction.WholePage: pane.ZoomMode = FlexViewerZoomMode.WholePage; break;
                case FlexViewerAction.Zoom100: pane.ZoomMode = FlexViewerZoomMode.ActualSize; break;
                case FlexViewerAction.Portrait:
                case FlexViewerAction.Landscape:
                    if (pane.HasPages)
                    {
                        var settings = pane.PageSettings;
                        settings.Landscape = action == FlexViewerAction.Landscape;
                        pane.PageSettings = settings;
                    }
                    break;
                case FlexViewerAction.PageSetup: pane.PageSetup(); break;
                case FlexViewerAction.Print: pane.Print(); break;
                case FlexViewerAction.Export: pane.Export(); break;
                case FlexViewerAction.FindTextTool: _searchBar.Visible = _searchBarVisible = !_searchBarVisible; break;
                case FlexViewerAction.FindText: _searchBar.Visible = _searchBarVisible = true; break;
                case FlexViewerAction.CloseSearch: _searchBar.Visible = _searchBarVisible = false; break;
                case FlexViewerAction.HandTool: pane.SelectMouseMode = false; break;
                case FlexViewerAction.SelectTextTool: pane.SelectMouseMode = true; break;
                case FlexViewerAction.CopyText: pane.CopySelectionToClipboard(); break;
                case FlexViewerAction.SelectAll: pane.SelectAll(); break;
                case FlexViewerAction.DeselectAll: pane.ClearSelection(); break;
                case FlexViewerAction.SearchTextBox: pane.SearchText(_searchTextBox.Text, _matchWholeWord, _matchCase, false); break;
                case FlexViewerAction.SearchNext:
                case FlexViewerAction.SearchPrev:
                    // Next and Previous start a search of the box's text when none is going on.
                    if (!pane.SearchStarted)
                        pane.SearchText(_searchTextBox.Text, _matchWholeWord, _matchCase, action == FlexViewerAction.SearchPrev);
                    else if (action == FlexViewerAction.SearchNext)
                        pane.SearchNext();
                    else
                        pane.SearchPrevious();
                    break;
                // The search options apply to the next search: the one going on ends.
                case FlexViewerAction.MatchCase: _matchCase = !_matchCase; pane.ResetSearch(); break;
                case FlexViewerAction.MatchWholeWord: _matchWholeWord = !_matchWholeWord; pane.ResetSearch(); break;
                case FlexViewerAction.SearchOnCurrentPage: pane.LimitSearchToCurrentPage = !pane.LimitSearchToCurrentPage; pane.ResetSearch(); break;
                case FlexViewerAction.RotateClockwise:
                case FlexViewerAction.RotateCounterClockwise:
                    int i = Array.IndexOf(s_rotations, pane.RotateView) + (action == FlexViewerAction.RotateClockwise ? 1 : 3);
                    pane.RotateView = s_rotations[i % 4];
                    break;
                case FlexViewerAction.PageViewSingle: pane.Continuous = false; pane.PageColumns = 1; break;
                case FlexViewerAction.PageViewContinuous: pane.Continuous = true; pane.PageColumns = 1; break;
                case FlexViewerAction.PageViewTwoUp: pane.Continuous = false; pane.PageColumns = 2; break;
                case FlexViewerAction.PageViewTwoUpContinuous: pane.Continuous = true; pane.PageColumns = 2; break;
                case FlexViewerAction.ZoomTrack:
                    pane.ZoomMode = FlexViewerZoomMode.Custom;
                    pane.ZoomFactor = _zoomTrackBar.Value / 100f;
                    break;
                case FlexViewerAction.ZoomIn: pane.DoZoomIn(); break;
                case FlexViewerAction.ZoomOut: pane.DoZoomOut(); break;
                case FlexViewerAction.MinimizeRibbon:
                case FlexViewerAction.ExpandRibbon:
                    _rpcRibbon.Minimized = action == FlexViewerAction.MinimizeRibbon;
                    break;
            }
        }

        private void GoTo(bool bySets, int pageSetIndex, int pageIndex)
        {
            if (bySets)
                _pane.SetPageSetIndex(pageSetIndex, true);
            else
                _pane.SetPageIndex(Math.Max(0, Math.Min(pageIndex, _pane.PageCount - 1)), true);
        }

        /// <summary>
        /// Shows the pane's state on the toggle buttons and the zoom track bar and, with <paramref name="pageBoxes"/>,
        /// the current page in the page boxes.
        /// </summary>
        private void UpdateActionStates(bool pageBoxes)
        {
            var pane = _pane;
            bool landscape = pane.HasPages && pane.DocumentSource.PageSettings.Landscape;
            _inActionStateChange = true;
            try
            {
                SetPressed(FlexViewerAction.PrintLayout, pane.Paginated);
                SetPressed(FlexViewerAction.Parameters, pane.ShowParameters);
                SetPressed(FlexViewerAction.Outlines, pane.ShowOutlines);
                SetPressed(FlexViewerAction.Thumbnails, pane.ShowThumbnails);
                SetPressed(FlexViewerAction.PageSets, _pageSets);
                SetPressed(FlexViewerAction.Portrait, pane.HasPages && !landscape);
                SetPressed(FlexViewerAction.Landscape, landscape);
                SetPressed(FlexViewerAction.FindTextTool, _searchBarVisible);
                SetPressed(FlexViewerAction.HandTool, !pane.SelectMouseMode);
                SetPressed(FlexViewerAction.SelectTextTool, pane.SelectMouseMode);
                SetPressed(FlexViewerAction.MatchCase, _matchCase);
                SetPressed(FlexViewerAction.MatchWholeWord, _matchWholeWord);
                SetPressed(FlexViewerAction.SearchOnCurrentPage, pane.LimitSearchToCurrentPage);
                SetPressed(FlexViewerAction.PageViewSingle, !pane.Continuous && pane.PageColumns == 1);
                SetPressed(FlexViewerAction.PageViewContinuous, pane.Continuous && pane.PageColumns == 1);
                SetPressed(FlexViewerAction.PageViewTwoUp, !pane.Continuous && pane.PageColumns == 2);
                SetPressed(FlexViewerAction.PageViewTwoUpContinuous, pane.Continuous && pane.PageColumns == 2);
                _zoomTrackBar.Value = Math.Max(_zoomTrackBar.Minimum, Math.Min(_zoomTrackBar.Maximum, (int)Math.Round(pane.ZoomFactor * 100)));
                if (pageBoxes)
                {
                    _pageNumberBox.Text = _tbPageNumberBox.Text = pane.PageCount > 0 ? (pane.PageIndex + 1).ToString() : string.Empty;
                }
            }
            finally
            {
                _inActionStateChange = false;
            }
        }

        private void SetPressed(FlexViewerAction action, bool pressed)
        {
            BaseActionElement element;
            _actionElements.TryGetValue(action, out element);
            for (; element != null; element = element.NextElement)
            {
                var button = element.RibbonItem as RibbonToggleButton;
                if (button != null)
                    button.Pressed = pressed;
            }
        }

        /// <summary>
        /// Shows the action's labels and buttons in their text format, filled in with the pane's state: the zoom in
        /// percent for the zoom level buttons, the page count for the page count labels, the pane's status text for
        /// the status label.
        /// </summary>
        internal void UpdateActionText(FlexViewerAction action)
        {
            BaseActionElement element;
            if (!_actionElements.TryGetValue(action, out element))
                return;
            object value = action == FlexViewerAction.ZoomLevel ? (object)(int)Math.Round(_pane.ZoomFactor * 100)
                : action == FlexViewerAction.PageCountLabel ? (object)_pane.PageCount
                : action == FlexViewerAction.StatusLabel ? _pane.StatusText : null;
            _inActionStateChange = true;
            try
            {
                for (; element != null; element = element.NextElement)
                {
                    var label = element as LabelActionElement;
                    if (label != null)
                        ((RibbonLabel)label.RibbonItem).Text = string.Format(label.Text ?? string.Empty, value);
                    var button = element as ButtonActionElement;
                    if (button != null)
                    {
                        // The item's own text is set, so the element keeps its format.
                        string text = string.Format(button.GetTextFormat() ?? string.Empty, value);
                        if (button.RibbonItem is RibbonSplitButton)
                            ((RibbonSplitButton)button.RibbonItem).Text = text;
                        else
                            ((RibbonButton)button.RibbonItem).Text = text;
                    }
                }
            }
            finally
            {
                _inActionStateChange = false;
            }
        }

        /// <summary>
        /// Shows each element's item when the element is visible; the items of the minimized ribbon's tool bar show
        /// only while the ribbon is minimized.
        /// </summary>
        internal void UpdateAllVisible()
        {
            bool minimized = _rpcRibbon.Minimized;
            foreach (var first in _actionElements.Values)
            {
                for (var element = first; element != null; element = element.NextElement)
                    element.RibbonItem.Visible = element.Visible && (!element.ForMinimizedRibbon || minimized);
            }
        }
    }
}
