/*
 * Lays out one printed page at a given size. It holds either a single element, or a grid view and
 * a chart view side by side in two star-sized columns.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Interaction logic for PrintPageContent.xaml
    /// </summary>
    public partial class PrintPageContent : UserControl
    {
        public PrintPageContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A WPF element can have only one parent, so printElement must not already belong to
        /// another panel.
        /// </summary>
        internal void SetSingleElementPage(FrameworkElement printElement, Size fitSize)
        {
            this.Width = fitSize.Width;
            this.Height = fitSize.Height;

            SingleElement.Visibility = Visibility.Visible;
            SingleElement.Children.Add(printElement);
        }

        internal void SetMultiElementPage(FrameworkElement gridView, FrameworkElement chartView, Size fitSize)
        {
            Width = fitSize.Width;
            Height = fitSize.Height;
            // The star weights give the grid column exactly the grid's own width and the chart
            // column the rest. For example, with a page width of 1000, a grid of 300 and a chart
            // of 500, leftSize is 200 and the weights are 300* and 700*, so the columns are 300
            // and 700 wide.
            double outsize = gridView.Width + chartView.Width;
            double leftSize = Width - outsize;

            this.MultiLeft.Width = new GridLength(gridView.Width, GridUnitType.Star);
            this.MultiRight.Width = new GridLength(chartView.Width + leftSize, GridUnitType.Star);
            MultiElement.Visibility = Visibility.Visible;
            MultiElement.Children.Add(gridView);
            System.Windows.Controls.Grid.SetColumn(gridView, 0);

            MultiElement.Children.Add(chartView);
            System.Windows.Controls.Grid.SetColumn(chartView, 1);
        }
    }
}
