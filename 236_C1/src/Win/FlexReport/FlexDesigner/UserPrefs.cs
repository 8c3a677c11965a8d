using C1.Util.DX;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.FlexReport.FlexDesigner
{
    /// <summary>
    /// Contains user-specified settings.
    /// </summary>
    public class UserPrefs
    {
        /// <summary>
        /// Null only for the Default instance.
        /// </summary>
        C1FlexReportDesigner _owner;

        /// <summary>
        /// The snapping, editor font and indicator settings are static. They are shared by every
        /// instance, including Default, so setting one changes all of them. Colors are per
        /// instance.
        /// </summary>
        internal static bool _snapToSides = true;
        internal const bool def_SnapToSides = true;
        internal static bool _snapToPadding = true;
        internal const bool def_SnapToPadding = true;
        /// <summary>
        /// Stored in DIPs and exposed in twips. At 1440 twips and 96 DIPs per inch, 180 twips is 12
        /// DIPs and 90 twips is 6 DIPs.
        /// </summary>
        internal static float _snapPaddingX = DesignerUtil.TwipsToDips(180);
        internal const int def_SnapPaddingXTwips = 180; 
        internal static float _snapPaddingY = DesignerUtil.TwipsToDips(90);
        internal const int def_SnapPaddingYTwips = 90;
        internal ColorF RubberBandBaseColor;
        internal ColorF SelectionBaseColor;
        internal ColorF MouseSizingGuidesBaseColor;
        internal ColorF BrickBoundsBaseColor;
        internal ColorF GridBaseColor;
        internal ColorF RulerBaseColor;
        internal ColorF ControlBaseColor;
        internal ColorF CaptionBaseColor;
        internal ColorF HighlightBaseColor;
        internal ColorF IndicatorBaseColor;

        internal static bool _useInPlaceFixedFont = false;
        internal const bool def_UseInPlaceFixedFont = false;
        internal static Font _inPlaceEditorFont = null;
        /// <summary>
        /// A reference-type const can only be null.
        /// </summary>
        internal const Font def_InPlaceEditorFont = null;

        internal static AutoOnOff _indicatorStripVisibility = AutoOnOff.Auto;
        internal const AutoOnOff def_IndicatorStripVisibility = AutoOnOff.Auto;

        private UserPrefs()
        {
            _owner = null;
            ResetColors();
        }

        public UserPrefs(C1FlexReportDesigner owner)
        {
            _owner = owner;
            ResetColors();
        }

        /// <summary>
        /// Applies current settings.
        /// </summary>
        public void Apply()
        {
            // The theme is rebuilt from these settings first. Designer geometry is then updated
            // only when there is an owner, so Default refreshes the theme alone.
            Theme.Init(this);

            if (_owner != null)
            {
                _owner._geometry.Update();
            }
        }

        /// <summary>
        /// Gets the default instance.
        /// </summary>
        public static readonly UserPrefs Default = new UserPrefs();

        /// <summary>
        /// Resets only the per-instance colors. The static snapping and font settings keep their
        /// values.
        /// </summary>
        public void ResetColors()
        {
            RubberBandBaseColor = new ColorF(0xFF3399FF);
            SelectionBaseColor = new ColorF(0xFF9400D3);
            MouseSizingGuidesBaseColor = new ColorF(0xFFFF00FF);
            BrickBoundsBaseColor = new ColorF(0xFF336699);
            GridBaseColor = new ColorF(0xFFCC7A52);
            RulerBaseColor = new ColorF(0xFFFFFFFF);
            ControlBaseColor = new ColorF(0xFFE8E6EA);
            CaptionBaseColor = new ColorF(0xFFF8F8FF);

            HighlightBaseColor = new ColorF(0xFF3399FF);
            IndicatorBaseColor = Koler.HSL2RGB(2.0 / 12.0, 1, 0.47);
        }

        /// <summary>
        /// Gets or sets whether snapping controls to sides and to the center of the section is enabled.
        /// </summary>
        [DefaultValue(true)]
        public bool SnapToSides
        {
            get { return _snapToSides; }
            set { _snapToSides = value; }
        }

        /// <summary>
        /// Gets or sets whether snapping controls to the grid to accomodate some padding space is enabled.
        /// </summary>
        [DefaultValue(true)]
        public bool SnapToPadding
        {
            get { return _snapToPadding; }
            set { _snapToPadding = value; }
        }

        /// <summary>
        /// Gets or sets the horizontal padding space offset of snapping to grid in Twips. 
        /// If dimention of snapped control being resized or moved can't be equally divided by a number of grid cells, 
        /// padding space is added up to the desired value for movement and down for resizing.
        /// </summary>
        [DefaultValue(def_SnapPaddingXTwips)]
        public int SnapPaddingX
        {
            // The int cast truncates, so a twip value that does not survive the DIP round trip
            // exactly can read back lower than it was set.
            get { return (int)DesignerUtil.DipsToTwips(_snapPaddingX); }
            set { _snapPaddingX = DesignerUtil.TwipsToDips(value); }
        }

        /// <summary>
        /// Gets or sets the vertical padding space offset of snapping to grid in Twips. 
        /// If dimention of snapped control being resized or moved can't be equally divided by a number of grid cells, 
        /// padding space is added up to the desired value for movement and down for resizing.
        /// </summary>
        [DefaultValue(def_SnapPaddingYTwips)]
        public int SnapPaddingY
        {
            get { return (int)DesignerUtil.DipsToTwips(_snapPaddingY); }
            set { _snapPaddingY = DesignerUtil.TwipsToDips(value); }
        }

        public Color RubberBandColor
        {
            get { return RubberBandBaseColor.ToColor(); }
            set { RubberBandBaseColor = (ColorF)value; }
        }

        public Color SelectionColor
        {
            get { return SelectionBaseColor.ToColor(); }
            set { SelectionBaseColor = (ColorF)value; }
        }

        public Color MouseSizingGuidesColor
        {
            get { return MouseSizingGuidesBaseColor.ToColor(); }
            set { MouseSizingGuidesBaseColor = (ColorF)value; }
        }

        public Color BrickBoundsColor
        {
            get { return BrickBoundsBaseColor.ToColor(); }
            set { BrickBoundsBaseColor = (ColorF)value; }
        }

        public Color GridColor
        {
            get { return GridBaseColor.ToColor(); }
            set { GridBaseColor = (ColorF)value; }
        }

        public Color RulerColor
        {
            get { return RulerBaseColor.ToColor(); }
            set { RulerBaseColor = (ColorF)value; }
        }

        public Color ControlColor
        {
            get { return ControlBaseColor.ToColor(); }
            set { ControlBaseColor = (ColorF)value; }
        }

        public Color CaptionColor
        {
            get { return CaptionBaseColor.ToColor(); }
            set { CaptionBaseColor = (ColorF)value; }
        }

        public Color HighlightColor
        {
            get { return HighlightBaseColor.ToColor(); }
            set { HighlightBaseColor = (ColorF)value; }
        }

        public Color IndicatorColor
        {
            get { return IndicatorBaseColor.ToColor(); }
            set { IndicatorBaseColor = (ColorF)value; }
        }

        [DefaultValue(def_UseInPlaceFixedFont)]
        public bool UseInPlaceFixedFont
        {
            get { return _useInPlaceFixedFont; }
            set { _useInPlaceFixedFont = value; }
        }

        [DefaultValue(def_InPlaceEditorFont)]
        public Font InPlaceEditorFont
        {
            get { return _inPlaceEditorFont; }
            set { _inPlaceEditorFont = value; }
        }

        [DefaultValue(def_IndicatorStripVisibility)]
        public AutoOnOff IndicatorStripVisibility
        {
            get { return _indicatorStripVisibility;  }
            set { _indicatorStripVisibility = value; }
        }

        [DefaultValue(true)]
        public bool GridVisible
        {
            get { return _owner == null ? true : _owner.Grid.Visible; }
            // Setting requires an owner. Without one, only the getter falls back to its default.
            set { _owner.Grid.Visible = value; }
        }

        [DefaultValue(false)]
        public bool GridSnap
        {
            get { return _owner == null ? false : _owner.Grid.Snap; }
            set { _owner.Grid.Snap = value; }
        }

        [DefaultValue(GridUnits.Auto)]
        public GridUnits GridUnits
        {
            get { return _owner == null ? GridUnits.Auto : _owner.Grid.Units; }
            set { _owner.Grid.Units = value; }
        }

        /// <summary>
        /// 1440 twips is one inch.
        /// </summary>
        [DefaultValue(1440)]
        public int GridCustomSpacing
        {
            get { return _owner == null ? 1440 : _owner.Grid.CustomSpacing; }
            set { _owner.Grid.CustomSpacing = value; }
        }
    }
}
