using System.Windows;
using C1.Chart;
using _Style = C1.Chart._Style;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents a label for the data points in FlexChart.
    /// </summary>
    public class DataLabel : DataLabelBase, IDataLabel
    {
        private LabelPosition _position;
        private LabelOverlapping _overlapping;
        /// <summary>
        /// Defaults differ from the enum zero values: overlapping labels outside the plot area and
        /// word wrapping are on unless changed.
        /// </summary>
        private LabelOverlappingOptions _overlappingOptions = LabelOverlappingOptions.OutsidePlotArea;
        private ContentOptions _contentOptions = ContentOptions.WordWrap;
        private int _angle;
        private int _maxWidth;
        private int _maxLines;
        private int _maxAutoLabels = 100;

        /// <summary>
        /// Gets or sets a value determining the position of labels for each series.
        /// </summary>
        public LabelPosition Position
        {
            get
            {
                return _position;
            }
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
        public LabelOverlapping Overlapping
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

        /// <summary>
        /// Gets or sets whether the label overlapping is hidden.
        /// </summary>
        public LabelOverlappingOptions OverlappingOptions
        {
            get
            {
                return _overlappingOptions;
            }
            set
            {
                if (_overlappingOptions != value)
                {
                    _overlappingOptions = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the label content is wordwrapped.
        /// </summary>
        public ContentOptions ContentOptions
        {
            get
            {
                return _contentOptions;
            }
            set
            {
                if (_contentOptions != value)
                {
                    _contentOptions = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the angle of labels expressed in degrees.
        /// </summary>
        /// <remarks>
        /// Angle values are in the <c>-90..90</c> range.
        /// </remarks>
        public int Angle
        {
            get
            {
                return _angle;
            }
            // The value is stored as given; the -90..90 range is not enforced here.
            set
            {
                if (_angle != value)
                {
                    _angle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of labels in pixels.
        /// </summary>
        public int MaxWidth
        {
            get
            {
                return _maxWidth;
            }
            // Zero is stored as is; any meaning of zero as "no limit" lies with the renderer.
            set
            {
                if (_maxWidth != value)
                {
                    _maxWidth = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of rows of wordwrapped text using <see cref="C1.Chart.ContentOptions.WordWrap"/>.
        /// </summary>
        public int MaxLines
        {
            get
            {
                return _maxLines;
            }
            set
            {
                if (_maxLines != value)
                {
                    _maxLines = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximal number of automatically generated labels in time/date axis.
        /// </summary>
        /// <remarks>
        /// <para>Set this property to 0 to disable the automatical generation of labels.</para>
        /// <para><b>Note:</b> Setting large values for this property might decrease performance.</para>
        /// </remarks>
        /// <value>100 by default.</value>
        public int MaxAutoLabels
        {
            get
            {
                return _maxAutoLabels;
            }
            // Negative values are stored without checking.
            set
            {
                if (_maxAutoLabels != value)
                {
                    _maxAutoLabels = value;
                    Invalidate();
                }
            }
        }
    }
}
