// The sparkline control and its renderer interface, which no part holds: written from their callers
// (the designer and its action list, SparklineEngine and its renderers) and from the grid's
// sparkline column wrapper, which exposes the same engine properties.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.Sparkline.Localization;

namespace C1.Win.Sparkline
{
    /// <summary>Draws a sparkline of one kind into a rectangle.</summary>
    internal interface ISparklineRender
    {
        void Render(Graphics graphics, Rectangle rectangle);
    }

    /// <summary>
    /// A small chart of a series of values: a line, columns or win/loss bars, with the first, last,
    /// high, low and negative points marked on demand.
    /// </summary>
    [Designer(typeof(Design.C1SparklineDesigner))]
    public class C1Sparkline : Control, C1.Win.Themes.Shared.IC1ThemeControl
    {
        private readonly SparklineEngine _engine;

        public C1Sparkline()
        {
            ProviderInfo.Validate(typeof(C1Sparkline), this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            _engine = new SparklineEngine(this);
            _engine.RightToLeft = RightToLeft;
            _engine.Invalidated += (s, e) => Invalidate();
        }

        /// <summary>The values: any collection of numbers or dates; a collection that notifies changes redraws on each.</summary>
        [C1Description("C1Sparkline.Data", "Gets or sets the data of the sparkline.")]
        [C1Category("Data")]
        [DefaultValue(null)]
        public object Data
        {
            get { return _engine.Data; }
            set { _engine.Data = value; }
        }

        [C1Description("C1Sparkline.DisplayXAxis", "Gets or sets a value that indicates whether the horizontal axis is displayed.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool DisplayXAxis
        {
            get { return _engine.DisplayXAxis; }
            set { _engine.DisplayXAxis = value; }
        }

        [C1Description("C1Sparkline.ShowFirst", "Gets or sets a value that indicates whether the first data point is formatted differently.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowFirst
        {
            get { return _engine.ShowFirst; }
            set { _engine.ShowFirst = value; }
        }

        [C1Description("C1Sparkline.ShowHigh", "Gets or sets a value that specifies whether the data points with the highest value are formatted differently.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowHigh
        {
            get { return _engine.ShowHigh; }
            set { _engine.ShowHigh = value; }
        }

        [C1Description("C1Sparkline.ShowLast", "Gets or sets a value that indicates whether the last data point is formatted differently.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowLast
        {
            get { return _engine.ShowLast; }
            set { _engine.ShowLast = value; }
        }

        [C1Description("C1Sparkline.ShowLow", "Gets or sets a value that specifies whether the data points with the lowest value are formatted differently.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowLow
        {
            get { return _engine.ShowLow; }
            set { _engine.ShowLow = value; }
        }

        [C1Description("C1Sparkline.ShowMarkers", "Gets or sets a value that specifies whether data markers are displayed for a line sparkline.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowMarkers
        {
            get { return _engine.ShowMarkers; }
            set { _engine.ShowMarkers = value; }
        }

        [C1Description("C1Sparkline.ShowNegative", "Gets or sets a value that specifies whether the negative data points are formatted differently.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowNegative
        {
            get { return _engine.ShowNegative; }
            set { _engine.ShowNegative = value; }
        }

        [C1Description("C1Sparkline.SparklineType", "Gets or sets the type of the sparkline.")]
        [C1Category("Appearance")]
        [DefaultValue(SparklineType.Line)]
        public SparklineType SparklineType
        {
            get { return _engine.SparklineType; }
            set { _engine.SparklineType = value; }
        }

        /// <summary>Colors, line weight and bar distance of the sparkline.</summary>
        [C1Description("C1Sparkline.Styles", "Gets the styles of the sparkline.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SparklineTheme Styles
        {
            get { return _engine.Styles; }
        }

        protected bool ShouldSerializeStyles() => _engine.ShouldSerializeStyles();

        protected void ResetStyles() => _engine.ResetStyles();

        /// <summary>Shows the about box of the control.</summary>
        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>Takes the sparkline colors of a theme; null returns to the defaults.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            _engine.ApplyTheme(theme);
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            _engine.RightToLeft = RightToLeft;
            Invalidate();
            base.OnRightToLeftChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            _engine.Render(e.Graphics, ClientRectangle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _engine.Dispose();
            base.Dispose(disposing);
        }
    }
}
