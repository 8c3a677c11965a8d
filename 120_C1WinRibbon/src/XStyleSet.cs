/*
 * Builds and keeps the table of named Style objects that a ribbon or status-bar control lays out
 * and paints with, one array per style category, indexed by that category's enum value. The
 * constructor sizes the arrays for the control's kind, and Refresh then fills them. Refresh reads
 * the control's current RibbonStyle and Font, works out the font heights and the simplified
 * content height, and stores a new Style in each slot. Some slots are cloned from slots filled
 * earlier in the same pass. Each indexer setter stamps the stored style's Name from static name
 * tables built from the enums, so a slot's style carries that slot's name.
 */
using System;
using System.Drawing;
using C1.Framework;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Windows.Forms.Layout;
using System.Windows.Forms.Design;

namespace C1.Win.Ribbon
{
    /// <summary>
    /// Holds standard C1Ribbon Style objects.
    /// </summary>
    internal partial class XStyleSet
    {
        /// <summary>
        /// Line heights in pixels for the text, group caption, bold menu and menu header fonts.
        /// Refresh sets each one to the resolved font's Height plus 2, so a font whose Height is 15
        /// gives 17. They stay 0 until the first Refresh and are recomputed on every later one.
        /// </summary>
        internal int TextFontHeight, GroupTextFontHeight, MenuBoldFontHeight, MenuHeaderFontHeight;
        /// <summary>
        /// Resolved from the FontSample entry of the current style's font set, against the
        /// control's own Font. It is replaced on each Refresh and is null before the first one.
        /// </summary>
        internal Font SampleFont;
        /// <summary>
        /// Point size of SampleFont. Refresh reads it from SizeInPoints right after setting
        /// SampleFont, so the two always describe the same font.
        /// </summary>
        internal float SampleFontSize;

        /// <summary>
        /// Height in device pixels left for the simplified content area. Refresh starts from the
        /// SimplifiedContentAreaHeight constant, scaled for DPI. For a C1Ribbon only, it then
        /// subtracts the vertical padding of the TabPagesArea and TabContentArea styles. At a scale
        /// of 1 with a constant of 100 the result is 100 - 1 - 3 = 96. For a status bar it stays at
        /// 100.
        /// </summary>
        internal int SimplifiedInnerContentAreaHeight;

        /// <summary>
        /// Only sizes the slot arrays and creates no Style, so every getter returns null until
        /// Refresh has run. Which arrays exist depends on the control type. An array that is not
        /// allocated here stays null for the life of the object.
        /// </summary>
        internal XStyleSet(IRibbonControl ribbonControl)
        {
            _ribbonControl = ribbonControl;
            // A C1Ribbon gets the form area, ribbon, app menu, backstage, QAT and group arrays,
            // and no status-bar array. Any other IRibbonControl gets only the status-bar array. An
            // indexer for a category skipped by this branch throws NullReferenceException because
            // its array is null.
            if (ribbonControl is C1Ribbon)
            { 
                _formAreaStyles = new Style[_formAreaStyleNames.Length];
                _ribbonStyles = new Style[_ribbonStyleNames.Length];
                _appMenuStyles = new Style[_appMenuStyleNames.Length];
                _backstageViewStyles = new Style[_appMenuStyleNames.Length];
                _qatStyles = new Style[_qatStyleNames.Length];
                _groupStyles = new Style[_groupStyleNames.Length];
            }
            else
                _statusBarStyles = new Style[_statusBarStyleNames.Length];

            // These seven categories are allocated for every control type. They match the part of
            // Refresh that runs after its ribbon/status-bar branch, so both kinds of control fill
            // them.
            _commonStyles = new Style[_commonStyleNames.Length];
            _elementStyles = new Style[_elementStyleNames.Length];
            _comboEditStyles = new Style[_comboEditStyleNames.Length];
            _dropDownStyles = new Style[_dropDownStyleNames.Length];
            _galleryStyles = new Style[_galleryStyleNames.Length];
            _calendarStyles = new Style[_calendarStyleNames.Length];
            _menuStyles = new Style[_menuStyleNames.Length];
        }

        /// <summary>
        /// Static name tables, built once when the type is initialized and shared by every
        /// instance. Enum.GetNames orders names by value, so entry n names the member whose value
        /// is n, as long as the values start at 0 with no gaps. The indexers rely on that to name
        /// the style stored at slot n.
        /// </summary>
        private static string[] _formAreaStyleNames = Enum.GetNames(typeof(XFormAreaStyles));
        private static string[] _ribbonStyleNames = Enum.GetNames(typeof(XRibbonStyles));
        private static string[] _appMenuStyleNames = Enum.GetNames(typeof(XAppMenuStyles));
        private static string[] _backstageViewStyleNames = Enum.GetNames(typeof(XBackStageViewStyles));
        private static string[] _qatStyleNames = Enum.GetNames(typeof(XQatStyles));
        private static string[] _groupStyleNames = Enum.GetNames(typeof(XGroupStyles));
        private static string[] _statusBarStyleNames = Enum.GetNames(typeof(XStatusBarStyles));
        /// <summary>
        /// XCommonStyles goes through SlotNames instead of Enum.GetNames. Aliases then add no extra
        /// entries and do not push later names one slot along.
        /// </summary>
        private static string[] _commonStyleNames = SlotNames(typeof(XCommonStyles));
        private static string[] _elementStyleNames = Enum.GetNames(typeof(XElementStyles));
        private static string[] _comboEditStyleNames = Enum.GetNames(typeof(XComboEditStyles));
        private static string[] _dropDownStyleNames = Enum.GetNames(typeof(XDropDownStyles));
        private static string[] _galleryStyleNames = Enum.GetNames(typeof(XGalleryStyles));
        private static string[] _calendarStyleNames = Enum.GetNames(typeof(XCalendarStyles));
        private static string[] _menuStyleNames = Enum.GetNames(typeof(XMenuStyles));

        /// <summary>
        /// The name of each value of an enum, in value order: the first name declared for it. XCommonStyles gives
        /// some slots more names (aliases), which Enum.GetNames lists as well, shifting the names of the later slots.
        /// </summary>
        private static string[] SlotNames(Type enumType)
        {
            // The dictionary is keyed by the member's integer value and kept sorted, so Values
            // comes out in ascending value order. The first field seen for a value wins, and later
            // fields with the same value are skipped. Example: members A=0, B=1, Alias=1, C=2 give
            // [A, B, C]. Enum.GetNames would give four names and put C at index 3 instead of 2.
            var names = new System.Collections.Generic.SortedDictionary<int, string>();
            // The public static fields of an enum type are exactly its members, aliases included,
            // so this walks every name. The (int) cast unboxes the field value. That needs the
            // enum's underlying type to be int; otherwise it throws InvalidCastException.
            foreach (var f in enumType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                if (!names.ContainsKey((int)f.GetValue(null)))
                    names.Add((int)f.GetValue(null), f.Name);
            // The array has one entry per distinct value. The constructor uses that same length
            // for _commonStyles, so the name table and the slot array share one index space.
            return new System.Collections.Generic.List<string>(names.Values).ToArray();
        }

        #region styles

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XFormAreaStyles styleElement]
        {
            // Returns whatever the slot holds, which is null before Refresh. An enum value outside
            // the array throws IndexOutOfRangeException. On a control that is not a C1Ribbon the
            // array itself is null.
            get
            {
                return _formAreaStyles[ (int)styleElement ];
            }
            set
            {
                // One index selects both the name and the slot, so the stored style's Name always
                // matches the enum member used to store it.
                int ndx = (int)styleElement ;
                // Name is written before the slot is replaced. A null value therefore throws
                // NullReferenceException here and leaves the previous style in the slot. Any name
                // the caller had already given the style is overwritten.
                value.Name = _formAreaStyleNames[ndx] ;
                _formAreaStyles[ndx] = value ;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XRibbonStyles styleElement]
        {
            get
            {
                // Ribbon-only category. Returns null before Refresh and throws
                // NullReferenceException when this set belongs to a control that is not a
                // C1Ribbon.
                return _ribbonStyles[ (int)styleElement ];
            }
            set
            {
                int ndx = (int)styleElement ;
                // Same naming rule as the form-area indexer: the name comes from the value's
                // position in _ribbonStyleNames and is stamped before the slot is overwritten.
                value.Name = _ribbonStyleNames[ndx] ;
                _ribbonStyles[ndx] = value ;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XAppMenuStyles styleElement]
        {
            get
            {
                // Another ribbon-only category: the array exists only when the control is a
                // C1Ribbon, and it is empty until Refresh.
                return _appMenuStyles[ (int)styleElement ];
            }
            set
            {
                int ndx = (int)styleElement ;
                // The app-menu name table is indexed by the XAppMenuStyles value, so AppButton
                // here is named from this enum and not from the backstage one.
                value.Name = _appMenuStyleNames[ndx];
                _appMenuStyles[ndx] = value ;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XBackStageViewStyles styleElement]
        {
            get
            {
                // Indexed by XBackStageViewStyles values. The array is created only in the ribbon
                // branch of the constructor, so it is null for a status bar.
                return _backstageViewStyles[(int)styleElement];
            }
            set
            {
                int ndx = (int)styleElement;
                // Names come from XBackStageViewStyles. Both this enum and XAppMenuStyles have
                // members such as AppButton and AppButtonText, and each indexer names its style
                // from its own enum's table.
                value.Name = _backstageViewStyleNames[ndx];
                _backstageViewStyles[ndx] = value;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XQatStyles styleElement]
        {
            get
            {
                // QAT slots are filled only by the ribbon branch of Refresh, so they stay null on
                // any other control.
                return _qatStyles[ (int)styleElement ];
            }
            set
            {
                int ndx = (int)styleElement ;
                value.Name = _qatStyleNames[ndx] ;
                _qatStyles[ndx] = value ;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XGroupStyles styleElement]
        {
            get
            {
                // Group slots follow the same rule as the QAT slots: allocated and filled only for
                // a C1Ribbon.
                return _groupStyles[ (int)styleElement ];
            }
            set
            {
                int ndx = (int)styleElement ;
                value.Name = _groupStyleNames[ndx] ;
                _groupStyles[ndx] = value ;
            }
        }

        /// <summary>
        /// Status-bar counterpart of the ribbon indexers. Its array exists only when the control is
        /// not a C1Ribbon, so on a ribbon both get and set throw NullReferenceException.
        /// </summary>
        internal Style this[XStatusBarStyles styleElement]
        {
            get
            {
                return _statusBarStyles[(int)styleElement];
            }
            set
            {
                int ndx = (int)styleElement;
                value.Name = _statusBarStyleNames[ndx];
                _statusBarStyles[ndx] = value;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XCommonStyles styleElement]
        {
            get
            {
                // Common styles exist for every control type. The slot index is the XCommonStyles
                // value and the name comes from SlotNames. Aliases of one value therefore share
                // one slot and name it after the first declared member.
                return _commonStyles[ (int)styleElement ];
            }
            set
            {
                int ndx = (int)styleElement ;
                value.Name = _commonStyleNames[ndx] ;
                _commonStyles[ndx] = value ;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XElementStyles styleElement]
        {
            get
            {
                // Element styles are allocated for every control type, so this works for ribbons
                // and status bars alike once Refresh has filled it.
                return _elementStyles[ (int)styleElement ];
            }
            set
            {
                int ndx = (int)styleElement ;
                value.Name = _elementStyleNames[ndx] ;
                _elementStyles[ndx] = value ;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XComboEditStyles styleElement]
        {
            get
            {
                // Combo-edit slots are shared by both control kinds and hold null until Refresh.
                return _comboEditStyles[ (int)styleElement ];
            }
            set
            {
                int ndx = (int)styleElement ;
                value.Name = _comboEditStyleNames[ndx] ;
                _comboEditStyles[ndx] = value ;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XDropDownStyles styleElement]
        {
            get
            {
                // Drop-down slots are shared by both control kinds and hold null until Refresh.
                return _dropDownStyles[ (int)styleElement ];
            }
            set
            {
                int ndx = (int)styleElement ;
                value.Name = _dropDownStyleNames[ndx] ;
                _dropDownStyles[ndx] = value ;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XGalleryStyles styleElement]
        {
            get
            {
                // Gallery slots are shared by both control kinds and hold null until Refresh.
                return _galleryStyles[ (int)styleElement ];
            }
            set
            {
                int ndx = (int)styleElement ;
                value.Name = _galleryStyleNames[ndx] ;
                _galleryStyles[ndx] = value ;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XCalendarStyles styleElement]
        {
            get
            {
                // Calendar slots are shared by both control kinds and hold null until Refresh.
                return _calendarStyles[ (int)styleElement ];
            }
            set
            {
                int ndx = (int)styleElement ;
                value.Name = _calendarStyleNames[ndx] ;
                _calendarStyles[ndx] = value ;
            }
        }

        /// <summary>
        /// Gets or sets the style specified.
        /// </summary>
        /// <remarks>
        /// Once a style is placed in the set it becomes its property and as such
        /// its property values may change.  You should place only those styles having the
        /// property values you need into the style set and use them as is without
        /// subsequently changing their property values.
        /// </remarks>
        /// <value>An XRibbon style to place in the set.</value>
        internal Style this[XMenuStyles styleElement]
        {
            get
            {
                // Menu slots are shared by both control kinds. Three of them are filled by cloning
                // common styles, so they depend on the common block of Refresh running first.
                return _menuStyles[ (int)styleElement ];
            }
            set
            {
                int ndx = (int)styleElement ;
                value.Name = _menuStyleNames[ndx] ;
                _menuStyles[ndx] = value ;
            }
        }

        #endregion

        /// <summary>
        /// The control passed to the constructor, never replaced. Refresh reads its RibbonStyle and
        /// Font and casts it to ISupportDpi for DPI scaling. A control that does not implement
        /// ISupportDpi would fail that cast with InvalidCastException.
        /// </summary>
        private IRibbonControl _ribbonControl;
        /// <summary>
        /// The RibbonStyle captured by the last Refresh; null until then.
        /// </summary>
        private RibbonStyle _ribbonStyle;

        /// <summary>
        /// One array per category, each indexed by its enum's value and holding the Style named
        /// after that value. Only the arrays the constructor allocated are non-null.
        /// </summary>
        private Style[]               _formAreaStyles;
        private Style[]               _ribbonStyles;
        private Style[]               _appMenuStyles;
        private Style[]               _backstageViewStyles;
        private Style[]               _qatStyles;
        private Style[]               _groupStyles;
        private Style[]               _statusBarStyles;
        private Style[]               _commonStyles;
        private Style[]               _elementStyles;
        private Style[]               _comboEditStyles;
        private Style[]               _dropDownStyles;
        private Style[]               _galleryStyles;
        private Style[]               _calendarStyles;
        private Style[]               _menuStyles;

        #region internal parameters

        /// <summary>
        /// Returns the style captured by the last Refresh, not the control's live value. It can
        /// differ from the control's RibbonStyle until Refresh runs again.
        /// </summary>
        internal RibbonStyle RibbonStyle
        {
            get
            {
                return _ribbonStyle;
            }
        }

        internal IRibbonControl RibbonControl
        {
            get
            {
                // The control this set was built for, exactly as passed to the constructor.
                return _ribbonControl;
            }
        }

        /// <summary>
        /// Rebuilds every slot from scratch out of the control's current RibbonStyle: colors,
        /// brushes, layout constants, fonts and flags. Each new Style is filled in and stored
        /// through the indexer, which names it. Many are then passed to Freeze, with either
        /// DynamicStyle.Empty or a DynamicStyle that adds a border, brushes or a fore color. Later
        /// steps read earlier slots back to clone them, so the order of the blocks matters.
        /// </summary>
        internal void Refresh()
        {
            // Read once per pass. set1, set2 and set3 are short names for its color, brush and
            // constant tables, used throughout the blocks below.
            RibbonStyle rs = _ribbonControl.RibbonStyle;
            StyleColorSet set1 = rs.ColorSet;
            StyleBrushSet set2 = rs.BrushSet;
            StyleConstSet set3 = rs.ConstSet;

            // Recorded before any style is built, so the RibbonStyle property reports the style
            // being applied for the rest of the pass.
            _ribbonStyle = rs;
            Font font;
            // The control's own Font is the base that GetFont resolves each font entry of the
            // style's font set against.
            Font fontBox = _ribbonControl.Font;
            // font and fontPaddingText are the default text settings. Many text styles below reuse
            // them: the Ribbon root, QAT text, group button text, common text, combo items,
            // calendar text and menu text.
            font = rs.FontSet[StyleFont.Text].GetFont(fontBox);
            bool fontPaddingText = rs.FlagSet[StyleFlag.TextFontPadding];
            // Example: a resolved font whose Height is 15 pixels gives TextFontHeight 17. The
            // group, bold-menu and menu-header heights below add the same 2.
            TextFontHeight = font.Height + 2;
            // fontGroup feeds only GroupLabelText in the ribbon branch, but its height is computed
            // for every control type.
            Font fontGroup = rs.FontSet[StyleFont.GroupText].GetFont(fontBox);
            bool fontPaddingGroupText = rs.FlagSet[StyleFlag.GroupTextFontPadding];
            GroupTextFontHeight = fontGroup.Height + 2;
            // fontBold and fontPaddingMenuBold feed only the BoldText menu style near the end of
            // the pass.
            Font fontBold = rs.FontSet[StyleFont.MenuBold].GetFont(fontBox);
            bool fontPaddingMenuBold = rs.FlagSet[StyleFlag.MenuBoldFontPadding];
            MenuBoldFontHeight = fontBold.Height + 2;
            // fontHeader and fontPaddingMenuHeader feed only the HeaderText menu style.
            Font fontHeader = rs.FontSet[StyleFont.MenuHeader].GetFont(fontBox);
            bool fontPaddingMenuHeader = rs.FlagSet[StyleFlag.MenuHeaderFontPadding];
            MenuHeaderFontHeight = fontHeader.Height + 2;

            // The sample font is resolved against the same base font, and its point size is taken
            // straight away so SampleFontSize matches.
            SampleFont = rs.FontSet[StyleFont.FontSample].GetFont(fontBox);
            SampleFontSize = SampleFont.SizeInPoints;

            // Starts the simplified content height from the style constant, scaled from logical to
            // device units. The ribbon branch then subtracts two paddings. Because the field is
            // reassigned here first, those subtractions do not pile up over repeated Refresh
            // calls.
            SimplifiedInnerContentAreaHeight = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(rs.ConstSet[StyleConst.SimplifiedContentAreaHeight]);

            // style and ds are reused by every block. Each block assigns a new Style before
            // setting anything, except the Clone lines, which read the style stored just before
            // them.
            C1.Framework.DynamicStyle ds;
            Style style;

            // Ribbon-only categories are filled only here, matching the arrays the constructor
            // allocated. The else branch fills the status-bar category instead.
            if (_ribbonControl is C1.Win.Ribbon.C1Ribbon)
            {

                //
                //  Form Area Styles
                //

                style = new Style(this);
                // The form icon uses NearestMiltiple image scaling, as the tab images do below.
                // Freeze is then called with DynamicStyle.Empty rather than with a DynamicStyle
                // carrying brushes.
                style.ImageScaling = ImageScaling.NearestMiltiple;
                this[XFormAreaStyles.FormIcon] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.VerticalAlignment = Alignment.Near;
                // The icon offset comes from the FormIconOffsetX and FormIconOffsetY constants,
                // scaled to device units, as left and top padding with none on the right or
                // bottom.
                style.Padding = ((ISupportDpi)RibbonControl).LogicalToDeviceUnits(set3[StyleConst.FormIconOffsetX], set3[StyleConst.FormIconOffsetY],
                    0, 0);
                this[XFormAreaStyles.FormIconArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // The caption area spreads in both directions to fill the space it is given.
                style.HorizontalAlignment = Alignment.Spread;
                style.VerticalAlignment = Alignment.Spread;
                this[XFormAreaStyles.WindowCaptionArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.VerticalAlignment = Alignment.Near;
                this[XFormAreaStyles.WindowButtonArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // WindowButton draws its back image centered and unscaled. Like several button and
                // image styles below, it is stored without a Freeze call.
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.None;
                this[XFormAreaStyles.WindowButton] = style;

                //
                //  Ribbon Styles
                //

                style = new Style(this);
                // The Ribbon root style carries the default text font and padding flag and spreads
                // horizontally.
                style.Font = font;
                style.FontPadding = fontPaddingText;
                style.HorizontalAlignment = Alignment.Spread;
                this[XRibbonStyles.Ribbon] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // The header area's back image is drawn at its top-left corner at its natural
                // size.
                style.BackImageScaling = ImageScaling.None;
                style.BackImageAlignment = ImageAlignment.TopLeft;
                this[XRibbonStyles.RibbonHeaderArea] = style;

                style = new Style(this);
                // RibbonBottomArea gets a small scaled padding. Its DynamicStyle adds only the
                // FormBackground3 brush provider, the same one TabScrollableArea uses next.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1, 1, 0, 1);
                this[XRibbonStyles.RibbonBottomArea] = style;
                ds = new DynamicStyle(style);
                ds.BackBrushProvider = set2.GetBrushProvider(StyleBrush.FormBackground3);
                style.Freeze(ds);

                style = new Style(this);
                this[XRibbonStyles.TabScrollableArea] = style;
                ds = new DynamicStyle(style);
                ds.BackBrushProvider = set2.GetBrushProvider(StyleBrush.FormBackground3);
                style.Freeze(ds);

                style = new Style(this);
                // Left and right padding are a fixed 5 logical units. Top and bottom come from the
                // TabGroupTopLineHeight and TabGroupBottomPadding constants, so the contextual tab
                // group header follows the active style.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(5, set3[StyleConst.TabGroupTopLineHeight], 5,
                    set3[StyleConst.TabGroupBottomPadding]);
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this[XRibbonStyles.ContextTabGroup] = style;

                style = new Style(this);
                // ContextTabPlace is stored with no settings at all and no Freeze call.
                this[XRibbonStyles.ContextTabPlace] = style;

                style = new Style(this);
                // TabGroupText uses its own font entry and padding flag. HotkeyPrefix.None gives
                // an ampersand in the caption no mnemonic meaning, and word wrap is off so the
                // caption stays on one line.
                style.Font = rs.FontSet[StyleFont.TabGroup].GetFont(fontBox);
                style.FontPadding = rs.FlagSet[StyleFlag.TabGroupFontPadding];
                style.HotkeyPrefix = HotkeyPrefix.None;
                style.WordWrap = false;
                this[XRibbonStyles.TabGroupText] = style;

                style = new Style(this);
                style.VerticalAlignment = Alignment.Spread;
                this[XRibbonStyles.TabArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // Tab padding is 12 units left and right and 2 top and bottom. Child spacing puts
                // 2 units between a tab's image and text.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(12, 2, 12, 2);
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(2, 0));
                style.VerticalAlignment = Alignment.Center;
                this[XRibbonStyles.Tab] = style;

                style = new Style(this);
                // TabText and TabHotText differ only in their font entry and share the
                // TabTextFontPadding flag. HotkeyPrefix.Hide keeps mnemonic underlines out of tab
                // captions.
                style.Font = rs.FontSet[StyleFont.TabText].GetFont(fontBox);
                style.FontPadding = rs.FlagSet[StyleFlag.TabTextFontPadding];
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                style.HotkeyPrefix = HotkeyPrefix.Hide;
                style.WordWrap = false;
                this[XRibbonStyles.TabText] = style;

                style = new Style(this);
                style.Font = rs.FontSet[StyleFont.TabHotText].GetFont(fontBox);
                style.FontPadding = rs.FlagSet[StyleFlag.TabTextFontPadding];
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                style.HotkeyPrefix = HotkeyPrefix.Hide;
                style.WordWrap = false;
                this[XRibbonStyles.TabHotText] = style;

                style = new Style(this);
                // Tab images are centered and use NearestMiltiple scaling.
                style.ImageAlignment = ImageAlignment.Center;
                style.ImageScaling = ImageScaling.NearestMiltiple;
                this[XRibbonStyles.TabImage] = style;

                style = new Style(this);
                style.VerticalAlignment = Alignment.Spread;
                style.HorizontalAlignment = Alignment.Near;
                // TabPagesArea has one unit of bottom padding. Its DynamicStyle adds a matching
                // one-unit bottom border in the TabBorder color over the TabBackground2 brush.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 1);
                this[XRibbonStyles.TabPagesArea] = style;
                ds = new C1.Framework.DynamicStyle(style);
                ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 1);
                ds.BorderBrush = set1.GetBrush(StyleColor.TabBorder);
                ds.BackBrushProvider = set2.GetBrushProvider(StyleBrush.TabBackground2);
                style.Freeze(ds);
                // Subtracts the TabPagesArea vertical padding from the simplified content height.
                // It reads the already-scaled Padding, so the deduction follows the control's DPI.
                SimplifiedInnerContentAreaHeight -= style.Padding.Height;

                style = new Style(this);
                // The tab arrow panel sits at the far edge vertically and spreads across
                // horizontally.
                style.VerticalAlignment = Alignment.Far;
                style.HorizontalAlignment = Alignment.Spread;
                this[XRibbonStyles.TabArrowPanel] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.VerticalAlignment = Alignment.Center;
                style.HorizontalAlignment = Alignment.Center;
                // Tab arrow buttons get 7 units of side padding and 4 top and bottom around the
                // centered arrow.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(7, 4, 7, 4);
                this[XRibbonStyles.TabArrowButton] = style;

                style = new Style(this);
                style.VerticalAlignment = Alignment.Center;
                style.HorizontalAlignment = Alignment.Center;
                this[XRibbonStyles.TabArrow] = style;

                style = new Style(this);
                // TabContentArea has 3 units of top padding, which is deducted from the simplified
                // content height right after it is stored.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 3, 0, 0);
                style.VerticalAlignment = Alignment.Far;
                style.HorizontalAlignment = Alignment.Near;
                this[XRibbonStyles.TabContentArea] = style;
                style.Freeze(DynamicStyle.Empty);
                // Second and last deduction. At a scale of 1 the two subtractions remove 1 + 3 = 4
                // pixels in total.
                SimplifiedInnerContentAreaHeight -= style.Padding.Height;

                style = new Style(this);
                style.Font = font;
                style.FontPadding = fontPaddingText;
                // TabPopup repeats the TabPagesArea border and background. It also carries the
                // default text font, 3 units of top padding and 1 of bottom, and aligns its
                // content to the far edge vertically.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 3, 0, 1);
                style.VerticalAlignment = Alignment.Far;
                style.HorizontalAlignment = Alignment.Spread;
                this[XRibbonStyles.TabPopup] = style;
                ds = new C1.Framework.DynamicStyle(style);
                ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 1);
                ds.BorderBrush = set1.GetBrush(StyleColor.TabBorder);
                ds.BackBrushProvider = set2.GetBrushProvider(StyleBrush.TabBackground2);
                style.Freeze(ds);

                style = new Style(this);
                style.Font = font;
                style.FontPadding = fontPaddingText;
                // GroupPopup has one unit of padding on the sides and 3 on top. Its DynamicStyle
                // adds a one-unit border on every side in the GroupPopupBorder color over the
                // GroupPopupBackground brush.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1, 3, 1, 1);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Spread;
                this[XRibbonStyles.GroupPopup] = style;
                ds = new C1.Framework.DynamicStyle(style);
                ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1);
                ds.BorderBrush = set1.GetBrush(StyleColor.GroupPopupBorder);
                ds.BackBrushProvider = set2.GetBrushProvider(StyleBrush.GroupPopupBackground);
                style.Freeze(ds);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Near;
                // ConfigToolBar keeps its content at the top-left, with one unit of bottom
                // padding, over the TabBackground2 brush.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 1);
                this[XRibbonStyles.ConfigToolBar] = style;
                ds = new DynamicStyle(style);
                ds.BackBrushProvider = set2.GetBrushProvider(StyleBrush.TabBackground2);
                style.Freeze(ds);

                style = new Style(this);
                style.VerticalAlignment = Alignment.Near;
                // ChildButtonArea keeps its content at the top with one unit of bottom padding.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 1);
                this[XRibbonStyles.ChildButtonArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // TopToolBar and BottomToolBar get identical near/near alignment and are both
                // frozen with DynamicStyle.Empty.
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Near;
                this[XRibbonStyles.TopToolBar] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Near;
                this[XRibbonStyles.BottomToolBar] = style;
                style.Freeze(DynamicStyle.Empty);

                //
                //  App Menu Styles
                //

                style = new Style(this);
                // The app menu root spreads horizontally. AppMenuArea below adds one unit of right
                // padding.
                style.HorizontalAlignment = Alignment.Spread;
                this[XAppMenuStyles.AppMenu] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 1, 0);
                this[XAppMenuStyles.AppMenuArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // AppButton and AppPaneButton share 10/2/12/2 padding and 2 units of spacing
                // between image and text, with content centered vertically.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(10, 2, 12, 2);
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(2, 0));
                style.VerticalAlignment = Alignment.Center;
                this[XAppMenuStyles.AppButton] = style;

                style = new Style(this);
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(10, 2, 12, 2);
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(2, 0));
                style.VerticalAlignment = Alignment.Center;
                this[XAppMenuStyles.AppPaneButton] = style;


                style = new Style(this);
                // AppButtonText and AppButtonHotText differ only in their font entry and share the
                // AppButtonTextFontPadding flag. The 4-unit left and 2-unit right margins keep the
                // caption off the button's image and edge.
                style.Font = rs.FontSet[StyleFont.AppButtonText].GetFont(fontBox);
                style.FontPadding = rs.FlagSet[StyleFlag.AppButtonTextFontPadding];
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                style.HotkeyPrefix = HotkeyPrefix.Hide;
                style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 0, 2, 0);
                style.WordWrap = false;
                this[XAppMenuStyles.AppButtonText] = style;

                style = new Style(this);
                style.Font = rs.FontSet[StyleFont.AppButtonHotText].GetFont(fontBox);
                style.FontPadding = rs.FlagSet[StyleFlag.AppButtonTextFontPadding];
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                style.HotkeyPrefix = HotkeyPrefix.Hide;
                style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 0, 2, 0);
                style.WordWrap = false;
                this[XAppMenuStyles.AppButtonHotText] = style;

                style = new Style(this);
                // Image margins are scaled through the control's own LogicalToDeviceThickness
                // rather than through the ISupportDpi cast used elsewhere.
                style.Margins = _ribbonControl.LogicalToDeviceThickness(new Thickness(2, 0));
                this[XAppMenuStyles.AppButtonImage] = style;

                style = new Style(this);
                // AppMenuTopArea is stored without a Freeze call; the middle area and the
                // left/right panes that follow are frozen.
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Near;
                this[XAppMenuStyles.AppMenuTopArea] = style;

                style = new Style(this);
                style.VerticalAlignment = Alignment.Spread;
                style.HorizontalAlignment = Alignment.Spread;
                this[XAppMenuStyles.AppMenuMiddleArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Spread;
                this[XAppMenuStyles.AppMenuLeftRightPane] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // The vertical border has no size settings here. Its DynamicStyle only supplies
                // the DropDownBorder color as its background brush provider.
                this[XAppMenuStyles.AppMenuVerticalBorder] = style;
                ds = new DynamicStyle(style);
                ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.DropDownBorder);
                style.Freeze(ds);

                style = new Style(this);
                // The separator's left margin comes from the LargeMenuSeparatorLeftPadding
                // constant, so it lines up past the large item images.
                style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(
                    set3[StyleConst.LargeMenuSeparatorLeftPadding], 0, 0, 0);
                this[XAppMenuStyles.AppMenuItemSeparator] = style;
                ds = new DynamicStyle(style);
                ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.DropDownBorder);
                style.Freeze(ds);

                style = new Style(this);
                // AppMenuBottomArea puts its buttons at the far horizontal edge inside 1/4/4/4
                // padding, with a one-unit DropDownBorder border on every side.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1, 4, 4, 4);
                style.HorizontalAlignment = Alignment.Far;
                style.VerticalAlignment = Alignment.Spread;
                this[XAppMenuStyles.AppMenuBottomArea] = style;
                ds = new DynamicStyle(style);
                ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1);
                ds.BorderBrush = set1.GetBrush(StyleColor.DropDownBorder);
                style.Freeze(ds);

                style = new Style(this);
                // AppMenuBottomPane spaces its child buttons 3 units apart. BottomButton uses the
                // same spacing between its image and text.
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
                this[XAppMenuStyles.AppMenuBottomPane] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 3, 5, 3);
                this[XAppMenuStyles.BottomButton] = style;

                style = new Style(this);
                // ListItem spreads in both directions so the whole row area belongs to the item.
                style.HorizontalAlignment = Alignment.Spread;
                style.VerticalAlignment = Alignment.Spread;
                this[XAppMenuStyles.ListItem] = style;

                style = new Style(this);
                // ListItemSeparator is given padding, and a border of the same logical thickness,
                // over the DropDownBorder color.
                style.Padding = this._ribbonControl.LogicalToDeviceThickness(new Thickness(0, 1));
                style.BackImageScaling = ImageScaling.Stretch;
                this[XAppMenuStyles.ListItemSeparator] = style;
                ds = new DynamicStyle(style);
                ds.Border = this._ribbonControl.LogicalToDeviceThickness(new Thickness(0, 1));
                ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.DropDownBorder);
                style.Freeze(ds);

                style = new Style(this);
                // The header label and the item label share 6-unit left padding. The item label
                // has one more unit of bottom padding and 4 units between its children.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(6, 3, 4, 1);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                this[XAppMenuStyles.ListItemHeaderLabel] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(6, 3, 4, 2);
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(4, 0));
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                this[XAppMenuStyles.ListItemLabel] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                // ListItemButton adds one unit of right margin to its 4/3/4/2 padding.
                style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 1, 0);
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 3, 4, 2);
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(4, 0));
                this[XAppMenuStyles.ListItemButton] = style;

                //
                //  Backstage View Styles
                //

                style = new Style(this);
                // BackstageView is stored with no settings and only frozen with
                // DynamicStyle.Empty.
                this[XBackStageViewStyles.BackstageView] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // The backstage AppButton and AppPaneButton repeat the app menu's padding, spacing
                // and vertical centering. They are stored in the backstage array under the
                // backstage names.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(10, 2, 12, 2);
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(2, 0));
                style.VerticalAlignment = Alignment.Center;
                this[XBackStageViewStyles.AppButton] = style;

                style = new Style(this);
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(10, 2, 12, 2);
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(2, 0));
                style.VerticalAlignment = Alignment.Center;
                this[XBackStageViewStyles.AppPaneButton] = style;

                style = new Style(this);
                style.Font = rs.FontSet[StyleFont.AppButtonText].GetFont(fontBox);
                style.FontPadding = rs.FlagSet[StyleFlag.AppButtonTextFontPadding];
                // Differs from the app menu's AppButtonText only in its Near horizontal alignment.
                // There is no backstage hot-text style.
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                style.HotkeyPrefix = HotkeyPrefix.Hide;
                style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 0, 2, 0);
                style.WordWrap = false;
                this[XBackStageViewStyles.AppButtonText] = style;

                style = new Style(this);
                style.Margins = _ribbonControl.LogicalToDeviceThickness(new Thickness(2, 0));
                this[XBackStageViewStyles.AppButtonImage] = style;

                style = new Style(this);
                // The backstage separator uses the same left margin constant as the app menu
                // separator, but paints with the AppMenuTabLine color instead of DropDownBorder.
                style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(
                    set3[StyleConst.LargeMenuSeparatorLeftPadding], 0, 0, 0);
                this[XBackStageViewStyles.ItemSeparator] = style;
                ds = new DynamicStyle(style);
                ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.AppMenuTabLine);
                style.Freeze(ds);

                style = new Style(this);
                // TopArea and LeftPane are stored without a Freeze call; RightPane, spread the
                // same way as LeftPane, is frozen.
                this[XBackStageViewStyles.TopArea] = style;

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Spread;
                this[XBackStageViewStyles.LeftPane] = style;

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Spread;
                this[XBackStageViewStyles.RightPane] = style;
                style.Freeze(DynamicStyle.Empty);

                //
                //  QAT Styles
                //

                style = new Style(this);
                // The QAT area and its row panel center their buttons vertically; the drop-down
                // row panel spreads in both directions.
                style.VerticalAlignment = Alignment.Center;
                this[XQatStyles.TopQatArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.VerticalAlignment = Alignment.Center;
                this[XQatStyles.QatRowPanel] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.VerticalAlignment = Alignment.Spread;
                style.HorizontalAlignment = Alignment.Spread;
                this[XQatStyles.QatDropDownRowPanel] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Spread;
                style.VerticalAlignment = Alignment.Center;
                this[XQatStyles.QatDropDownOuter] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // QatDropDown and QatShevron differ only in their horizontal padding, 3 and 2
                // logical units.
                style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(3, 0));
                style.VerticalAlignment = Alignment.Center;
                this[XQatStyles.QatDropDown] = style;

                style = new Style(this);
                style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(2, 0));
                style.VerticalAlignment = Alignment.Center;
                this[XQatStyles.QatShevron] = style;

                style = new Style(this);
                this[XQatStyles.QatDropDownArrow] = style;

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Spread;
                // The bottom QAT's right padding comes from the QatIndent constant.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(
                    0, 0, set3[StyleConst.QatIndent], 0);
                this[XQatStyles.BottomQat] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Spread;
                this[XQatStyles.QatOuter] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Spread;
                // The cells on either side of the QAT get 2 units of horizontal margin.
                style.Margins = _ribbonControl.LogicalToDeviceThickness(new Thickness(2, 0));
                this[XQatStyles.QatLeftRightCell] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(1));
                // The spacing between the chevron pane's children equals the QatIndent constant,
                // the same amount the bottom QAT uses as right padding.
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(set3[StyleConst.QatIndent], 0));
                this[XQatStyles.ShevronPane] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Spread;
                this[XQatStyles.ShevronScrollableStack] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // The QAT separator uses padding plus a 3/0/3/1 border over the ItemSeparator
                // color.
                style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(3, 0));
                this[XQatStyles.Separator] = style;
                ds = new DynamicStyle(style);
                ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.ItemSeparator);
                ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 0, 3, 1);
                style.Freeze(ds);

                style = new Style(this);
                // QatText uses the default text font, near alignment, hidden mnemonics and no
                // wrapping.
                style.Font = font;
                style.FontPadding = fontPaddingText;
                style.HorizontalAlignment = Alignment.Near;
                style.HotkeyPrefix = HotkeyPrefix.Hide;
                style.WordWrap = false;
                this[XQatStyles.QatText] = style;

                style = new Style(this);
                // QatButtonImage and QatButtonImageFlip differ only in ImageAllowFlip. The same
                // pairing recurs for the common and menu button images.
                style.ImageScaling = ImageScaling.None;
                style.ImageAlignment = ImageAlignment.Center;
                this[XQatStyles.QatButtonImage] = style;

                style = new Style(this);
                style.ImageScaling = ImageScaling.None;
                style.ImageAlignment = ImageAlignment.Center;
                style.ImageAllowFlip = true;
                this[XQatStyles.QatButtonImageFlip] = style;

                //
                //  Group Styles
                //

                style = new Style(this);
                style.VerticalAlignment = Alignment.Spread;
                // GroupButtonOuter pads 1 unit on top and 4 below. GroupButtonInner keeps its
                // stack centered horizontally, with 1 unit between its rows.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 4);
                this[XGroupStyles.GroupButtonOuter] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.VerticalAlignment = Alignment.Near;
                style.HorizontalAlignment = Alignment.Center;
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 0, 5, 0);
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(0, 1));
                this[XGroupStyles.GroupButtonInner] = style;

                style = new Style(this);
                // The group image box centers its image inside a one-unit border in the
                // GroupButtonBoxBorder color over the GroupButtonBox brush.
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this[XGroupStyles.GroupImageBox] = style;
                ds = new C1.Framework.DynamicStyle(style);
                ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1);
                ds.BorderBrush = set1.GetBrush(StyleColor.GroupButtonBoxBorder);
                ds.BackBrushProvider = set2.GetBrushProvider(StyleBrush.GroupButtonBox);
                style.Freeze(ds);

                style = new Style(this);
                style.ImageAlignment = ImageAlignment.Center;
                this[XGroupStyles.GroupImage] = style;
                style.Freeze(ds);

                style = new Style(this);
                style.Font = font;
                style.FontPadding = fontPaddingText;
                // The group button caption sits 4 units below the image through its top margin.
                style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 4, 0, 0);
                style.HotkeyPrefix = HotkeyPrefix.Hide;
                style.WordWrap = false;
                this[XGroupStyles.GroupButtonText] = style;

                style = new Style(this);
                // The group separator uses the same 1-unit top and 4-unit bottom spacing as
                // GroupButtonOuter, here as margins, painted in the GroupSeparator color.
                style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 4);
                this[XGroupStyles.GroupSeparator] = style;
                ds = new C1.Framework.DynamicStyle(style);
                ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.GroupSeparator);
                style.Freeze(ds);

                style = new Style(this);
                style.VerticalAlignment = Alignment.Spread;
                style.HorizontalAlignment = Alignment.Center;
                this[XGroupStyles.CenterGroupPane] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // GroupContentArea centers its items vertically with 4 units of horizontal
                // padding.
                style.Padding = this._ribbonControl.LogicalToDeviceThickness(new Thickness(4, 0));
                style.VerticalAlignment = Alignment.Center;
                style.ChildSpacing = new Size(0, 1);
                this[XGroupStyles.GroupContentArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.Padding = this._ribbonControl.LogicalToDeviceThickness(new Thickness(4, 0));
                this[XGroupStyles.GroupItemSeparator] = style;
                ds = new C1.Framework.DynamicStyle(style);
                ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.ItemSeparator);
                // The in-group item separator has a 4/7/4/7 border over the ItemSeparator color.
                // Its top and bottom inset is larger than the toolbar separator's.
                ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 7, 4, 7);
                style.Freeze(ds);

                style = new Style(this);
                // HiddenItemSeparator is stored with no settings and only frozen with
                // DynamicStyle.Empty.
                this[XGroupStyles.HiddenItemSeparator] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Spread;
                style.VerticalAlignment = Alignment.Spread;
                this[XGroupStyles.GroupCaptionArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // GroupLabelArea and TrimmedLabelArea share the same 4/0/2/1 padding. One centers
                // the label horizontally and the other spreads it.
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 0, 2, 1);
                this[XGroupStyles.GroupLabelArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Spread;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 0, 2, 1);
                this[XGroupStyles.TrimmedLabelArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // The group caption uses fontGroup and its own padding flag. The
                // GroupTextFontHeight computed above comes from the same font.
                style.Font = fontGroup;
                style.FontPadding = fontPaddingGroupText;
                style.HorizontalAlignment = Alignment.Center;
                style.HotkeyPrefix = HotkeyPrefix.Hide;
                style.WordWrap = false;
                this[XGroupStyles.GroupLabelText] = style;

                style = new Style(this);
                // The launcher's outer cell keeps it at the bottom. The inner cell pads its
                // unscaled, centered back image by 4 units on every side.
                style.VerticalAlignment = Alignment.Far;
                this[XGroupStyles.LauncherOuter] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4);
                style.BackImageAlignment = ImageAlignment.Center;
                style.BackImageScaling = ImageScaling.None;
                this[XGroupStyles.LauncherInner] = style;
            }
            else
            {
                style = new Style(this);
                // Runs only for a control that is not a C1Ribbon. The status bar takes the default
                // text font and a one-unit top border in the StatusBarBorder color over the
                // StatusBar brush.
                style.Font = rs.FontSet[StyleFont.Text].GetFont(fontBox);
                this[XStatusBarStyles.StatusBar] = style;
                ds = new C1.Framework.DynamicStyle(style);
                ds.Border = new Thickness(0, 1, 0, 0);
                ds.BorderBrush = set1.GetBrush(StyleColor.StatusBarBorder);
                ds.BackBrushProvider = set2.GetBrushProvider(StyleBrush.StatusBar);
                style.Freeze(ds);

                style = new Style(this);
                // The notifications area keeps its items at the near edge, and the view-controls
                // area centers its items vertically.
                style.VerticalAlignment = Alignment.Center;
                style.HorizontalAlignment = Alignment.Near;
                this[XStatusBarStyles.NotificationsArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.VerticalAlignment = Alignment.Center;
                this[XStatusBarStyles.ViewControlsArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                // AreaSeparator and SizingGrip are stored with no settings and only frozen with
                // DynamicStyle.Empty.
                this[XStatusBarStyles.AreaSeparator] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                this[XStatusBarStyles.SizingGrip] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.VerticalAlignment = Alignment.Spread;
                style.HorizontalAlignment = Alignment.Spread;
                // The sizing grip area has 2 units of left padding and 8 of top padding inside a
                // spread layout.
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2, 8, 0, 0);
                this[XStatusBarStyles.SizingGripArea] = style;
                style.Freeze(DynamicStyle.Empty);

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                // StatusButton and StatusSplitButton share 3/2/3/0 padding and 3 units between
                // image and text. StatusSplitDropDown uses 2 units on its left.
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 2, 3, 0);
                this[XStatusBarStyles.StatusButton] = style;

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Spread;
                this[XStatusBarStyles.StatusSplit] = style;

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 2, 3, 0);
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
                this[XStatusBarStyles.StatusSplitButton] = style;

                style = new Style(this);
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2, 2, 3, 0);
                this[XStatusBarStyles.StatusSplitDropDown] = style;

                style = new Style(this);
                style.VerticalAlignment = Alignment.Spread;
                // The separator's margins come from the StatusBarSeparatorHorizontalPadding and
                // StatusBarSeparatorVerticalPadding constants. It is painted in the
                // StatusBarSeparator color.
                style.Margins = _ribbonControl.LogicalToDeviceThickness(
                    new Thickness(set3[StyleConst.StatusBarSeparatorHorizontalPadding], set3[StyleConst.StatusBarSeparatorVerticalPadding]));
                this[XStatusBarStyles.ItemSeparator] = style;
                ds = new C1.Framework.DynamicStyle(style);
                ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.StatusBarSeparator);
                style.Freeze(ds);

                style = new Style(this);
                // TextArea centers its content and uses the same padding and spacing as the status
                // buttons.
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 2, 3, 0);
                style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
                this[XStatusBarStyles.TextArea] = style;
                style.Freeze(DynamicStyle.Empty);
            }

            // Everything from here on runs for every control type, filling the categories the
            // constructor always allocates.
            style = new Style(this);
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Spread;
            this[XCommonStyles.FarHContents] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // SpreadContents and SpreadContentsIndent differ only in the 4-unit left margin of the
            // indented one.
            style.HorizontalAlignment = Alignment.Spread;
            style.VerticalAlignment = Alignment.Spread;
            this[XCommonStyles.SpreadContents] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Spread;
            style.VerticalAlignment = Alignment.Spread;
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 0, 0, 0);
            this[XCommonStyles.SpreadContentsIndent] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // CenteredText and NormalText both use the default text font, hidden mnemonics and no
            // wrapping. They differ only in horizontal alignment.
            style.Font = font;
            style.FontPadding = fontPaddingText;
            style.HorizontalAlignment = Alignment.Center;
            style.HotkeyPrefix = HotkeyPrefix.Hide;
            style.WordWrap = false;
            this[XCommonStyles.CenteredText] = style;

            style = new Style(this);
            style.Font = font;
            style.FontPadding = fontPaddingText;
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 0);
            style.HorizontalAlignment = Alignment.Near;
            style.HotkeyPrefix = HotkeyPrefix.Hide;
            style.WordWrap = false;
            this[XCommonStyles.NormalText] = style;

            // ConfigText is whatever Clone returns for the NormalText style stored just above. The
            // setter then stamps it with the ConfigText name. This line must stay directly after
            // NormalText, since it reads the local style variable.
            style = style.Clone();
            this[XCommonStyles.ConfigText] = style;

            style = new Style(this);
            // OuterText and OuterTextWithHotKey differ only in HotkeyPrefix: Hide for the first,
            // Show for the second, which draws the mnemonic underline.
            style.Font = font;
            style.FontPadding = fontPaddingText;
            style.HorizontalAlignment = Alignment.Near;
            style.HotkeyPrefix = HotkeyPrefix.Hide;
            style.WordWrap = false;
            this[XCommonStyles.OuterText] = style;

            style = new Style(this);
            style.Font = font;
            style.FontPadding = fontPaddingText;
            style.HorizontalAlignment = Alignment.Near;
            style.HotkeyPrefix = HotkeyPrefix.Show;
            style.WordWrap = false;
            this[XCommonStyles.OuterTextWithHotKey] = style;

            style = new Style(this);
            // The inner button images add one unit of bottom margin that ButtonImage and
            // ButtonImageFlip below do not have.
            style.ImageAlignment = ImageAlignment.Center;
            style.ImageScaling = ImageScaling.None;
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 1);
            this[XCommonStyles.InnerButtonImage] = style;

            style = new Style(this);
            style.ImageAlignment = ImageAlignment.Center;
            style.ImageScaling = ImageScaling.None;
            style.ImageAllowFlip = true;
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 1);
            this[XCommonStyles.InnerButtonImageFlip] = style;

            style = new Style(this);
            style.ImageScaling = ImageScaling.None;
            style.ImageAlignment = ImageAlignment.Center;
            this[XCommonStyles.ButtonImage] = style;

            style = new Style(this);
            style.ImageScaling = ImageScaling.None;
            style.ImageAlignment = ImageAlignment.Center;
            style.ImageAllowFlip = true;
            this[XCommonStyles.ButtonImageFlip] = style;

            // These lines read ButtonImage and ButtonImageFlip back through the getter, so they
            // must come after both are stored in this pass. Otherwise they would clone the
            // previous pass's styles, or hit null on the first Refresh.
            this[XCommonStyles.ConfigButtonImage] = this[XCommonStyles.ButtonImage].Clone();
            this[XCommonStyles.ConfigButtonImageFlip] = this[XCommonStyles.ButtonImageFlip].Clone();

            // The outer button images are cloned from the same two common styles, and each clone
            // is named by the setter after its own slot.
            this[XCommonStyles.OuterButtonImage] = this[XCommonStyles.ButtonImage].Clone();
            this[XCommonStyles.OuterButtonImageFlip] = this[XCommonStyles.ButtonImageFlip].Clone();


            style = new Style(this);
            // DropDownToggleGroup spreads its children horizontally.
            style.HorizontalAlignment = Alignment.Spread;
            this[XCommonStyles.DropDownToggleGroup] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // DropDownArrow draws an unscaled, centered back image with 1 unit of horizontal
            // padding.
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(1, 0));
            this[XCommonStyles.DropDownArrow] = style;

            // ToolBarArrow is cloned from the DropDownArrow style still held in the local
            // variable, so it must stay right after that block.
            this[XCommonStyles.ToolBarArrow] = style.Clone();

            style = new Style(this);
            // OuterDropDownArrow is built from scratch with the same settings as DropDownArrow,
            // not cloned from it.
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(1, 0));
            this[XCommonStyles.OuterDropDownArrow] = style;

            style = new Style(this);
            // ToolBar keeps its items at the near edge and spreads them vertically.
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Spread;
            this[XCommonStyles.ToolBar] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(4, 0));
            this[XCommonStyles.ToolBarSeparator] = style;
            ds = new C1.Framework.DynamicStyle(style);
            ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.ItemSeparator);
            // The toolbar separator's DynamicStyle uses a 4/0/4/1 border over the ItemSeparator
            // color, with 4 units of horizontal padding.
            ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 0, 4, 1);
            style.Freeze(ds);

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Spread;
            style.VerticalAlignment = Alignment.Spread;
            // MoreSpreadContents spreads like SpreadContents but adds one unit of padding above
            // and below.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 1);
            this[XCommonStyles.MoreSpreadContents] = style;
            style.Freeze(DynamicStyle.Empty);

            //
            //  Element Styles
            //

            style = new Style(this);
            style.VerticalAlignment = Alignment.Spread;
            // The track bar's outer cell adds one unit of top padding, and its inner cell spreads
            // vertically.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 0);
            this[XElementStyles.TrackBarOuter] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.VerticalAlignment = Alignment.Spread;
            this[XElementStyles.TrackBarInner] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // The track bar's end buttons draw unscaled, centered images with 4 units of
            // horizontal padding.
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(4, 0));
            this[XElementStyles.TrackBarButton] = style;

            style = new Style(this);
            style.VerticalAlignment = Alignment.Center;
            style.HorizontalAlignment = Alignment.Near;
            this[XElementStyles.TrackBarSlider] = style;

            style = new Style(this);
            // TrackBarThumb is stored with no settings at all.
            this[XElementStyles.TrackBarThumb] = style;

            style = new Style(this);
            style.VerticalAlignment = Alignment.Center;
            // The progress bar's outer cell centers the bar vertically with small side padding.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2, 1, 2, 0);
            this[XElementStyles.ProgressBarOuter] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // The inner padding is the ProgressBarPadding constant scaled to device units and
            // applied on every side.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(
                rs.ConstSet[StyleConst.ProgressBarPadding]);
            this[XElementStyles.ProgressBarInner] = style;

            style = new Style(this);
            // The progress fill tiles its back image rather than stretching it.
            style.BackImageScaling = ImageScaling.Tile;
            this[XElementStyles.ProgressBarProgress] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            // LargeButton stacks its content centered from the top inside 3/3/3/1 padding.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 3, 3, 1);
            this[XElementStyles.LargeButton] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
            // MediumButton and SmallButton both put 3 units between image and text. MediumButton
            // pads 8 units horizontally and 3 vertically, while SmallButton pads 3 on every side.
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(8, 3));
            this[XElementStyles.MediumButton] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3);
            this[XElementStyles.SmallButton] = style;

            // ToolBarButton is cloned from the SmallButton style still held in the local variable,
            // so it starts with the same 3-unit padding and spacing.
            this[XElementStyles.ToolBarButton] = style.Clone();

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            // VerticalButton is the only element style whose child spacing has a vertical part, 1
            // unit, for its stacked image and text.
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 1));
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(3, 1));
            this[XElementStyles.VerticalButton] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
            // MoreButton pads 8 units on every side around its centered content.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(8);
            this[XElementStyles.MoreButton] = style;

            style = new Style(this);
            style.VerticalAlignment = Alignment.Center;
            // Text2ArrowCell puts 3 units between its text and arrow and centers them vertically.
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
            this[XElementStyles.Text2ArrowCell] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            // The check box image gets a 1-unit margin on the left and top and 2 on the right and
            // bottom.
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1, 1, 2, 2);
            this[XElementStyles.CheckBoxImage] = style;


            style = new Style(this);
            style.HorizontalAlignment = Alignment.Spread;
            style.VerticalAlignment = Alignment.Near;
            // LargeSplit stacks its parts with one unit between them. The button half pads 3 units
            // on top and none below, and the drop-down half pads 1 unit below and none on top.
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(0, 1));
            this[XElementStyles.LargeSplit] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 3, 3, 0);
            this[XElementStyles.LargeSplitButton] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 0, 3, 1);
            this[XElementStyles.LargeSplitDropDown] = style;

            style = new Style(this);
            // MediumSplit keeps its parts in a row and spreads them vertically. Its button and
            // drop-down halves center vertically with 3 units of padding above and below.
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Spread;
            this[XElementStyles.MediumSplit] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(8, 3));
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
            this[XElementStyles.MediumSplitButton] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(6, 3, 7, 3);
            this[XElementStyles.MediumSplitDropDown] = style;

            style = new Style(this);
            // The vertical split's button half pads 1 unit on top, and its drop-down half pads 2
            // below.
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 1, 3, 0);
            this[XElementStyles.VerticalSplitButton] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 0, 3, 2);
            this[XElementStyles.VerticalSplitDropDown] = style;

            style = new Style(this);
            // SmallSplit keeps its parts in a row and spreads them vertically.
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Spread;
            this[XElementStyles.SmallSplit] = style;

            // Each ToolBarSplit style clones the small split style held in the local variable just
            // before it, so each clone line must stay directly after the block it copies.
            this[XElementStyles.ToolBarSplit] = style.Clone();

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3);
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
            // SmallSplitButton repeats SmallButton's 3-unit padding and spacing.
            this[XElementStyles.SmallSplitButton] = style;

            this[XElementStyles.ToolBarSplitButton] = style.Clone();

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            // The small drop-down half pads 2 units on the left and 3 elsewhere.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2, 3, 3, 3);
            this[XElementStyles.SmallSplitDropDown] = style;

            this[XElementStyles.ToolBarSplitDropDown] = style.Clone();

            //
            //  Combo Edit Styles
            //

            style = new Style(this);
            // The combo edit row keeps its parts at the near edge and centered vertically, 3 units
            // apart, with 1 unit of right padding.
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 1, 0);
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(3, 0));
            this[XComboEditStyles.ComboEdit] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // TextBoxPanel centers the text box with 3 units of horizontal and 1 of vertical
            // padding. ComboPanel pads 1 unit on every side and spreads vertically.
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(3, 1));
            style.VerticalAlignment = Alignment.Center;
            this[XComboEditStyles.TextBoxPanel] = style;

            style = new Style(this);
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1);
            style.VerticalAlignment = Alignment.Spread;
            this[XComboEditStyles.ComboPanel] = style;

            style = new Style(this);
            // ComboTextPanel pads 2 units horizontally and centers its content; it is frozen,
            // while the panels around it are not.
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(2, 0));
            style.VerticalAlignment = Alignment.Center;
            this[XComboEditStyles.ComboTextPanel] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // ComboDropDown and CalendarDropDown differ only in padding: 3 on every side versus
            // 3/1/2/1.
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3);
            this[XComboEditStyles.ComboDropDown] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 1, 2, 1);
            this[XComboEditStyles.CalendarDropDown] = style;

            style = new Style(this);
            // The up-down outer panel pads 1 unit around a vertically centered content. The text
            // panel adds 2 units on its left and 2 units between its children.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1);
            style.VerticalAlignment = Alignment.Center;
            this[XComboEditStyles.UpDownOuterPanel] = style;

            style = new Style(this);
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(2, 0));
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2, 0, 0, 0);
            style.VerticalAlignment = Alignment.Center;
            this[XComboEditStyles.UpDownTextPanel] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // SpinPanel has a single unit of left padding and nothing else.
            style.Padding = new Thickness(1, 0, 0, 0);
            this[XComboEditStyles.SpinPanel] = style;

            style = new Style(this);
            // The up and down spin buttons share 4 units of horizontal padding and vertical
            // centering.
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(4, 0));
            style.VerticalAlignment = Alignment.Center;
            this[XComboEditStyles.SpinUpButton] = style;

            style = new Style(this);
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(4, 0));
            style.VerticalAlignment = Alignment.Center;
            this[XComboEditStyles.SpinDownButton] = style;

            style = new Style(this);
            // BoxText takes the default text font but sets no FontPadding. HotkeyPrefix.None gives
            // ampersands in edited text no mnemonic meaning.
            style.Font = font;
            style.VerticalAlignment = Alignment.Center;
            style.HorizontalAlignment = Alignment.Near;
            style.HotkeyPrefix = HotkeyPrefix.None;
            style.WordWrap = false;
            this[XComboEditStyles.BoxText] = style;

            style = new Style(this);
            // The spin arrows draw unscaled, centered back images with one unit of horizontal
            // padding.
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(1, 0));
            this[XComboEditStyles.SpinUpArrow] = style;

            style = new Style(this);
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            style.Padding = _ribbonControl.LogicalToDeviceThickness(new Thickness(1, 0));
            this[XComboEditStyles.SpinDownArrow] = style;

            style = new Style(this);
            // MenuComboBox and MorePaneComboBox both put 6 units between their children. The
            // more-pane one adds one unit of padding above and below and is frozen.
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2, 0, 0, 0);
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(6, 0));
            this[XComboEditStyles.MenuComboBox] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2, 1, 0, 1);
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(6, 0));
            this[XComboEditStyles.MorePaneComboBox] = style;
            style.Freeze(DynamicStyle.Empty);

            //
            //  Drop Down Styles
            //

            style = new Style(this);
            // The drop-down scroll bar root is stored with no settings and only frozen with
            // DynamicStyle.Empty.
            this[XDropDownStyles.ScrollBar] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // Scroll arrows draw unscaled, centered back images inside centered scroll buttons.
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            this[XDropDownStyles.ScrollArrow] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            this[XDropDownStyles.ScrollBarButton] =  style ;

            style = new Style(this);
            // ScrollBarThumb and ScrollBarPage are stored with no settings at all.
            this[XDropDownStyles.ScrollBarThumb] = style;

            style = new Style(this);
            this[XDropDownStyles.ScrollBarPage] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 3, 0, 0);
            // The combo grip panels set the SizeNS cursor so the user sees that the list can be
            // resized vertically. The top grip uses 2 units of top padding instead of 3.
            style.Cursor = Cursors.SizeNS;
            this[XDropDownStyles.ComboGripPanel] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 2, 0, 0);
            style.Cursor = Cursors.SizeNS;
            this[XDropDownStyles.ComboGripTopPanel] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // ComboGripHandle is stored with no settings at all.
            this[XDropDownStyles.ComboGripHandle] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            // ComboItem keeps its content at the near edge, centered vertically, with 1 unit of
            // right padding.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 1, 0);
            this[XDropDownStyles.ComboItem] = style;

            style = new Style(this);
            style.Font = font;
            style.FontPadding = fontPaddingText;
            // ComboItemText sits 1 unit down through its top margin. HotkeyPrefix.None leaves item
            // text ampersands without mnemonic meaning.
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 0);
            style.HorizontalAlignment = Alignment.Near;
            style.HotkeyPrefix = HotkeyPrefix.None;
            style.WordWrap = false;
            this[XDropDownStyles.ComboItemText] = style;

            style = new Style(this);
            // The optional image cell pads 4 units except on the right, which has 3.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 4, 3, 4);
            this[XDropDownStyles.OptionalImageCell] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            // ComboLabelCell and ComboLabel2Cell differ in padding: 3/2/2/2 for the first, 4/2/2/1
            // for the second.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(3, 2, 2, 2);
            this[XDropDownStyles.ComboLabelCell] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 2, 2, 1);
            this[XDropDownStyles.ComboLabel2Cell] = style;
            style.Freeze(DynamicStyle.Empty);


            style = new Style(this);
            // The drop-down panel spreads horizontally. Its separator has one unit of margin above
            // and below and is painted in the DropDownItemSeparator color.
            style.HorizontalAlignment = Alignment.Spread;
            this[XDropDownStyles.Panel] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 1);
            this[XDropDownStyles.PanelSeparator] = style;
            ds = new C1.Framework.DynamicStyle(style);
            ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.DropDownItemSeparator);
            style.Freeze(ds);

            //
            //  Gallery Styles
            //

            style = new Style(this);
            // The gallery root is stored with no settings and only frozen with DynamicStyle.Empty.
            this[XGalleryStyles.Gallery] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // The outer panel's margins use 1 unit horizontally and the ExpandedGalleryPadding
            // constant vertically. Its DynamicStyle adds a one-unit BoxBorder border over the
            // DropDownBackground color.
            style.Margins = _ribbonControl.LogicalToDeviceThickness(
                new Thickness(1, rs.ConstSet[StyleConst.ExpandedGalleryPadding]));
            this[XGalleryStyles.OuterPanel] = style;
            ds = new C1.Framework.DynamicStyle(style);
            ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1);
            ds.BorderBrush = set1.GetBrush(StyleColor.BoxBorder);
            ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.DropDownBackground);
            style.Freeze(ds);

            style = new Style(this);
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            // The up, down and drop-down gallery buttons share a 1-unit right margin. Only the
            // first adds 1 on top and only the last adds 1 at the bottom.
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 1, 0);
            this[XGalleryStyles.UpScrollButton] = style;

            style = new Style(this);
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 1, 0);
            this[XGalleryStyles.DownScrollButton] = style;

            style = new Style(this);
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 1, 1);
            this[XGalleryStyles.DropDownButton] = style;

            style = new Style(this);
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            // The gallery grip handle draws an unscaled, centered back image with 1 unit of
            // padding.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1);
            this[XGalleryStyles.GripHandle] = style;

            style = new Style(this);
            // GripPanel sits in the far corner on both axes. TopGripPanel keeps the far horizontal
            // edge but stays at the top, with 1 unit of padding.
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Far;
            this[XGalleryStyles.GripPanel] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Near;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1);
            this[XGalleryStyles.TopGripPanel] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // ItemOuter spreads in both directions. ItemInner centers the item's content with 2
            // units between its children and a 4-unit margin on every side.
            style.HorizontalAlignment = Alignment.Spread;
            style.VerticalAlignment = Alignment.Spread;
            this[XGalleryStyles.ItemOuter] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(2, 0));
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4);
            this[XGalleryStyles.ItemInner] = style;

            //
            //  Calendar Styles
            //

            style = new Style(this);
            // The calendar's pane grid pads 2 units on every side.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2);
            this[XCalendarStyles.PaneGrid] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // The calendar header spreads vertically, leaves 3 units below itself, and paints with
            // the CalendarHeader brush.
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 3);
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Spread;
            this[XCalendarStyles.Header] = style;
            ds = new C1.Framework.DynamicStyle(style);
            ds.BackBrushProvider  = set2.GetBrushProvider(StyleBrush.CalendarHeader);
            style.Freeze(ds);

            style = new Style(this);
            style.Font = font;
            // HeaderText takes the default text font. Its DynamicStyle sets only the fore color,
            // CalendarHeaderText.
            style.FontPadding = fontPaddingText;
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            this[XCalendarStyles.HeaderText] = style;
            ds = new C1.Framework.DynamicStyle(style);
            ds.ForeColor = set1[StyleColor.CalendarHeaderText];
            style.Freeze(ds);

            style = new Style(this);
            // PrevButton and NextButton mirror each other: the 6-unit side sits toward the month
            // title and the 5-unit side toward the outer edge.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(5, 5, 6, 5);
            style.VerticalAlignment = Alignment.Center;
            this[XCalendarStyles.PrevButton] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(6, 5, 5, 5);
            style.VerticalAlignment = Alignment.Center;
            this[XCalendarStyles.NextButton] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // The prev/next arrow draws an unscaled, centered back image.
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            this[XCalendarStyles.PrevNextArrow] = style;

            style = new Style(this);
            style.Font = font;
            style.FontPadding = fontPaddingText;
            // The day-of-week header aligns its text to the far edge. It draws a one-unit bottom
            // border in the DropDownItemSeparator color, with the CalendarText fore color.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 1, 4, 2);
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Center;
            style.WordWrap = false;
            this[XCalendarStyles.DayHeader] = style;
            ds = new C1.Framework.DynamicStyle(style);
            ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 1);
            ds.BorderBrush = set1.GetBrush(StyleColor.DropDownItemSeparator);
            ds.ForeColor = set1[StyleColor.CalendarText];
            style.Freeze(ds);

            style = new Style(this);
            style.Font = font;
            style.FontPadding = fontPaddingText;
            // Day, DayToday and DayTrail get identical settings here: default font, far alignment,
            // 0/2/4/2 padding, no wrapping. They are still separate objects in separate slots.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 2, 4, 2);
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Center;
            style.WordWrap = false;
            this[XCalendarStyles.Day] = style;

            style = new Style(this);
            style.Font = font;
            style.FontPadding = fontPaddingText;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 2, 4, 2);
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Center;
            style.WordWrap = false;
            this[XCalendarStyles.DayToday] = style;

            style = new Style(this);
            style.Font = font;
            style.FontPadding = fontPaddingText;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 2, 4, 2);
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Center;
            style.WordWrap = false;
            this[XCalendarStyles.DayTrail] = style;

            style = new Style(this);
            // DayCell and DayCellFocused both spread in both directions and are stored without a
            // Freeze call.
            style.HorizontalAlignment = Alignment.Spread;
            style.VerticalAlignment = Alignment.Spread;
            this[XCalendarStyles.DayCell] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Spread;
            style.VerticalAlignment = Alignment.Spread;
            this[XCalendarStyles.DayCellFocused] = style;

            style = new Style(this);
            // The bottom cell leaves 4 units above its content, under a one-unit top border in the
            // DropDownItemSeparator color.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 4, 0, 0);
            style.HorizontalAlignment = Alignment.Center;
            this[XCalendarStyles.BottomCell] = style;
            ds = new C1.Framework.DynamicStyle(style);
            ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 0);
            ds.BorderBrush = set1.GetBrush(StyleColor.DropDownItemSeparator);
            style.Freeze(ds);

            style = new Style(this);
            style.VerticalAlignment = Alignment.Center;
            // TodayDemo puts 6 units between its marker and text. TodayDemoText uses the default
            // font with the CalendarText fore color.
            style.ChildSpacing = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(new Size(6, 0));
            this[XCalendarStyles.TodayDemo] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.Font = font;
            style.FontPadding = fontPaddingText;
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            this[XCalendarStyles.TodayDemoText] = style;
            ds = new C1.Framework.DynamicStyle(style);
            ds.ForeColor = set1[StyleColor.CalendarText];
            style.Freeze(ds);

            //
            //  All New Menu Styles
            //

            style = new Style(this);
            // A menu item spreads across the menu's width, centers its cells vertically and pads 2
            // units on every side.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2);
            style.HorizontalAlignment = Alignment.Spread;
            style.VerticalAlignment = Alignment.Center;
            this[XMenuStyles.MenuItem] = style;

            style = new Style(this);
            // The image cell keeps its image at the top-left. The toggle image cell centers an
            // unscaled back image instead.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Near;
            this[XMenuStyles.MenuImageCell] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2);
            this[XMenuStyles.MenuToggleImageCell] = style;

            style = new Style(this);
            // The label cell pads 7 units on its left and 6 on its right, between the image column
            // and the shortcut column.
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(7, 0, 6, 0);
            this[XMenuStyles.MenuLabelCell] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // The shortcut cell aligns to the far edge with no wrapping, and 8 units on its left
            // keep it away from the label.
            style.HorizontalAlignment = Alignment.Far;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(8, 0, 2, 0);
            style.WordWrap = false;
            this[XMenuStyles.MenuShortcutCell] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            // The submenu arrow cell pads 7 units on the left, and its arrow element draws an
            // unscaled, centered back image.
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(7, 1, 5, 0);
            this[XMenuStyles.SubmenuArrowCell] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.BackImageAlignment = ImageAlignment.Center;
            style.BackImageScaling = ImageScaling.None;
            this[XMenuStyles.SubmenuArrowElement] = style;

            style = new Style(this);
            // MenuSplit spreads both ways. Its button half pads 2/2/1/2, and its drop-down half
            // pads 0/2/2/2, so the halves meet with little space between them.
            style.HorizontalAlignment = Alignment.Spread;
            style.VerticalAlignment = Alignment.Spread;
            this[XMenuStyles.MenuSplit] = style;

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2, 2, 1, 2);
            this[XMenuStyles.MenuSplitButton] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 2, 2, 2);
            this[XMenuStyles.MenuSplitDropDown] = style;

            style = new Style(this);
            // LabelText and MenuText share font, margin and alignment. LabelText shows the
            // mnemonic underline through HotkeyPrefix.Show, and MenuText hides it.
            style.Font = font;
            style.FontPadding = fontPaddingText;
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 0);
            style.HorizontalAlignment = Alignment.Near;
            style.HotkeyPrefix = HotkeyPrefix.Show;
            style.WordWrap = false;
            this[XMenuStyles.LabelText] = style;

            style = new Style(this);
            style.Font = font;
            style.FontPadding = fontPaddingText;
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 0);
            style.HorizontalAlignment = Alignment.Near;
            style.HotkeyPrefix = HotkeyPrefix.Hide;
            style.WordWrap = false;
            this[XMenuStyles.MenuText] = style;

            style = new Style(this);
            // BoldText uses the bold menu font and its padding flag. MenuBoldFontHeight was
            // computed from the same font.
            style.Font = fontBold;
            style.FontPadding = fontPaddingMenuBold;
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 0);
            style.HorizontalAlignment = Alignment.Near;
            style.HotkeyPrefix = HotkeyPrefix.Hide;
            style.WordWrap = false;
            this[XMenuStyles.BoldText] = style;

            style = new Style(this);
            // HeaderText uses the menu header font and its flag, with 2 units of left and 3 of top
            // padding.
            style.Font = fontHeader;
            style.FontPadding = fontPaddingMenuHeader;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2, 3, 0, 1);
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 0);
            style.HorizontalAlignment = Alignment.Near;
            style.HotkeyPrefix = HotkeyPrefix.Hide;
            style.WordWrap = false;
            this[XMenuStyles.HeaderText] = style;

            style = new Style(this);
            // The header panel pads 5/2/4/2 and leaves one unit of margin below itself.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(5, 2, 4, 2);
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 1);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            this[XMenuStyles.HeaderPanel] = style;

            style = new Style(this);
            // The scrollable stack spreads horizontally and starts at the top; its scroll buttons
            // center their arrows.
            style.HorizontalAlignment = Alignment.Spread;
            style.VerticalAlignment = Alignment.Near;
            this[XMenuStyles.ScrollableStack] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            this[XMenuStyles.StackScrollButton] = style;

            style = new Style(this);
            // Each scroll arrow gets one unit of margin on the side facing the content it scrolls
            // toward: right for horizontal previous, left for horizontal next, bottom for vertical
            // previous, top for vertical next.
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 1, 0);
            this[XMenuStyles.StackScrollArrowHPrev] = style;

            style = new Style(this);
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(1, 0, 0, 0);
            this[XMenuStyles.StackScrollArrowHNext] = style;

            style = new Style(this);
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 1);
            this[XMenuStyles.StackScrollArrowVPrev] = style;

            style = new Style(this);
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 1, 0, 0);
            this[XMenuStyles.StackScrollArrowVNext] = style;

            style = new Style(this);
            // The large image panel keeps its image at the top. The large label cell pads 4/3/8/2
            // around a vertically centered label.
            style.VerticalAlignment = Alignment.Near;
            this[XMenuStyles.LargeImagePanel] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 3, 8, 2);
            this[XMenuStyles.LargeLabelCell] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.HorizontalAlignment = Alignment.Near;
            // The description cell pads 4 units on the left and 4 below. DescriptionElement is the
            // only text style here with WordWrap on, so long descriptions break into lines.
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(4, 0, 2, 4);
            this[XMenuStyles.DescriptionCell] = style;
            style.Freeze(DynamicStyle.Empty);

            style = new Style(this);
            style.Font = font;
            style.FontPadding = fontPaddingText;
            style.HotkeyPrefix = HotkeyPrefix.None;
            style.WordWrap = true;
            this[XMenuStyles.DescriptionElement] = style;

            style = new Style(this);
            // The menu separator's left margin comes from the MenuSeparatorLeftPadding constant,
            // and the large separator's from LargeMenuSeparatorLeftPadding. Both are painted in
            // the DropDownItemSeparator color.
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(set3[StyleConst.MenuSeparatorLeftPadding], 1, 0, 1);
            this[XMenuStyles.ItemSeparator] = style;
            ds = new C1.Framework.DynamicStyle(style);
            ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.DropDownItemSeparator);
            style.Freeze(ds);

            style = new Style(this);
            style.Margins = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(set3[StyleConst.LargeMenuSeparatorLeftPadding], 1, 0, 1);
            this[XMenuStyles.LargeItemSeparator] = style;
            ds = new C1.Framework.DynamicStyle(style);
            ds.BackBrushProvider = set1.GetBrushProvider(StyleColor.DropDownItemSeparator);
            style.Freeze(ds);

            // These read the common ButtonImage and ButtonImageFlip stored earlier in this pass,
            // so the common block must run first. Each clone is named after its menu slot.
            this[XMenuStyles.AppSubButtonImage] = this[XCommonStyles.ButtonImage].Clone();
            this[XMenuStyles.AppSubButtonImageFlip] = this[XCommonStyles.ButtonImageFlip].Clone();

            style = new Style(this);
            // AppSubSplitButton spreads horizontally, unlike MenuSplitButton, and uses the same
            // 2/2/1/2 padding.
            style.HorizontalAlignment = Alignment.Spread;
            style.VerticalAlignment = Alignment.Center;
            style.Padding = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(2, 2, 1, 2);
            this[XMenuStyles.AppSubSplitButton] = style;
            style.Freeze(DynamicStyle.Empty);

            // The last two menu slots are also clones of the common button images. They are taken
            // after every other slot is filled and end the pass.
            this[XMenuStyles.MenuButtonImage] = this[XCommonStyles.ButtonImage].Clone();
            this[XMenuStyles.MenuButtonImageFlip] = this[XCommonStyles.ButtonImageFlip].Clone();
        }

        #endregion
    }
}
