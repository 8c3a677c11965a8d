/*
 * Filters the attached FlexGrid's data collection by text typed into a TextBox and highlights the
 * matching text in grid cells. Attaching wraps the grid's cell factory in HighlightCellFactory and
 * subscribes to filter and items-source changes, and detaching undoes both. The entry text becomes
 * a filter expression over the searchable columns and is applied with FilterAsync, either after a
 * 300 ms pause while typing or when Enter is pressed, depending on Mode. The IsFiltering and
 * IsSettingText flags keep the grid's filter notification and the entry's text events from setting
 * each other off.
 */
using C1.CodeGeneration;
using C1.DataCollection;
using C1.WinUI.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.System;
using Windows.UI.Text;


namespace C1.WinUI.Grid
{
    /// <summary>
    /// Provides the ability to filter items in a FlexGrid control based on a search text typed into a TextBox control.
    /// </summary>
    [C1Behavior]
    public partial class FullTextFilterBehavior : C1Behavior<FlexGrid>, IDependencyObject
    {
        FlexGrid Grid;
        static FontWeight DefaultHighlightFont = FontWeights.Bold;
        /// <summary>
        /// A count of one lets only one delayed while-typing run pass the wait and call FilterBy at
        /// a time; later runs queue behind it.
        /// </summary>
        SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        #region Fields

        /// <summary>
        /// The old and new TextBox are passed to OnFilterEntryChanged, which moves the TextChanged
        /// and KeyDown handlers from one to the other.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        TextBox _filterEntry;

        [C1DependencyProperty]
        FullTextFilterMode _mode;

        /// <summary>
        /// Changing this option, or any option below, calls UpdateFilter, so the current entry text
        /// is filtered again with the new setting.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateFilter))]
        bool _matchNumbers;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateFilter))]
        bool _matchCase;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateFilter))]
        bool _matchWholeWord;

        /// <summary>
        /// When true, the query is split on spaces into terms that must all match, both in the
        /// filter expression and in highlighting.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateFilter))]
        bool _treatSpacesAsAndOperator = true;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateFilter))]
        Brush _highlightColor = BrushEx.Default;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateFilter))]
        FontWeight _highlightFontAttributes = DefaultHighlightFont;

        #endregion Fields

        #region Initialization

        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);
            Grid = grid;
            InitializeGrid();
        }

        protected override void OnDetachingFrom(FlexGrid grid)
        {
            FinalizeGrid();
            Grid = null;
            base.OnDetachingFrom(grid);
        }

        void InitializeGrid()
        {
            // The previous factory becomes InnerFactory, so FinalizeGrid can put it back when the
            // behavior is detached.
            Grid.CellFactory = new HighlightCellFactory(this, Grid.CellFactory);
            Grid.Refresh();// should be called when change CellFactory
            Grid.FilterChanged += OnFilterChanged;
            Grid.ItemsSourceChanged += OnItemsSourceChanged;
        }

        void FinalizeGrid()
        {
            Grid.ItemsSourceChanged -= OnItemsSourceChanged;
            Grid.FilterChanged -= OnFilterChanged;
            // Restores the factory that was wrapped in InitializeGrid by reading InnerFactory from
            // the installed highlight factory.
            Grid.CellFactory = (Grid.CellFactory as HighlightCellFactory)?.InnerFactory;
            Grid.Refresh();// should be called when change CellFactory
        }

        #endregion Initialization

        #region Feature: filtering


        private bool IsFiltering { get; set; }
        private bool IsSettingText { get; set; }

        /// <summary>
        /// Runs as async void from property-change callbacks; it does nothing until a grid with a
        /// data collection is attached.
        /// </summary>
        async void UpdateFilter()
        {
            if (Grid?.DataCollection != null)
            {
                await FilterBy(Grid.DataCollection, FilterString);
            }
        }

        async Task FilterBy(IDataCollection<object> dataCollection, string query)
        {
            if (Grid.Columns is null)
            {
                return;
            }

            // An empty or null query produces a null filter; otherwise the query is parsed against
            // the searchable columns with the current matching options.
            var filter = string.IsNullOrEmpty(query)
                    ? null
                    : FilterExpression.FromString(query, GetFieldsFromGrid().ToArray(), TreatSpacesAsAndOperator, MatchCase, MatchWholeWord);

            try
            {
                // While this flag is set, OnFilterChanged returns early, so filtering done by the
                // behavior does not clear the entry text.
                IsFiltering = true;
                await dataCollection.FilterAsync(filter);
            }
            finally
            {
                IsFiltering = false;
            }
        }

        /// <summary>
        /// Yields the filter path of each column whose member type is searchable: string and enum
        /// columns always qualify, numeric and DateTime columns only when MatchNumbers is true, and
        /// bool columns never do.
        /// </summary>
        IEnumerable<string> GetFieldsFromGrid()
        {
            foreach (var column in Grid.Columns)
            {
                var propertyType = GetColumnFilterPathType(Grid.DataCollection.GetItemType(), column.ActualFilterMemberPath);

                if (propertyType == typeof(string) ||
                    (propertyType.IsNumeric() && MatchNumbers) ||
                    (propertyType == typeof(DateTime) && MatchNumbers) ||
                    propertyType.GetTypeInfo().IsEnum)
                {
                    yield return column.ActualFilterMemberPath;
                }
            }
        }

        /// <summary>
        /// Builds an expression that casts an object parameter to the item type and follows the
        /// member path, then returns the type at the end of that path.
        /// </summary>
        static Type GetColumnFilterPathType(Type itemType, string filterMemberPath)
        {
            var itemExpression = Expression.Parameter(typeof(object), "dataItem");
            var itemToPropertyExpression = Expression.Convert(itemExpression, itemType);
            var propertyExpression = itemToPropertyExpression.GetPropertyPathExpression(filterMemberPath, true);
            return propertyExpression.Type;
        }

        /// <summary>
        /// Handles filters changed by something other than the behavior: the entry is cleared, and
        /// IsSettingText stops that change from starting a new filter.
        /// </summary>
        void OnFilterChanged(object sender, EventArgs e)
        {
            if (IsFiltering)
            {
                return;
            }

            string fitlerQuery = "";

            if (FilterEntry != null)
            {
                IsSettingText = true;
                FilterEntry.SetText(fitlerQuery);
                IsSettingText = false;
            }
        }

        internal string FilterString => FilterEntry?.GetText();

        async void OnFilterEntryCompleted(object sender, KeyRoutedEventArgs e)
        {
            try
            {
                // In this mode only the Enter key runs the filter. Exceptions are
                // swallowed because an async void handler would otherwise crash the app.
                if (Mode == FullTextFilterMode.WhenCompleted && Grid != null && e.Key == VirtualKey.Enter)
                {
                    await FilterBy(Grid.DataCollection, FilterEntry.GetText());
                }
            }
            catch
            {
                return;
            }
        }

        void OnFilterEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            OnFilterEntryTextChanged();
        }

        /// <summary>
        /// Debounces typing by capturing the text, waiting 300 ms and filtering only if the text is
        /// still the same. For example, if "a" and then "ab" are typed quickly, the run for "a"
        /// sees "ab" after its wait and skips, and only the run for "ab" filters.
        /// </summary>
        async void OnFilterEntryTextChanged()
        {
            // Text written by OnFilterChanged, a mode other than WhileTyping, or a detached grid
            // all end the handler before any delay.
            if (IsSettingText || Mode != FullTextFilterMode.WhileTyping || Grid == null)
            {
                return;
            }

            try
            {
                var queryString = FilterEntry.GetText();
                await Task.Delay(300);

                await _semaphore.WaitAsync();

                // The text is compared again after waiting on the semaphore, so a run whose text
                // went stale while it waited does not filter.
                if (queryString == FilterEntry.GetText())
                {
                    await FilterBy(Grid.DataCollection, queryString);
                }
            }
            catch
            {
                return;
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// After the items source changes, the entry shows the new collection's current filter,
        /// converted back to query text over the searchable columns.
        /// </summary>
        void OnItemsSourceChanged(object sender, EventArgs e)
        {
            if (FilterEntry == null)
            {
                return;
            }

            if (Grid?.DataCollection != null)
            {
                FilterEntry.Text = FilterExpression.QueryFromExpression(Grid.DataCollection.GetFilterExpression(), GetFieldsFromGrid().ToArray());
            }
        }

        #endregion Feature: filtering

        #region Properties

        public TextBox FilterEntry
        {
            get { return (TextBox)GetValue(FilterEntryProperty); }
            set { SetValue(FilterEntryProperty, value); }
        }

        /// <summary>
        /// Moves both handlers from the old entry to the new one; if the new entry already has
        /// non-blank text and a grid is attached, filtering starts at once without awaiting.
        /// </summary>
        void OnFilterEntryChanged(TextBox oldValue, TextBox newValue)
        {
            if (oldValue != null)
            {
                oldValue.TextChanged -= OnFilterEntryTextChanged;
                oldValue.KeyDown -= OnFilterEntryCompleted;
            }
            if (newValue != null)
            {
                newValue.TextChanged += OnFilterEntryTextChanged;
                newValue.KeyDown += OnFilterEntryCompleted;
                if (Grid != null && !string.IsNullOrWhiteSpace(newValue.GetText()))
                {
                    FilterBy(Grid.DataCollection, newValue.GetText());
                }
            }
        }
        public FullTextFilterMode Mode
        {
            get { return (FullTextFilterMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        public bool TreatSpacesAsAndOperator
        {
            get { return (bool)GetValue(TreatSpacesAsAndOperatorProperty); }
            set { SetValue(TreatSpacesAsAndOperatorProperty, value); }
        }

        public bool MatchNumbers
        {
            get { return (bool)GetValue(MatchNumbersProperty); }
            set { SetValue(MatchNumbersProperty, value); }
        }

        public bool MatchCase
        {
            get { return (bool)GetValue(MatchCaseProperty); }
            set { SetValue(MatchCaseProperty, value); }
        }

        public bool MatchWholeWord
        {
            get { return (bool)GetValue(MatchWholeWordProperty); }
            set { SetValue(MatchWholeWordProperty, value); }
        }

        public Brush HighlightColor
        {
            get { return (Brush)GetValue(HighlightColorProperty); }
            set { SetValue(HighlightColorProperty, value); }
        }

        public FontWeight HighlightFontAttributes
        {
            get { return (FontWeight)GetValue(HighlightFontAttributesProperty); }
            set { SetValue(HighlightFontAttributesProperty, value); }
        }

        #endregion Properties
    }

    /// <summary>
    /// Wraps another cell factory: after the inner factory binds a data cell, it marks the query
    /// terms in the first TextBlock found in the cell, and it skips columns that have a
    /// CellTemplate.
    /// </summary>
    internal class HighlightCellFactory : GridWrapCellFactory
    {
        FullTextFilterBehavior _behavior;
        C1.WinUI.Core.C1Font _highlighingFont;

        public HighlightCellFactory(FullTextFilterBehavior fullTextFilterBehavior, GridCellFactory innerFactory) : base(innerFactory)
        {
            _behavior = fullTextFilterBehavior;
            // Only the weight follows the behavior: size is NaN, family is null and style is
            // Normal. The lambdas read HighlightFontAttributes each time they run, so a new weight
            // applies the next time a cell is bound.
            _highlighingFont = new C1.WinUI.Core.C1Font(
               () => { return double.NaN; },
               () => { return null; },
            () => { return _behavior.HighlightFontAttributes; },
               () => { return FontStyleEx.Normal; });
        }

        public override void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            base.BindCellContent(cellType, range, cellContent);
            if (cellType == GridCellType.Cell)
            {
                if (Grid.Columns[range.Column].CellTemplate != null)
                {
                    return;
                }

                string queryString = _behavior.FilterEntry?.GetText() ?? "";
                if (string.IsNullOrWhiteSpace(queryString))
                {
                    return;
                }

                var textBlock = cellContent.GetChildren(true, true).OfType<TextBlock>().FirstOrDefault();
                if (textBlock != null)
                {
                    // Splits the query the same way the filter does: "red car" gives the terms
                    // "red" and "car", and with the option off it stays one term, "red car".
                    var conditions = _behavior.TreatSpacesAsAndOperator
                        ? queryString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        : new[] { queryString };
                    textBlock.Highlight(conditions, _behavior.HighlightColor, _highlighingFont, HighLightMode.PasteHighlights, _behavior.MatchCase, _behavior.MatchWholeWord);
                }
            }
        }
    }
}
