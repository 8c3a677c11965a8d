using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using C1.Chart;
using C1.Win.Chart.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Chart
{
    /// <summary>
    /// Assigns styles to some elements of <see cref="FlexChart"/>.
    /// </summary>
    [TypeConverter(typeof(ChartStyleConverter))]
    public class ChartStyle : INotifyPropertyChanged, IDynamicConverter
    {
        /// <summary>
        /// Stroke and Fill each hold a single brush that is shared with the StrokeColor and
        /// FillColor properties, so whichever is set last wins.
        /// </summary>
        Brush _stroke;
        Brush _fill;
        Font _font;
        float _strokeWidth = 1;
        float[] _strokeDashPattern;
        LinePatternEnum _linePattern = LinePatternEnum.None;

        /// <summary>
        /// These names are hidden from the property grid through IDynamicConverter. A "Font" entry
        /// also stops FromStyle from copying the font.
        /// </summary>
        string[] _hiddenProperties;

        /// <summary>Creates a new instance of the <see cref="ChartStyle"/> class.</summary>
        public ChartStyle()
        {
        }
        internal ChartStyle(string[] hiddenProperties)
        {
            _hiddenProperties = hiddenProperties;
        }

        /// <summary>
        /// Gets or sets the stroke brush of element.
        /// </summary>
        /// <remarks>
        /// The <see cref="Stroke"/> and <see cref="StrokeColor"/> properties share the stroke brush. The last property to be assigned determines the value of this stroke brush.
        /// </remarks>
        [Browsable(false)]
        [DefaultValue(null)]
        [C1Description("ChartStyle.Stroke", "Gets or sets the stroke brush of element.")]
        public Brush Stroke
        {
            get
            {
                return _stroke;
            }
            set
            {
                if (_stroke != value)
                {
                    _stroke = value;
                    OnPropertyChanged("Stroke");
                }
            }
        }
        /// <summary>
        /// Gets or sets the stroke color. Returns <b>Color.Empty</b> when <see cref="Stroke"/> is not set to <see cref="SolidBrush"/>.
        /// </summary>
        /// <remarks>
        /// The <see cref="Stroke"/> and <see cref="StrokeColor"/> properties share the stroke brush. The last property to be assigned determines the value of this stroke brush.
        /// <para/>
        /// Assignment of the property to <b>Color.Empty</b> equals to assignment <see cref="Stroke"/> to null.
        /// </remarks>
        [C1Description("ChartStyle.StrokeColor", "Gets or sets the stroke color.")]
        public Color StrokeColor
        {
            get
            {
                // A gradient or texture brush has no single colour, so it reads as Color.Empty.
                if (_stroke is SolidBrush)
                    return ((SolidBrush)_stroke).Color;
                return Color.Empty;
            }
            set
            {
                // Each assignment makes a new SolidBrush. Stroke compares references, so assigning
                // the same colour again still raises PropertyChanged.
                Stroke = value.IsEmpty == false ? new SolidBrush(value) : null;
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeStrokeColor()
        {
            // Only colours with a nonzero component are written by the designer; Color.Empty and
            // transparent black are both left out.
            return !IsEmpty(StrokeColor);
        }

        private bool IsEmpty(Color c)
        {
            return c.A == 0 && c.B == 0 && c.G == 0 && c.R == 0;
        }

        /// <summary>
        /// Gets or sets the fill brush of element.
        /// </summary>
        /// <remarks>
        /// The <see cref="Fill"/> and <see cref="FillColor"/> properties share the fill brush. The last property to be assigned determines the value of this fill brush.
        /// </remarks>
        [Browsable(false)]
        [DefaultValue(null)]
        [C1Description("ChartStyle.Fill", "Gets or sets the fill brush of element.")]
        public Brush Fill
        {
            get
            {
                return _fill;
            }
            set
            {
                if (_fill != value)
                {
                    _fill = value;
                    OnPropertyChanged("Fill");
                }
            }
        }
        /// <summary>
        /// Gets or sets the fill color.
        /// </summary>
        /// <remarks>
        /// The <see cref="Fill"/> and <see cref="FillColor"/> properties share the fill brush. The last property to be assigned determines the value of this fill brush.
        /// <para/>
        /// Assignment of the property to <b>Color.Empty</b> equals to assignment <see cref="Fill"/> to null.
        /// </remarks>
        [C1Description("ChartStyle.FillColor", "Gets or sets the fill color.")]
        public Color FillColor
        {
            get
            {
                if (_fill is SolidBrush)
                    return ((SolidBrush)_fill).Color;
                return Color.Empty;
            }
            set
            {
                // This works like StrokeColor: Color.Empty clears the brush, and any other colour
                // makes a new SolidBrush and raises PropertyChanged.
                if (value.IsEmpty)
                    Fill = null;
                else
                    Fill = new SolidBrush(value);
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeFillColor()
        {
            return !IsEmpty(FillColor);
        }
        /// <summary>
        /// Gets or sets the stroke width.
        /// </summary>
        [DefaultValue(1f)]
        [C1Description("ChartStyle.StrokeWidth", "Gets or sets the stroke width.")]
        public float StrokeWidth
        {
            get
            {
                return _strokeWidth;
            }
            set
            {
                if (_strokeWidth != value)
                {
                    _strokeWidth = value;
                    OnPropertyChanged("StrokeWidth");
                }
            }
        }
        /// <summary>
        /// Gets or sets the stroke dash pattern.
        /// </summary>
        /// <remarks>
        /// When set, <see cref="StrokeDashPattern" /> takes precedence over <see cref="LinePattern" />.
        /// </remarks>
        [Browsable(false)]
        [DefaultValue(null)]
        [C1Description("ChartStyle.StrokeDashPattern", "Gets or sets the stroke dash pattern.")]
        public float[] StrokeDashPattern
        {
            get
            {
                return _strokeDashPattern;
            }
            set
            {
                // The comparison is by array reference. Editing the elements of the current array
                // in place raises no notification and causes no redraw.
                if (_strokeDashPattern != value)
                {
                    _strokeDashPattern = value;
                    OnPropertyChanged("StrokeDashPattern");
                }
            }
        }
        /// <summary>
        /// Gets or sets the Line Pattern.
        /// </summary>
        /// <remarks>
        /// <see cref="LinePattern" /> is used only when <see cref="StrokeDashPattern" /> is not set.
        /// </remarks>
        [Browsable(false)]
        [DefaultValue(LinePatternEnum.None)]
        [C1Description("ChartStyle.LinePattern", "Gets or sets the Line Pattern.")]
        public LinePatternEnum LinePattern
        {
            get
            {
                return _linePattern;
            }
            set
            {
                if (_linePattern != value)
                {
                    _linePattern = value;
                    OnPropertyChanged("LinePatternEnum");
                }
            }
        }
        /// <summary>
        /// Gets or sets the font of the chart element.
        /// </summary>
        [DefaultValue((string)null)]
        [C1Description("ChartStyle.Font", "Gets or sets the font of the chart element.")]
        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                if (_font != value)
                {
                    _font = value;
                    OnPropertyChanged("Font");
                }
            }
        }

        /// <summary>
        /// Fires when property value has changed.
        /// </summary>
        [C1Description("ChartStyle.PropertyChanged", "Fires when property value has changed.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each call builds a new _Style that refers to the same brush and font objects, so
        /// replacing a brush later does not change a style already built.
        /// </summary>
        internal _Style ToStyle()
        {
            var res = new _Style()
            {
                Fill = Fill,
                Font = Font,
                Stroke = Stroke,
                StrokeThickness = StrokeWidth
            };

            // An explicit dash array takes precedence over LinePattern; its floats are widened to
            // doubles, so {3f, 1f} becomes {3.0, 1.0}.
            if (StrokeDashPattern != null)
                res.StrokePattern = StrokeDashPattern.Select(i => (double)i).ToArray();
            else
                res.StrokePattern = LinePatternToDashArray();


            return res;
        }

        internal double[] LinePatternToDashArray()
        {
            // The arrays alternate dash and gap lengths; for example, DashDot {2, 2, 1, 2} is a
            // dash of 2, a gap of 2, a dot of 1 and a gap of 2. None and any unlisted value give
            // null.
            switch (_linePattern)
            {
                case LinePatternEnum.Dash:
                    return new double[] { 2, 2 };
                case LinePatternEnum.DashDot:
                    return new double[] { 2, 2, 1, 2 };
                case LinePatternEnum.DashDotDot:
                    return new double[] { 2, 2, 1, 2, 1, 2 };
                case LinePatternEnum.Dot:
                    return new double[] { 1, 2 };
                default:
                    return null;
            }
        }

        internal void FromStyle(_Style style)
        {
            // Only colours stored as int are turned into brushes. Any other kind of value, or
            // none, sets the brush to null.
            Stroke = style.Stroke is int ? new SolidBrush(Color.FromArgb((int)style.Stroke)) : null;
            Fill = style.Fill is int ? new SolidBrush(Color.FromArgb((int)style.Fill)) : null;
            // The thickness is kept as given, so 2.7 stays 2.7.
            StrokeWidth = (float)style.StrokeThickness;

            // The font is copied unless "Font" is among the hidden properties. That is why the
            // data-label border style keeps its own font.
            if (_hiddenProperties == null || _hiddenProperties.Length == 0 || _hiddenProperties.FirstOrDefault(p => p == "Font") == null)
                Font = style.Font as Font;
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        bool IDynamicConverter.IsBrowsable(string name)
        {
            // With no hidden list, every property is browsable.
            return _hiddenProperties == null || !_hiddenProperties.Contains(name);
        }

    }

    /// <summary>
    /// This converter removes the properties that the value reports as not browsable. Values that
    /// do not implement IDynamicConverter keep the full base list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ChartStyleConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection coll = base.GetProperties(context, value, attributes);
            IDynamicConverter converter = value as IDynamicConverter;
            if (converter != null)
            {
                var res = new List<PropertyDescriptor>();
                foreach (PropertyDescriptor p in coll)
                {
                    if (converter.IsBrowsable(p.Name))
                    {
                        res.Add(p);
                    }
                }
                return new PropertyDescriptorCollection(res.ToArray());
            }
            return coll;
        }
    }
}
