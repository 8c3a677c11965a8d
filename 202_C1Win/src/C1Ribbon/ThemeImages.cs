/*
 * Loads, caches and slices the bitmaps that paint ribbon, toolbar, status bar and form-frame parts
 * for each VisualStyle, and keeps three per-theme color tables. A static constructor records the
 * name arrays and member counts of many enums: names build the string keys, and counts tell the
 * Util extract helpers how many frames a sheet holds. GetInstance hands out one lazily created
 * instance per style, which reads '<Style>.<key>.png' resources on first use. LoadCustomImages
 * reads a binary stream for an Office2007 style and overwrites colors, QAT images and that style's
 * image cache in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using SmartAssembly.Attributes;
using System.Windows.Forms.VisualStyles;


namespace C1.Win.C1Ribbon
{
    #region ThemeImages
    /// <summary>
    /// A class for caching the theme images that
    /// are compiled in the resource.
    /// </summary>
    public class ThemeImages
    {

        #region Cache
        /// <summary>
        /// One ThemeImages per VisualStyle, indexed by the style's integer value and filled lazily
        /// by GetInstance, which LoadCustomImages also uses. The array length is the number of
        /// VisualStyle names, so style values must run from zero without gaps or some styles would
        /// index past the end.
        /// </summary>
        private static ThemeImages[] _cache;

        // Cache colored application button images
        private static Dictionary<string, Image> _coloredButtonImages;
        // Cache qat images
        private static Dictionary<string, Image> _qatImages;

        // Save the original theme colors.
        private static Color[] _blackThemeColors;
        /// <summary>
        /// These tables and _blackThemeColors above are written in place by LoadCustomImages, not
        /// swapped for new arrays. The Get...ThemeColor accessors therefore return the loaded
        /// colors to every caller from that point on.
        /// </summary>
        private static Color[] _blueThemeColors;
        private static Color[] _silverThemeColors;

        // Names of enum items.
        private static string[] _ribbonItemNames;
        /// <summary>
        /// Parallel name arrays: entry i is the name of the enum member whose value is i. The key
        /// builders index them with (int)value, so this holds only while each enum keeps implicit
        /// consecutive values starting at zero.
        /// </summary>
        private static string[] _toolBarItemNames;
        private static string[] _toolBarItemPositionNames;
        /// <summary>
        /// _coloredButtonNames and the two QAT name arrays serve the static caches used by
        /// GetColoredAppButton and GetOldStyleQat, which belong to no ThemeImages instance.
        /// </summary>
        private static string[] _coloredButtonNames;
        private static string[] _qatStyleNames;
        private static string[] _qatItemNames;

        // Caching state counts.
        private static int _appButtonStateCount;
        /// <summary>
        /// Each count is the number of names of its enum and is passed to the Util extract helpers
        /// as the number of frames in a sheet. Adding a member to one of these enums changes how
        /// every sheet using that count is cut, so the embedded images need a matching extra frame.
        /// </summary>
        private static int _appMenuBorderCount;
        private static int _appMenuBottomButtonStateCount;
        private static int _buttonStateCount;
        private static int _checkBoxStateCount;
        private static int _collapsedGroupStateCount;
        private static int _comboBoxDropDownStateCount;
        private static int _datePickerDropDownArrowStateCount;
        private static int _dayCellStateCount;
        private static int _dialogLauncherStateCount;
        private static int _dropDownArrowStateCount;
        private static int _expandedGroupStateCount;
        private static int _galleryBackgroundStateCount;
        private static int _galleryButtonStateCount;
        private static int _galleryResizeGripperStyleCount;
        private static int _gripPanelStyleCount;
        private static int _groupOnQatStateCount;
        private static int _imageCellStyleCount;
        private static int _keyTipBackgroundStateCount;
        private static int _maximizedMdiButtonCount;
        private static int _monthYearButtonStateCount;
        private static int _progressBarProgressStateCount;
        private static int _qatDropDownArrowStateCount;
        private static int _qatShevronArrowStateCount;
        private static int _ribbonMinimizeButtonStateCount;
        /// <summary>
        /// _ribbonTabColorCount is the full frame count for the tab-color sheets. GetContextTab and
        /// the 2010-style GetTabContainer use it minus one, because their sheets skip the first
        /// color.
        /// </summary>
        private static int _ribbonTabColorCount;
        private static int _ribbonTabStateCount;
        private static int _scrollBarArrowStateCount;
        private static int _scrollBarButtonStateCount;
        private static int _scrollBarGripperStateCount;
        private static int _scrollBarThumbStateCount;
        private static int _scrollBarTrackStateCount;
        private static int _sliderButtonStateCount;
        private static int _sliderThumbStateCount;
        private static int _spinUpDownArrowStateCount;
        private static int _spinUpDownButtonStateCount;
        private static int _splitButtonStateCount;
        private static int _splitDropDownStateCount;
        private static int _splitLargeDropDownStateCount;
        private static int _stackScrollArrowStateCount;
        private static int _stackScrollButtonStateCount;
        private static int _subMenuArrowStateCount;
        private static int _textAreaStateCount;
        private static int _toggleButtonStateCount;
        private static int _toolBarButtonStateCount;
        private static int _toolBarSplitButtonStateCount;
        private static int _toolBarSplitDropDownStateCount;
        private static int _toolBarSplitOuterStateCount;
        private static int _toolBarToggleButtonStateCount;
        private static int _windowButtonBackgroundStateCount;
        private static int _windowButtonImageStateCount;
        private static int _windowCaptionBackgroundStateCount;
        private static int _windowCornerStyleCount;
        private static int _windowSideBorderStyleCount;
        private static int _windowTopBottomBorderStyleCount;

        /// <summary>
        /// The 16-byte signature a custom image stream must begin with. LoadCustomImages compares
        /// it byte by byte with the first 16 bytes it reads.
        /// </summary>
        private static readonly byte[] _formatGuidBytes = new Guid(0x7A01A40B, 51137, 0x4157, 0x97, 0x52, 0x8E, 0xDC, 0x0B, 0x6B, 0xC8, 0xFA).ToByteArray();

        /// <summary>
        /// Runs once, before the first use of the type, so every table and count exists before any
        /// Get or Load call. The color arrays are allocated before InitThemeColors writes into
        /// them; reversing these steps would throw a NullReferenceException.
        /// </summary>
        static ThemeImages()
        {
            _cache = new ThemeImages[Enum.GetNames(typeof(VisualStyle)).Length];

            // Each table gets one slot per ThemeBrushColor name. Any slot InitThemeColors does not
            // set keeps the default Color value until a custom stream overwrites it.
            int colorCount = Enum.GetNames(typeof(ThemeBrushColor)).Length;

            _blackThemeColors = new Color[colorCount];
            _blueThemeColors = new Color[colorCount];
            _silverThemeColors = new Color[colorCount];

            InitThemeColors();

            // Both dictionaries are static and shared by all styles, unlike the three per-instance
            // caches declared further down.
            _coloredButtonImages = new Dictionary<string, Image>();
            _qatImages = new Dictionary<string, Image>();

            // Enum.GetNames returns names ordered by value. That order matches the integer values
            // used as indexes only while the values are consecutive from zero.
            _ribbonItemNames = Enum.GetNames(typeof(RibbonItem));
            _toolBarItemNames = Enum.GetNames(typeof(ToolBarItem));
            _toolBarItemPositionNames = Enum.GetNames(typeof(ToolBarItemPosition));
            _coloredButtonNames = Enum.GetNames(typeof(ColoredButton));
            _qatStyleNames = Enum.GetNames(typeof(QatStyle));
            _qatItemNames = Enum.GetNames(typeof(QatItem));

            _appButtonStateCount = Enum.GetNames(typeof(AppButtonState)).Length;
            _appMenuBorderCount = Enum.GetNames(typeof(AppMenuBorder)).Length;
            _appMenuBottomButtonStateCount = Enum.GetNames(typeof(AppMenuBottomButtonState)).Length;
            _buttonStateCount = Enum.GetNames(typeof(ButtonState)).Length;
            // This is the WinForms VisualStyles CheckBoxState, fully qualified, so the CheckBox
            // sheet read by GetCheckBox must hold one frame per member of that framework enum.
            _checkBoxStateCount = Enum.GetNames(typeof(System.Windows.Forms.VisualStyles.CheckBoxState)).Length;
            _collapsedGroupStateCount = Enum.GetNames(typeof(CollapsedGroupState)).Length;
            _comboBoxDropDownStateCount = Enum.GetNames(typeof(ComboBoxDropDownState)).Length;
            _datePickerDropDownArrowStateCount = Enum.GetNames(typeof(DatePickerDropDownArrowState)).Length;
            _dayCellStateCount = Enum.GetNames(typeof(DayCellState)).Length;
            _dialogLauncherStateCount = Enum.GetNames(typeof(DialogLauncherState)).Length;
            _dropDownArrowStateCount = Enum.GetNames(typeof(DropDownArrowState)).Length;
            _expandedGroupStateCount = Enum.GetNames(typeof(ExpandedGroupState)).Length;
            _galleryBackgroundStateCount = Enum.GetNames(typeof(GalleryBackgroundState)).Length;
            _galleryButtonStateCount = Enum.GetNames(typeof(GalleryButtonState)).Length;
            _galleryResizeGripperStyleCount = Enum.GetNames(typeof(GalleryResizeGripperStyle)).Length;
            _gripPanelStyleCount = Enum.GetNames(typeof(GripPanelStyle)).Length;
            _groupOnQatStateCount = Enum.GetNames(typeof(GroupOnQatState)).Length;
            _imageCellStyleCount = Enum.GetNames(typeof(ImageCellStyle)).Length;
            _keyTipBackgroundStateCount = Enum.GetNames(typeof(KeyTipBackgroundState)).Length;
            _maximizedMdiButtonCount = Enum.GetNames(typeof(MaximizedMdiButton)).Length;
            _monthYearButtonStateCount = Enum.GetNames(typeof(MonthYearButtonState)).Length;
            _progressBarProgressStateCount = Enum.GetNames(typeof(ProgressBarProgressState)).Length;
            _qatDropDownArrowStateCount = Enum.GetNames(typeof(QatDropDownArrowState)).Length;
            _qatShevronArrowStateCount = Enum.GetNames(typeof(QatShevronArrowState)).Length;
            _ribbonMinimizeButtonStateCount = Enum.GetNames(typeof(RibbonMinimizeButtonState)).Length;
            _ribbonTabColorCount = Enum.GetNames(typeof(RibbonTabColor)).Length;
            _ribbonTabStateCount = Enum.GetNames(typeof(RibbonTabState)).Length;
            _scrollBarArrowStateCount = Enum.GetNames(typeof(ScrollBarArrowState)).Length;
            _scrollBarButtonStateCount = Enum.GetNames(typeof(ScrollBarButtonState)).Length;
            _scrollBarGripperStateCount = Enum.GetNames(typeof(ScrollBarGripperState)).Length;
            _scrollBarThumbStateCount = Enum.GetNames(typeof(ScrollBarThumbState)).Length;
            _scrollBarTrackStateCount = Enum.GetNames(typeof(ScrollBarTrackState)).Length;
            _sliderButtonStateCount = Enum.GetNames(typeof(SliderButtonState)).Length;
            _sliderThumbStateCount = Enum.GetNames(typeof(SliderThumbState)).Length;
            _spinUpDownArrowStateCount = Enum.GetNames(typeof(SpinUpDownArrowState)).Length;
            _spinUpDownButtonStateCount = Enum.GetNames(typeof(SpinUpDownButtonState)).Length;
            _splitButtonStateCount = Enum.GetNames(typeof(SplitButtonState)).Length;
            _splitDropDownStateCount = Enum.GetNames(typeof(SplitDropDownState)).Length;
            _splitLargeDropDownStateCount = Enum.GetNames(typeof(SplitLargeDropDownState)).Length;
            _stackScrollArrowStateCount = Enum.GetNames(typeof(StackScrollArrowState)).Length;
            _stackScrollButtonStateCount = Enum.GetNames(typeof(StackScrollButtonState)).Length;
            _subMenuArrowStateCount = Enum.GetNames(typeof(SubMenuArrowState)).Length;
            _textAreaStateCount = Enum.GetNames(typeof(TextAreaState)).Length;
            _toggleButtonStateCount = Enum.GetNames(typeof(ToggleButtonState)).Length;
            _toolBarButtonStateCount = Enum.GetNames(typeof(ToolBarButtonState)).Length;
            _toolBarSplitButtonStateCount = Enum.GetNames(typeof(ToolBarSplitButtonState)).Length;
            _toolBarSplitDropDownStateCount = Enum.GetNames(typeof(ToolBarSplitDropDownState)).Length;
            _toolBarSplitOuterStateCount = Enum.GetNames(typeof(ToolBarSplitOuterState)).Length;
            _toolBarToggleButtonStateCount = Enum.GetNames(typeof(ToolBarToggleButtonState)).Length;
            _windowButtonBackgroundStateCount = Enum.GetNames(typeof(WindowButtonBackgroundState)).Length;
            _windowButtonImageStateCount = Enum.GetNames(typeof(WindowButtonImageState)).Length;
            _windowCaptionBackgroundStateCount = Enum.GetNames(typeof(WindowCaptionBackgroundState)).Length;
            _windowCornerStyleCount = Enum.GetNames(typeof(WindowCornerStyle)).Length;
            _windowSideBorderStyleCount = Enum.GetNames(typeof(WindowSideBorderStyle)).Length;
            _windowTopBottomBorderStyleCount = Enum.GetNames(typeof(WindowTopBottomBorderStyle)).Length;
        }

        /// <summary>
        /// Sets the built-in colors for the three Office 2007 tables, fourteen ThemeBrushColor
        /// slots in each. LoadCustomImages may later overwrite every slot of one table from a
        /// stream.
        /// </summary>
        private static void InitThemeColors()
        {
            // Color.FromArgb with three arguments gives a fully opaque color; for example (70, 70,
            // 70) is alpha 255 with red, green and blue all 70.
            _blackThemeColors[(int)ThemeBrushColor.ControlText] = Color.FromArgb(70, 70, 70);
            _blackThemeColors[(int)ThemeBrushColor.CaptionLegacy] = Color.White;
            _blackThemeColors[(int)ThemeBrushColor.DropDownArrow] = Color.Black;
            _blackThemeColors[(int)ThemeBrushColor.Focus] = Color.FromArgb(167, 167, 167);
            _blackThemeColors[(int)ThemeBrushColor.FrameDark] = Color.White;
            _blackThemeColors[(int)ThemeBrushColor.GalleryItemBackground] = Color.FromArgb(232, 232, 232);
            _blackThemeColors[(int)ThemeBrushColor.GlassBlack] = Color.White;
            _blackThemeColors[(int)ThemeBrushColor.GroupSeparatorLeft] = Color.FromArgb(239, 239, 239);
            _blackThemeColors[(int)ThemeBrushColor.HotTrack] = Color.FromArgb(174, 209, 255);
            _blackThemeColors[(int)ThemeBrushColor.HotTrackGroupText] = Color.White;
            _blackThemeColors[(int)ThemeBrushColor.HotTrackGroupTextDropped] = Color.FromArgb(225, 225, 225);
            _blackThemeColors[(int)ThemeBrushColor.IconBorder] = Color.FromArgb(70, 70, 70);
            _blackThemeColors[(int)ThemeBrushColor.MenuBackgroundRight] = Color.FromArgb(250, 250, 250);
            _blackThemeColors[(int)ThemeBrushColor.TabText] = Color.FromArgb(233, 234, 238);

            _blueThemeColors[(int)ThemeBrushColor.ControlText] = Color.FromArgb(21, 66, 139);
            _blueThemeColors[(int)ThemeBrushColor.CaptionLegacy] = Color.FromArgb(21, 66, 139);
            _blueThemeColors[(int)ThemeBrushColor.DropDownArrow] = Color.Black;
            _blueThemeColors[(int)ThemeBrushColor.Focus] = Color.FromArgb(167, 167, 167);
            _blueThemeColors[(int)ThemeBrushColor.FrameDark] = Color.FromArgb(62, 106, 170);
            _blueThemeColors[(int)ThemeBrushColor.GalleryItemBackground] = Color.FromArgb(234, 242, 251);
            _blueThemeColors[(int)ThemeBrushColor.GlassBlack] = Color.White;
            _blueThemeColors[(int)ThemeBrushColor.GroupSeparatorLeft] = Color.FromArgb(239, 239, 239);
            _blueThemeColors[(int)ThemeBrushColor.HotTrack] = Color.FromArgb(62, 106, 170);
            _blueThemeColors[(int)ThemeBrushColor.HotTrackGroupText] = Color.FromArgb(105, 112, 121);
            _blueThemeColors[(int)ThemeBrushColor.HotTrackGroupTextDropped] = Color.FromArgb(160, 160, 160);
            _blueThemeColors[(int)ThemeBrushColor.IconBorder] = Color.FromArgb(164, 195, 235);
            _blueThemeColors[(int)ThemeBrushColor.MenuBackgroundRight] = Color.FromArgb(250, 250, 250);
            _blueThemeColors[(int)ThemeBrushColor.TabText] = Color.FromArgb(233, 234, 238);

            _silverThemeColors[(int)ThemeBrushColor.ControlText] = Color.FromArgb(76, 83, 92);
            _silverThemeColors[(int)ThemeBrushColor.CaptionLegacy] = Color.FromArgb(76, 83, 92);
            _silverThemeColors[(int)ThemeBrushColor.DropDownArrow] = Color.Black;
            _silverThemeColors[(int)ThemeBrushColor.Focus] = Color.FromArgb(167, 167, 167);
            _silverThemeColors[(int)ThemeBrushColor.FrameDark] = Color.FromArgb(83, 84, 89);
            _silverThemeColors[(int)ThemeBrushColor.GalleryItemBackground] = Color.FromArgb(232, 234, 236);
            _silverThemeColors[(int)ThemeBrushColor.GlassBlack] = Color.White;
            _silverThemeColors[(int)ThemeBrushColor.GroupSeparatorLeft] = Color.White;
            _silverThemeColors[(int)ThemeBrushColor.HotTrack] = Color.FromArgb(53, 110, 170);
            _silverThemeColors[(int)ThemeBrushColor.HotTrackGroupText] = Color.FromArgb(69, 69, 69);
            _silverThemeColors[(int)ThemeBrushColor.HotTrackGroupTextDropped] = Color.FromArgb(138, 138, 138);
            _silverThemeColors[(int)ThemeBrushColor.IconBorder] = Color.FromArgb(170, 174, 181);
            _silverThemeColors[(int)ThemeBrushColor.MenuBackgroundRight] = Color.FromArgb(250, 250, 250);
            _silverThemeColors[(int)ThemeBrushColor.TabText] = Color.FromArgb(241, 242, 245);
        }

        /// <summary>
        /// Returns the table entry as it stands now, which includes any colors loaded for
        /// Office2007Black. A ThemeBrushColor value outside the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static Color GetBlackThemeColor(ThemeBrushColor tbc)
        {
            return _blackThemeColors[(int)tbc];
        }

        /// <summary>
        /// Same lookup on the blue table, which is replaced by a stream loaded for Office2007Blue.
        /// </summary>
        internal static Color GetBlueThemeColor(ThemeBrushColor tbc)
        {
            return _blueThemeColors[(int)tbc];
        }

        /// <summary>
        /// Same lookup on the silver table, which is replaced by a stream loaded for
        /// Office2007Silver.
        /// </summary>
        internal static Color GetSilverThemeColor(ThemeBrushColor tbc)
        {
            return _silverThemeColors[(int)tbc];
        }

        /// <summary>
        /// Loads custom theme images from the stream.
        /// </summary>
        /// <param name="stream">The stream that contains custom theme images.</param>
        /// <param name="visualStyle">The visual style to be replaced with.</param>
        public static void LoadCustomImages(Stream stream, VisualStyle visualStyle)
        {
            // Only the three Office 2007 styles have replaceable tables. Any other style throws
            // before a byte is read, so the stream position and all caches stay unchanged.
            if (visualStyle != VisualStyle.Office2007Black
                && visualStyle != VisualStyle.Office2007Blue
                && visualStyle != VisualStyle.Office2007Silver)
            {
                throw new ApplicationException("Can not load the custom theme images for visual styles other than Office2007.");
            }

            // The 16-byte buffer first receives the signature and is then reused as scratch space
            // for each 4-byte color value.
            byte[] sizeBytes = new byte[16];
            ReadFully(stream, sizeBytes, 16);
            // Check for the format GUID, and throw if not matched.
            for (int i = 0; i < 16; i++)
            {
                // The first mismatching byte throws ApplicationException. By then 16 bytes have
                // been consumed, but no color or image has changed yet.
                if (sizeBytes[i] != _formatGuidBytes[i])
                {
                    throw new ApplicationException("The provided stream doesn't not contain the custom theme images.");
                }
            }

            // Replace the colors
            Color[] colors = null;
            // Aero is only an initial value. The guard above lets through only the three cases in
            // the switch, so style and colors are always reassigned before use.
            QatStyle style = QatStyle.Aero;
            switch (visualStyle)
            {
                case VisualStyle.Office2007Black:
                    colors = _blackThemeColors;
                    style = QatStyle.Black;
                    break;
                case VisualStyle.Office2007Blue:
                    colors = _blueThemeColors;
                    style = QatStyle.Blue;
                    break;
                case VisualStyle.Office2007Silver:
                    colors = _silverThemeColors;
                    style = QatStyle.Silver;
                    break;
            }
            // The stream must hold one 4-byte color per ThemeBrushColor name, in value order,
            // because the color read at step i is written to slot i. These colors are stored
            // before any image is read, so they stay changed even if a later image fails to load.
            int colorCount = Enum.GetNames(typeof(ThemeBrushColor)).Length;
            for (int i = 0; i < colorCount; i++)
            {
                ReadFully(stream, sizeBytes, 4);
                // Each color is stored little-endian as ARGB: byte 0 is blue, 1 green, 2 red and 3
                // alpha. For the bytes 46 46 46 FF (hex) the slot becomes alpha 255 with red,
                // green and blue all 70.
                colors[i] = Color.FromArgb(sizeBytes[3], sizeBytes[2], sizeBytes[1], sizeBytes[0]);
            }

            // Load old-style Qat images
            LoadOldStyleQat(stream, style, QatItem.AppButtonQatBackground);
            // The five QAT images follow the colors. They go into the static QAT cache under this
            // theme's QatStyle, not into the instance, so every later GetOldStyleQat call for that
            // QatStyle returns them.
            LoadOldStyleQat(stream, style, QatItem.QatBackground);
            LoadOldStyleQat(stream, style, QatItem.QatLeft);
            LoadOldStyleQat(stream, style, QatItem.QatLeftWin7);
            LoadOldStyleQat(stream, style, QatItem.QatRight);

            // Load other Office 2007 images
            ThemeImages images = ThemeImages.GetInstance(visualStyle);
            // From here each call consumes one length-prefixed image, 108 ribbon items and then 20
            // toolbar items. The stream carries no names, so an image placed out of order is
            // stored under the wrong key without any error. GetInstance creates the instance if
            // needed, so images can be loaded before the style is ever drawn.
            LoadRibbonItem(stream, images, RibbonItem.AppMenuBorder);
            LoadRibbonItem(stream, images, RibbonItem.AppMenuBottom);
            LoadRibbonItem(stream, images, RibbonItem.AppMenuBottomButton);
            LoadRibbonItem(stream, images, RibbonItem.AppMenuItemSelection);
            LoadRibbonItem(stream, images, RibbonItem.AppMenuPanelSeparator);
            LoadRibbonItem(stream, images, RibbonItem.AppMenuSeparator);
            LoadRibbonItem(stream, images, RibbonItem.AppMenuTop);
            LoadRibbonItem(stream, images, RibbonItem.AppRightPaneCaption);
            LoadRibbonItem(stream, images, RibbonItem.AppRoundButton);
            LoadRibbonItem(stream, images, RibbonItem.AppRoundPressedBottom);
            LoadRibbonItem(stream, images, RibbonItem.CalendarHeader);
            LoadRibbonItem(stream, images, RibbonItem.CheckBox);
            LoadRibbonItem(stream, images, RibbonItem.CollapsedGroup);
            LoadRibbonItem(stream, images, RibbonItem.ComboBoxDropDown);
            LoadRibbonItem(stream, images, RibbonItem.ComboBoxDropDownOnSB);
            LoadRibbonItem(stream, images, RibbonItem.ComboBoxItemSelection);
            LoadRibbonItem(stream, images, RibbonItem.ComboBoxPopupBackground);
            LoadRibbonItem(stream, images, RibbonItem.ComboBoxTextArea);
            LoadRibbonItem(stream, images, RibbonItem.ComboBoxTextAreaOnSB);
            LoadRibbonItem(stream, images, RibbonItem.ContextTab);
            LoadRibbonItem(stream, images, RibbonItem.DatePickerDropDownArrow);
            LoadRibbonItem(stream, images, RibbonItem.DayCell);
            LoadRibbonItem(stream, images, RibbonItem.DialogLauncher);
            LoadRibbonItem(stream, images, RibbonItem.DropDownArrow);
            LoadRibbonItem(stream, images, RibbonItem.ExpandedGroup);
            LoadRibbonItem(stream, images, RibbonItem.FormCaptionBackground);
            LoadRibbonItem(stream, images, RibbonItem.GalleryBackground);
            LoadRibbonItem(stream, images, RibbonItem.GalleryCategoryHeader);
            LoadRibbonItem(stream, images, RibbonItem.GalleryDownScrollButton);
            LoadRibbonItem(stream, images, RibbonItem.GalleryDropDownButton);
            LoadRibbonItem(stream, images, RibbonItem.GalleryGripPanel);
            LoadRibbonItem(stream, images, RibbonItem.GalleryPopupBackground);
            LoadRibbonItem(stream, images, RibbonItem.GalleryResizeGripper);
            LoadRibbonItem(stream, images, RibbonItem.GalleryUpScrollButton);
            LoadRibbonItem(stream, images, RibbonItem.GroupButtonImage);
            LoadRibbonItem(stream, images, RibbonItem.GroupCaption);
            LoadRibbonItem(stream, images, RibbonItem.GroupImageBox);
            LoadRibbonItem(stream, images, RibbonItem.GroupItemSeparator);
            LoadRibbonItem(stream, images, RibbonItem.GroupOnQat);
            LoadRibbonItem(stream, images, RibbonItem.IconBoxSeparator);
            LoadRibbonItem(stream, images, RibbonItem.ImageCell);
            LoadRibbonItem(stream, images, RibbonItem.KeyTipBackground);
            LoadRibbonItem(stream, images, RibbonItem.LargeButton);
            LoadRibbonItem(stream, images, RibbonItem.LargeSplitButton);
            LoadRibbonItem(stream, images, RibbonItem.LargeSplitDropDown);
            LoadRibbonItem(stream, images, RibbonItem.LargeSplitOuter);
            LoadRibbonItem(stream, images, RibbonItem.LargeToggleButton);
            LoadRibbonItem(stream, images, RibbonItem.MaximizedMdiButton);
            LoadRibbonItem(stream, images, RibbonItem.MenuItemSelection);
            LoadRibbonItem(stream, images, RibbonItem.MenuLabel);
            LoadRibbonItem(stream, images, RibbonItem.MenuPopupBackground);
            LoadRibbonItem(stream, images, RibbonItem.MenuSeparator);
            LoadRibbonItem(stream, images, RibbonItem.MonthButton);
            LoadRibbonItem(stream, images, RibbonItem.PopupGripPanel);
            LoadRibbonItem(stream, images, RibbonItem.PopupPanelSeparator);
            LoadRibbonItem(stream, images, RibbonItem.PopupResizeGripper);
            LoadRibbonItem(stream, images, RibbonItem.ProgressBar);
            LoadRibbonItem(stream, images, RibbonItem.ProgressBarProgress);
            LoadRibbonItem(stream, images, RibbonItem.QatBelowRibbonBackground);
            LoadRibbonItem(stream, images, RibbonItem.QatDropDownArrow);
            LoadRibbonItem(stream, images, RibbonItem.QatShevronArrow);
            LoadRibbonItem(stream, images, RibbonItem.QatShevronPopupBackground);
            LoadRibbonItem(stream, images, RibbonItem.ResizeGripper);
            LoadRibbonItem(stream, images, RibbonItem.RibbonCaptionBackground);
            LoadRibbonItem(stream, images, RibbonItem.RibbonMinimizeButton);
            LoadRibbonItem(stream, images, RibbonItem.ScrollBarArrow);
            LoadRibbonItem(stream, images, RibbonItem.ScrollBarButton);
            LoadRibbonItem(stream, images, RibbonItem.ScrollBarGripper);
            LoadRibbonItem(stream, images, RibbonItem.ScrollBarThumb);
            LoadRibbonItem(stream, images, RibbonItem.ScrollBarTrack);
            LoadRibbonItem(stream, images, RibbonItem.SliderButton);
            LoadRibbonItem(stream, images, RibbonItem.SliderThumb);
            LoadRibbonItem(stream, images, RibbonItem.SliderTick);
            LoadRibbonItem(stream, images, RibbonItem.SliderTrack);
            LoadRibbonItem(stream, images, RibbonItem.SmallButton);
            LoadRibbonItem(stream, images, RibbonItem.SmallSplitButton);
            LoadRibbonItem(stream, images, RibbonItem.SmallSplitDropDown);
            LoadRibbonItem(stream, images, RibbonItem.SmallSplitOuter);
            LoadRibbonItem(stream, images, RibbonItem.SmallToggleButton);
            LoadRibbonItem(stream, images, RibbonItem.SpinUpDownArrow);
            LoadRibbonItem(stream, images, RibbonItem.SpinUpDownButton);
            LoadRibbonItem(stream, images, RibbonItem.StackScrollArrowH);
            LoadRibbonItem(stream, images, RibbonItem.StackScrollArrowV);
            LoadRibbonItem(stream, images, RibbonItem.StackScrollButton);
            LoadRibbonItem(stream, images, RibbonItem.StatusBarAreaSeparator);
            LoadRibbonItem(stream, images, RibbonItem.StatusBarBottomBorder);
            LoadRibbonItem(stream, images, RibbonItem.StatusBarControlsArea);
            LoadRibbonItem(stream, images, RibbonItem.StatusBarCorner);
            LoadRibbonItem(stream, images, RibbonItem.StatusBarItemSeparator);
            LoadRibbonItem(stream, images, RibbonItem.StatusBarNotificationsArea);
            LoadRibbonItem(stream, images, RibbonItem.SubMenuArrow);
            LoadRibbonItem(stream, images, RibbonItem.Tab);
            LoadRibbonItem(stream, images, RibbonItem.TabArea);
            LoadRibbonItem(stream, images, RibbonItem.TabAreaWithoutSelection);
            // LoadRibbonItem stores TabBottom and TabContainer under 'TabBottom.Default' and
            // 'TabContainer.Default'. These are the keys GetTabBottom and GetTabContainer read
            // outside 2010 styles.
            LoadRibbonItem(stream, images, RibbonItem.TabBottom);
            LoadRibbonItem(stream, images, RibbonItem.TabContainer);
            LoadRibbonItem(stream, images, RibbonItem.TabPage);
            LoadRibbonItem(stream, images, RibbonItem.TextBoxTextArea);
            LoadRibbonItem(stream, images, RibbonItem.TitleBarSeparator);
            LoadRibbonItem(stream, images, RibbonItem.ToolBarItemSeparator);
            LoadRibbonItem(stream, images, RibbonItem.WindowBottomBorder);
            LoadRibbonItem(stream, images, RibbonItem.WindowBottomCorner);
            LoadRibbonItem(stream, images, RibbonItem.WindowButtonBackground);
            LoadRibbonItem(stream, images, RibbonItem.WindowButtonImage);
            LoadRibbonItem(stream, images, RibbonItem.WindowSideBorder);
            LoadRibbonItem(stream, images, RibbonItem.WindowTopBorder);
            LoadRibbonItem(stream, images, RibbonItem.WindowTopCorner);
            LoadRibbonItem(stream, images, RibbonItem.YearButton);
            // Toolbar images come last, twenty in all. Each of the five ToolBarItem members
            // appears in turn, with positions First, Last, Middle and Single in that order.
            LoadToolBarItem(stream, images, ToolBarItem.Button, ToolBarItemPosition.First);
            LoadToolBarItem(stream, images, ToolBarItem.Button, ToolBarItemPosition.Last);
            LoadToolBarItem(stream, images, ToolBarItem.Button, ToolBarItemPosition.Middle);
            LoadToolBarItem(stream, images, ToolBarItem.Button, ToolBarItemPosition.Single);
            LoadToolBarItem(stream, images, ToolBarItem.SplitButton, ToolBarItemPosition.First);
            LoadToolBarItem(stream, images, ToolBarItem.SplitButton, ToolBarItemPosition.Last);
            LoadToolBarItem(stream, images, ToolBarItem.SplitButton, ToolBarItemPosition.Middle);
            LoadToolBarItem(stream, images, ToolBarItem.SplitButton, ToolBarItemPosition.Single);
            LoadToolBarItem(stream, images, ToolBarItem.SplitDropDown, ToolBarItemPosition.First);
            LoadToolBarItem(stream, images, ToolBarItem.SplitDropDown, ToolBarItemPosition.Last);
            LoadToolBarItem(stream, images, ToolBarItem.SplitDropDown, ToolBarItemPosition.Middle);
            LoadToolBarItem(stream, images, ToolBarItem.SplitDropDown, ToolBarItemPosition.Single);
            LoadToolBarItem(stream, images, ToolBarItem.SplitOuter, ToolBarItemPosition.First);
            LoadToolBarItem(stream, images, ToolBarItem.SplitOuter, ToolBarItemPosition.Last);
            LoadToolBarItem(stream, images, ToolBarItem.SplitOuter, ToolBarItemPosition.Middle);
            LoadToolBarItem(stream, images, ToolBarItem.SplitOuter, ToolBarItemPosition.Single);
            LoadToolBarItem(stream, images, ToolBarItem.ToggleButton, ToolBarItemPosition.First);
            LoadToolBarItem(stream, images, ToolBarItem.ToggleButton, ToolBarItemPosition.Last);
            LoadToolBarItem(stream, images, ToolBarItem.ToggleButton, ToolBarItemPosition.Middle);
            LoadToolBarItem(stream, images, ToolBarItem.ToggleButton, ToolBarItemPosition.Single);
        }

        /// <summary>
        /// Reads one length-prefixed image into the static QAT cache under
        /// '&lt;QatStyle&gt;.&lt;QatItem&gt;', for example 'Blue.QatRight' for QatStyle.Blue and
        /// QatItem.QatRight. With the entry already present, GetOldStyleQat skips its resource read
        /// for that key.
        /// </summary>
        private static void LoadOldStyleQat(Stream stream, QatStyle style, QatItem item)
        {
            // Read the image length
            byte[] sizeBytes = new byte[4];
            ReadFully(stream, sizeBytes, 4);
            // The four length bytes are little-endian: 10 27 00 00 (hex) gives 0x2710, which is
            // 10000 bytes. A top byte of 0x80 or more makes the int negative, and allocating the
            // array then throws OverflowException.
            int imageLength = ((sizeBytes[3] << 8 | sizeBytes[2]) << 8 | sizeBytes[1]) << 8 | sizeBytes[0];

            // Read the image
            sizeBytes = new byte[imageLength];
            ReadFully(stream, sizeBytes, imageLength);
            MemoryStream imageStream = new MemoryStream(sizeBytes, 0, imageLength);
            Bitmap bmp = new Bitmap(imageStream);
            imageStream.Close();

            // Cache it
            string offsetKey = _qatStyleNames[(int)style] + "." + _qatItemNames[(int)item];
            // Indexer assignment replaces an entry loaded earlier instead of throwing, so a second
            // stream for the same style simply overwrites the first.
            _qatImages[offsetKey] = bmp;

            // Remove sliced images
            _qatImages.Remove(offsetKey + "0");
            // GetOldStyleQat caches each non-Aero frame under the key plus '0' for active or '1'
            // for inactive. Removing both makes the next call cut them again from the new image
            // instead of returning frames of the old one. Remove on an absent key just returns
            // false.
            _qatImages.Remove(offsetKey + "1");
        }

        /// <summary>
        /// The key is the member name, for example 'CheckBox'. For TabBottom and TabContainer
        /// '.Default' is appended to match the non-2010 lookups. The next image in the stream is
        /// then stored in the instance under that key.
        /// </summary>
        private static void LoadRibbonItem(Stream stream, ThemeImages images, RibbonItem item)
        {
            String key = _ribbonItemNames[(int)item];
            if (item == RibbonItem.TabBottom || item == RibbonItem.TabContainer)
            {
                key = key + ".Default";
            }
            images.LoadImageWithKey(stream, key);
        }

        /// <summary>
        /// Builds the same key as GetToolBarItem, for example 'ToolBar.SplitOuter.Middle', so the
        /// loaded image replaces exactly what that lookup would otherwise read from resources.
        /// </summary>
        private static void LoadToolBarItem(Stream stream, ThemeImages images, ToolBarItem item, ToolBarItemPosition position)
        {
            images.LoadImageWithKey(stream, "ToolBar." + _toolBarItemNames[(int)item] + "." + _toolBarItemPositionNames[(int)position]);
        }
        #endregion  // Cache

        #region Fields
        /// <summary>
        /// _images holds whole image sheets keyed without the style prefix. They come from
        /// resources on first lookup or from a custom stream; the frames cut from them are not
        /// stored here.
        /// </summary>
        private Dictionary<string, Image> _images;
        /// <summary>
        /// _formImages holds, per FormImage value, the frame chosen by GetFormImage's switch. It is
        /// filled on first request and never cleared.
        /// </summary>
        private Dictionary<FormImage, Image> _formImages;
        /// <summary>
        /// _buttons holds the caption-button bitmaps composed by GetButton, keyed by both image ids
        /// and the pixel size.
        /// </summary>
        private Dictionary<string, Image> _buttons;

        private VisualStyle _style;
        /// <summary>
        /// For VisualStyle.Office2007Blue this is 'Office2007Blue.', so the key 'CheckBox' becomes
        /// the resource name 'Office2007Blue.CheckBox.png'.
        /// </summary>
        private string _themePrefix;        // Prefix for found image in embedded resource
        #endregion

        #region Constructors
        /// <summary>
        /// Private, so every instance comes through GetInstance and each style has exactly one set
        /// of caches.
        /// </summary>
        private ThemeImages(VisualStyle style)
        {
            _style = style;
            _themePrefix = style.ToString() + ".";

            _images = new Dictionary<string, Image>();
            _formImages = new Dictionary<FormImage, Image>();
            _buttons = new Dictionary<string, Image>();
        }
        #endregion  // Constructors

        #region Picture access
        /// <summary>
        /// Lazy load: on a miss it reads '&lt;prefix&gt;&lt;key&gt;.png' through
        /// ImageUtil.ReadImageFromResource and caches whatever that returns. Each key's resource is
        /// therefore read at most once per instance. Entries written by LoadImageWithKey are found
        /// first and no resource is read for them.
        /// </summary>
        private Image GetImageByKey(string imageKey)
        {
            Image image = null;
            if (!_images.TryGetValue(imageKey, out image))
            {
                image = ImageUtil.ReadImageFromResource(_themePrefix + imageKey + ".png");
                _images.Add(imageKey, image);
            }
            return image;
        }
        #endregion  // Picture access

        #region Loading from stream
        /// <summary>
        /// Uses the same layout as LoadOldStyleQat: a 4-byte little-endian length, then that many
        /// bytes Bitmap must be able to decode. The indexer assignment replaces a resource image
        /// already cached or adds the key, so later GetImageByKey calls return the custom bitmap.
        /// </summary>
        private void LoadImageWithKey(Stream stream, string imageKey)
        {
            // Read the image length
            byte[] sizeBytes = new byte[4];
            ReadFully(stream, sizeBytes, 4);
            int imageLength = ((sizeBytes[3] << 8 | sizeBytes[2]) << 8 | sizeBytes[1]) << 8 | sizeBytes[0];

            // Read the image
            sizeBytes = new byte[imageLength];
            ReadFully(stream, sizeBytes, imageLength);
            MemoryStream imageStream = new MemoryStream(sizeBytes, 0, imageLength);
            // Bitmap's stream constructor throws ArgumentException when the bytes are not an image
            // format it can read, which stops LoadCustomImages partway through the stream.
            Bitmap bmp = new Bitmap(imageStream);
            imageStream.Close();

            // Replace the cache
            _images[imageKey] = bmp;
        }

        /// <summary>
        /// Reads count bytes into buffer, calling Read until they are all read or the stream ends.
        /// </summary>
        private static void ReadFully(Stream stream, byte[] buffer, int count)
        {
            // Fills buffer[0..count) for the loaders above, which always start at offset zero of
            // their buffer.
            int offset = 0;
            while (offset < count)
            {
                // Stream.Read may return fewer bytes than asked, so the loop asks again for the
                // remainder at the advanced offset; for example 4 bytes may arrive as 3 and then
                // 1. A return of 0 ends the loop and leaves the rest of the buffer as it was.
                int read = stream.Read(buffer, offset, count - offset);
                if (read <= 0)
                    break;
                offset += read;
            }
        }
        #endregion  // Loading from stream


        /// <summary>
        /// Looks up the whole sheet by member name. Unlike LoadRibbonItem it never adds '.Default',
        /// which is why GetTabBottom and GetTabContainer call GetImageByKey themselves outside 2010
        /// styles.
        /// </summary>
        private Image GetRibbonItem(RibbonItem item)
        {
            return this.GetImageByKey(_ribbonItemNames[(int)item]);
        }

        /// <summary>
        /// For example ToolBarItem.Button at position Single gives the key 'ToolBar.Button.Single'.
        /// With the Office2007Blue prefix that becomes the resource
        /// 'Office2007Blue.ToolBar.Button.Single.png'.
        /// </summary>
        private Image GetToolBarItem(ToolBarItem item, ToolBarItemPosition position)
        {
            return this.GetImageByKey("ToolBar." + _toolBarItemNames[(int)item] + "." + _toolBarItemPositionNames[(int)position]);
        }

        #region Internal Methods

        /// <summary>
        /// Creates the instance on the first request for a style. Later calls return the same
        /// object, so its caches and any custom images are shared by every caller of that style.
        /// </summary>
        internal static ThemeImages GetInstance(VisualStyle visualStyle)
        {
            ThemeImages images = _cache[(int)visualStyle];
            if (images == null)
            {
                images = new ThemeImages(visualStyle);
                _cache[(int)visualStyle] = images;
            }

            return images;
        }

        /// <summary>
        /// Tile-stretches the background frame bk over the whole button and draws the icon fg
        /// centered on top, then caches the result. The size is read from FormUtil on every call
        /// and is part of the key, so a new size yields a new bitmap while earlier sizes stay
        /// cached.
        /// </summary>
        internal Image GetButton(FormImage bk, FormImage fg)
        {
            int width = FormUtil.FormButtonWidth;
            int height = FormUtil.FormButtonHeight;

            // Search in cache first
            string buttonKey = String.Format(CultureInfo.InvariantCulture, "b{0}f{1}w{2}h{3}", (int)bk, (int)fg, width, height);
            Image image;
            if (!_buttons.TryGetValue(buttonKey, out image))
            {
                // 32-bit premultiplied ARGB keeps an alpha channel, so transparent parts of the
                // background frame stay transparent in the composed button.
                image = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                Graphics g = Graphics.FromImage(image);

                // Draw button background
                Util.TileStretchImage(g, this.GetFormImage(bk), 0, 0, width, height);

                // Draw button icon
                Image icon = this.GetFormImage(fg);
                // Integer centering: with width 25 and an icon 10 pixels wide, the icon starts at
                // x = (25 - 10) / 2 = 7.
                g.DrawImage(icon, (width - icon.Width)/2, (height - icon.Height)/2);

                // Only the Graphics is disposed. The bitmap stays in _buttons and is shared by
                // every later caller asking with the same key, so callers must not dispose it.
                g.Dispose();

                // Cache it
                _buttons.Add(buttonKey, image);
            }
            return image;
        }

        /// <summary>
        /// Maps each FormImage to a frame from the matching Get method and caches it, so the switch
        /// runs once per value per instance. A value with no case leaves image null, and that null
        /// is cached and returned.
        /// </summary>
        internal Image GetFormImage(FormImage formImage)
        {
            Image image;
            if (!_formImages.TryGetValue(formImage, out image))
            {
                switch (formImage)
                {
                    case FormImage.CaptionActiveBackground:
                        // Caption backgrounds come as Active and Inactive frames, from either the
                        // plain form caption sheet or the ribbon caption sheet.
                        image = this.GetFormCaptionBackground(WindowCaptionBackgroundState.Active);
                        break;
                    case FormImage.CaptionInactiveBackground:
                        image = this.GetFormCaptionBackground(WindowCaptionBackgroundState.Inactive);
                        break;
                    case FormImage.RibbonCaptionActiveBackground:
                        image = this.GetRibbonCaptionBackground(WindowCaptionBackgroundState.Active);
                        break;
                    case FormImage.RibbonCaptionInactiveBackground:
                        image = this.GetRibbonCaptionBackground(WindowCaptionBackgroundState.Inactive);
                        break;
                    // The button background cases select from one WindowButtonBackground sheet;
                    // the close button has its own normal, hot and pressed frames.
                    case FormImage.ButtonNormalBackground:
                        image = this.GetWindowButtonBackground(WindowButtonBackgroundState.Normal);
                        break;
                    case FormImage.ButtonHotBackground:
                        image = this.GetWindowButtonBackground(WindowButtonBackgroundState.Hot);
                        break;
                    case FormImage.ButtonPressedBackground:
                        image = this.GetWindowButtonBackground(WindowButtonBackgroundState.Pressed);
                        break;
                    case FormImage.CloseButtonNormalBackground:
                        image = this.GetWindowButtonBackground(WindowButtonBackgroundState.CloseNormal);
                        break;
                    case FormImage.CloseButtonHotBackground:
                        image = this.GetWindowButtonBackground(WindowButtonBackgroundState.CloseHot);
                        break;
                    case FormImage.CloseButtonPressedBackground:
                        image = this.GetWindowButtonBackground(WindowButtonBackgroundState.ClosePressed);
                        break;
                    case FormImage.ButtonInactiveBackground:
                        image = this.GetWindowButtonBackground(WindowButtonBackgroundState.Inactive);
                        break;
                    // Every glyph case selects a frame from the single WindowButtonImage sheet,
                    // indexed by the WindowButtonImageState member.
                    case FormImage.CloseButtonNormal:
                        image = this.GetWindowButtonImage(WindowButtonImageState.CloseNormal);
                        break;
                    case FormImage.CloseButtonInactive:
                        image = this.GetWindowButtonImage(WindowButtonImageState.CloseInactive);
                        break;
                    case FormImage.CloseButtonHot:
                        image = this.GetWindowButtonImage(WindowButtonImageState.CloseHot);
                        break;
                    case FormImage.CloseButtonPressed:
                        image = this.GetWindowButtonImage(WindowButtonImageState.ClosePressed);
                        break;
                    case FormImage.CloseButtonDisabled:
                        image = this.GetWindowButtonImage(WindowButtonImageState.CloseDisabled);
                        break;
                    case FormImage.HelpButtonNormal:
                        image = this.GetWindowButtonImage(WindowButtonImageState.HelpNormal);
                        break;
                    case FormImage.HelpButtonInactive:
                        image = this.GetWindowButtonImage(WindowButtonImageState.HelpInactive);
                        break;
                    case FormImage.HelpButtonHot:
                        image = this.GetWindowButtonImage(WindowButtonImageState.HelpHot);
                        break;
                    case FormImage.HelpButtonPressed:
                        image = this.GetWindowButtonImage(WindowButtonImageState.HelpPressed);
                        break;
                    case FormImage.HelpButtonDisabled:
                        image = this.GetWindowButtonImage(WindowButtonImageState.HelpDisabled);
                        break;
                    case FormImage.MaximizeButtonNormal:
                        image = this.GetWindowButtonImage(WindowButtonImageState.MaximizeNormal);
                        break;
                    case FormImage.MaximizeButtonInactive:
                        image = this.GetWindowButtonImage(WindowButtonImageState.MaximizeInactive);
                        break;
                    case FormImage.MaximizeButtonHot:
                        image = this.GetWindowButtonImage(WindowButtonImageState.MaximizeHot);
                        break;
                    case FormImage.MaximizeButtonPressed:
                        image = this.GetWindowButtonImage(WindowButtonImageState.MaximizePressed);
                        break;
                    case FormImage.MaximizeButtonDisabled:
                        image = this.GetWindowButtonImage(WindowButtonImageState.MaximizeDisabled);
                        break;
                    case FormImage.MinimizeButtonNormal:
                        image = this.GetWindowButtonImage(WindowButtonImageState.MinimizeNormal);
                        break;
                    case FormImage.MinimizeButtonInactive:
                        image = this.GetWindowButtonImage(WindowButtonImageState.MinimizeInactive);
                        break;
                    case FormImage.MinimizeButtonHot:
                        image = this.GetWindowButtonImage(WindowButtonImageState.MinimizeHot);
                        break;
                    case FormImage.MinimizeButtonPressed:
                        image = this.GetWindowButtonImage(WindowButtonImageState.MinimizePressed);
                        break;
                    case FormImage.MinimizeButtonDisabled:
                        image = this.GetWindowButtonImage(WindowButtonImageState.MinimizeDisabled);
                        break;
                    case FormImage.RestoreButtonNormal:
                        image = this.GetWindowButtonImage(WindowButtonImageState.RestoreNormal);
                        break;
                    case FormImage.RestoreButtonInactive:
                        image = this.GetWindowButtonImage(WindowButtonImageState.RestoreInactive);
                        break;
                    case FormImage.RestoreButtonHot:
                        image = this.GetWindowButtonImage(WindowButtonImageState.RestoreHot);
                        break;
                    case FormImage.RestoreButtonPressed:
                        image = this.GetWindowButtonImage(WindowButtonImageState.RestorePressed);
                        break;
                    case FormImage.RestoreButtonDisabled:
                        image = this.GetWindowButtonImage(WindowButtonImageState.RestoreDisabled);
                        break;
                    // Borders and corners each have Active and Inactive variants. The side-border
                    // and corner sheets also keep separate left and right frames.
                    case FormImage.LeftBorderActive:
                        image = this.GetWindowSideBorder(WindowSideBorderStyle.LeftActive);
                        break;
                    case FormImage.LeftBorderInactive:
                        image = this.GetWindowSideBorder(WindowSideBorderStyle.LeftInactive);
                        break;
                    case FormImage.RightBorderActive:
                        image = this.GetWindowSideBorder(WindowSideBorderStyle.RightActive);
                        break;
                    case FormImage.RightBorderInactive:
                        image = this.GetWindowSideBorder(WindowSideBorderStyle.RightInactive);
                        break;
                    case FormImage.TopBorderActive:
                        image = this.GetWindowTopBorder(WindowTopBottomBorderStyle.Active);
                        break;
                    case FormImage.TopBorderInactive:
                        image = this.GetWindowTopBorder(WindowTopBottomBorderStyle.Inactive);
                        break;
                    case FormImage.BottomBorderActive:
                        image = this.GetWindowBottomBorder(WindowTopBottomBorderStyle.Active);
                        break;
                    case FormImage.BottomBorderInactive:
                        image = this.GetWindowBottomBorder(WindowTopBottomBorderStyle.Inactive);
                        break;
                    // The status-bar bottom border and corners reuse the window border and corner
                    // enums, but their frames come from their own sheets.
                    case FormImage.StatusBarBottomBorderActive:
                        image = this.GetStatusBarBottomBorder(WindowTopBottomBorderStyle.Active);
                        break;
                    case FormImage.StatusBarBottomBorderInactive:
                        image = this.GetStatusBarBottomBorder(WindowTopBottomBorderStyle.Inactive);
                        break;
                    case FormImage.TopLeftCornerActive:
                        image = this.GetWindowTopCorner(WindowCornerStyle.LeftActive);
                        break;
                    case FormImage.TopLeftCornerInactive:
                        image = this.GetWindowTopCorner(WindowCornerStyle.LeftInactive);
                        break;
                    case FormImage.TopRightCornerActive:
                        image = this.GetWindowTopCorner(WindowCornerStyle.RightActive);
                        break;
                    case FormImage.TopRightCornerInactive:
                        image = this.GetWindowTopCorner(WindowCornerStyle.RightInactive);
                        break;
                    case FormImage.StatusBarLeftCornerActive:
                        image = this.GetStatusBarCorner(WindowCornerStyle.LeftActive);
                        break;
                    case FormImage.StatusBarLeftCornerInactive:
                        image = this.GetStatusBarCorner(WindowCornerStyle.LeftInactive);
                        break;
                    case FormImage.StatusBarRightCornerActive:
                        image = this.GetStatusBarCorner(WindowCornerStyle.RightActive);
                        break;
                    case FormImage.StatusBarRightCornerInactive:
                        image = this.GetStatusBarCorner(WindowCornerStyle.RightInactive);
                        break;
                    case FormImage.BottomLeftCornerActive:
                        image = this.GetWindowBottomCorner(WindowCornerStyle.LeftActive);
                        break;
                    case FormImage.BottomLeftCornerInactive:
                        image = this.GetWindowBottomCorner(WindowCornerStyle.LeftInactive);
                        break;
                    case FormImage.BottomRightCornerActive:
                        image = this.GetWindowBottomCorner(WindowCornerStyle.RightActive);
                        break;
                    case FormImage.BottomRightCornerInactive:
                        image = this.GetWindowBottomCorner(WindowCornerStyle.RightInactive);
                        break;
                }
                // Add cannot meet a duplicate key here, because TryGetValue has just missed on
                // this value.
                _formImages.Add(formImage, image);
            }
            return image;
        }

        internal Image GetAppMenuBorder(AppMenuBorder border)
        {
            // The frame is chosen by the AppMenuBorder member's value from a sheet of
            // _appMenuBorderCount frames cut with ExtractImageH.
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.AppMenuBorder), (int)border, _appMenuBorderCount);
        }

        internal Image GetAppMenuBottom()
        {
            // Getters without a state argument return the whole cached sheet with no cutting, so
            // every caller shares the same image object.
            return this.GetRibbonItem(RibbonItem.AppMenuBottom);
        }

        internal Image GetAppMenuBottomButton(AppMenuBottomButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.AppMenuBottomButton), (int)state, _appMenuBottomButtonStateCount);
        }

        internal Image GetAppMenuItemSelection()
        {
            return this.GetRibbonItem(RibbonItem.AppMenuItemSelection);
        }

        internal Image GetAppMenuPanelSeparator()
        {
            return this.GetRibbonItem(RibbonItem.AppMenuPanelSeparator);
        }

        internal Image GetAppMenuSeparator()
        {
            return this.GetRibbonItem(RibbonItem.AppMenuSeparator);
        }

        internal Image GetAppMenuTop()
        {
            return this.GetRibbonItem(RibbonItem.AppMenuTop);
        }

        internal Image GetAppRightPaneCaption()
        {
            return this.GetRibbonItem(RibbonItem.AppRightPaneCaption);
        }

        internal Image GetAppRoundButton(AppButtonState state)
        {
            // Cut with ExtractImageV into _appButtonStateCount frames, the same count
            // GetColoredAppButton uses for its colored sheets.
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.AppRoundButton), (int)state, _appButtonStateCount);
        }

        internal Image GetAppRoundPressedBottom()
        {
            return this.GetRibbonItem(RibbonItem.AppRoundPressedBottom);
        }

        internal Image GetCalendarHeader()
        {
            return this.GetRibbonItem(RibbonItem.CalendarHeader);
        }

        internal Image GetCheckBox(int stateIndex)
        {
            // Takes a raw int, so the caller passes an index in the order of the WinForms
            // CheckBoxState members. The sheet holds one frame per member of that enum.
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.CheckBox), stateIndex, _checkBoxStateCount);
        }

        internal Image GetCollapsedGroup(RibbonTabColor tabColor, CollapsedGroupState state)
        {
            // Styles other than Windows7 use a grid indexed by tab color and state through
            // ExtractImageHV. Windows7 has a single run of state frames and ignores tabColor.
            if (_style != VisualStyle.Windows7)
                return Util.ExtractImageHV(this.GetRibbonItem(RibbonItem.CollapsedGroup), (int)tabColor, _ribbonTabColorCount, (int)state, _collapsedGroupStateCount);
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.CollapsedGroup), (int)state, _collapsedGroupStateCount);
        }

        internal Image GetComboBoxDropDown(ComboBoxDropDownState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.ComboBoxDropDown), (int)state, _comboBoxDropDownStateCount);
        }

        internal Image GetComboBoxDropDownOnSB(ComboBoxDropDownState state)
        {
            // The status-bar variant reads its own sheet but uses the same ComboBoxDropDownState
            // count as the plain drop-down.
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.ComboBoxDropDownOnSB), (int)state, _comboBoxDropDownStateCount);
        }

        internal Image GetComboBoxItemSelection()
        {
            return this.GetRibbonItem(RibbonItem.ComboBoxItemSelection);
        }

        internal Image GetComboBoxPopupBackground()
        {
            return this.GetRibbonItem(RibbonItem.ComboBoxPopupBackground);
        }

        internal Image GetComboBoxTextArea(TextAreaState state)
        {
            // The combo-box and text-box text areas, and their status-bar variants, all use
            // TextAreaState and its count.
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.ComboBoxTextArea), (int)state, _textAreaStateCount);
        }

        internal Image GetComboBoxTextAreaOnSB(TextAreaState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.ComboBoxTextAreaOnSB), (int)state, _textAreaStateCount);
        }

        internal Image GetContextTab(RibbonTabColor tabColor)
        {
            // The ContextTab sheet has one frame fewer than RibbonTabColor has names. Color value
            // 1 maps to frame 0 and value n to frame n-1, so with five tab colors the sheet holds
            // four frames.
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.ContextTab), (int)tabColor-1, _ribbonTabColorCount-1);
        }

        internal Image GetDatePickerDropDownArrow(DatePickerDropDownArrowState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.DatePickerDropDownArrow), (int)state, _datePickerDropDownArrowStateCount);
        }

        internal Image GetDayCell(DayCellState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.DayCell), (int)state, _dayCellStateCount);
        }

        internal Image GetDialogLauncher(DialogLauncherState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.DialogLauncher), (int)state, _dialogLauncherStateCount);
        }

        internal Image GetDropDownArrow(DropDownArrowState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.DropDownArrow), (int)state, _dropDownArrowStateCount);
        }

        internal Image GetExpandedGroup(RibbonTabColor tabColor, ExpandedGroupState state)
        {
            // Same layout rule as GetCollapsedGroup: a color-by-state grid except in Windows7,
            // which keeps only the state frames.
            if (_style != VisualStyle.Windows7)
                return Util.ExtractImageHV(this.GetRibbonItem(RibbonItem.ExpandedGroup), (int)tabColor, _ribbonTabColorCount, (int)state, _expandedGroupStateCount);
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.ExpandedGroup), (int)state, _expandedGroupStateCount);
        }

        internal Image GetFormCaptionBackground(WindowCaptionBackgroundState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.FormCaptionBackground), (int)state, _windowCaptionBackgroundStateCount);
        }

        internal Image GetGalleryBackground(GalleryBackgroundState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.GalleryBackground), (int)state, _galleryBackgroundStateCount);
        }

        internal Image GetGalleryCategoryHeader()
        {
            return this.GetRibbonItem(RibbonItem.GalleryCategoryHeader);
        }

        internal Image GetGalleryDownScrollButton(GalleryButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.GalleryDownScrollButton), (int)state, _galleryButtonStateCount);
        }

        internal Image GetGalleryDropDownButton(GalleryButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.GalleryDropDownButton), (int)state, _galleryButtonStateCount);
        }

        internal Image GetGalleryGripPanel(GripPanelStyle style)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.GalleryGripPanel), (int)style, _gripPanelStyleCount);
        }

        internal Image GetGalleryPopupBackground()
        {
            return this.GetRibbonItem(RibbonItem.GalleryPopupBackground);
        }

        internal Image GetGalleryResizeGripper(GalleryResizeGripperStyle style)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.GalleryResizeGripper), (int)style, _galleryResizeGripperStyleCount);
        }

        internal Image GetGalleryUpScrollButton(GalleryButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.GalleryUpScrollButton), (int)state, _galleryButtonStateCount);
        }

        internal Image GetGroupButtonImage()
        {
            return this.GetRibbonItem(RibbonItem.GroupButtonImage);
        }

        internal Image GetGroupCaption(RibbonTabColor tabColor, ExpandedGroupState state)
        {
            // Here state and its count come before tab color in the ExtractImageHV call, the
            // reverse of GetExpandedGroup. Swapping the two pairs would pick a different frame
            // from the sheet.
            if (_style != VisualStyle.Windows7)
                return Util.ExtractImageHV(this.GetRibbonItem(RibbonItem.GroupCaption), (int)state, _expandedGroupStateCount, (int)tabColor, _ribbonTabColorCount);
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.GroupCaption), (int)state, _expandedGroupStateCount);
        }

        internal Image GetGroupImageBox()
        {
            return this.GetRibbonItem(RibbonItem.GroupImageBox);
        }

        internal Image GetGroupItemSeparator()
        {
            return this.GetRibbonItem(RibbonItem.GroupItemSeparator);
        }

        internal Image GetGroupOnQat(GroupOnQatState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.GroupOnQat), (int)state, _groupOnQatStateCount);
        }

        internal Image GetIconBoxSeparator()
        {
            return this.GetRibbonItem(RibbonItem.IconBoxSeparator);
        }

        internal Image GetImageCell(ImageCellStyle style)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.ImageCell), (int)style, _imageCellStyleCount);
        }

        internal Image GetKeyTipBackground(KeyTipBackgroundState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.KeyTipBackground), (int)state, _keyTipBackgroundStateCount);
        }

        internal Image GetLargeButton(ButtonState state)
        {
            // Large and small buttons share ButtonState and its count but read different sheets.
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.LargeButton), (int)state, _buttonStateCount);
        }

        internal Image GetLargeSplitButton(SplitButtonState state)
        {
            // The large split button is cut with ExtractImageV, while GetSmallSplitButton uses
            // ExtractImageH over the same SplitButtonState count.
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.LargeSplitButton), (int)state, _splitButtonStateCount);
        }

        internal Image GetLargeSplitDropDown(SplitLargeDropDownState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.LargeSplitDropDown), (int)state, _splitLargeDropDownStateCount);
        }

        internal Image GetLargeSplitOuter()
        {
            return this.GetRibbonItem(RibbonItem.LargeSplitOuter);
        }

        internal Image GetLargeToggleButton(ToggleButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.LargeToggleButton), (int)state, _toggleButtonStateCount);
        }

        internal Image GetMaximizedMdiButton(MaximizedMdiButton button)
        {
            // The index is the MaximizedMdiButton member, so the sheet has one frame per member of
            // that enum rather than one per state.
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.MaximizedMdiButton), (int)button, _maximizedMdiButtonCount);
        }

        internal Image GetMenuItemSelection()
        {
            return this.GetRibbonItem(RibbonItem.MenuItemSelection);
        }

        internal Image GetMenuLabel()
        {
            return this.GetRibbonItem(RibbonItem.MenuLabel);
        }

        internal Image GetMenuPopupBackground()
        {
            return this.GetRibbonItem(RibbonItem.MenuPopupBackground);
        }

        internal Image GetMenuSeparator()
        {
            return this.GetRibbonItem(RibbonItem.MenuSeparator);
        }

        internal Image GetMonthButton(MonthYearButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.MonthButton), (int)state, _monthYearButtonStateCount);
        }

        internal Image GetPopupGripPanel(GripPanelStyle style)
        {
            // Gallery and popup grip panels share GripPanelStyle and its count but come from
            // separate sheets.
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.PopupGripPanel), (int)style, _gripPanelStyleCount);
        }

        internal Image GetPopupPanelSeparator()
        {
            return this.GetRibbonItem(RibbonItem.PopupPanelSeparator);
        }

        internal Image GetPopupResizeGripper()
        {
            return this.GetRibbonItem(RibbonItem.PopupResizeGripper);
        }

        internal Image GetProgressBar()
        {
            return this.GetRibbonItem(RibbonItem.ProgressBar);
        }

        internal Image GetProgressBarProgress(ProgressBarProgressState state)
        {
            // ProgressBar is a whole image, while ProgressBarProgress is cut by state into
            // _progressBarProgressStateCount frames.
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.ProgressBarProgress), (int)state, _progressBarProgressStateCount);
        }

        internal Image GetQatBelowRibbonBackground()
        {
            return this.GetRibbonItem(RibbonItem.QatBelowRibbonBackground);
        }

        internal Image GetQatDropDownArrow(QatDropDownArrowState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.QatDropDownArrow), (int)state, _qatDropDownArrowStateCount);
        }

        internal Image GetQatShevronArrow(QatShevronArrowState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.QatShevronArrow), (int)state, _qatShevronArrowStateCount);
        }

        internal Image GetQatShevronPopupBackground()
        {
            return this.GetRibbonItem(RibbonItem.QatShevronPopupBackground);
        }

        internal Image GetResizeGripper()
        {
            return this.GetRibbonItem(RibbonItem.ResizeGripper);
        }

        internal Image GetRibbonCaptionBackground(WindowCaptionBackgroundState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.RibbonCaptionBackground), (int)state, _windowCaptionBackgroundStateCount);
        }

        internal Image GetRibbonMinimizeButton(RibbonMinimizeButtonState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.RibbonMinimizeButton), (int)state, _ribbonMinimizeButtonStateCount);
        }

        internal Image GetScrollBarArrow(ScrollBarArrowState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.ScrollBarArrow), (int)state, _scrollBarArrowStateCount);
        }

        internal Image GetScrollBarButton(ScrollBarButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.ScrollBarButton), (int)state, _scrollBarButtonStateCount);
        }

        internal Image GetScrollBarGripper(ScrollBarGripperState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.ScrollBarGripper), (int)state, _scrollBarGripperStateCount);
        }

        internal Image GetScrollBarThumb(ScrollBarThumbState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.ScrollBarThumb), (int)state, _scrollBarThumbStateCount);
        }

        internal Image GetScrollBarTrack(ScrollBarTrackState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.ScrollBarTrack), (int)state, _scrollBarTrackStateCount);
        }

        internal Image GetSliderButton(SliderButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.SliderButton), (int)state, _sliderButtonStateCount);
        }

        internal Image GetSliderThumb(SliderThumbState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.SliderThumb), (int)state, _sliderThumbStateCount);
        }

        internal Image GetSliderTick()
        {
            return this.GetRibbonItem(RibbonItem.SliderTick);
        }

        internal Image GetSliderTrack()
        {
            return this.GetRibbonItem(RibbonItem.SliderTrack);
        }

        internal Image GetSmallButton(ButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.SmallButton), (int)state, _buttonStateCount);
        }

        internal Image GetSmallSplitButton(SplitButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.SmallSplitButton), (int)state, _splitButtonStateCount);
        }

        internal Image GetSmallSplitDropDown(SplitDropDownState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.SmallSplitDropDown), (int)state, _splitDropDownStateCount);
        }

        internal Image GetSmallSplitOuter()
        {
            return this.GetRibbonItem(RibbonItem.SmallSplitOuter);
        }

        internal Image GetSmallToggleButton(ToggleButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.SmallToggleButton), (int)state, _toggleButtonStateCount);
        }

        internal Image GetSpinUpDownArrow(SpinUpDownArrowState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.SpinUpDownArrow), (int)state, _spinUpDownArrowStateCount);
        }

        internal Image GetSpinUpDownButton(SpinUpDownButtonState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.SpinUpDownButton), (int)state, _spinUpDownButtonStateCount);
        }

        internal Image GetStackScrollArrowH(StackScrollArrowState state)
        {
            // The horizontal and vertical stack-scroll arrows share StackScrollArrowState, but
            // their sheets are cut with ExtractImageH and ExtractImageV respectively.
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.StackScrollArrowH), (int)state, _stackScrollArrowStateCount);
        }

        internal Image GetStackScrollArrowV(StackScrollArrowState state)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.StackScrollArrowV), (int)state, _stackScrollArrowStateCount);
        }

        internal Image GetStackScrollButton(StackScrollButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.StackScrollButton), (int)state, _stackScrollButtonStateCount);
        }

        internal Image GetStatusBarAreaSeparator()
        {
            return this.GetRibbonItem(RibbonItem.StatusBarAreaSeparator);
        }

        internal Image GetStatusBarBottomBorder(WindowTopBottomBorderStyle style)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.StatusBarBottomBorder), (int)style, _windowTopBottomBorderStyleCount);
        }

        internal Image GetStatusBarControlsArea()
        {
            return this.GetRibbonItem(RibbonItem.StatusBarControlsArea);
        }

        internal Image GetStatusBarCorner(WindowCornerStyle style)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.StatusBarCorner), (int)style, _windowCornerStyleCount);
        }

        internal Image GetStatusBarItemSeparator()
        {
            return this.GetRibbonItem(RibbonItem.StatusBarItemSeparator);
        }

        internal Image GetStatusBarNotificationsArea()
        {
            return this.GetRibbonItem(RibbonItem.StatusBarNotificationsArea);
        }
        
        internal Image GetSubMenuArrow(SubMenuArrowState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.SubMenuArrow), (int)state, _subMenuArrowStateCount);
        }

        internal Image GetTab(RibbonTabColor tabColor, RibbonTabState state)
        {
            // Indexed by state and tab color over their full counts. Unlike GetContextTab, no
            // color is skipped.
            return Util.ExtractImageHV(this.GetRibbonItem(RibbonItem.Tab), (int)state, _ribbonTabStateCount, (int)tabColor, _ribbonTabColorCount);

        }

        internal Image GetTabArea(RibbonTabColor tabColor)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.TabArea), (int)tabColor, _ribbonTabColorCount);
        }

        internal Image GetTabAreaWithoutSelection()
        {
            return this.GetRibbonItem(RibbonItem.TabAreaWithoutSelection);
        }

        internal Image GetTabBottom(RibbonTabColor tabColor)
        {
            // 2010 styles cut one frame per tab color. Other styles return the single image cached
            // under 'TabBottom.Default', the key LoadRibbonItem writes custom images to, and
            // ignore tabColor.
            if (RibbonUtil.Is2010Style(_style))
                return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.TabBottom), (int)tabColor, _ribbonTabColorCount);
            // RibbonItem.TabBottom.ToString() yields the member name, so this key equals the one
            // LoadRibbonItem builds from _ribbonItemNames.
            return this.GetImageByKey(RibbonItem.TabBottom.ToString() + ".Default");
        }

        internal Image GetTabContainer(RibbonTabColor tabColor)
        {
            // In 2010 styles this sheet skips the first color the same way as GetContextTab, using
            // value minus one out of count minus one. Otherwise the '.Default' image is returned
            // for every color.
            if (RibbonUtil.Is2010Style(_style))
                return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.TabContainer), (int)tabColor-1, _ribbonTabColorCount-1);
            return this.GetImageByKey(RibbonItem.TabContainer.ToString() + ".Default");
        }

        internal Image GetTabPage(RibbonTabColor tabColor)
        {
            // TabPage is cut with ExtractImageH into one frame per tab color, including the first.
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.TabPage), (int)tabColor, _ribbonTabColorCount);
        }

        internal Image GetTextBoxTextArea(TextAreaState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.TextBoxTextArea), (int)state, _textAreaStateCount);
        }

        internal Image GetTitleBarSeparator()
        {
            return this.GetRibbonItem(RibbonItem.TitleBarSeparator);
        }

        internal Image GetToolBarItemSeparator()
        {
            return this.GetRibbonItem(RibbonItem.ToolBarItemSeparator);
        }

        internal Image GetTopLayoutHalfPanel()
        {
            // TopLayoutHalfPanel and TopLayoutPanel are read from embedded resources only; the
            // custom stream format carries no entry for them.
            return this.GetRibbonItem(RibbonItem.TopLayoutHalfPanel);
        }

        internal Image GetTopLayoutPanel()
        {
            return this.GetRibbonItem(RibbonItem.TopLayoutPanel);
        }

        internal Image GetWindowBottomBorder(WindowTopBottomBorderStyle style)
        {
            // Top and bottom borders are cut with ExtractImageV over WindowTopBottomBorderStyle,
            // while corners and side borders use ExtractImageH.
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.WindowBottomBorder), (int)style, _windowTopBottomBorderStyleCount);
        }

        internal Image GetWindowBottomCorner(WindowCornerStyle style)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.WindowBottomCorner), (int)style, _windowCornerStyleCount);
        }

        internal Image GetWindowButtonBackground(WindowButtonBackgroundState state)
        {
            // Background and glyph frames come from separate sheets, and GetButton draws one over
            // the other to build a caption button.
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.WindowButtonBackground), (int)state, _windowButtonBackgroundStateCount);
        }

        internal Image GetWindowButtonImage(WindowButtonImageState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.WindowButtonImage), (int)state, _windowButtonImageStateCount);
        }

        internal Image GetWindowSideBorder(WindowSideBorderStyle style)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.WindowSideBorder), (int)style, _windowSideBorderStyleCount);
        }

        internal Image GetWindowTopBorder(WindowTopBottomBorderStyle style)
        {
            return Util.ExtractImageV(this.GetRibbonItem(RibbonItem.WindowTopBorder), (int)style, _windowTopBottomBorderStyleCount);
        }

        internal Image GetWindowTopCorner(WindowCornerStyle style)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.WindowTopCorner), (int)style, _windowCornerStyleCount);
        }

        internal Image GetYearButton(MonthYearButtonState state)
        {
            return Util.ExtractImageH(this.GetRibbonItem(RibbonItem.YearButton), (int)state, _monthYearButtonStateCount);
        }

        internal Image GetToolBarButton(ToolBarItemPosition position, ToolBarButtonState state)
        {
            // Toolbar getters first pick the sheet by item and position, then the frame by state.
            // For example, a Middle split button in state index 2 is frame 2 of
            // 'ToolBar.SplitButton.Middle'.
            return Util.ExtractImageH(this.GetToolBarItem(ToolBarItem.Button, position), (int)state, _toolBarButtonStateCount);
        }

        internal Image GetToolBarSplitButton(ToolBarItemPosition position, ToolBarSplitButtonState state)
        {
            return Util.ExtractImageH(this.GetToolBarItem(ToolBarItem.SplitButton, position), (int)state, _toolBarSplitButtonStateCount);
        }

        internal Image GetToolBarSplitDropDown(ToolBarItemPosition position, ToolBarSplitDropDownState state)
        {
            return Util.ExtractImageH(this.GetToolBarItem(ToolBarItem.SplitDropDown, position), (int)state, _toolBarSplitDropDownStateCount);
        }

        internal Image GetToolBarSplitOuter(ToolBarItemPosition position, ToolBarSplitOuterState state)
        {
            return Util.ExtractImageH(this.GetToolBarItem(ToolBarItem.SplitOuter, position), (int)state, _toolBarSplitOuterStateCount);
        }

        internal Image GetToolBarToggleButton(ToolBarItemPosition position, ToolBarToggleButtonState state)
        {
            return Util.ExtractImageH(this.GetToolBarItem(ToolBarItem.ToggleButton, position), (int)state, _toolBarToggleButtonStateCount);
        }

        /// <summary>
        /// Uses a two-level static cache that depends on no style. The whole sheet is stored under
        /// the member name, and each frame under that name followed by the state's number, so name
        /// X with state 2 gives 'X2'.
        /// </summary>
        internal static Image GetColoredAppButton(ColoredButton button, AppButtonState state)
        {
            string key = _coloredButtonNames[(int)button];
            string keyWithState = key + ((int)state).ToString();

            // Search in cache first
            Image image = null;
            if (!_coloredButtonImages.TryGetValue(keyWithState, out image))
            {
                Image allImages = null;
                // The sheet may already be cached from another state of the same button. It is
                // looked up on its own before 'Colored.AppButton.<name>.png' is read, so each
                // sheet is read at most once.
                if (!_coloredButtonImages.TryGetValue(key, out allImages))
                {
                    allImages = ImageUtil.ReadImageFromResource("Colored.AppButton." + key + ".png");
                    _coloredButtonImages.Add(key, allImages);
                }

                // The frame is cut with ExtractImageV into _appButtonStateCount frames, the same
                // layout as the themed app button sheet.
                image = Util.ExtractImageV(allImages, (int)state, _appButtonStateCount);
                _coloredButtonImages.Add(keyWithState, image);
            }

            return image;
        }

        /// <summary>
        /// Returns the QAT image for a style and item, from the static cache or from
        /// 'OldStyleQat.&lt;Style&gt;.&lt;Item&gt;.png'. Aero returns the whole image and ignores
        /// active. Other styles return one of two frames, cached under the key plus the frame
        /// digit.
        /// </summary>
        internal static Image GetOldStyleQat(QatStyle style, QatItem item, bool active)
        {
            // Search in cache first
            Image image = null;
            string offsetKey = _qatStyleNames[(int)style] + "." + _qatItemNames[(int)item];
            if (!_qatImages.TryGetValue(offsetKey, out image))
            {
                image = ImageUtil.ReadImageFromResource("OldStyleQat." + offsetKey + ".png");
                _qatImages.Add(offsetKey, image);
            }

            // Slice the image only for non-aero sets
            if (style != QatStyle.Aero)
            {
                // Active selects frame 0 and inactive frame 1. For Blue and QatRight when
                // inactive, the cache key becomes 'Blue.QatRight1'.
                int state = active ? 0 : 1;
                offsetKey += state.ToString();
                Image subImage = null;
                if (!_qatImages.TryGetValue(offsetKey, out subImage))
                {
                    // Items with a larger value than AppButtonQatBackground are split into their
                    // two frames with ExtractImageH; AppButtonQatBackground and any item before it
                    // use ExtractImageV.
                    if (item > QatItem.AppButtonQatBackground)
                    {
                        subImage = Util.ExtractImageH(image, state, 2);
                    }
                    else
                    {
                        subImage = Util.ExtractImageV(image, state, 2);
                    }
                    _qatImages.Add(offsetKey, subImage);
                }
                image = subImage;
            }

            return image;
        }
        #endregion  // Internal Methods

        #region Nested classes
        /// <summary>
        /// Member names are the key fragments for resource and cache lookups, so a rename must be
        /// matched by the embedded resource names. Members are found through _ribbonItemNames by
        /// value, so they need implicit consecutive values from zero.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscateType]
        private enum RibbonItem
        {
            AppMenuBorder,
            AppMenuBottom,
            AppMenuBottomButton,
            AppMenuItemSelection,
            AppMenuPanelSeparator,
            AppMenuSeparator,
            AppMenuTop,
            AppRightPaneCaption,
            AppRoundButton,
            AppRoundPressedBottom,
            CalendarHeader,
            CheckBox,
            CollapsedGroup,
            ComboBoxDropDown,
            ComboBoxDropDownOnSB,
            ComboBoxItemSelection,
            ComboBoxPopupBackground,
            ComboBoxTextArea,
            ComboBoxTextAreaOnSB,
            ContextTab,
            DatePickerDropDownArrow,
            DayCell,
            DialogLauncher,
            DropDownArrow,
            ExpandedGroup,
            FormCaptionBackground,
            GalleryBackground,
            GalleryCategoryHeader,
            GalleryDownScrollButton,
            GalleryDropDownButton,
            GalleryGripPanel,
            GalleryPopupBackground,
            GalleryResizeGripper,
            GalleryUpScrollButton,
            GroupButtonImage,
            GroupCaption,
            GroupImageBox,
            GroupItemSeparator,
            GroupOnQat,
            IconBoxSeparator,
            ImageCell,
            KeyTipBackground,
            LargeButton,
            LargeSplitButton,
            LargeSplitDropDown,
            LargeSplitOuter,
            LargeToggleButton,
            MaximizedMdiButton,
            MenuItemSelection,
            MenuLabel,
            MenuPopupBackground,
            MenuSeparator,
            MonthButton,
            PopupGripPanel,
            PopupPanelSeparator,
            PopupResizeGripper,
            ProgressBar,
            ProgressBarProgress,
            QatBelowRibbonBackground,
            QatDropDownArrow,
            QatShevronArrow,
            QatShevronPopupBackground,
            ResizeGripper,
            RibbonCaptionBackground,
            RibbonMinimizeButton,
            ScrollBarArrow,
            ScrollBarButton,
            ScrollBarGripper,
            ScrollBarThumb,
            ScrollBarTrack,
            SliderButton,
            SliderThumb,
            SliderTick,
            SliderTrack,
            SmallButton,
            SmallSplitButton,
            SmallSplitDropDown,
            SmallSplitOuter,
            SmallToggleButton,
            SpinUpDownArrow,
            SpinUpDownButton,
            StackScrollArrowH,
            StackScrollArrowV,
            StackScrollButton,
            StatusBarAreaSeparator,
            StatusBarBottomBorder,
            StatusBarControlsArea,
            StatusBarCorner,
            StatusBarItemSeparator,
            StatusBarNotificationsArea,
            SubMenuArrow,
            Tab,
            TabArea,
            TabAreaWithoutSelection,
            TabBottom,
            TabContainer,
            TabPage,
            TextBoxTextArea,
            TitleBarSeparator,
            ToolBarItemSeparator,
            TopLayoutHalfPanel,
            TopLayoutPanel,
            WindowBottomBorder,
            WindowBottomCorner,
            WindowButtonBackground,
            WindowButtonImage,
            WindowSideBorder,
            WindowTopBorder,
            WindowTopCorner,
            YearButton
        }

        /// <summary>
        /// Member names form the middle part of the 'ToolBar.&lt;item&gt;.&lt;position&gt;' keys
        /// and must match the resource names. _toolBarItemNames is indexed by value, so members
        /// must keep consecutive values from zero.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscateType]
        private enum ToolBarItem
        {
            Button,
            SplitButton,
            SplitDropDown,
            SplitOuter,
            ToggleButton
        }
        #endregion
    }
    #endregion  // ThemeImages
}
