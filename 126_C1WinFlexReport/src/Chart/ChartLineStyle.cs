/*
 * Holds the color, pattern, thickness, join style and miter limit of a chart line, and each setter
 * raises OnPropertyChanged only when the stored value changes. A single static PropsTable pairs
 * each property name with a write delegate and a read delegate, and GetPropsTable hands that table
 * out for saving and loading. Color and pattern are compared against per-instance defaults that
 * the owner installs with SetDefColor and SetDefPattern. Thickness, join and miter limit are
 * compared against fixed constants. The write delegates and IsDefault both rely on these
 * comparisons.
 */
using System.Drawing;
using System.ComponentModel;
using System.Reflection;

using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Design;
using C1.Win.Interop;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
    #region ChartLineStyle

    /// <summary>
    /// Describes a line style for a chart object. Allows you to set the
    /// color, pattern, and thickness of a line.
    /// </summary>
    public class ChartLineStyle : ChartObject
    {
        #region props table

        /// <summary>
        /// All instances share this one table. The static initializer builds it, so the delegate
        /// registration in the PropsTable constructor runs once for the type, not once per object.
        /// </summary>
        private static readonly PropsTable<ChartLineStyle> s_PropsTable = new PropsTable<ChartLineStyle>();

        #region prop names

        /// <summary>
        /// Each name is both the key a value is stored under and the name passed to
        /// OnPropertyChanged. Renaming one changes the stored format and the notified name
        /// together.
        /// </summary>
        private const string c_Color = "Color";
        private const string c_LineJoin = "LineJoin";
        private const string c_MiterLimit = "MiterLimit";
        private const string c_Pattern = "Pattern";
        private const string c_Thickness = "Thickness";

        #endregion

        /// <summary>
        /// Because the class is nested, its delegates can reach the private fields of any T derived
        /// from ChartLineStyle. The read delegates assign fields directly, so loading raises no
        /// change notifications and applies no range checks.
        /// </summary>
        internal class PropsTable<T> : C1PropsTable<T> where T : ChartLineStyle
        {
            public PropsTable()
            {
                // Color is written only when it differs from this instance's own default. For
                // example, after SetDefColor(Red) a red line writes nothing, while a blue one
                // writes Blue.
                RegisterProp(c_Color, delegate(C1WriterBase w, T o)
                {
                    if (o.ShouldSerializeColor())
                        w.WriteColor(c_Color, o._color);
                }, delegate(C1ReaderBase r, T o)
                {
                    o._color = r.ReadColor();
                });

                RegisterProp(c_Pattern, delegate(C1WriterBase w, T o)
                {
                    if (o.ShouldSerializePattern())
                        w.WriteEnum(c_Pattern, o._pattern);
                }, delegate(C1ReaderBase r, T o)
                {
                    o._pattern = r.ReadEnum<ChartLinePattern>();
                });

                // Thickness, join and miter limit do not call a ShouldSerialize method. They pass
                // their fixed constant default to the writer along with the value, so they never
                // depend on a per-instance default.
                RegisterProp(c_Thickness, delegate(C1WriterBase w, T o)
                {
                    w.WriteDouble(c_Thickness, o._thickness, c_DefThickness);
                }, delegate(C1ReaderBase r, T o)
                {
                    o._thickness = r.ReadDouble();
                });

                RegisterProp(c_LineJoin, delegate(C1WriterBase w, T o)
                {
                    w.WriteEnum(c_LineJoin, o._lineJoin, c_DefLineJoin);
                }, delegate(C1ReaderBase r, T o)
                {
                    o._lineJoin = r.ReadEnum<ChartLineJoin>();
                });

                RegisterProp(c_MiterLimit, delegate(C1WriterBase w, T o)
                {
                    w.WriteFloat(c_MiterLimit, o._miterLimit, c_DefMiterLimit);
                }, delegate(C1ReaderBase r, T o)
                {
                    o._miterLimit = r.ReadFloat();
                });
            }
        }

        #endregion

        #region const

        /// <summary>
        /// Thickness is in twips, at 1440 per inch. So 15 twips is 15/1440 = 1/96 inch, or 0.75
        /// point. IsDefault and the DefaultValue attribute on Thickness use this same constant.
        /// </summary>
        private const double c_DefThickness = 15d;
        private const float c_DefMiterLimit = 10f;
        private const ChartLineJoin c_DefLineJoin = ChartLineJoin.Miter;

        #endregion

        #region fields

        /// <summary>
        /// The color and _defColor below start at the same transparent value. A fresh instance
        /// therefore reports that its color needs no writing until SetDefColor or the setter
        /// changes one of them.
        /// </summary>
        private Color _color = C1Colors.Transparent;
        private ChartLinePattern _pattern,
                                 _defPattern;
        private double _thickness = c_DefThickness;
        /// <summary>
        /// Has no initializer, so it starts at the zero value of ChartLineJoin.
        /// </summary>
        private ChartLineJoin _lineJoin;
        private float _miterLimit = c_DefMiterLimit;

        private Color _defColor = C1Colors.Transparent;

        #endregion

        #region internal functions

        /// <summary>
        /// Sets the current color and the default in one step without raising a notification, so
        /// ShouldSerializeColor is false right afterwards. Calling it after Color has been set
        /// overwrites that color.
        /// </summary>
        internal void SetDefColor(Color color)
        {
            _color = _defColor = color;
        }

        /// <summary>
        /// Works like SetDefColor for the pattern. Afterwards the pattern and its default are
        /// equal, so the pattern is not written until it changes.
        /// </summary>
        internal void SetDefPattern(ChartLinePattern pattern)
        {
            _pattern = _defPattern = pattern;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the line color.
        /// </summary>
        [C1Description("ChartLineStyle.Color", "The line color.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color Color
        {
            get { return _color; }
            set
            {
                if (C1Colors.AreColorsEqual(_color, value))
                    return;

                _color = value;
                OnPropertyChanged(c_Color);
            }
        }

        /// <summary>
        /// Compares against the per-instance default from SetDefColor, not against a constant.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeColor()
        {
            return !C1Colors.AreColorsEqual(_color, _defColor);
        }

        /// <summary>
        /// Assigns the field directly, so it raises a notification even when the color already
        /// equals the default. ResetPattern instead goes through the setter.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetColor()
        {
            _color = _defColor;
            OnPropertyChanged(c_Color);
        }

        /// <summary>
        /// Gets or sets the line pattern.
        /// </summary>
        [C1Description("ChartLineStyle.Pattern", "The line pattern.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartLinePattern Pattern
        {
            get { return _pattern; }
            set
            {
                if (_pattern == value)
                    return;

                _pattern = value;
                OnPropertyChanged(c_Pattern);
            }
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializePattern()
        {
            return _pattern != _defPattern;
        }

        /// <summary>
        /// Uses the Pattern setter, so a notification is raised only if the pattern actually
        /// changes.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetPattern()
        {
            Pattern = _defPattern;
        }

        /// <summary>
        /// Gets or sets the line thickness, in twips.
        /// </summary>
        [C1Description("ChartLineStyle.Thickness", "The line thickness, in twips.")]
        [DefaultValue(c_DefThickness)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Thickness
        {
            get { return _thickness; }
            set
            {
                if (_thickness == value)
                    return;

                _thickness = value;
                OnPropertyChanged(c_Thickness);
            }
        }

        /// <summary>
        /// Gets or sets the line join style.
        /// </summary>
        [C1Description("ChartLineStyle.LineJoin", "The line join style.")]
        [DefaultValue(c_DefLineJoin)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartLineJoin LineJoin
        {
            get { return _lineJoin; }
            set
            {
                if (_lineJoin == value)
                    return;

                _lineJoin = value;
                OnPropertyChanged(c_LineJoin);
            }
        }

        /// <summary>
        /// Gets or sets the miter limit of line joins.
        /// </summary>
        [C1Description("ChartLineStyle.MiterLimit", "The miter limit of line joins.")]
        [DefaultValue(c_DefMiterLimit)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float MiterLimit
        {
            get { return _miterLimit; }
            set
            {
                if (_miterLimit == value)
                    return;

                _miterLimit = value;
                OnPropertyChanged(c_MiterLimit);
            }
        }
        #endregion

        #region overrides

        /// <summary>
        /// True only when the base part is default and all five properties match their defaults.
        /// Color and pattern are checked against the per-instance defaults, the other three against
        /// the constants.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault &&
                       !ShouldSerializeColor() &&
                       _pattern == _defPattern &&
                       _thickness == c_DefThickness &&
                       _lineJoin == c_DefLineJoin &&
                       _miterLimit == c_DefMiterLimit;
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
            // Base state is copied first. If source is not a ChartLineStyle, the method stops
            // there and the line properties keep their values.
            base.AssignFrom(source);

            ChartLineStyle s = source as ChartLineStyle;

            if (s == null)
                return;

            // Fields are assigned directly, so no notifications are raised. _defColor and
            // _defPattern are not copied, so afterwards the copied values are compared against
            // this instance's own defaults.
            _color = s._color;
            _pattern = s._pattern;
            _thickness = s._thickness;
            _lineJoin = s._lineJoin;
            _miterLimit = s._miterLimit;
        }

        #endregion

        #region internal

        public ChartLineStyle()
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
