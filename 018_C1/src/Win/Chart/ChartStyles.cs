using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Chart;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
    // series event args
	/// <summary>
	/// Provides information about a custom <see cref="Series"/>.
	/// </summary>
    public class SeriesEventArgs : EventArgs
    {
        private Series _series;

        internal SeriesEventArgs(Series series)
        {
            _series = series;
        }
		/// <summary>
		/// Gets the chart series.
		/// </summary>
		[C1Description("SeriesEventArgs.Series", "Gets the chart series.")]
        public Series Series { get { return _series; } }
    }

    // title
    /// <summary>
    /// Represents a <see cref="C1.Win.Chart.FlexChart"/> title.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartTitle
    {
        /// <summary>
        /// Both styles repaint the owning chart on any property change, so edits made through Style
        /// or BorderStyle show without extra calls.
        /// </summary>
        bool _border;
        FlexChartBase _chart;
        string _content = "";
        ChartStyle _style = new ChartStyle();
        /// <summary>
        /// The border style is built with "Font" passed to its constructor.
        /// </summary>
        ChartStyle _bdrStyle = new ChartStyle(new string[] { "Font" });
        HorizontalAlignment _halign = HorizontalAlignment.Center;

        internal ChartTitle(FlexChartBase chart)
        {
            _chart = chart;

            _style.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                Invalidate();
            };
            _bdrStyle.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
            {
                Invalidate();
            };
        }

 		/// <summary>
		/// Gets or sets the title content.
		/// </summary>      
        [C1Description("ChartTitle.Content", "Gets or sets the title content.")]
        [DefaultValue("")]
        public string Content
        {
            get { return _content; }
            set
            {
                if (_content != value)
                {
                    _content = value;
                    Invalidate();
                }
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether the title has border.
		/// </summary>      
        [C1Description("ChartTitle.Border", "Gets or sets a value indicating whether the title has border.")]
        [DefaultValue(false)]
        public bool Border
        {
            get { return _border; }
            set
            {
                if (_border != value)
                {
                    _border = value;
                    Invalidate();
                }
            }
        }

		/// <summary>
		/// Gets or sets the horizontal alignment of the title.
		/// </summary>      
        [C1Description("ChartTitle.HorizontalAlignment", "Gets or sets the horizontal alignment of the title.")]
        [DefaultValue(HorizontalAlignment.Center)]
        public HorizontalAlignment HorizontalAlignment
        {
            get { return _halign; }
            set
            {
                if (_halign != value)
                {
                    _halign = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// Gets the title style.
        /// </summary>
		[C1Description("ChartTitle.Style", "Gets the title style.")]
        public ChartStyle Style
        {
            get { return _style; }
        }
        /// <summary>
        /// Gets the title border style.
        /// </summary>        
		[C1Description("ChartTitle.BorderStyle", "Gets the title border style.")]
        public ChartStyle BorderStyle
        {
            get { return _bdrStyle; }
        }


        /// <summary>
        /// A title without a chart does nothing here.
        /// </summary>
        void Invalidate()
        {
            if (_chart != null)
                _chart.Redraw();
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public _Rect GetRect()
        {
            // Reference comparison decides which renderer rectangle applies: the chart's Header
            // instance gets the header area, any other title gets the footer area.
            return (this == _chart.Header ? _chart.Renderer.HeaderRect : _chart.Renderer.FooterRect);
        }
    }
}
