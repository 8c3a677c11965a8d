/*
 * Holds the 3D viewing settings of a chart area: rotation angles, perspective, viewport zoom and
 * shift, axis scaling, text rotation, colors, axis fonts and the ceiling and floor projections.
 * Each public setter stores its value and calls OnPropertyChanged with the property's name. The
 * nested font and projection objects forward their own change events through that same call, under
 * the owning property's name. The nested Chart3DViewState class bundles the nine geometry values
 * so that View3D can match them against a table of predefined views, or copy one of those views
 * in. Persistence runs through one static property table: its readers assign fields directly, and
 * its writers either pass each value's default constant or check a ShouldSerialize method first.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Instances are made only through the internal constructor, which needs an owning area. Every
    /// value starts equal to the constants that IsDefault and the property table compare against.
    /// </summary>
    public class Chart3DView : ChartObject
    {
        /// <summary>
        /// Value object for the nine geometry settings. Its field initialisers equal the outer
        /// class's c_Def constants, so a state made with the parameterless constructor describes an
        /// untouched view.
        /// </summary>
        internal class Chart3DViewState
        {
            /// <summary>
            /// Indexed by the numeric value of Chart3DView3D: GetView casts a matching index to the
            /// enum, and the View3D setter casts the enum back to an index, so the entry order must
            /// follow the enum order. Entries built with the four-argument constructor keep
            /// viewport scale 1, shifts 0 and axis scales 1, so applying any entry also resets
            /// those five values. Entry 0 uses every default (45, 0, 135, 2.5). These are shared
            /// static instances, so they must not be modified.
            /// </summary>
            internal static Chart3DViewState[] PredefinedViews = new Chart3DViewState[]
            {
                new Chart3DViewState(),
                new Chart3DViewState(0, 0, 180, 10000),
                new Chart3DViewState(180, 0, 180, 10000),
                new Chart3DViewState(90, 0, 0, 10000),
                new Chart3DViewState(90, 0, 180, 10000),
                new Chart3DViewState(90, 0, 90, 10000),
                new Chart3DViewState(90, 0, 270, 10000),
                new Chart3DViewState(60, 0, 60, 1.5f)
            };

            /// <summary>
            /// These initialisers mirror the outer c_Def constants. If the two sets diverge, an
            /// untouched Chart3DView no longer equals PredefinedViews[0], and its View3D reads
            /// Custom.
            /// </summary>
            private int _rotX = 45;
            private int _rotY = 0;
            private int _rotZ = 135;
            private float _perspective = 2.5f;
            private float _scale = 1f;
            private float _shiftX = 0f;
            private float _shiftY = 0f;
            private float _scaleX = 1f;
            private float _scaleY = 1f;

            public Chart3DViewState() { }

            /// <summary>
            /// Full constructor, used by the outer ViewState getter to snapshot all nine values at
            /// once.
            /// </summary>
            public Chart3DViewState(int rotX, int rotY, int rotZ, float perspective,
                float viewScale, float viewHorShift, float viewVertShift, float scaleX, float scaleY)
            {
                _rotX = rotX;
                _rotY = rotY;
                _rotZ = rotZ;
                _perspective = perspective;
                _scale = viewScale;
                _shiftX = viewHorShift;
                _shiftY = viewVertShift;
                _scaleX = scaleX;
                _scaleY = scaleY;
            }

            /// <summary>
            /// Sets only rotation and perspective. Viewport scale, both shifts and both axis scales
            /// keep their field defaults, which is what the predefined table relies on.
            /// </summary>
            public Chart3DViewState(int rotX, int rotY, int rotZ, float perspective)
            {
                _rotX = rotX;
                _rotY = rotY;
                _rotZ = rotZ;
                _perspective = perspective;
            }

            /// <summary>
            /// Read by the outer ViewState setter when copying a state into the view.
            /// </summary>
            public int RotationX { get { return _rotX; } set { _rotX = value; } }
            public int RotationY { get { return _rotY; } set { _rotY = value; } }
            public int RotationZ { get { return _rotZ; } set { _rotZ = value; } }
            public float Perspective { get { return _perspective; } set { _perspective = value; } }
            public float ViewportScale { get { return _scale; } set { _scale = value; } }
            public float ViewportHorizontalShift { get { return _shiftX; } set { _shiftX = value; } }
            public float ViewportVerticalShift { get { return _shiftY; } set { _shiftY = value; } }
            public float XScale { get { return _scaleX; } set { _scaleX = value; } }
            public float YScale { get { return _scaleY; } set { _scaleY = value; } }

            /// <summary>
            /// Compares all nine fields exactly, using == on floats. A view whose ViewportScale is
            /// 1.1 therefore matches no table entry, even if its rotations and perspective equal
            /// one. A null other throws NullReferenceException, because its fields are read
            /// directly.
            /// </summary>
            public bool EqualsTo(Chart3DViewState other)
            {
                return ((_rotX == other._rotX) && (_rotY == other._rotY) && (_rotZ == other._rotZ)
                    && (_perspective == other._perspective) && (_scale == other._scale) && (_shiftX == other._shiftX)
                    && (_shiftY == other._shiftY) && (_scaleX == other._scaleX) && (_scaleY == other._scaleY));
            }

            /// <summary>
            /// Scans the table linearly and returns the index of the first equal entry, cast to the
            /// enum. Since the eight entries are pairwise different, at most one can match.
            /// Example: rotations 90, 0, 180 with perspective 10000 and default viewport values
            /// equal entry 4, so (Chart3DView3D)4 is returned.
            /// </summary>
            public static Chart3DView3D GetView(Chart3DViewState viewParams)
            {
                for (int i = 0; i < PredefinedViews.Length; ++i)
                {
                    if (viewParams.EqualsTo(PredefinedViews[i]))
                        return (Chart3DView3D)i;
                }

                // Reached for any combination outside the table, including default rotations with
                // a non-default axis scale.
                return Chart3DView3D.Custom;
            }
        }

        /// <summary>
        /// One table shared by every instance. It holds only write and read delegates that receive
        /// the instance as a parameter, so it carries no per-object state.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Each name serves both as the property name passed to OnPropertyChanged and as the key
        /// given to the property table and its writer. Renaming one therefore changes both the
        /// notification and the stored key.
        /// </summary>
        private const string c_AutoFit = "AutoFit";
        private const string c_AxisFont = "AxisFont";
        private const string c_AxisTitleFont = "AxisTitleFont";
        private const string c_BackColor = "BackColor";
        private const string c_Boxed = "Boxed";
        private const string c_Ceiling = "Ceiling";
        private const string c_Floor = "Floor";
        private const string c_ForeColor = "ForeColor";
        private const string c_Perspective = "Perspective";
        private const string c_RotationX = "RotationX";
        private const string c_RotationY = "RotationY";
        private const string c_RotationZ = "RotationZ";
        private const string c_TextRotation = "TextRotation";
        private const string c_View3D = "View3D";
        private const string c_ViewportHorizontalShift = "ViewportHorizontalShift";
        private const string c_ViewportScale = "ViewportScale";
        private const string c_ViewportVerticalShift = "ViewportVerticalShift";
        private const string c_XScale = "XScale";
        private const string c_YScale = "YScale";

        /// <summary>
        /// Used by the DefaultValue attributes, by IsDefault and by the property table writers.
        /// They must stay equal to the field initialisers below and to those in Chart3DViewState.
        /// </summary>
        private const bool c_DefAutoFit = false;
        private const bool c_DefBoxed = false;
        private const float c_DefPerspective = 2.5f;
        private const int c_DefRotationX = 45;
        private const int c_DefRotationY = 0;
        private const int c_DefRotationZ = 135;
        private const Chart3DTextRotation c_DefTextRotation = Chart3DTextRotation.Rot3D;
        private const float c_DefViewportHorizontalShift = 0f;
        private const float c_DefViewportScale = 1f;
        private const float c_DefViewportVerticalShift = 0f;
        private const float c_DefXScale = 1f;
        private const float c_DefYScale = 1f;

        /// <summary>
        /// These five start at the language defaults false, 0 and 0f, which equal their c_Def
        /// constants, so they need no initialiser.
        /// </summary>
        private bool _autoFit;
        private bool _boxed;
        private int _rotationY;
        private float _viewportHorizontalShift;
        private float _viewportVerticalShift;

        /// <summary>
        /// Created in Init and never replaced afterwards. Setters, Reset methods, AssignFrom and
        /// the property readers all write into these same instances, so the change handlers
        /// attached in Init stay attached.
        /// </summary>
        private FontHolder _axisFont = null;
        private FontHolder _axisTitleFont = null;
        private Chart3DProjection _ceiling = null;
        private Chart3DProjection _floor = null;

        /// <summary>
        /// These initialisers equal the c_Def constants. IsDefault relies on this to report true
        /// for a freshly built view.
        /// </summary>
        private float _perspective = 2.5f;
        private int _rotationX = 45;
        private int _rotationZ = 135;
        private Chart3DTextRotation _textRotation = Chart3DTextRotation.Rot3D;
        private float _viewportScale = 1.0f;
        private float _xScale = 1.0f;
        private float _yScale = 1.0f;

        /// <summary>
        /// Owning area. It is read only in Init, to obtain the style this view's style is based on.
        /// </summary>
        private Chart3DArea _area;

        /// <summary>
        /// Local style whose base is set to the area's style in Init. BackColor and ForeColor are
        /// stored through it, and the axis fonts start from its font.
        /// </summary>
        private ChartStyle _style = new ChartStyle();

        /// <summary>
        /// area must not be null, because Init reads area.Style immediately.
        /// </summary>
        internal Chart3DView(Chart3DArea area)
        {
            _area = area;
            Init();
        }
        private void Init()
        {
            ChartStyle style = _area.Style;

            // Runs before the two font initialisers, because they clone _style.Font.
            _style.SetBaseStyle(style);
            InitAxisFont();
            InitAxisTitleFont();
            // Both projections start as new instances, so ShouldSerializeCeiling and
            // ShouldSerializeFloor stay false until one of them is changed.
            _ceiling = new Chart3DProjection();
            _floor = new Chart3DProjection();

            // Any change inside a nested object is reported under the owning property's name; for
            // example, a change inside Floor raises OnPropertyChanged("Floor"). The handlers are
            // attached once and rely on the instances never being replaced.
            _ceiling.PropertyChanged += (s, e) => OnPropertyChanged(c_Ceiling);
            _floor.PropertyChanged += (s, e) => OnPropertyChanged(c_Floor);
            _axisFont.PropertyChanged += (s, e) => OnPropertyChanged(c_AxisFont);
            _axisTitleFont.PropertyChanged += (s, e) => OnPropertyChanged(c_AxisTitleFont);
        }
        /// <summary>
        /// Clones the style font, sets its size to 10 and wraps it in a new holder.
        /// InitAxisTitleFont does the same with size 12.
        /// </summary>
        private void InitAxisFont()
        {
            FontHolder axisFont = _style.Font.Clone();
            axisFont.Size = 10;
            _axisFont = new FontHolder(axisFont, null);
        }
        private void InitAxisTitleFont()
        {
            FontHolder axisTitleFont = _style.Font.Clone();
            axisTitleFont.Size = 12;
            _axisTitleFont = new FontHolder(axisTitleFont, null);
        }

        /// <summary>
        /// Specifies whether the x/y ratio for 2D projection is calculated automatically.
        /// </summary>
        [C1Description("Chart3DView.AutoFit", "Specifies whether the x/y ratio for 2D projection is calculated automatically.")]
        [DefaultValue(c_DefAutoFit)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool AutoFit
        {
            get { return _autoFit; }
            set
            {
                // Returning on an equal value keeps OnPropertyChanged from firing on no-op
                // assignments. The Boxed, Perspective, rotation, TextRotation, viewport and scale
                // setters below follow the same rule.
                if (_autoFit == value)
                    return;

                _autoFit = value;
                OnPropertyChanged(c_AutoFit);
            }
        }
        /// <summary>
        /// The axis annotation font, measured in hundredths of the unit cube size. All axes have the same axis font.
        /// </summary>
        [C1Description("Chart3DView.AxisFont", "The axis annotation font, measured in hundredths of the unit cube size. All axes have the same axis font.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public FontHolder AxisFont
        {
            get
            {
                return _axisFont;
            }
            // Copies only the Font out of the given holder into the existing _axisFont, keeping
            // the instance that Init subscribed to. A null value throws NullReferenceException.
            // The change is then raised explicitly.
            set
            {
                _axisFont.Font = value.Font;
                OnPropertyChanged(c_AxisFont);
            }
        }

        /// <summary>
        /// Follows the ShouldSerialize naming pattern that System.ComponentModel finds by
        /// reflection. It defers to the holder's own check, which IsDefault and the AxisFont writer
        /// also use.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeAxisFont()
        {
            return _axisFont.ShouldSerialize();
        }

        /// <summary>
        /// Matches the Reset pattern found by reflection. It resets the holder in place rather than
        /// replacing it, then raises the change under AxisFont.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetAxisFont()
        {
            _axisFont.Reset();
            OnPropertyChanged(c_AxisFont);            
        }

        /// <summary>
        /// The axis title font, measured in hundredths of the unit cube size. All axes have the same axis title font.
        /// </summary>
        [C1Description("Chart3DView.AxisTitleFont", "The axis title font, measured in hundredths of the unit cube size. All axes have the same axis title font.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public FontHolder AxisTitleFont
        {
            get
            {
                return _axisTitleFont;
            }
            // Same in-place copy as the AxisFont setter: a null value throws, and the subscribed
            // holder is kept.
            set
            {
                _axisTitleFont.Font = value.Font;
                OnPropertyChanged(c_AxisTitleFont);
            }
        }
        /// <summary>
        /// Drives the AxisTitleFont writer in the property table and the font check in IsDefault.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeAxisTitleFont()
        {
            return _axisTitleFont.ShouldSerialize();
        }
        /// <summary>
        /// Resets in place so the holder from Init, and its handler, survive.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetAxisTitleFont()
        {
            _axisTitleFont.Reset();
            OnPropertyChanged(c_AxisTitleFont);
        }

        /// <summary>
        /// The background color of plot cube.
        /// </summary>
        [C1Description("Chart3DView.BackColor", "The background color of plot cube.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color BackColor
        {
            get { return _style.BackColor; }
            set
            {
                // Skips only when a color is already set on _style and equals the new one. If the
                // color is not set there, assigning the same visible color still stores it on
                // _style and raises a change.
                if (_style.ShouldSerializeBackColor() &&
                    C1.Win.Interop.C1Colors.AreColorsEqual(_style.BackColor, value))
                    return;

                _style.BackColor = value;
                OnPropertyChanged(c_BackColor);
            }
        }
        /// <summary>
        /// Public, unlike the Ceiling and Floor checks. The BackColor writer in the property table
        /// consults it before writing.
        /// </summary>
        public bool ShouldSerializeBackColor()
        {
            return _style.ShouldSerializeBackColor();
        }
        /// <summary>
        /// Clears the local color on _style, then notifies under BackColor.
        /// </summary>
        public void ResetBackColor()
        {
            _style.ResetBackColor();
            OnPropertyChanged(c_BackColor);
        }

        /// <summary>
        /// The foreground color of plot cube.
        /// </summary>
        [C1Description("Chart3DView.ForeColor", "The foreground color of plot cube.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color ForeColor
        {
            get { return _style.ForeColor; }
            set
            {
                // Same early-return rule as BackColor: only a color already set on _style and
                // equal to the new one is skipped.
                if (_style.ShouldSerializeForeColor() &&
                    C1.Win.Interop.C1Colors.AreColorsEqual(_style.ForeColor, value))
                    return;

                _style.ForeColor = value;
                OnPropertyChanged(c_ForeColor);
            }
        }
        /// <summary>
        /// Consulted by the ForeColor writer, so an unset color is never written.
        /// </summary>
        public bool ShouldSerializeForeColor()
        {
            return _style.ShouldSerializeForeColor();
        }
        /// <summary>
        /// Clears the local color, then notifies under ForeColor.
        /// </summary>
        public void ResetForeColor()
        {
            _style.ResetForeColor();
            OnPropertyChanged(c_ForeColor);
        }

        /// <summary>
        /// Specifies whether all plotting cube edges are rendered.
        /// </summary>
        [C1Description("Chart3DView.Boxed", "Specifies whether all plotting cube edges are rendered.")]
        [DefaultValue(c_DefBoxed)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Boxed
        {
            get { return _boxed; }
            set
            {
                if (_boxed == value)
                    return;
                _boxed = value;

                OnPropertyChanged(c_Boxed);
            }
        }
        /// <summary>
        /// The Chart3DProject object for ceiling.
        /// </summary>
        [C1Description("Chart3DView.Ceiling", "The Chart3DProject object for ceiling.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DProjection Ceiling
        {
            // Read-only. Callers change the projection's own properties, and those changes reach
            // OnPropertyChanged through the handler added in Init.
            get { return _ceiling; }
        }
        /// <summary>
        /// Used by the Ceiling writer, and mirrored by the _ceiling.IsDefault term in IsDefault.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeCeiling()
        {
            return (!_ceiling.IsDefault);
        }

        /// <summary>
        /// The Chart3DProject object for floor.
        /// </summary>
        [C1Description("Chart3DView.Floor", "The Chart3DProject object for floor.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DProjection Floor
        {
            get { return _floor; }
        }
        /// <summary>
        /// Used by the Floor writer, and mirrored by the _floor.IsDefault term in IsDefault.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFloor()
        {
            return (!_floor.IsDefault);
        }

        /// <summary>
        /// The perspective of 3-D view. Must be a value greater than 1. Higher values reduce the perspective effect and approach a parallel projection.
        /// </summary>
        [C1Description("Chart3DView.Perspective", "The perspective of 3-D view. Must be a value greater than 1. Higher values reduce the perspective effect and approach a parallel projection.")]
        [DefaultValue(c_DefPerspective)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float Perspective
        {
            get { return _perspective; }
            set
            {
                // Exact float comparison: 2.5f and 2.5000001f count as different values and both
                // raise a change. Perspective is one of the nine values View3D matches against the
                // table.
                if (_perspective == value)
                    return;
                _perspective = value;

                OnPropertyChanged(c_Perspective);
            }
        }

        /// <summary>
        /// The rotation of the plot cube about the X-axis, in degrees.
        /// </summary>
        [C1Description("Chart3DView.RotationX", "The rotation of the plot cube about the X-axis, in degrees.")]
        [DefaultValue(c_DefRotationX)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int RotationX
        {
            // Degrees are stored exactly as given. For example, 405 is kept as 405, not turned
            // into 45, so such a view matches no table entry and View3D reads Custom.
            get { return _rotationX; }
            set
            {
                if (_rotationX == value)
                    return;
                _rotationX = value;

                OnPropertyChanged(c_RotationX);
            }
        }

        /// <summary>
        /// The rotation of the plot cube about the Y-axis, in degrees.
        /// </summary>
        [C1Description("Chart3DView.RotationY", "The rotation of the plot cube about the Y-axis, in degrees.")]
        [DefaultValue(c_DefRotationY)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int RotationY
        {
            get { return _rotationY; }
            set
            {
                if (_rotationY == value)
                    return;
                _rotationY = value;

                OnPropertyChanged(c_RotationY);
            }
        }

        /// <summary>
        /// The rotation of the plot cube about the Z-axis, in degrees.
        /// </summary>
        [C1Description("Chart3DView.RotationZ", "The rotation of the plot cube about the Z-axis, in degrees.")]
        [DefaultValue(c_DefRotationZ)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int RotationZ
        {
            get { return _rotationZ; }
            set
            {
                if (_rotationZ == value)
                    return;
                _rotationZ = value;

                OnPropertyChanged(c_RotationZ);
            }
        }

        /// <summary>
        /// Text rotation for axis titles and axis annotations.
        /// </summary>
        [C1Description("Chart3DView.TextRotation", "Text rotation for axis titles and axis annotations.")]
        [DefaultValue(c_DefTextRotation)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DTextRotation TextRotation
        {
            get { return _textRotation; }
            set
            {
                if (_textRotation == value)
                    return;
                _textRotation = value;

                OnPropertyChanged(c_TextRotation);
            }
        }

        /// <summary>
        /// The horizontal shift of chart viewport.
        /// </summary>
        [C1Description("Chart3DView.ViewportHorizontalShift", "The horizontal shift of chart viewport.")]
        [DefaultValue(c_DefViewportHorizontalShift)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float ViewportHorizontalShift
        {
            // The viewport shifts and scale are part of ViewState, so any non-default value here
            // makes View3D report Custom, whatever the rotations are.
            get { return _viewportHorizontalShift; }
            set
            {
                if (_viewportHorizontalShift == value)
                    return;
                _viewportHorizontalShift = value;

                OnPropertyChanged(c_ViewportHorizontalShift);
            }
        }

        /// <summary>
        /// Specifies the degree of scaling (zooming) of chart viewport up or down from a full (maximal, non-clipped) view.
        /// </summary>
        [C1Description("Chart3DView.ViewportScale", "Specifies the degree of scaling (zooming) of chart viewport up or down from a full (maximal, non-clipped) view.")]
        [DefaultValue(c_DefViewportScale)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float ViewportScale
        {
            get { return _viewportScale; }
            set
            {
                if (_viewportScale == value)
                    return;
                _viewportScale = value;

                OnPropertyChanged(c_ViewportScale);
            }
        }

        /// <summary>
        /// The vertical shift of chart viewport.
        /// </summary>
        [C1Description("Chart3DView.ViewportVerticalShift", "The vertical shift of chart viewport.")]
        [DefaultValue(c_DefViewportVerticalShift)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float ViewportVerticalShift
        {
            get { return _viewportVerticalShift; }
            set
            {
                if (_viewportVerticalShift == value)
                    return;
                _viewportVerticalShift = value;

                OnPropertyChanged(c_ViewportVerticalShift);
            }
        }

        /// <summary>
        /// The amount of scaling in the X-axis direction, measured as relation to the height (Z-axis) of the cube.
        /// </summary>
        [C1Description("Chart3DView.XScale", "The amount of scaling in the X-axis direction, measured as relation to the height (Z-axis) of the cube.")]
        [DefaultValue(c_DefXScale)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float XScale
        {
            // XScale and YScale also take part in ViewState matching, so changing either one moves
            // View3D to Custom.
            get { return _xScale; }
            set
            {
                if (_xScale == value)
                    return;
                _xScale = value;

                OnPropertyChanged(c_XScale);
            }
        }

        /// <summary>
        /// The amount of scaling in the Y-axis direction, measured as relation to the height (Z-axis) of the cube.
        /// </summary>
        [C1Description("Chart3DView.YScale", "The amount of scaling in the Y-axis direction, measured as relation to the height (Z-axis) of the cube.")]
        [DefaultValue(c_DefYScale)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float YScale
        {
            get { return _yScale; }
            set
            {
                if (_yScale == value)
                    return;
                _yScale = value;

                OnPropertyChanged(c_YScale);
            }
        }

        /// <summary>
        /// The predefined view.
        /// </summary>
        [C1Description("Chart3DView.View3D", "The predefined view.")]
        [DefaultValue(Chart3DView3D.Default)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Chart3DView3D View3D
        {
            // Has no backing field: it is recomputed on every read from a fresh ViewState
            // snapshot. It is hidden from designer serialization and absent from the property
            // table, because the values it derives from are stored individually.
            get
            {
                return Chart3DViewState.GetView(ViewState);
            }
            set
            {
                // Custom has no table entry, so assigning it leaves the view untouched and raises
                // nothing.
                if (value == Chart3DView3D.Custom)
                    return;
                // Compares against the view derived from the current values, so assigning the view
                // already in effect does nothing.
                if (View3D == value)
                    return;

                int index = (int)value;
                // Keeps the cast index within the table before it is used to look up an entry.
                if (index < Chart3DViewState.PredefinedViews.Length)
                    ViewState = Chart3DViewState.PredefinedViews[index];

                // Only View3D is reported, even though up to nine values just changed through the
                // ViewState setter, which raises nothing itself.
                OnPropertyChanged(c_View3D);
            }
        }
        /// <summary>
        /// The getter returns a new snapshot on each call, so changing it does not affect this
        /// view. The setter copies each value out, so the view never keeps a reference to the given
        /// state or to a shared table entry. The setter skips the individual property setters and
        /// their notifications. AutoFit, Boxed and TextRotation are not part of the state.
        /// </summary>
        internal Chart3DViewState ViewState
        {
            get
            {
                return new Chart3DViewState(_rotationX, _rotationY, _rotationZ,
                    _perspective, _viewportScale, _viewportHorizontalShift,
                    _viewportVerticalShift, _xScale, _yScale);
            }

            set
            {
                _rotationX = value.RotationX;
                _rotationY = value.RotationY;
                _rotationZ = value.RotationZ;
                _perspective = value.Perspective;
                _viewportScale = value.ViewportScale;
                _viewportHorizontalShift = value.ViewportHorizontalShift;
                _viewportVerticalShift = value.ViewportVerticalShift;
                _xScale = value.XScale;
                _yScale = value.YScale;
            }
        }

        /// <summary>
        /// True only when the base object and _style are default, every scalar equals its c_Def
        /// constant (floats compared exactly), neither font needs serialising, and both projections
        /// are default.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return (base.IsDefault && _style.IsDefault && (_autoFit == c_DefAutoFit)
                    && (_boxed == c_DefBoxed) && (_perspective == c_DefPerspective)
                    && (_rotationX == c_DefRotationX) && (_rotationY == c_DefRotationY)
                    && (_rotationZ == c_DefRotationZ) && (_textRotation == c_DefTextRotation)
                    && (_viewportHorizontalShift == c_DefViewportHorizontalShift) && (_viewportScale == c_DefViewportScale)
                    && (_viewportVerticalShift == c_DefViewportVerticalShift)
                    && (_xScale == c_DefXScale) && (_yScale == c_DefYScale)
                    && (!ShouldSerializeAxisFont())
                    && (!ShouldSerializeAxisTitleFont())
                    && _ceiling.IsDefault
                    && _floor.IsDefault);
            }
        }

        /// <summary>
        /// Copies the base part first. A source that is not a Chart3DView stops after that step.
        /// Scalars are assigned straight to fields, so no per-property change is raised. Style,
        /// fonts and projections are assigned into the existing instances, which keeps the Init
        /// handlers attached. _area is not copied, so the view stays with its own area.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            Chart3DView ss = source as Chart3DView;
            if (ss == null)
                return;

            _style.AssignFrom(ss._style);
            _autoFit = ss._autoFit;
            _boxed = ss._boxed;
            _perspective = ss._perspective;
            _rotationX = ss._rotationX;
            _rotationY = ss._rotationY;
            _rotationZ = ss._rotationZ;
            _textRotation = ss._textRotation;
            _viewportHorizontalShift = ss._viewportHorizontalShift;
            _viewportScale = ss._viewportScale;
            _viewportVerticalShift = ss._viewportVerticalShift;
            _xScale = ss._xScale;
            _yScale = ss._yScale;
            _axisFont.AssignFrom(ss._axisFont);
            _axisTitleFont.AssignFrom(ss._axisTitleFont);
            _ceiling.AssignFrom(ss._ceiling);
            _floor.AssignFrom(ss._floor);
        }

        /// <summary>
        /// Hands out the single shared table, so every Chart3DView is written and read through the
        /// same delegates.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        /// <summary>
        /// Each RegisterProp call pairs a name with a writer (w, o) and a reader (r, o), where o is
        /// the Chart3DView being saved or loaded. View3D has no entry, because its value follows
        /// from the stored geometry.
        /// </summary>
        private class PropsTable : C1PropsTable<Chart3DView>
        {
            public PropsTable()
            {
                // The scalar writers pass the matching c_Def constant as a third argument. The
                // readers assign the field directly, bypassing the setter and its
                // OnPropertyChanged call.
                RegisterProp(c_AutoFit,
                    (w, o) =>
                    {
                        w.WriteBool(c_AutoFit, o._autoFit, c_DefAutoFit);
                    },
                    (r, o) =>
                    {
                        o._autoFit = r.ReadBool();
                    }
                );
                RegisterProp(c_Boxed,
                    (w, o) =>
                    {
                        w.WriteBool(c_Boxed, o._boxed, c_DefBoxed);
                    },
                    (r, o) =>
                    {
                        o._boxed = r.ReadBool();
                    }
                );
                // Colors carry no default argument. Writing happens only when
                // ShouldSerializeBackColor reports a color set on _style, and reading stores
                // straight into _style.
                RegisterProp(c_BackColor,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeBackColor())
                            w.WriteColor(c_BackColor, o.BackColor);
                    },
                    (r, o) =>
                    {
                        o._style.BackColor = r.ReadColor();
                    }
                );
                // Same guard as BackColor: an unset ForeColor is never written, and a read value
                // goes straight into _style.
                RegisterProp(c_ForeColor,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeForeColor())
                            w.WriteColor(c_ForeColor, o.ForeColor);
                    },
                    (r, o) =>
                    {
                        o._style.ForeColor = r.ReadColor();
                    }
                );
                // The Perspective, viewport and scale entries below store floats under their own
                // names. The View3D getter later rebuilds its value from them.
                RegisterProp(c_Perspective,
                    (w, o) =>
                    {
                        w.WriteFloat(c_Perspective, o._perspective, c_DefPerspective);
                    },
                    (r, o) =>
                    {
                        o._perspective = r.ReadFloat();
                    }
                );
                RegisterProp(c_ViewportHorizontalShift,
                    (w, o) =>
                    {
                        w.WriteFloat(c_ViewportHorizontalShift, o._viewportHorizontalShift, c_DefViewportHorizontalShift);
                    },
                    (r, o) =>
                    {
                        o._viewportHorizontalShift = r.ReadFloat();
                    }
                );
                RegisterProp(c_ViewportScale,
                    (w, o) =>
                    {
                        w.WriteFloat(c_ViewportScale, o._viewportScale, c_DefViewportScale);
                    },
                    (r, o) =>
                    {
                        o._viewportScale = r.ReadFloat();
                    }
                );
                RegisterProp(c_ViewportVerticalShift,
                    (w, o) =>
                    {
                        w.WriteFloat(c_ViewportVerticalShift, o._viewportVerticalShift, c_DefViewportVerticalShift);
                    },
                    (r, o) =>
                    {
                        o._viewportVerticalShift = r.ReadFloat();
                    }
                );
                RegisterProp(c_XScale,
                    (w, o) =>
                    {
                        w.WriteFloat(c_XScale, o._xScale, c_DefXScale);
                    },
                    (r, o) =>
                    {
                        o._xScale = r.ReadFloat();
                    }
                );
                RegisterProp(c_YScale,
                    (w, o) =>
                    {
                        w.WriteFloat(c_YScale, o._yScale, c_DefYScale);
                    },
                    (r, o) =>
                    {
                        o._yScale = r.ReadFloat();
                    }
                );
                // The rotations are stored as plain integers with their defaults 45, 0 and 135.
                RegisterProp(c_RotationX,
                    (w, o) =>
                    {
                        w.WriteInt(c_RotationX, o._rotationX, c_DefRotationX);
                    },
                    (r, o) =>
                    {
                        o._rotationX = r.ReadInt();
                    }
                );
                RegisterProp(c_RotationY,
                    (w, o) =>
                    {
                        w.WriteInt(c_RotationY, o._rotationY, c_DefRotationY);
                    },
                    (r, o) =>
                    {
                        o._rotationY = r.ReadInt();
                    }
                );
                RegisterProp(c_RotationZ,
                    (w, o) =>
                    {
                        w.WriteInt(c_RotationZ, o._rotationZ, c_DefRotationZ);
                    },
                    (r, o) =>
                    {
                        o._rotationZ = r.ReadInt();
                    }
                );
                // The enum is written with its default and read back through the generic ReadEnum
                // for Chart3DTextRotation.
                RegisterProp(c_TextRotation,
                    (w, o) =>
                    {
                        w.WriteEnum(c_TextRotation, o._textRotation, c_DefTextRotation);
                    },
                    (r, o) =>
                    {
                        o._textRotation = r.ReadEnum<Chart3DTextRotation>();
                    }
                );
                // A projection is written only when it differs from its default state. Reading
                // fills the existing _ceiling in place rather than creating a new one, so its Init
                // handler still fires on later changes.
                RegisterProp(c_Ceiling,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeCeiling())
                            w.WriteObject(c_Ceiling, o._ceiling, false, false);
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._ceiling, null);
                    }
                );
                // Same pattern as Ceiling: written only when not default, and read into the
                // existing _floor.
                RegisterProp(c_Floor,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeFloor())
                            w.WriteObject(c_Floor, o._floor, false, false);
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._floor, null);
                    }
                );
                // The font is written only when its holder says it needs serialising, and it is
                // read into the existing _axisFont holder so the subscription from Init survives.
                RegisterProp(c_AxisFont,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeAxisFont())
                            w.WriteFont(c_AxisFont, o._axisFont);
                    },
                    (r, o) =>
                    {
                        r.ReadFont(o._axisFont);
                    }
                );
                // Same pattern for the title font: written when its holder reports a change, and
                // read into _axisTitleFont in place.
                RegisterProp(c_AxisTitleFont,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeAxisTitleFont())
                            w.WriteFont(c_AxisTitleFont, o._axisTitleFont);
                    },
                    (r, o) =>
                    {
                        r.ReadFont(o._axisTitleFont);
                    }
                );
            }
        }
    }
}
