using C1.Chart;
using System.Windows;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents the single plot area in a <see cref="FlexChartCore"/>.
    /// </summary>
    /// <remarks>
    /// The Grid can be configured to show two or three plot areas when you create instances of this class 
    /// and set the <see cref="Row"/> and <see cref="Column"/> properties to 0, 1, or 2.
    /// </remarks>
    public class PlotArea : DependencyObject, IPlotArea
    {
        /// <summary>
        /// Identifies the <see cref="Row"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowProperty =
            DependencyProperty.Register("Row", typeof(int), typeof(PlotArea),
                new PropertyMetadata((int)0));

        /// <summary>
        /// Identifies the <see cref="Column"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.Register("Column", typeof(int), typeof(PlotArea),
                new PropertyMetadata((int)0));

        /// <summary>
        /// Gets or sets the row index of the element inside the grid.
        /// </summary>
        public int Row
        {
            // Row and Column default to 0, so every PlotArea lands in the first cell unless set.
            get { return (int)GetValue(RowProperty); }
            set { SetValue(RowProperty, value); }
        }

        /// <summary>
        /// Gets or sets the column index of the element inside the grid.
        /// </summary>
        public int Column
        {
            get { return (int)GetValue(ColumnProperty); }
            set { SetValue(ColumnProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PlotAreaName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlotAreaNameProperty =
            DependencyProperty.Register("PlotAreaName", typeof(string), typeof(PlotArea), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets name for the PlotArea.
        /// </summary>
        public string PlotAreaName
        {
            get { return (string)GetValue(PlotAreaNameProperty); }
            set { SetValue(PlotAreaNameProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Width"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(GridLength), typeof(PlotArea),
                new PropertyMetadata(default(GridLength)));

        /// <summary>
        /// Identifies the <see cref="Height"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(GridLength), typeof(PlotArea),
                new PropertyMetadata(default(GridLength)));

        /// <summary>
        /// Gets or sets the width of the element in the grid.
        /// </summary>
        public GridLength Width
        {
            // The metadata default is default(GridLength), so this can be read before a value is set.
            get { return (GridLength)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height of the element in the grid.
        /// </summary>
        public GridLength Height
        {
            get { return (GridLength)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// Rect is plain storage for the layout engine and is not a dependency property, so it does
        /// not support binding or change notification.
        /// </summary>
        _Rect IPlotArea.Rect { get; set; }

        /// <summary>
        /// The IPlotArea name comes from PlotAreaName, not from any WPF Name.
        /// </summary>
        string IPlotArea.Name { get { return PlotAreaName; } }
    }
}
