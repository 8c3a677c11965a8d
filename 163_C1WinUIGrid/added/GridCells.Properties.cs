// Written for the build: the dependency properties that the [C1DependencyProperty] fields of the column header cell,
// the row-details header cell and the full-text filter behaviour mark (no source generator runs here), with the
// fields' defaults and the callbacks the attributes name (On<Name>Changed where the attribute names none).
using C1.DataCollection;
using C1.WinUI.Core;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.UI.Text;

namespace C1.WinUI.Grid
{
    public partial class GridColumnHeaderCell
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, string>(nameof(Title), "", propertyChanged: (c, o, n) => c.UpdateTitle());

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly DependencyProperty TitlePaddingProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, Thickness>(nameof(TitlePadding), ThicknessEx.Create(4), propertyChanged: (c, o, n) => c.UpdateTitle());

        public Thickness TitlePadding
        {
            get { return (Thickness)GetValue(TitlePaddingProperty); }
            set { SetValue(TitlePaddingProperty, value); }
        }

        public static readonly DependencyProperty TitleAlignmentProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, HorizontalAlignment>(nameof(TitleAlignment), HorizontalAlignmentEx.Left, propertyChanged: (c, o, n) => c.UpdateElementsPositions());

        public HorizontalAlignment TitleAlignment
        {
            get { return (HorizontalAlignment)GetValue(TitleAlignmentProperty); }
            set { SetValue(TitleAlignmentProperty, value); }
        }

        public static readonly DependencyProperty TitleStyleProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, Style>(nameof(TitleStyle), null, propertyChanged: (c, o, n) => c.UpdateTitle());

        public Style TitleStyle
        {
            get { return (Style)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }

        public static readonly DependencyProperty SortStateProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, SortDirection?>(nameof(SortState), null, propertyChanged: (c, o, n) => c.UpdateSort());

        public SortDirection? SortState
        {
            get { return (SortDirection?)GetValue(SortStateProperty); }
            set { SetValue(SortStateProperty, value); }
        }

        public static readonly DependencyProperty SortAscendingIconTemplateProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, DataTemplate>(nameof(SortAscendingIconTemplate), null, propertyChanged: (c, o, n) => c.UpdateSortIcons());

        public DataTemplate SortAscendingIconTemplate
        {
            get { return (DataTemplate)GetValue(SortAscendingIconTemplateProperty); }
            set { SetValue(SortAscendingIconTemplateProperty, value); }
        }

        public static readonly DependencyProperty SortDescendingIconTemplateProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, DataTemplate>(nameof(SortDescendingIconTemplate), null, propertyChanged: (c, o, n) => c.UpdateSortIcons());

        public DataTemplate SortDescendingIconTemplate
        {
            get { return (DataTemplate)GetValue(SortDescendingIconTemplateProperty); }
            set { SetValue(SortDescendingIconTemplateProperty, value); }
        }

        public static readonly DependencyProperty SortIndeterminateIconTemplateProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, DataTemplate>(nameof(SortIndeterminateIconTemplate), null, propertyChanged: (c, o, n) => c.OnSortIndeterminateIconTemplateChanged());

        public DataTemplate SortIndeterminateIconTemplate
        {
            get { return (DataTemplate)GetValue(SortIndeterminateIconTemplateProperty); }
            set { SetValue(SortIndeterminateIconTemplateProperty, value); }
        }

        public static readonly DependencyProperty ShowSortProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, bool>(nameof(ShowSort), true, propertyChanged: (c, o, n) => c.UpdateSort());

        public bool ShowSort
        {
            get { return (bool)GetValue(ShowSortProperty); }
            set { SetValue(ShowSortProperty, value); }
        }

        public static readonly DependencyProperty SortIconPositionProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, GridSortIconPosition>(nameof(SortIconPosition), GridSortIconPosition.Inline, propertyChanged: (c, o, n) => c.UpdateElementsPositions());

        public GridSortIconPosition SortIconPosition
        {
            get { return (GridSortIconPosition)GetValue(SortIconPositionProperty); }
            set { SetValue(SortIconPositionProperty, value); }
        }

        public static readonly DependencyProperty MaxOutlineProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, int>(nameof(MaxOutline), -1, propertyChanged: (c, o, n) => c.UpdateOutlines());

        public int MaxOutline
        {
            get { return (int)GetValue(MaxOutlineProperty); }
            set { SetValue(MaxOutlineProperty, value); }
        }

        public static readonly DependencyProperty OutlineColorProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, Brush>(nameof(OutlineColor), null);

        public Brush OutlineColor
        {
            get { return (Brush)GetValue(OutlineColorProperty); }
            set { SetValue(OutlineColorProperty, value); }
        }

        public static readonly DependencyProperty OutlineBorderColorProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, Brush>(nameof(OutlineBorderColor), null);

        public Brush OutlineBorderColor
        {
            get { return (Brush)GetValue(OutlineBorderColorProperty); }
            set { SetValue(OutlineBorderColorProperty, value); }
        }

        public static readonly DependencyProperty OutlineBorderWidthProperty =
            DependencyPropertyEx.Register<GridColumnHeaderCell, double>(nameof(OutlineBorderWidth), 0d);

        public double OutlineBorderWidth
        {
            get { return (double)GetValue(OutlineBorderWidthProperty); }
            set { SetValue(OutlineBorderWidthProperty, value); }
        }
    }

    public partial class DetailProviderRowHeaderCell
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyPropertyEx.Register<DetailProviderRowHeaderCell, bool>(nameof(IsExpanded), true, propertyChanged: (c, o, n) => c.OnIsExpandedChanged());

        public static readonly DependencyProperty ExpandedIconTemplateProperty =
            DependencyPropertyEx.Register<DetailProviderRowHeaderCell, C1IconTemplate>(nameof(ExpandedIconTemplate), null, propertyChanged: (c, o, n) => c.UpdateIcons());

        public static readonly DependencyProperty CollapsedIconTemplateProperty =
            DependencyPropertyEx.Register<DetailProviderRowHeaderCell, C1IconTemplate>(nameof(CollapsedIconTemplate), null, propertyChanged: (c, o, n) => c.UpdateIcons());
    }

    public partial class FullTextFilterBehavior
    {
        public static readonly DependencyProperty FilterEntryProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, TextBox>(nameof(FilterEntry), null, propertyChanged: (c, o, n) => c.OnFilterEntryChanged(o, n));

        public static readonly DependencyProperty ModeProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, FullTextFilterMode>(nameof(Mode), default(FullTextFilterMode));

        public static readonly DependencyProperty MatchNumbersProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(MatchNumbers), false, propertyChanged: (c, o, n) => c.UpdateFilter());

        public static readonly DependencyProperty MatchCaseProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(MatchCase), false, propertyChanged: (c, o, n) => c.UpdateFilter());

        public static readonly DependencyProperty MatchWholeWordProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(MatchWholeWord), false, propertyChanged: (c, o, n) => c.UpdateFilter());

        public static readonly DependencyProperty TreatSpacesAsAndOperatorProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(nameof(TreatSpacesAsAndOperator), true, propertyChanged: (c, o, n) => c.UpdateFilter());

        public static readonly DependencyProperty HighlightColorProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, Brush>(nameof(HighlightColor), BrushEx.Default, propertyChanged: (c, o, n) => c.UpdateFilter());

        // DefaultHighlightFont's value: static fields of another file of the class may not be set yet here.
        public static readonly DependencyProperty HighlightFontAttributesProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, FontWeight>(nameof(HighlightFontAttributes), FontWeights.Bold, propertyChanged: (c, o, n) => c.UpdateFilter());
    }
}
