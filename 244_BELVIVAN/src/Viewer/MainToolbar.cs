/*
 * Connects a templated WPF toolbar control to a FlexViewer and its Pane, so that named template
 * parts such as buttons, toggles, a zoom selector and page-number fields both show and change the
 * viewer's state. SetViewer must run before the template is applied, because OnApplyTemplate reads
 * the viewer throughout. OnApplyTemplate fetches every part, pushes the current viewer state into
 * them, assigns the pane's commands and bindings, fills the zoom list, and only then attaches
 * event handlers. From then on, viewer state reaches the toolbar through the internal
 * Update/OnUpdate methods and the pane's PropertyChanged event, and user actions go back through
 * Checked, Unchecked, key and selection handlers. The shared _innerChange flag keeps the toolbar's
 * own writes from being sent back to the viewer.
 */
using BELVIVAN.Input;
using BELVIVAN.Core;
using BELVIVAN.Ribbon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using BELVIVAN.Viewer.Resources;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Represents toolbar for <see cref="SelbeVex"/> control.
    /// </summary>
    [TemplatePart(Name = ToolBarStackElementName, Type = typeof(C1ToolStrip))]
    #region template parts
    [TemplatePart(Name = OpenButtonElementName, Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = CloseButtonElementName, Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = NavigateBackwardButtonElementName, Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = NavigateForwardButtonElementName, Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = ParametersButtonElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = PrintLayoutButtonElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = PageSettingsButtonElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = OutlinesButtonElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = ThumbnailsButtonElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = ZoomComboElementName, Type = typeof(C1SelectTool))]
    [TemplatePart(Name = MenuLayoutElementName, Type = typeof(C1MenuTool))]
    [TemplatePart(Name = MenuRotateCWElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = MenuRotateCCWElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = MenuOnePageElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = MenuFacingPagesElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = MenuTwoPagesElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = MenuFourPagesElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = WideSeparatorElementName, Type = typeof(C1ToolSeparator))]
    [TemplatePart(Name = MenuWideLayoutElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = FirstPageButtonElementName, Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = PreviousPageButtonElementName, Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = PageNumberTextBoxElementName, Type = typeof(C1TextBox))]
    [TemplatePart(Name = PageCountTextElementName, Type = typeof(TextBlock))]
    [TemplatePart(Name = NextPageButtonElementName, Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = LastPageButtonElementName, Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = TextSearchButtonElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = SelectToolButtonElementName, Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = ExportButtonElementName, Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = PrintButtonElementName, Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = RefreshButtonElementName, Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = StopOperationButtonElementName, Type = typeof(C1ButtonTool))]
    #endregion
    public class MainToolbar : Control
    {
        // The strip that hosts the tools; once it has loaded, the viewer's document list combo is
        // moved into its first slot.
        private C1ToolStrip _toolBarStack;
        // Each name constant must match an x:Name in the control template and the TemplatePart
        // attribute above, because GetTemplateChild looks parts up by this string.
        private const string ToolBarStackElementName = "toolBarStack";

        #region template parts

        // The part fields are null until OnApplyTemplate has run. Every method that touches them,
        // apart from those checking _templateApplied, therefore needs the template to be applied
        // first.
        private C1ButtonTool _openButton;
        private const string OpenButtonElementName = "openButton";

        private C1ButtonTool _closeButton;
        private const string CloseButtonElementName = "closeButton";

        private C1ButtonTool _navigateBackwardButton;
        private const string NavigateBackwardButtonElementName = "navigateBackwardButton";

        private C1ButtonTool _navigateForwardButton;
        private const string NavigateForwardButtonElementName = "navigateForwardButton";

        private C1ToggleButtonTool _parametersButton;
        private const string ParametersButtonElementName = "parametersButton";

        private C1ToggleButtonTool _printLayoutButton;
        private const string PrintLayoutButtonElementName = "printLayoutButton";

        private C1ToggleButtonTool _pageSettingsButton;
        private const string PageSettingsButtonElementName = "pageSettingsButton";

        private C1ToggleButtonTool _outlinesButton;
        private const string OutlinesButtonElementName = "outlinesButton";

        private C1ToggleButtonTool _thumbnailsButton;
        private const string ThumbnailsButtonElementName = "thumbnailsButton";

        private C1SelectTool _zoomCombo;
        private const string ZoomComboElementName = "zoomCombo";

        private C1MenuTool _menuLayout;
        private const string MenuLayoutElementName = "menuLayout";

        private C1ToggleButtonTool _menuRotateCW;
        private const string MenuRotateCWElementName = "menuRotateCW";

        private C1ToggleButtonTool _menuRotateCCW;
        private const string MenuRotateCCWElementName = "menuRotateCCW";

        private C1ToggleButtonTool _menuOnePage;
        private const string MenuOnePageElementName = "menuOnePage";

        private C1ToggleButtonTool _menuFacingPages;
        private const string MenuFacingPagesElementName = "menuFacingPages";

        private C1ToggleButtonTool _menuTwoPages;
        private const string MenuTwoPagesElementName = "menuTwoPages";

        private C1ToggleButtonTool _menuFourPages;
        private const string MenuFourPagesElementName = "menuFourPages";

        private C1ToolSeparator _wideSeparator;
        private const string WideSeparatorElementName = "wideSeparator";

        private C1ToggleButtonTool _menuWideLayout;
        private const string MenuWideLayoutElementName = "menuWideLayout";

        private C1ButtonTool _firstPageButton;
        private const string FirstPageButtonElementName = "firstPageButton";

        private C1ButtonTool _previousPageButton;
        private const string PreviousPageButtonElementName = "previousPageButton";

        // Filled from a part cast to C1TextBox. It is bound one way to the pane's PageNumber, so
        // typed text reaches the pane only through the KeyDown and LostFocus handlers.
        private C1TextBoxBase _pageNumberTextBox;
        private const string PageNumberTextBoxElementName = "pageNumberTextBox";

        // Shows the pane's PageCount through a binding set in AssignBindings.
        private TextBlock _pageCountText;
        private const string PageCountTextElementName = "pageCountText";

        private C1ButtonTool _nextPageButton;
        private const string NextPageButtonElementName = "nextPageButton";

        private C1ButtonTool _lastPageButton;
        private const string LastPageButtonElementName = "lastPageButton";

        private C1ToggleButtonTool _textSearchButton;
        private const string TextSearchButtonElementName = "textSearchButton";

        private C1ToggleButtonTool _selectToolButton;
        private const string SelectToolButtonElementName = "selectToolButton";

        private C1ButtonTool _exportButton;
        private const string ExportButtonElementName = "exportButton";

        private C1ButtonTool _printButton;
        private const string PrintButtonElementName = "printButton";

        private C1ButtonTool _refreshButton;
        private const string RefreshButtonElementName = "refreshButton";

        private C1ButtonTool _stopOperationButton;
        private const string StopOperationButtonElementName = "stopOperationButton";

        #endregion

        // Overriding the default style key makes WPF look up the theme style registered for
        // MainToolbar, which provides the template holding the named parts.
        static MainToolbar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MainToolbar), new FrameworkPropertyMetadata(typeof(MainToolbar)));

        }

        // Fixed zoom factors that follow the three zoom-mode entries in the zoom list, at indices
        // 3 to 11. Every value is exactly representable as a float, so a pane ZoomFactor of 1.25f
        // converts to exactly 1.25 and matches its entry.
        private static readonly double[] FixedZooms = new double[] { 0.25, 0.5, 0.75, 1, 1.25, 1.5, 2, 4, 8 };

        // The viewer this toolbar controls. Its Pane is the source of commands, bindings and
        // property-change notifications.
        private FlexViewer _fv;

        // Only stores the reference and refreshes nothing. To take effect, it has to be called
        // before the template is applied.
        internal void SetViewer(FlexViewer fv)
        {
            _fv = fv;
        }

        // Set once the parts have been fetched. The visibility, tooltip and width updaters return
        // early until then, so the viewer can call them before the template exists.
        private bool _templateApplied;
        // True while the toolbar itself writes IsChecked or the zoom selection. The Checked,
        // Unchecked and selection handlers then return at once. Without it, syncing from the
        // viewer would write the same value back, or unchecking a tool-frame button would call
        // HideToolFrame.
        private bool _innerChange;

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code
        /// or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just
        /// before a UI element displays in an application. For more information,
        /// see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each part must exist in the template with the type named in its cast. Nothing below
            // checks for null, so a missing part fails at first use.
            _toolBarStack = (C1ToolStrip)GetTemplateChild(MainToolbar.ToolBarStackElementName);

            #region template parts

            _openButton = (C1ButtonTool)GetTemplateChild(MainToolbar.OpenButtonElementName);
            _closeButton = (C1ButtonTool)GetTemplateChild(MainToolbar.CloseButtonElementName);
            _navigateBackwardButton = (C1ButtonTool)GetTemplateChild(MainToolbar.NavigateBackwardButtonElementName);
            _navigateForwardButton = (C1ButtonTool)GetTemplateChild(MainToolbar.NavigateForwardButtonElementName);
            _parametersButton = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.ParametersButtonElementName);
            _printLayoutButton = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.PrintLayoutButtonElementName);
            _pageSettingsButton = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.PageSettingsButtonElementName);
            _outlinesButton = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.OutlinesButtonElementName);
            _thumbnailsButton = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.ThumbnailsButtonElementName);
            _zoomCombo = (C1SelectTool)GetTemplateChild(MainToolbar.ZoomComboElementName);
            _menuLayout = (C1MenuTool)GetTemplateChild(MainToolbar.MenuLayoutElementName);
            _menuRotateCW = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.MenuRotateCWElementName);
            _menuRotateCCW = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.MenuRotateCCWElementName);
            _menuOnePage = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.MenuOnePageElementName);
            _menuFacingPages = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.MenuFacingPagesElementName);
            _menuTwoPages = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.MenuTwoPagesElementName);
            _menuFourPages = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.MenuFourPagesElementName);
            _wideSeparator = (C1ToolSeparator)GetTemplateChild(MainToolbar.WideSeparatorElementName);
            _menuWideLayout = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.MenuWideLayoutElementName);
            _firstPageButton = (C1ButtonTool)GetTemplateChild(MainToolbar.FirstPageButtonElementName);
            _previousPageButton = (C1ButtonTool)GetTemplateChild(MainToolbar.PreviousPageButtonElementName);
            // The part is cast to the derived C1TextBox and stored in a field typed as
            // C1TextBoxBase.
            _pageNumberTextBox = (C1TextBox)GetTemplateChild(MainToolbar.PageNumberTextBoxElementName);
            _pageCountText = (TextBlock)GetTemplateChild(MainToolbar.PageCountTextElementName);
            _nextPageButton = (C1ButtonTool)GetTemplateChild(MainToolbar.NextPageButtonElementName);
            _lastPageButton = (C1ButtonTool)GetTemplateChild(MainToolbar.LastPageButtonElementName);
            _textSearchButton = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.TextSearchButtonElementName);
            _selectToolButton = (C1ToggleButtonTool)GetTemplateChild(MainToolbar.SelectToolButtonElementName);
            _exportButton = (C1ButtonTool)GetTemplateChild(MainToolbar.ExportButtonElementName);
            _printButton = (C1ButtonTool)GetTemplateChild(MainToolbar.PrintButtonElementName);
            _refreshButton = (C1ButtonTool)GetTemplateChild(MainToolbar.RefreshButtonElementName);
            _stopOperationButton = (C1ButtonTool)GetTemplateChild(MainToolbar.StopOperationButtonElementName);

            #endregion

            // Set before the update calls below, because the guarded ones do nothing while the
            // flag is false.
            _templateApplied = true;


            // Copies the viewer's visibility, tooltip and width settings into the fetched parts.
            UpdateCustomItemVisibility();
            UpdateOpenButtonToolTip();
            UpdateCloseButtonToolTip();
            UpdateDocumentListWidth();
            UpdateBackwardForwardVisibility();


            // The initial state is pushed into the parts before any Checked, Unchecked or
            // selection handler is attached further down, so this first sync cannot send changes
            // back to the viewer.
            AssignCommands();
            AssignBindings();
            OnUpdatePaginated();
            OnUpdatePageLayoutMode();
            OnUpdateHasWidePages();
            UpdateSearchButtonEnabled();
            OnUpdateSearchToolbarVisible();
            UpdateOutlinesButtonEnabled();
            UpdatePageSettingsButtonEnabled();
            UpdateParametersButtonEnabled();
            OnUpdateToolFrameContent();

            // Fills the zoom list and selects the current zoom before subscribing to selection
            // changes.
            InitializeZoomPart();

            _pageNumberTextBox.KeyDown += PageNumberTextBox_KeyDown;
            _pageNumberTextBox.LostFocus += PageNumberTextBox_LostFocus;
            // Only Paginated, ZoomMode and ZoomFactor changes are handled from this event. Other
            // viewer state arrives through the internal methods the viewer calls.
            _fv.Pane.PropertyChanged += HandlePropertyChanged;

            _printLayoutButton.Checked += PrintLayoutButton_Checked;
            _printLayoutButton.Unchecked += PrintLayoutButton_Unchecked;
            _outlinesButton.Checked += OutlinesButton_Checked;
            _pageSettingsButton.Checked += PageSettingsButton_Checked;
            _parametersButton.Checked += ParametersButton_Checked;
            // All three tool-frame toggles share one Unchecked handler, which hides the frame.
            _outlinesButton.Unchecked += ToolFrameButton_Unchecked;
            _pageSettingsButton.Unchecked += ToolFrameButton_Unchecked;
            _parametersButton.Unchecked += ToolFrameButton_Unchecked;
            _textSearchButton.Checked += TextSearchButton_Checked;
            _textSearchButton.Unchecked += TextSearchButton_Unchecked;
            // The document list combo is moved in only after the strip has loaded, since its style
            // comes from the strip's resources.
            _toolBarStack.Loaded += _toolBarStack_Loaded;
        }

        // Takes the viewer's document list combo, styles it with the strip's "documentListCombo"
        // resource, detaches it from its current parent and puts it at index 0 of the strip. The
        // Contains check keeps it from being inserted twice if Loaded fires again.
        private void _toolBarStack_Loaded(object sender, RoutedEventArgs e)
        {
            var DocumentListCombo = _fv.DocumentListCombo;
            DocumentListCombo.Style = (Style)_toolBarStack.Resources["documentListCombo"];
            DocumentListCombo.RemoveFromParent();
            if (!_toolBarStack.Items.Contains(DocumentListCombo))
                _toolBarStack.Items.Insert(0, DocumentListCombo);
        }
        // Maps each of the viewer's three visibility flags to Visible or Collapsed. Collapsed
        // means a hidden item takes up no space in the strip.
        internal void UpdateCustomItemVisibility()
        {
            if (!_templateApplied)
                return;

            var fv = _fv;
            var documentListVisible = fv.DocumentListVisible;
            var openButtonVisible = fv.OpenButtonVisible;
            var closeButtonVisible = fv.CloseButtonVisible;

            fv.DocumentListCombo.Visibility = documentListVisible ? Visibility.Visible : Visibility.Collapsed;
            _openButton.Visibility = openButtonVisible ? Visibility.Visible : Visibility.Collapsed;
            _closeButton.Visibility = closeButtonVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        internal void UpdateOpenButtonToolTip()
        {
            if (!_templateApplied)
                return;

            // A null tooltip from the viewer falls back to the localized resource string. An empty
            // string is not null and is used as given. The text goes into the button's Label.
            _openButton.Label = _fv.OpenButtonToolTip ?? BELVIVAN.Viewer.Resources.Resources.OpenFileTooltip;
        }

        internal void UpdateCloseButtonToolTip()
        {
            if (!_templateApplied)
                return;

            _closeButton.Label = _fv.CloseButtonToolTip ?? BELVIVAN.Viewer.Resources.Resources.CloseFileTooltip;
        }

        // The backward and forward buttons are always shown or hidden together.
        internal void UpdateBackwardForwardVisibility()
        {
            if (!_templateApplied)
                return;

            if (_fv.BackwardForwardVisible)
            {
                _navigateBackwardButton.Visibility = Visibility.Visible;
                _navigateForwardButton.Visibility = Visibility.Visible;
            }
            else
            {
                _navigateBackwardButton.Visibility = Visibility.Collapsed;
                _navigateForwardButton.Visibility = Visibility.Collapsed;
            }
        }

        // Copies the viewer's width onto the combo as given.
        internal void UpdateDocumentListWidth()
        {
            if (!_templateApplied)
                return;

            _fv.DocumentListCombo.Width = _fv.DocumentListWidth;
        }

        // The pane's paginated state sets the print-layout toggle and decides whether thumbnails
        // and the layout menu can be used. For example, in flow mode (false) the toggle is
        // unchecked and both are disabled. _innerChange stops PrintLayoutButton_Checked or
        // _Unchecked from writing Paginated back.
        private void OnUpdatePaginated()
        {
            var newValue = _fv.Pane.PaginatedInternal;

            _innerChange = true;
            _printLayoutButton.IsChecked = newValue;
            _thumbnailsButton.IsEnabled = newValue;
            _menuLayout.IsEnabled = newValue;
            _innerChange = false;
        }

        // A user check switches the viewer to paginated. If the pane then raises PropertyChanged
        // for Paginated, OnUpdatePaginated re-syncs the dependent buttons.
        private void PrintLayoutButton_Checked(object sender, RoutedEventArgs e)
        {
            if (_innerChange)
                return;

            _fv.Paginated = true;
        }

        private void PrintLayoutButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_innerChange)
                return;

            _fv.Paginated = false;
        }

        // Makes the three tool-frame toggles act like radio buttons: when the frame is active,
        // only the toggle that matches the content is checked. For example, PageSettings gives
        // outlines false, page settings true and parameters false. When the frame is inactive, all
        // three are cleared. Under _innerChange the unchecks do not reach
        // ToolFrameButton_Unchecked, which would otherwise hide the frame.
        internal void OnUpdateToolFrameContent()
        {
            _innerChange = true;

            if (_fv.ToolFrameActive)
            {
                var content = _fv.ToolFrameContentInternal;
                _outlinesButton.IsChecked = content == FlexViewerToolFrameContent.Outlines;
                _pageSettingsButton.IsChecked = content == FlexViewerToolFrameContent.PageSettings;
                _parametersButton.IsChecked = content == FlexViewerToolFrameContent.Parameters;
            }
            else
            {
                _outlinesButton.IsChecked = false;
                _pageSettingsButton.IsChecked = false;
                _parametersButton.IsChecked = false;
            }

            _innerChange = false;
        }

        // Each of these three methods mirrors one of the viewer's Can... flags into its button's
        // enabled state.
        internal void UpdateOutlinesButtonEnabled()
        {
            _outlinesButton.IsEnabled = _fv.CanShowOutlines;
        }

        internal void UpdatePageSettingsButtonEnabled()
        {
            _pageSettingsButton.IsEnabled = _fv.CanShowPageSettings;
        }

        internal void UpdateParametersButtonEnabled()
        {
            _parametersButton.IsEnabled = _fv.CanShowParameters;
        }

        // Checking a button only sets the new content. Unchecking the other toggles is left to
        // OnUpdateToolFrameContent.
        private void OutlinesButton_Checked(object sender, RoutedEventArgs e)
        {
            if (_innerChange)
                return;

            _fv.ToolFrameContent = FlexViewerToolFrameContent.Outlines;
        }

        private void PageSettingsButton_Checked(object sender, RoutedEventArgs e)
        {
            if (_innerChange)
                return;

            _fv.ToolFrameContent = FlexViewerToolFrameContent.PageSettings;
        }

        private void ParametersButton_Checked(object sender, RoutedEventArgs e)
        {
            if (_innerChange)
                return;

            _fv.ToolFrameContent = FlexViewerToolFrameContent.Parameters;
        }

        // Unchecking any of the three toggles hides the whole tool frame, whichever one it was.
        private void ToolFrameButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_innerChange)
                return;

            _fv.HideToolFrame();
        }

        // Search needs pages and no active thumbnail view. In paginated mode the document source
        // must also support search. For example, flow mode with pages is enabled whatever the
        // features say. Because of short-circuiting, DocumentSourceInternal is read only in
        // paginated mode.
        internal void UpdateSearchButtonEnabled()
        {
            var pane = _fv.Pane;

            _textSearchButton.IsEnabled =
                pane.HasPagesInternal
                && !pane.ThumbViewActiveInternal
                && (!pane.PaginatedInternal || pane.DocumentSourceInternal.Features.SupportsTextSearchInPaginatedMode);
        }

        // Syncs the toggle to the viewer's state without calling Show or HideSearchToolbar back.
        internal void OnUpdateSearchToolbarVisible()
        {
            _innerChange = true;
            _textSearchButton.IsChecked = _fv.SearchToolbarVisible;
            _innerChange = false;
        }

        private void TextSearchButton_Checked(object sender, RoutedEventArgs e)
        {
            if (_innerChange)
                return;

            _fv.ShowSearchToolbar();
        }

        private void TextSearchButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_innerChange)
                return;

            _fv.HideSearchToolbar();
        }

        private void PageNumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            FlexViewerPane pane = _fv.Pane;

            // Escape throws away the typed text by reloading it from the PageNumber binding, then
            // returns focus to the pane.
            if (e.Key == Key.Escape)
            {
                _pageNumberTextBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                pane.FocusFirstElement(false);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                int number;

                // Page history tracking is switched on only around the PageNumber assignment and
                // the focus change, so the jump typed with Enter is recorded in navigation history.
                pane.PageHistoryTracking = true;
                // Text that does not parse, such as "abc", leaves the page unchanged, and " 12 "
                // becomes 12. No range check is made here, so the parsed number goes to the pane
                // as typed.
                if (int.TryParse(_pageNumberTextBox.Text, out number))
                    pane.PageNumber = number;

                pane.FocusFirstElement(false);
                pane.PageHistoryTracking = false;
                e.Handled = true;
            }
        }

        // Commits a parsed page number when focus leaves, this time without history tracking. It
        // then reloads the text from the one-way binding, so input that did not parse, or a number
        // the pane adjusted, is replaced by the pane's actual page.
        private void PageNumberTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            int number;

            if (int.TryParse(_pageNumberTextBox.Text, out number))
            {
                _fv.Pane.PageNumber = number;
            }

            _pageNumberTextBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }

        // Each button hands its action to a command on the pane, so the toolbar has no click
        // handlers for these.
        private void AssignCommands()
        {
            var pane = _fv.Pane;

            _openButton.Command = pane.OpenCommand;
            _closeButton.Command = pane.CloseCommand;
            _printButton.Command = pane.PrintCommand;
            _exportButton.Command = pane.ExportCommand;
            _refreshButton.Command = pane.RefreshCommand;
            _stopOperationButton.Command = pane.StopOperationCommand;

            _firstPageButton.Command = pane.FirstPageCommand;
            _previousPageButton.Command = pane.PreviousPageCommand;
            _nextPageButton.Command = pane.NextPageCommand;
            _lastPageButton.Command = pane.LastPageCommand;

            _navigateBackwardButton.Command = pane.NavigateBackwardCommand;
            _navigateForwardButton.Command = pane.NavigateForwardCommand;

            _menuRotateCW.Command = pane.RotateClockwiseCommand;
            _menuRotateCCW.Command = pane.RotateCounterClockwiseCommand;

            _menuOnePage.Command = pane.OnePageViewCommand;
            _menuFacingPages.Command = pane.FacingPagesCommand;
            _menuTwoPages.Command = pane.TwoPagesViewCommand;
            _menuFourPages.Command = pane.FourPagesViewCommand;
        }

        // Only the menu entry that matches the pane's layout is checked, and facing pages
        // overrides the column count. For example, 2 columns with facing pages checks only
        // FacingPages, while 3 columns without facing pages checks none.
        internal void OnUpdatePageLayoutMode()
        {
            var pane = _fv.Pane;

            _menuOnePage.IsChecked = pane.PageColumnsInternal == 1 && !pane.FacingPagesInternal;
            _menuFacingPages.IsChecked = pane.FacingPagesInternal;
            _menuTwoPages.IsChecked = pane.PageColumnsInternal == 2 && !pane.FacingPagesInternal;
            _menuFourPages.IsChecked = pane.PageColumnsInternal == 4 && !pane.FacingPagesInternal;
        }

        // The wide-layout entry and its separator are shown only when the pane reports wide pages.
        internal void OnUpdateHasWidePages()
        {
            if (_fv.Pane.HasWidePagesInternal)
            {
                _wideSeparator.Visibility = Visibility.Visible;
                _menuWideLayout.Visibility = Visibility.Visible;
            }
            else
            {
                _wideSeparator.Visibility = Visibility.Collapsed;
                _menuWideLayout.Visibility = Visibility.Collapsed;
            }
        }

        // Thumbnails, select mode and wide layout are two-way, so toggling them writes straight to
        // the pane. The page number is one way, so typing does not change the page until a handler
        // commits it. The stop button is visible only while Busy converts to visible.
        private void AssignBindings()
        {
            var pane = _fv.Pane;

            _thumbnailsButton.SetBinding(C1ToggleButtonTool.IsCheckedProperty, new Binding { Source = pane, Path = new PropertyPath(nameof(FlexViewerPane.ThumbViewMode)), Mode = BindingMode.TwoWay });
            _pageNumberTextBox.SetBinding(TextBox.TextProperty, new Binding { Source = pane, Path = new PropertyPath(nameof(FlexViewerPane.PageNumber)), Mode = BindingMode.OneWay });
            _pageCountText.SetBinding(TextBlock.TextProperty, new Binding { Source = pane, Path = new PropertyPath(nameof(FlexViewerPane.PageCount)) });
            _stopOperationButton.SetBinding(C1ButtonTool.VisibilityProperty, new Binding { Source = pane, Path = new PropertyPath(nameof(FlexViewerPane.Busy)), Converter = new VisibilityConverter() });

            _selectToolButton.SetBinding(C1ToggleButtonTool.IsCheckedProperty, new Binding { Source = pane, Path = new PropertyPath(nameof(FlexViewerPane.SelectMouseMode)), Mode = BindingMode.TwoWay });
            _menuWideLayout.SetBinding(C1ToggleButtonTool.IsCheckedProperty, new Binding { Source = pane, Path = new PropertyPath(nameof(FlexViewerPane.WideLayout)), Mode = BindingMode.TwoWay });
        }

        // The index order in the switches below depends on this list: ActualSize is 0, PageWidth
        // 1, WholePage 2, and the fixed factors start at 3. For Custom mode, the current float
        // factor is matched by its double value.
        private void InitializeZoomPart()
        {
            _zoomCombo.ItemConverter = new FlexViewerZoomTypeConverter();
            _zoomCombo.KeyDown += ZoomCombo_KeyDown;

            var values = new List<object>();
            values.Add(FlexViewerZoomMode.ActualSize);
            values.Add(FlexViewerZoomMode.PageWidth);
            values.Add(FlexViewerZoomMode.WholePage);
            values.AddRange(MainToolbar.FixedZooms.Cast<object>());
            _zoomCombo.ItemsSource = values;

            switch (_fv.Pane.ZoomMode)
            {
                case FlexViewerZoomMode.ActualSize:
                    _zoomCombo.SelectedIndex = 0;
                    break;
                case FlexViewerZoomMode.PageWidth:
                    _zoomCombo.SelectedIndex = 1;
                    break;
                case FlexViewerZoomMode.WholePage:
                    _zoomCombo.SelectedIndex = 2;
                    break;
                case FlexViewerZoomMode.Custom:
                    _zoomCombo.SelectedItem = (double)_fv.Pane.ZoomFactor;
                    break;
            }

            // Subscribed only after the initial selection, so that setting it does not write the
            // zoom back to the pane.
            _zoomCombo.SelectedItemChanged += ZoomCombo_SelectionCommitted;
        }

        // Handles only the three named modes. A Custom mode is reflected by OnUpdateZoomFactor,
        // which selects by factor value.
        private void OnUpdateZoomMode()
        {
            switch (_fv.Pane.ZoomMode)
            {
                case FlexViewerZoomMode.ActualSize:
                    _innerChange = true;
                    _zoomCombo.SelectedIndex = 0;
                    _innerChange = false;
                    break;
                case FlexViewerZoomMode.PageWidth:
                    _innerChange = true;
                    _zoomCombo.SelectedIndex = 1;
                    _innerChange = false;
                    break;
                case FlexViewerZoomMode.WholePage:
                    _innerChange = true;
                    _zoomCombo.SelectedIndex = 2;
                    _innerChange = false;
                    break;
            }
        }

        // Ignores factor changes unless the mode is Custom, so a named mode entry stays selected
        // while that mode computes its own factor.
        private void OnUpdateZoomFactor()
        {
            FlexViewerPane pane = _fv.Pane;

            if (pane.ZoomMode != FlexViewerZoomMode.Custom)
                return;

            _innerChange = true;
            _zoomCombo.SelectedItem = (double)pane.ZoomFactor;
            _innerChange = false;
        }

        // Enter moves focus back to the pane, which closes editing in the selector.
        private void ZoomCombo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                _fv.Pane.FocusFirstElement(false);
                e.Handled = true;
            }
        }

        // The type of the selected item decides the action. Picking 1.5 sets ZoomFactor to 1.5f,
        // picking PageWidth sets ZoomMode, and anything else, such as null, changes no zoom. Focus
        // returns to the pane in each case.
        private void ZoomCombo_SelectionCommitted(object sender, PropertyChangedEventArgs<object> e)
        {
            FlexViewerPane pane = _fv.Pane;

            if (_innerChange)
                return;

            object value = _zoomCombo.SelectedItem;

            if (value is double)
            {
                pane.ZoomFactor = (float)(double)value;
            }
            else if (value is FlexViewerZoomMode)
            {
                pane.ZoomMode = (FlexViewerZoomMode)value;
            }

            pane.FocusFirstElement(false);
        }

        // Only Paginated, ZoomMode and ZoomFactor are handled, and all other property names are
        // ignored. nameof keeps the cases tied to the pane's property names.
        void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propertyName = e.PropertyName;

            switch (propertyName)
            {
                case nameof(FlexViewerPane.Paginated):
                    OnUpdatePaginated();
                    break;
                case nameof(FlexViewerPane.ZoomMode):
                    OnUpdateZoomMode();
                    break;
                case nameof(FlexViewerPane.ZoomFactor):
                    OnUpdateZoomFactor();
                    break;
            }

        }
    }
}
