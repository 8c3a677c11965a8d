/*
 * Search bar control that takes the search text and drives the viewer pane's search.
 * OnApplyTemplate finds the named template parts and wires their events. It also binds the
 * match-case, whole-words and current-page toggles two-way to the viewer's properties, so those
 * options are kept on the FlexViewer rather than here. Each text change resets the pane's search
 * and, with incremental search on, starts a new one at once. Next and previous then either start a
 * search, if none has started, or step through results. SetViewer must be called before the
 * template is applied, since the bindings take the viewer at that moment.
 */
using BELVIVAN.Core;
using BELVIVAN.Input;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Represents an element that contains a search description text box and search object buttons.
    /// </summary>
    [TemplatePart(Name = "closeSearchButton", Type = typeof(C1Button))]
    [TemplatePart(Name = "searchTextBox", Type = typeof(C1TextBox))]
    [TemplatePart(Name = "searchPreviousButton", Type = typeof(C1Button))]
    [TemplatePart(Name = "searchNextButton", Type = typeof(C1Button))]
    [TemplatePart(Name = "matchCaseButton", Type = typeof(C1ToggleButton))]
    [TemplatePart(Name = "wholeWordsButton", Type = typeof(C1ToggleButton))]
    [TemplatePart(Name = "searchOnCurrentPageButton", Type = typeof(C1ToggleButton))]
    [TemplatePart(Name = "searchingLabel", Type = typeof(TextBlock))]
    public class SearchToolbar : Control
    {
        /// <summary>
        /// Copy of the text box content kept by TextChanged, which the search methods read instead
        /// of the box.
        /// </summary>
        private string _searchText = string.Empty;
        static SearchToolbar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchToolbar), new FrameworkPropertyMetadata(typeof(SearchToolbar)));
        }
        private C1Button _closeSearchButton;
        private const string CloseSearchButtonElementName = "closeSearchButton";
        private C1TextBox _searchTextBox;
        private const string SearchTextBoxElementName = "searchTextBox";
        private C1Button _searchPreviousButton;
        private const string SearchPreviousButtonElementName = "searchPreviousButton";
        private C1Button _searchNextButton;
        private const string SearchNextButtonElementName = "searchNextButton";
        private C1ToggleButton _matchCaseButton;
        private const string MatchCaseButtonElementName = "matchCaseButton";
        private C1ToggleButton _wholeWordsButton;
        private const string WholeWordsButtonElementName = "wholeWordsButton";
        private C1ToggleButton _searchOnCurrentPageButton;
        private const string SearchOnCurrentPageButtonElementName = "searchOnCurrentPageButton";
        private TextBlock _searchingLabel;
        private const string SearchingLabelElementName = "searchingLabel";

        private FlexViewer _fv;

        internal void SetViewer(FlexViewer fv)
        {
            _fv = fv;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The casts assume every part exists with the stated type; a missing part leaves a
            // null field, and the event wiring below then throws.
            _closeSearchButton = (C1Button)GetTemplateChild(CloseSearchButtonElementName);
            _searchTextBox = (C1TextBox)GetTemplateChild(SearchTextBoxElementName);
            _searchPreviousButton = (C1Button)GetTemplateChild(SearchPreviousButtonElementName);
            _searchNextButton = (C1Button)GetTemplateChild(SearchNextButtonElementName);
            _matchCaseButton = (C1ToggleButton)GetTemplateChild(MatchCaseButtonElementName);
            _wholeWordsButton = (C1ToggleButton)GetTemplateChild(WholeWordsButtonElementName);
            _searchOnCurrentPageButton = (C1ToggleButton)GetTemplateChild(SearchOnCurrentPageButtonElementName);
            _searchingLabel = (TextBlock)GetTemplateChild(SearchingLabelElementName);

            Visibility = Visibility.Hidden;
            // The close handler reads _fv when clicked, unlike the bindings below, which take its
            // value now.
            _closeSearchButton.Click += (s, e) => { _fv.HideSearchToolbar(); };
            _searchTextBox.TextChanged += SearchTextBox_TextChanged;
            _searchTextBox.KeyDown += SearchTextBox_KeyDown;
            _searchTextBox.KeyUp += SearchTextBox_KeyUp;
            _searchNextButton.Click += SearchNext_Click;
            _searchPreviousButton.Click += SearchPrevious_Click;

            // TwoWay keeps each toggle and its viewer property in step; the search calls read the
            // options from the viewer, not from the buttons.
            _matchCaseButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding { Source = _fv, Path = new PropertyPath("MatchCase"), Mode = BindingMode.TwoWay });
            _wholeWordsButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding { Source = _fv, Path = new PropertyPath("MatchWholeWords"), Mode = BindingMode.TwoWay });
            _searchOnCurrentPageButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding { Source = _fv, Path = new PropertyPath("LimitSearchToCurrentPage"), Mode = BindingMode.TwoWay });
            // The current-page toggle's visibility follows a viewer property through
            // VisibilityConverter, one way only.
            _searchOnCurrentPageButton.SetBinding(System.Windows.UIElement.VisibilityProperty, new Binding { Source = _fv, Path = new PropertyPath("CurrentPageVisibleOnSearchToolbar"), Converter = new BELVIVAN.Core.VisibilityConverter(), Mode = BindingMode.OneWay });
        }

        internal void Show()
        {
            // Clearing a non-empty box fires TextChanged, which resets the pane's search and
            // disables the arrow buttons; the pane status text is cleared as well.
            _searchTextBox.Text = string.Empty;
            _fv.Pane.StatusText = string.Empty;
            _searchingLabel.Visibility = Visibility.Hidden;
            Visibility = Visibility.Visible;
            _searchTextBox.Focus();
        }

        internal void FocusText()
        {
            // Selecting all first lets typing replace the previous query when the bar is already
            // open.
            _searchTextBox.SelectAll();
            _searchTextBox.Focus();
        }

        internal void Hide()
        {
            Visibility = Visibility.Hidden;
            // Clearing the text on hide means the next use starts from an empty box and a reset
            // search.
            _searchTextBox.Text = string.Empty;
        }

        internal void ShowSearchingLabel()
        {
            _searchingLabel.Visibility = Visibility.Visible;
        }

        internal void HideSearchingLabel()
        {
            _searchingLabel.Visibility = Visibility.Hidden;
        }

        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            _searchText = _searchTextBox.Text;
            UpdateSearchTarget();
        }

        private void SearchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Handled)
            {
                var modifiers = Keyboard.Modifiers;
                // Only unmodified keys and Shift+F3 are handled; other combinations pass through.
                if (modifiers == ModifierKeys.None)
                {
                    // F3, or Enter without incremental search, moves to the next match and sends
                    // focus to the pane.
                    if (e.Key == Key.F3 || (e.Key == Key.Enter && !_fv.UseIncrementalSearch))
                    {
                        SearchNext(true);
                        e.Handled = true;
                    }
                    else if (e.Key == Key.Enter)
                    {
                        // With incremental search, Enter steps to the next match but keeps focus
                        // in the box, with the text selected so typing starts a new query.
                        SearchNext(false);
                        _searchTextBox.SelectAll();
                        e.Handled = true;
                    }
                }
                else if (modifiers == ModifierKeys.Shift && e.Key == Key.F3)
                {
                    SearchPrevious(true);
                    e.Handled = true;
                }
            }
        }

        private void SearchTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape is handled on KeyUp; it closes the bar and returns focus to the pane.
            if (!e.Handled && e.Key == Key.Escape)
            {
                _fv.HideSearchToolbar();
                _fv.Pane.FocusFirstElement(false);
                e.Handled = true;
            }
        }

        internal void UpdateSearchTarget()
        {
            // Every text change discards the pane's current search, so the next search call starts
            // over with the new text.
            _fv.Pane.ResetSearch();
            bool hasSearchText = _searchText.Length > 0;
            // The arrow buttons are enabled only when there is text; an empty string disables
            // both.
            _searchNextButton.IsEnabled = hasSearchText;
            _searchPreviousButton.IsEnabled = hasSearchText;
            if (hasSearchText == true)
            {
                if (_fv.UseIncrementalSearch)
                {
                    // Incremental search starts a new search on each change, using the viewer's
                    // whole-word and case options.
                    _fv.Pane.SearchText(_searchText, _fv.MatchWholeWords, _fv.MatchCase);
                }
            }
        }

        private void SearchNext_Click(object sender, RoutedEventArgs e)
        {
            SearchNext(true);
        }

        private void SearchPrevious_Click(object sender, RoutedEventArgs e)
        {
            SearchPrevious(true);
        }

        internal void SearchNext(bool focusPane)
        {
            var pane = _fv.Pane;
            if (!String.IsNullOrEmpty(_searchText))
            {
                // The first call after a reset starts a search for the current text; later calls
                // step forward. Without incremental search, typing "abc" and pressing Next twice
                // starts one search, then advances once.
                if (pane.SearchStarted == false)
                {
                    pane.SearchText(_searchText, _fv.MatchWholeWords, _fv.MatchCase);
                }
                else
                {
                    pane.SearchNext();
                }
                // In this class focusPane is false only for Enter under incremental search, which
                // leaves focus in the box.
                if (focusPane) pane.FocusFirstElement(false);
            }
        }

        internal void SearchPrevious(bool focusPane)
        {
            var pane = _fv.Pane;
            if (!String.IsNullOrEmpty(_searchText))
            {
                if (pane.SearchStarted == false)
                {
                    // Starting from Previous calls SearchText with an added true argument, which
                    // SearchNext does not pass.
                    pane.SearchText(_searchText, _fv.MatchWholeWords, _fv.MatchCase, true);
                }
                else
                {
                    pane.SearchPrevious();
                }
                if (focusPane) pane.FocusFirstElement(false);
            }
        }
    }
}
