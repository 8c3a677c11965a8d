using System.Windows;
using C1.Chart;


namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents a label for the data points in PieChart.
    /// </summary>
    public class PieDataLabel : DataLabelBase, IPieDataLabel
    {
        private C1.Chart.PieLabelPosition _position;
        private C1.Chart.PieLabelOverlapping _overlapping;

        /// <summary>
        /// Gets or sets a value determining the position of labels for each series.
        /// </summary>
        public C1.Chart.PieLabelPosition Position
        {
            get
            {
                return _position;
            }
            // Pie labels keep their own position and overlapping settings, separate from
            // DataLabel's enums, but share content, border, offset and styles with the base.
            set
            {
                if (_position != value)
                {
                    _position = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets how to handle labels overlapping.
        /// </summary>
        public C1.Chart.PieLabelOverlapping Overlapping
        {
            get
            {
                return _overlapping;
            }
            set
            {
                if (_overlapping != value)
                {
                    _overlapping = value;
                    Invalidate();
                }
            }
        }
    }
}
