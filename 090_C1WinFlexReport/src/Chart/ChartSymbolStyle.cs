/*
 * Holds the appearance of a chart data-point symbol: fill color, outline color, outline width,
 * shape and size, with widths and size in twips. Each setter raises OnPropertyChanged with the
 * property name when it changes a value. All defaults are fixed static values, so every instance
 * shares the same notion of default. The two ShouldSerialize methods decide whether colors are
 * written, and IsDefault combines them with exact comparisons of the other three fields. A private
 * PropsTable maps each property name to a writer and a reader. AssignFrom and the readers set
 * fields directly, bypassing the setters and their notifications.
 */
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using C1.Win.Document.Serialization;
using C1.Win.Interop;

using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
	[Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    public class ChartSymbolStyle : ChartObject
    {
        #region Fields

        private const string c_Color = "Color";
        private const string c_OutlineColor = "OutlineColor";
        private const string c_OutlineWidth = "OutlineWidth";
        private const string c_Shape = "Shape";
        private const string c_Size = "Size";

        /// <summary>
        /// These are static readonly rather than const because a Color struct cannot be a
        /// compile-time constant. Both colors default to transparent.
        /// </summary>
        private static readonly Color c_DefColor = C1Colors.Transparent;
        private static readonly Color c_DefOutlineColor = C1Colors.Transparent;
        /// <summary>
        /// 15 twips is 0.75 point at 20 twips per point. The field initializer, the DefaultValue
        /// attribute, IsDefault and the OutlineWidth writer all share this value.
        /// </summary>
        private const double c_DefOutlineWidth = 15;
        private const ChartSymbolShape c_DefShape = ChartSymbolShape.Box;
        /// <summary>
        /// 75 twips is 3.75 points, five times the default outline width.
        /// </summary>
        private const double c_DefSize = 75;

        /// <summary>
        /// Each field starts at its constant, so for these five values a new instance already
        /// passes the IsDefault test.
        /// </summary>
        private Color _color = c_DefColor;
        private Color _outlineColor = c_DefOutlineColor;
        private double _outlineWidth = c_DefOutlineWidth; // in twips
        private ChartSymbolShape _shape = c_DefShape;
        private double _size = c_DefSize; // in twips

        #endregion end of ' Fields '

        #region Public Properties

        [
        C1Description("ChartSymbolStyle.Color", "The color of the data point symbol."),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All)
        ]
        public Color Color
        {
            get { return _color; }
            set
            {
                // Returning early keeps OnPropertyChanged from firing when the assigned color
                // matches the current one.
                if (C1Colors.AreColorsEqual(_color, value))
                    return;

                _color = value;

                OnPropertyChanged(c_Color);                
            }
        }

        [
        EditorBrowsable(EditorBrowsableState.Never), Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate,
        ]
        internal bool ShouldSerializeColor()
        {
            // Checks against the fixed transparent default, so any non-transparent fill is written
            // out.
            return !C1Colors.AreColorsEqual(_color, c_DefColor);
        }

        [
        EditorBrowsable(EditorBrowsableState.Never), Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate,
        ]
        internal void ResetColor()
        {
            // Goes through the setter, so resetting a color that is already transparent raises no
            // notification.
            Color = c_DefColor;
        }

        [
        C1Description("ChartSymbolStyle.OutlineColor", "The outline color of the data point symbol."),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All)
        ]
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

        [
        EditorBrowsable(EditorBrowsableState.Never), Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate
        ]
        internal bool ShouldSerializeOutlineColor()
        {
            return !C1Colors.AreColorsEqual(_outlineColor, c_DefOutlineColor);
        }

        [
        EditorBrowsable(EditorBrowsableState.Never), Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate
        ]
        internal void ResetOutlineColor()
        {
            // Works like ResetColor: a notification is raised only if the outline color was not
            // already the default.
            OutlineColor = c_DefOutlineColor;
        }

        [
        C1Description("ChartSymbolStyle.OutlineWidth", "The outline width of the data piont symbol, in twips."),
        DefaultValue(c_DefOutlineWidth),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All),
        TypeConverter(typeof(PageUnitConverter))
        ]
        public double OutlineWidth
        {
            get { return _outlineWidth; }
            set
            {
                // Uses exact double comparison, so any different value, however close, counts as a
                // change and raises a notification.
                if (_outlineWidth == value)
                    return;

                _outlineWidth = value;

                OnPropertyChanged(c_OutlineWidth);
            }
        }

        [
        C1Description("ChartSymbolStyle.Shape", "The shape of the data point symbol."),
        DefaultValue(c_DefShape),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All)
        ]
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

        [
        C1Description("ChartSymbolStyle.Size", "The size of the data point symbol, in twips."),
        DefaultValue(c_DefSize),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All),
        TypeConverter(typeof(PageUnitConverter))
        ]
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

        #endregion end of ' Public Properties '

        #region Serialization

        internal override bool IsDefault
        {
            get
            {
                // Requires the base test and all five symbol values at their defaults. For
                // example, changing Size from 75 to 80 twips alone makes this false, and so does
                // any non-transparent fill or outline color.
                return base.IsDefault &&
                    !ShouldSerializeColor() &&
                    !ShouldSerializeOutlineColor() &&
                    _outlineWidth == c_DefOutlineWidth &&
                    _shape == c_DefShape &&
                    _size == c_DefSize;
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            // A source that is not a ChartSymbolStyle contributes only base-class state. Because
            // the fields are copied directly, listeners get no OnPropertyChanged for the symbol
            // values.
            ChartSymbolStyle ss = source as ChartSymbolStyle;
            if (ss == null)
                return;

            _color = ss._color;
            _outlineColor = ss._outlineColor;
            _outlineWidth = ss._outlineWidth;
            _shape = ss._shape;
            _size = ss._size;
        }

        /// <summary>
        /// Private and non-generic, so only this type uses these registrations. Each RegisterProp
        /// call pairs a property name with a writer lambda (w, o) and a reader lambda (r, o).
        /// </summary>
        private class PropsTable : C1PropsTable<ChartSymbolStyle>
        {
            public PropsTable()
            {
                RegisterProp(c_Color,
                    (w, o) =>
                    {
                        // Colors are omitted when ShouldSerialize reports them equal to the
                        // transparent default, instead of passing a default to the writer.
                        if (o.ShouldSerializeColor())
                            w.WriteColor(c_Color, o._color);
                    },
                    (r, o) =>
                    {
                        // The reader assigns the field directly, so loading raises no
                        // notification.
                        o._color = r.ReadColor();
                    });

                RegisterProp(c_OutlineColor,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeOutlineColor())
                            w.WriteColor(c_OutlineColor, o._outlineColor);
                    },
                    (r, o) =>
                    {
                        o._outlineColor = r.ReadColor();
                    });

                RegisterProp(c_Shape,
                    (w, o) =>
                    {
                        // The enum and numeric properties pass their default to the writer
                        // together with the current value.
                        w.WriteEnum(c_Shape, o._shape, c_DefShape);
                    },
                    (r, o) =>
                    {
                        o._shape = r.ReadEnum<ChartSymbolShape>();
                    });

                RegisterProp(c_OutlineWidth, 
                    (w, o) =>
                    {
                        w.WriteDouble(c_OutlineWidth, o._outlineWidth, c_DefOutlineWidth);
                    },
                    (r, o) =>
                    {
                        o._outlineWidth = r.ReadDouble();
                    });

                RegisterProp(c_Size, 
                    (w, o) =>
                    {
                        w.WriteDouble(c_Size, o._size, c_DefSize);
                    },
                    (r, o) =>
                    {
                        o._size = r.ReadDouble();
                    });
            }
        }

        /// <summary>
        /// One table, built at type initialization, serves every ChartSymbolStyle and is returned
        /// by GetPropsTable.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

	    #endregion end ' Serialization '
    }
}
