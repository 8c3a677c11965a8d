/*
 * Holds a chart border's style, color, thickness and corner rounding as optional values in a
 * property bag, and falls back to a linked base border, or to built-in defaults, for any value not
 * set locally. SetBaseBorder links the border and its rounding to the base's border and rounding
 * together, so both chains resolve in step. A change to the nested rounding object is re-raised as
 * a Rounding change on the border. The static props tables write only the values that are set
 * locally and read them back through the setters, so restored values count as set again.
 */
using System.Drawing;
using System.ComponentModel;

using C1.Win.Interop;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Specifies the border settings of the Chart container.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartBorder : ChartPropertyBagObject
    {
        #region ** fields

        /// <summary>
        /// Keys used both in the property bag and in the serialized form, so renaming one breaks
        /// reading of previously saved data.
        /// </summary>
        private const string c_BorderStyle = "BorderStyle";
        private const string c_Color = "Color";
        private const string c_Rounding = "Rounding";
        private const string c_Thickness = "Thickness";
        private const ChartBorderStyle c_DefBorderStyle = ChartBorderStyle.None;
        /// <summary>
        /// Fallback thickness in twips; the Thickness getter uses it only when no base border is
        /// linked.
        /// </summary>
        private const double c_DefThickness = 15d;

        /// <summary>
        /// Optional parent border; when set, unset properties resolve to its values instead of the
        /// constants here.
        /// </summary>
        private ChartBorder _baseBorder;
        /// <summary>
        /// Created once and never replaced, so readers and event subscribers can keep the
        /// reference; deserialization fills this same instance.
        /// </summary>
        private readonly ChartRounding _rounding = new ChartRounding();

        #endregion ** fields

        #region ** ctor

        public ChartBorder()
        {
            Init();
        }

        #endregion ** ctor

        /// <summary>
        /// Passing null detaches both chains, so lookups go back to the built-in defaults; the
        /// rounding is re-linked to the base border's rounding so corner radii inherit along the
        /// same path.
        /// </summary>
        internal void SetBaseBorder(ChartBorder border)
        {
            _baseBorder = border;
            _rounding.SetBaseRounding(border == null ? null : border.Rounding);
        }

        private void Init()
        {
            // Subscribed once in the constructor; without it, edits made through Rounding.All or a
            // corner would not notify whoever listens to this border.
            _rounding.PropertyChanged += OnRoundingChanged;
        }

        /// <summary>
        /// Re-raises any rounding change under the single Rounding name, whichever corner changed.
        /// </summary>
        private void OnRoundingChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(c_Rounding);
        }

        #region ** public properties

        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        /// <remarks>
        /// The default value is <see cref="ChartBorderStyle.None"/>.
        /// </remarks>
        [C1Description("ChartBorder.BorderStyle", "The border style.")]
        [C1Category("Appearance")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartBorderStyle BorderStyle
        {
            // Local value first, then the base border's resolved value (which may itself inherit
            // further), then None when no base exists.
            get { return (ChartBorderStyle)GetProperty(c_BorderStyle, _baseBorder == null ? ChartBorderStyle.None : _baseBorder.BorderStyle); }
            set { SetProperty(c_BorderStyle, value); }
        }

        /// <summary>
        /// True only for a value set on this object; a value inherited from the base border is not
        /// serialized here.
        /// </summary>
        public bool ShouldSerializeBorderStyle()
        {
            return HasProperty(c_BorderStyle);
        }

        public void ResetBorderStyle()
        {
            RemoveProperty(c_BorderStyle);
        }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <remarks>
        /// The default value is <see cref="C1Colors.Transparent"/>.
        /// </remarks>
        [C1Description("ChartBorder.Color", "The border color.")]
        [C1Category("Appearance")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color Color
        {
            // Same lookup order as BorderStyle, ending at transparent when no base border is
            // linked.
            get { return (Color)GetProperty(c_Color, _baseBorder == null ? c_DefColor : _baseBorder.Color); }
            set { SetProperty(c_Color, value); }
        }

        public bool ShouldSerializeColor()
        {
            return HasProperty(c_Color);
        }

        public void ResetColor()
        {
            RemoveProperty(c_Color);
        }

        /// <summary>
        /// Gets rounding options of the border.
        /// </summary>
        [C1Description("ChartBorder.Rounding", "Border corners rounding settings.")]
        [C1Category("Appearance")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartRounding Rounding
        {
            get { return _rounding; }
        }

        /// <summary>
        /// Rounding has no bag entry of its own, so it counts as set when any of its own values are
        /// set.
        /// </summary>
        public bool ShouldSerializeRounding()
        {
            return !_rounding.IsDefault;
        }

        /// <summary>
        /// Clears all locally set rounding values and then raises the Rounding change explicitly,
        /// so the border reports the reset.
        /// </summary>
        public void ResetRounding()
        {
            _rounding.ResetProperties();
            OnPropertyChanged(c_Rounding);
        }

        /// <summary>
        /// Gets or sets the thickness of the border, in twips.
        /// </summary>
        [C1Description("ChartBorder.Thickness", "The thickness of the border, in twips.")]
        [C1Category("Appearance")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Thickness
        {
            // Example: no local value and no base returns 15; with a base whose Thickness is 30,
            // returns 30 until a local value is assigned.
            get { return (double)GetProperty(c_Thickness, _baseBorder == null ? c_DefThickness : _baseBorder.Thickness); }
            set { SetProperty(c_Thickness, value); }
        }

        public bool ShouldSerializeThickness()
        {
            return HasProperty(c_Thickness);
        }

        public void ResetThickness()
        {
            RemoveProperty(c_Thickness);
        }

        #endregion ** public properties

        #region ** public methods

        /// <summary>
        /// Copies the settings from given <paramref name="source"/> to this <see cref="ChartBorder"/>.
        /// </summary>
        /// <param name="source">Source <see cref="ChartObject"/> object.</param>
        public override void AssignFrom(ChartObject source)
        {
            // The base copy handles this object's own bag; the rounding is a separate object and
            // is copied below.
            base.AssignFrom(source);

            ChartBorder src = source as ChartBorder;
            if (src == null)
            {
                // A source of another ChartObject type still gets the base copy but leaves the
                // rounding untouched.
                return;
            }

            _rounding.AssignFrom(src._rounding);
        }

        #endregion ** public methods

        #region ** internal override methods

        internal override bool IsDefault
        {
            get
            {
                // A border is default only when neither it nor its rounding has any value set.
                return base.IsDefault && _rounding.IsDefault;
            }
        }

        internal override void ResetProperties()
        {
            base.ResetProperties();
            // Rounding values live outside this object's bag, so they must be cleared separately
            // or they would survive a reset.
            _rounding.ResetProperties();
        }

        #endregion ** internal override methods

        #region ** persistence

        /// <summary>
        /// One shared table for all instances; its lambdas take the target object as a parameter
        /// and hold no per-instance state.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private static readonly Color c_DefColor = C1Colors.Transparent;

        /// <summary>
        /// Each RegisterProp pairs a key with a writer, which skips values that are not set
        /// locally, and a reader, which assigns through the public setter so the value becomes
        /// locally set.
        /// </summary>
        private class PropsTable : C1PropsTable<ChartBorder>
        {
            public PropsTable()
            {
                RegisterProp(c_BorderStyle,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeBorderStyle())
                        {
                            w.WriteEnum(c_BorderStyle, o.BorderStyle);
                        }
                    },
                    (r, o) =>
                    {
                        o.BorderStyle = r.ReadEnum<ChartBorderStyle>();
                    });

                RegisterProp(c_Color,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeColor())
                        {
                            w.WriteColor(c_Color, o.Color);
                        }
                    },
                    (r, o) =>
                    {
                        o.Color = r.ReadColor();
                    });

                RegisterProp(c_Thickness,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeThickness())
                        {
                            w.WriteDouble(c_Thickness, o.Thickness);
                        }
                    },
                    (r, o) =>
                    {
                        o.Thickness = r.ReadDouble();
                    });

                RegisterProp(c_Rounding,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeRounding())
                        {
                            // Written as a nested object under the Rounding key, and only when at
                            // least one of its values is set.
                            w.WriteObject(c_Rounding, o._rounding, false, false);
                        }
                    },
                    (r, o) =>
                    {
                        // Reads into the existing readonly instance rather than creating a new
                        // one, so the base link and the change subscription made in the
                        // constructor stay intact.
                        r.ReadObject(o._rounding);
                    });
            }
        }

        /// <summary>
        /// Supplies the table above to the serialization code that the base class works with.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion ** persistence
    }

    /// <summary>
    /// Represents rounding options.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartRounding : ChartPropertyBagObject
    {
        #region ** fields

        private const string c_All = "All";
        private const string c_LeftTop = "LeftTop";
        private const string c_LeftBottom = "LeftBottom";
        private const string c_RightTop = "RightTop";
        private const string c_RightBottom = "RightBottom";
        private const double c_DefAll = 0d;

        /// <summary>
        /// Optional base rounding, normally the base border's rounding, linked through
        /// ChartBorder.SetBaseBorder.
        /// </summary>
        private ChartRounding _baseRounding;

        #endregion ** fields

        internal void SetBaseRounding(ChartRounding rounding)
        {
            _baseRounding = rounding;
        }

        #region ** public properties

        /// <summary>
        /// Gets or sets the rounding for all border corners. This value specifies the radius of an ellipse that generates the circle sector of the border corners.
        /// </summary>
        [C1Description("ChartRounding.All", "The rounding radius for all corners of the border, in twips.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double All
        {
            // Local value, else the base's resolved All, else 0 when there is no base.
            get { return (double)GetProperty(c_All, _baseRounding == null ? c_DefAll : _baseRounding.All); }
            set { SetProperty(c_All, value); }
        }

        public bool ShouldSerializeAll()
        {
            return HasProperty(c_All);
        }

        public void ResetAll()
        {
            RemoveProperty(c_All);
        }

        /// <summary>
        /// Gets or sets the rounding for the left top corner of the border. This value specifies the radius of an ellipse that generates the circle sector of the border corner.
        /// </summary>
        [C1Description("ChartRounding.LeftTop", "The rounding radius for the left top corner of the border, in twips.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double LeftTop
        {
            // A locally set All takes priority over the base's corner value. Example: base LeftTop
            // is 100 and this object has All = 50 and no LeftTop, giving 50; without a local All
            // it gives 100; with neither a local value nor a base it gives All, which is 0.
            get { return (double)GetProperty(c_LeftTop, ShouldSerializeAll() || _baseRounding == null ? All : _baseRounding.LeftTop); }
            set { SetProperty(c_LeftTop, value); }
        }

        public bool ShouldSerializeLeftTop()
        {
            return HasProperty(c_LeftTop);
        }

        public void ResetLeftTop()
        {
            RemoveProperty(c_LeftTop);
        }

        /// <summary>
        /// Gets or sets the rounding for the left bottom corner of the border. This value specifies the radius of an ellipse that generates the circle sector of the border corner.
        /// </summary>
        [C1Description("ChartRounding.LeftBottom", "The rounding radius for the left bottom corner of the border, in twips.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double LeftBottom
        {
            // Same resolution as LeftTop: local corner, then local All, then the base's
            // LeftBottom, then All.
            get { return (double)GetProperty(c_LeftBottom, ShouldSerializeAll() || _baseRounding == null ? All : _baseRounding.LeftBottom); }
            set { SetProperty(c_LeftBottom, value); }
        }

        public bool ShouldSerializeLeftBottom()
        {
            return HasProperty(c_LeftBottom);
        }

        public void ResetLeftBottom()
        {
            RemoveProperty(c_LeftBottom);
        }

        /// <summary>
        /// Gets or sets the rounding for the right top corner of the border. This value specifies the radius of an ellipse that generates the circle sector of the border corner.
        /// </summary>
        [C1Description("ChartRounding.RightTop", "The rounding radius for the right top corner of the border, in twips.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double RightTop
        {
            // Same resolution as LeftTop, applied to the right top corner.
            get { return (double)GetProperty(c_RightTop, ShouldSerializeAll() || _baseRounding == null ? All : _baseRounding.RightTop); }
            set { SetProperty(c_RightTop, value); }
        }

        public bool ShouldSerializeRightTop()
        {
            return HasProperty(c_RightTop);
        }

        public void ResetRightTop()
        {
            RemoveProperty(c_RightTop);
        }

        /// <summary>
        /// Gets or sets the rounding for the right bottom corner of the border. This value specifies the radius of an ellipse that generates the circle sector of the border corner.
        /// </summary>
        [C1Description("ChartRounding.RightBottom", "The rounding radius for the right bottom corner of the border, in twips.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double RightBottom
        {
            // Same resolution as LeftTop, applied to the right bottom corner.
            get { return (double)GetProperty(c_RightBottom, ShouldSerializeAll() || _baseRounding == null ? All : _baseRounding.RightBottom); }
            set { SetProperty(c_RightBottom, value); }
        }

        public bool ShouldSerializeRightBottom()
        {
            return HasProperty(c_RightBottom);
        }

        public void ResetRightBottom()
        {
            RemoveProperty(c_RightBottom);
        }

        #endregion ** public properties

        #region ** public overrides

        public override string ToString()
        {
            // Lists the resolved radii clockwise from the left top corner; for example, All = 50
            // with RightTop = 0 gives "50,0,50,50".
            return string.Format("{0},{1},{2},{3}", LeftTop, RightTop, RightBottom, LeftBottom);
        }

        #endregion ** public overrides

        #region ** persistence

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : C1PropsTable<ChartRounding>
        {
            public PropsTable()
            {
                // All is registered first; each corner is written only when set locally, so a
                // corner that merely follows All is not saved.
                RegisterProp(c_All,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeAll())
                        {
                            w.WriteDouble(c_All, o.All);
                        }
                    },
                    (r, o) =>
                    {
                        o.All = r.ReadDouble();
                    });

                RegisterProp(c_LeftBottom,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeLeftBottom())
                        {
                            w.WriteDouble(c_LeftBottom, o.LeftBottom);
                        }
                    },
                    (r, o) =>
                    {
                        o.LeftBottom = r.ReadDouble();
                    });

                RegisterProp(c_LeftTop,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeLeftTop())
                        {
                            w.WriteDouble(c_LeftTop, o.LeftTop);
                        }
                    },
                    (r, o) =>
                    {
                        o.LeftTop = r.ReadDouble();
                    });

                RegisterProp(c_RightBottom,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeRightBottom())
                        {
                            w.WriteDouble(c_RightBottom, o.RightBottom);
                        }
                    },
                    (r, o) =>
                    {
                        o.RightBottom = r.ReadDouble();
                    });

                RegisterProp(c_RightTop,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeRightTop())
                        {
                            w.WriteDouble(c_RightTop, o.RightTop);
                        }
                    },
                    (r, o) =>
                    {
                        o.RightTop = r.ReadDouble();
                    });
            }
        }

        /// <summary>
        /// Shared static table, built once for all ChartRounding instances.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion ** persistence
    }
}
