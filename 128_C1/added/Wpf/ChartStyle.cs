using System.Windows;
using System.Windows.Media;
using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// The look of a chart element (series, label, legend, header, ...): fill, stroke and font. Unset
    /// values are taken from the element's parent style when the chart combines them.
    /// </summary>
    public class ChartStyle : DependencyObject
    {
        /// <summary>Identifies the <see cref="Fill"/> dependency property.</summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            "Fill", typeof(Brush), typeof(ChartStyle), new PropertyMetadata(null));

        /// <summary>Identifies the <see cref="Stroke"/> dependency property.</summary>
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            "Stroke", typeof(Brush), typeof(ChartStyle), new PropertyMetadata(null));

        /// <summary>Identifies the <see cref="StrokeThickness"/> dependency property.</summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            "StrokeThickness", typeof(double), typeof(ChartStyle), new PropertyMetadata(1.0));

        /// <summary>Identifies the <see cref="StrokeDashArray"/> dependency property.</summary>
        public static readonly DependencyProperty StrokeDashArrayProperty = DependencyProperty.Register(
            "StrokeDashArray", typeof(DoubleCollection), typeof(ChartStyle), new PropertyMetadata(null));

        /// <summary>Identifies the <see cref="FontFamily"/> dependency property.</summary>
        public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register(
            "FontFamily", typeof(FontFamily), typeof(ChartStyle), new PropertyMetadata(null));

        /// <summary>Identifies the <see cref="FontSize"/> dependency property.</summary>
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register(
            "FontSize", typeof(double), typeof(ChartStyle), new PropertyMetadata(0.0));

        /// <summary>Identifies the <see cref="FontStyle"/> dependency property.</summary>
        public static readonly DependencyProperty FontStyleProperty = DependencyProperty.Register(
            "FontStyle", typeof(FontStyle), typeof(ChartStyle), new PropertyMetadata(FontStyles.Normal));

        /// <summary>Identifies the <see cref="FontWeight"/> dependency property.</summary>
        public static readonly DependencyProperty FontWeightProperty = DependencyProperty.Register(
            "FontWeight", typeof(FontWeight), typeof(ChartStyle), new PropertyMetadata(FontWeights.Normal));

        /// <summary>Identifies the <see cref="FontStretch"/> dependency property.</summary>
        public static readonly DependencyProperty FontStretchProperty = DependencyProperty.Register(
            "FontStretch", typeof(FontStretch), typeof(ChartStyle), new PropertyMetadata(FontStretches.Normal));

        /// <summary>Initializes a new empty style.</summary>
        public ChartStyle()
        {
        }

        /// <summary>Initializes a style from the engine's style.</summary>
        internal ChartStyle(_Style style)
        {
            FromStyle(style);
        }

        /// <summary>Gets or sets the brush that fills shapes.</summary>
        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        /// <summary>Gets or sets the brush of lines and outlines.</summary>
        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        /// <summary>Gets or sets the width of lines and outlines.</summary>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>Gets or sets the dash pattern of lines, in stroke widths.</summary>
        public DoubleCollection StrokeDashArray
        {
            get { return (DoubleCollection)GetValue(StrokeDashArrayProperty); }
            set { SetValue(StrokeDashArrayProperty, value); }
        }

        /// <summary>Gets or sets the font family of text; null uses the parent's.</summary>
        public FontFamily FontFamily
        {
            get { return (FontFamily)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>Gets or sets the font size of text; 0 uses the parent's.</summary>
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>Gets or sets the font style of text.</summary>
        public FontStyle FontStyle
        {
            get { return (FontStyle)GetValue(FontStyleProperty); }
            set { SetValue(FontStyleProperty, value); }
        }

        /// <summary>Gets or sets the font weight of text.</summary>
        public FontWeight FontWeight
        {
            get { return (FontWeight)GetValue(FontWeightProperty); }
            set { SetValue(FontWeightProperty, value); }
        }

        /// <summary>Gets or sets the font stretch of text.</summary>
        public FontStretch FontStretch
        {
            get { return (FontStretch)GetValue(FontStretchProperty); }
            set { SetValue(FontStretchProperty, value); }
        }

        private bool HasFont
        {
            get
            {
                return FontFamily != null || FontSize != 0 || FontStyle != FontStyles.Normal
                    || FontWeight != FontWeights.Normal || FontStretch != FontStretches.Normal;
            }
        }

        /// <summary>
        /// The engine's style of this one; the font is set only when one of the font properties is set, so an
        /// unset font is taken from the parent style.
        /// </summary>
        internal _Style ToStyle()
        {
            var s = new _Style()
            {
                Fill = Fill,
                Stroke = Stroke,
                StrokeThickness = StrokeThickness,
            };
            if (StrokeDashArray != null && StrokeDashArray.Count > 0)
            {
                var pattern = new double[StrokeDashArray.Count];
                StrokeDashArray.CopyTo(pattern, 0);
                s.StrokePattern = pattern;
            }
            if (HasFont)
                s.Font = new XamlFont(FontFamily, FontSize) { FontStyle = FontStyle, FontWeight = FontWeight, FontStretch = FontStretch };
            return s;
        }

        /// <summary>Takes the values of the engine's style; colors given as ARGB integers become solid brushes.</summary>
        internal void FromStyle(_Style style)
        {
            if (style == null)
                return;
            Fill = ToBrush(style.Fill);
            Stroke = ToBrush(style.Stroke);
            StrokeThickness = style.StrokeThickness;
            StrokeDashArray = style.StrokePattern != null ? new DoubleCollection(style.StrokePattern) : null;
            var font = style.Font as XamlFont;
            if (font != null)
            {
                FontFamily = font.FontFamily;
                FontSize = font.FontSize;
                FontStyle = font.FontStyle;
                FontWeight = font.FontWeight;
                FontStretch = font.FontStretch;
            }
        }

        /// <summary>
        /// Fills the unset fill, stroke and font of <paramref name="style"/> from <paramref name="parent"/>; a null
        /// style gives the parent.
        /// </summary>
        internal static _Style Combine(_Style style, _Style parent)
        {
            if (style == null)
                return parent;
            if (parent == null)
                return style;
            return style.Combine(parent);
        }

        private static Brush ToBrush(object color)
        {
            if (color is int)
                return new SolidColorBrush(((int)color).FromArgb());
            return color as Brush;
        }
    }
}
