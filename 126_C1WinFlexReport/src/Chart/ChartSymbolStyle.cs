/*
 * Holds the fill color, outline color, outline width, shape and size of a chart data point symbol,
 * and each setter raises OnPropertyChanged only when the stored value actually changes. A static
 * PropsTable pairs each property name with a write delegate and a read delegate, and GetPropsTable
 * hands that table out for saving and loading. Every default is a fixed static value, so no
 * per-instance defaults are involved. The ShouldSerialize methods, the write delegates and
 * IsDefault all compare against these same constants, so they agree on which values count as
 * default.
 */
using System.Drawing;
using System.ComponentModel;
using System.Reflection;

using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.Interop;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
    #region ChartSymbolStyle

    /// <summary>
    /// Describes a symbol style for a chart object. Allows you to set the color,
    /// outline properties, shape and size of a symbol.
    /// </summary>
    public class ChartSymbolStyle : ChartObject
    {
        #region props table

        /// <summary>
        /// All instances share this one table, which is built once by the static initializer and
        /// returned by GetPropsTable.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        #region prop names

        /// <summary>
        /// Each name is both the key a value is stored under and the name passed to
        /// OnPropertyChanged, so renaming one changes both.
        /// </summary>
        private const string c_Color = "Color";
        private const string c_OutlineColor = "OutlineColor";
        private const string c_OutlineWidth = "OutlineWidth";
        private const string c_Shape = "Shape";
        private const string c_Size = "Size";

        #endregion

        /// <summary>
        /// This private nested class is fixed to ChartSymbolStyle, and its delegates reach the
        /// private fields directly. Loading therefore raises no change notifications and applies no
        /// range checks to widths or sizes.
        /// </summary>
        private class PropsTable : C1PropsTable<ChartSymbolStyle>
        {
            public PropsTable()
            {
                // Both colors are written only when their ShouldSerialize method reports a
                // difference from the transparent default. A transparent symbol color therefore
                // writes nothing.
                RegisterProp(c_Color, delegate(C1WriterBase w, ChartSymbolStyle o)
                {
                    if (o.ShouldSerializeColor())
                        w.WriteColor(c_Color, o._color);
                }, delegate(C1ReaderBase r, ChartSymbolStyle o)
                {
                    o._color = r.ReadColor();
                });

                RegisterProp(c_OutlineColor, delegate(C1WriterBase w, ChartSymbolStyle o)
                {
                    if (o.ShouldSerializeOutlineColor())
                        w.WriteColor(c_OutlineColor, o._outlineColor);
                }, delegate(C1ReaderBase r, ChartSymbolStyle o)
                {
                    o._outlineColor = r.ReadColor();
                });

                // Shape, outline width and size do not test first. They pass their constant
                // default to the writer along with the value.
                RegisterProp(c_Shape, delegate(C1WriterBase w, ChartSymbolStyle o)
                {
                    w.WriteEnum(c_Shape, o._shape, c_DefShape);
                }, delegate(C1ReaderBase r, ChartSymbolStyle o)
                {
                    o._shape = r.ReadEnum<ChartSymbolShape>();
                });

                RegisterProp(c_OutlineWidth, delegate(C1WriterBase w, ChartSymbolStyle o)
                {
                    w.WriteDouble(c_OutlineWidth, o._outlineWidth, c_DefOutlineWidth);
                }, delegate(C1ReaderBase r, ChartSymbolStyle o)
                {
                    o._outlineWidth = r.ReadDouble();
                });

                RegisterProp(c_Size, delegate(C1WriterBase w, ChartSymbolStyle o)
                {
                    w.WriteDouble(c_Size, o._size, c_DefSize);
                }, delegate(C1ReaderBase r, ChartSymbolStyle o)
                {
                    o._size = r.ReadDouble();
                });
            }
        }

        #endregion

        #region const

        /// <summary>
        /// Color values cannot be const, so these are static readonly. Both defaults start
        /// transparent.
        /// </summary>
        private static readonly Color c_DefColor = C1Colors.Transparent,
                                      c_DefOutlineColor = C1Colors.Transparent;
        /// <summary>
        /// Widths and sizes are in twips, at 1440 per inch. An outline width of 15 is 1/96 inch,
        /// and a size of 75 is 75/1440 = 5/96 inch, or 3.75 points.
        /// </summary>
        private const double c_DefOutlineWidth = 15d;
        private const ChartSymbolShape c_DefShape = ChartSymbolShape.Box;
        private const double c_DefSize = 75d;

        #endregion

        #region fields

        /// <summary>
        /// Each field starts at its matching default, so a new instance reports IsDefault as far as
        /// these fields go.
        /// </summary>
        private Color _color = c_DefColor,
                      _outlineColor = c_DefOutlineColor;
        private double _outlineWidth = c_DefOutlineWidth;
        private ChartSymbolShape _shape = c_DefShape;
        private double _size = c_DefSize;

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the color of the data point symbol.
        /// </summary>
        [C1Description("ChartSymbolStyle.Color", "The color of the data point symbol.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color Color
        {
            get { return _color; }
            set
            {
                // Colors judged equal return early, so assigning the current color raises no
                // notification.
                if (C1Colors.AreColorsEqual(_color, value))
                    return;

                _color = value;
                OnPropertyChanged(c_Color);
            }
        }

        /// <summary>
        /// Compares against the fixed transparent default.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeColor()
        {
            return !C1Colors.AreColorsEqual(_color, c_DefColor);
        }

        /// <summary>
        /// Goes through the Color setter, so a notification is raised only when the color was not
        /// already the default.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetColor()
        {
            Color = c_DefColor;
        }

        /// <summary>
        /// Gets or sets the outline color for the data point symbol.
        /// </summary>
        [C1Description("ChartSymbolStyle.OutlineColor", "The outline color of the data point symbol.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color OutlineColor
        {
            get { return _outlineColor; }
            set
            {
                if (C1Colors.AreColorsEqual(_outlineColor, value))
                    return;

                _outlineColor = value;
                OnPropertyChanged(c_OutlineColor);
            }
        }

        /// <summary>
        /// Same test as ShouldSerializeColor, applied to the outline color.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeOutlineColor()
        {
            return !C1Colors.AreColorsEqual(_outlineColor, c_DefOutlineColor);
        }

        /// <summary>
        /// Uses the OutlineColor setter, so it notifies only on an actual change.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetOutlineColor()
        {
            OutlineColor = c_DefOutlineColor;
        }

        /// <summary>
        /// Gets or sets the outline width of the data piont symbol, in twips.
        /// </summary>
        [C1Description("ChartSymbolStyle.OutlineWidth", "The outline width of the data piont symbol, in twips.")]
        [DefaultValue(c_DefOutlineWidth)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
        public double OutlineWidth
        {
            get { return _outlineWidth; }
            set
            {
                // Plain double equality decides the early return. Setting 15 again raises nothing,
                // while 15.0001 counts as a change.
                if (_outlineWidth == value)
                    return;

                _outlineWidth = value;
                OnPropertyChanged(c_OutlineWidth);
            }
        }

        /// <summary>
        /// Gets or sets the shape of the data point symbol.
        /// </summary>
        [C1Description("ChartSymbolStyle.Shape", "The shape of the data point symbol.")]
        [DefaultValue(c_DefShape)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartSymbolShape Shape
        {
            get { return _shape; }
            set
            {
                if (_shape == value)
                    return;

                _shape = value;
                OnPropertyChanged(c_Shape);
            }
        }

        /// <summary>
        /// Gets or sets the size of the data point symbol, in twips.
        /// </summary>
        [C1Description("ChartSymbolStyle.Size", "The size of the data point symbol, in twips.")]
        [DefaultValue(c_DefSize)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
        public double Size
        {
            get { return _size; }
            set
            {
                if (_size == value)
                    return;

                _size = value;
                OnPropertyChanged(c_Size);
            }
        }
        #endregion

        #region overrides

        /// <summary>
        /// True only when the base part is default and all five properties equal the constant
        /// defaults, using the same color tests as serialization.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault &&
                       !ShouldSerializeColor() &&
                       !ShouldSerializeOutlineColor() &&
                       _outlineWidth == c_DefOutlineWidth &&
                       _shape == c_DefShape &&
                       _size == c_DefSize;
            }
        }

        #endregion

        #region object model

        /// <summary>
        /// Copies the properties of the specified <see cref="ChartObject"/>.
        /// </summary>
        /// <param name="source">
        /// An instance of <see cref="ChartObject"/> to copy properties from.
        /// </param>
        public override void AssignFrom(ChartObject source)
        {
            // Base state is copied first. If source is not a ChartSymbolStyle, the method stops
            // there and the symbol properties keep their values.
            base.AssignFrom(source);

            ChartSymbolStyle s = source as ChartSymbolStyle;

            if (s == null)
                return;

            // Fields are assigned directly, so no notifications are raised. Because the defaults
            // are constants, the ShouldSerialize methods then give the same answers here as on
            // source.
            _color = s._color;
            _outlineColor = s._outlineColor;
            _outlineWidth = s._outlineWidth;
            _shape = s._shape;
            _size = s._size;
        }

        #endregion

        #region internal

        public ChartSymbolStyle()
        {
        }

        /// <summary>
        /// Returns the shared static table whose delegates read and write this object's properties.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion
    }

    #endregion
}
