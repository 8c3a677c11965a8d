// The ribbon's own user-interface strings (Localization.Strings.<Group>.<Name>), in no part; written from their callers
// in the pattern of Properties/DesignStrings.cs: each text is looked up by its property getter through StringsManager
// (the application's ResourceManager and UICulture) and falls back to the English text given here.
using System.Globalization;
using System.Reflection;

namespace C1.Win.C1Ribbon.Localization
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class Strings
    {
        static private System.Resources.ResourceManager _rm;
        static private System.Globalization.CultureInfo _ci;

        static public System.Resources.ResourceManager ResourceManager
        {
            get { return _rm; }
            set { _rm = value; }
        }

        static public System.Globalization.CultureInfo UICulture
        {
            get
            {
                if (_ci == null)
                    _ci = CultureInfo.CurrentUICulture;
                return _ci;
            }
        }

        static public class Calendar
        {
            static public string NextMonth
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next Month"); }
            }

            static public string NextYear
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next Year"); }
            }

            static public string PreviousMonth
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Previous Month"); }
            }

            static public string PreviousYear
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Previous Year"); }
            }

            static public string Today
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Today: {0}"); }
            }
        }

        static public class ColorPickerStrings
        {
            static public string Automatic
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Automatic"); }
            }

            static public string AutomaticWithHotkey
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Automatic"); }
            }

            static public string ColorWithDescription
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0}, {1}"); }
            }

            static public string DarkerColor
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0}, Darker {1}%"); }
            }

            static public string DarkerColorWithDescription
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0}, {1}, Darker {2}%"); }
            }

            static public string LighterColor
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0}, Lighter {1}%"); }
            }

            static public string LighterColorWithDescription
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0}, {1}, Lighter {2}%"); }
            }

            static public string MoreColors
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "More Colors..."); }
            }

            static public string MoreColorsWithHotkey
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&More Colors..."); }
            }

            static public string StandardColors
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Standard Colors"); }
            }

            static public string ThemeColors
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Theme Colors"); }
            }
        }

        static public class Colors
        {
            static public string Aqua
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Aqua"); }
            }

            static public string Black
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Black"); }
            }

            static public string Blue
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Blue"); }
            }

            static public string BlueGray
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Blue Gray"); }
            }

            static public string BrightGreen
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bright Green"); }
            }

            static public string Brown
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Brown"); }
            }

            static public string DarkBlue
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dark Blue"); }
            }

            static public string DarkGreen
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dark Green"); }
            }

            static public string DarkPurple
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dark Purple"); }
            }

            static public string DarkRed
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dark Red"); }
            }

            static public string DarkTeal
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dark Teal"); }
            }

            static public string DarkYellow
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dark Yellow"); }
            }

            static public string Gold
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gold"); }
            }

            static public string Gray25
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gray-25%"); }
            }

            static public string Gray50
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gray-50%"); }
            }

            static public string Gray80
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gray-80%"); }
            }

            static public string Green
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Green"); }
            }

            static public string IceBlue
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Ice Blue"); }
            }

            static public string Indigo
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indigo"); }
            }

            static public string Lavender
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Lavender"); }
            }

            static public string LightBlue
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Light Blue"); }
            }

            static public string LightGreen
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Light Green"); }
            }

            static public string LightTurquoise
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Light Turquoise"); }
            }

            static public string LightYellow
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Light Yellow"); }
            }

            static public string Lime
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Lime"); }
            }

            static public string OliveGreen
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Olive Green"); }
            }

            static public string Orange
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Orange"); }
            }

            static public string Periwinkle
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Periwinkle"); }
            }

            static public string Pink
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Pink"); }
            }

            static public string Plum
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Plum"); }
            }

            static public string Purple
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Purple"); }
            }

            static public string Red
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Red"); }
            }

            static public string Rose
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rose"); }
            }

            static public string SkyBlue
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sky Blue"); }
            }

            static public string Tan
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tan"); }
            }

            static public string Teal
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Teal"); }
            }

            static public string Turquoise
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Turquoise"); }
            }

            static public string Violet
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Violet"); }
            }

            static public string White
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "White"); }
            }

            static public string Yellow
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Yellow"); }
            }
        }

        static public class MiscStrings
        {
            static public string AppMenuBottomCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Application Menu Bottom Pane Items"); }
            }

            static public string AppMenuLeftCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Application Menu Left Pane Items"); }
            }

            static public string AppMenuRightCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Application Menu Right Pane Items"); }
            }

            static public string ApplicationMenuAlreadyAssigned
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The application menu is already assigned to a ribbon."); }
            }

            static public string BottomToolBarAlreadyAssigned
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The bottom toolbar is already assigned to a ribbon."); }
            }

            static public string BottomToolBarItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bottom ToolBar Items"); }
            }

            static public string Button
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button"); }
            }

            static public string CheckBox
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "CheckBox"); }
            }

            static public string CollectionCantContainType
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The collection cannot contain items of type {0}."); }
            }

            static public string ComboBox
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ComboBox"); }
            }

            static public string ComboBoxItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ComboBox Items"); }
            }

            static public string ComboBoxMenuCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ComboBox Menu Items"); }
            }

            static public string ConfigToolBarAlreadyAssigned
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The configuration toolbar is already assigned to a ribbon."); }
            }

            static public string ConfigToolBarItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Configuration ToolBar Items"); }
            }

            static public string DatePicker
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "DatePicker"); }
            }

            static public string FontComboBoxMenuCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "FontComboBox Menu Items"); }
            }

            static public string Gallery
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gallery"); }
            }

            static public string GalleryItem
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "GalleryItem"); }
            }

            static public string GalleryItemNotFound
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gallery item not found: {0}"); }
            }

            static public string GalleryItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gallery Items"); }
            }

            static public string GalleryMenuCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gallery Menu Items"); }
            }

            static public string Group
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Group"); }
            }

            static public string GroupItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Group Items"); }
            }

            static public string GroupNotDeriveFromRibbonGroup
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The group does not derive from RibbonGroup."); }
            }

            static public string IndexOutOfRange
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Index was out of range."); }
            }

            static public string KeysNotShortcut
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The keys are not a valid shortcut."); }
            }

            static public string Label
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Label"); }
            }

            static public string ListItemItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ListItem Items"); }
            }

            static public string Menu
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Menu"); }
            }

            static public string MenuItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Menu Items"); }
            }

            static public string MustBeGreaterOrEqual
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} is not a valid value for {1}; it must be greater than or equal to {2}."); }
            }

            static public string MustBeLessOrEqual
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} is not a valid value for {1}; it must be less than or equal to {2}."); }
            }

            static public string NumericBox
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "NumericBox"); }
            }

            static public string PaDefault
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "(Default)"); }
            }

            static public string QatAlreadyAssigned
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The Quick Access Toolbar is already assigned to a ribbon."); }
            }

            static public string RibbonAppMenuTabInDropDown
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "A RibbonAppMenuTab cannot be placed in a drop-down."); }
            }

            static public string RibbonItemNotFound
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Ribbon item not found: {0}"); }
            }

            static public string SbLeftPaneItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "StatusBar Left Pane Items"); }
            }

            static public string SbRightPaneItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "StatusBar Right Pane Items"); }
            }

            static public string SplitButton
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "SplitButton"); }
            }

            static public string SplitButtonItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "SplitButton Items"); }
            }

            static public string Tab
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab"); }
            }

            static public string TabGroup
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "TabGroup"); }
            }

            static public string TabNotDeriveFromRibbonTab
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tab does not derive from RibbonTab."); }
            }

            static public string TextBox
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "TextBox"); }
            }

            static public string TimePicker
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "TimePicker"); }
            }

            static public string ToggleButton
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ToggleButton"); }
            }

            static public string ToggleGroupItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ToggleGroup Items"); }
            }

            static public string ToolBarItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ToolBar Items"); }
            }

            static public string TopToolBarAlreadyAssigned
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The top toolbar is already assigned to a ribbon."); }
            }

            static public string TopToolBarItemsCE
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Top ToolBar Items"); }
            }

            static public string UnknownItemType
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unknown item type: {0}"); }
            }

            static public string ValueMustBePositive
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value of {0} must be positive."); }
            }
        }

        static public class OfficeColorDescriptions
        {
            static public string Accent1
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accent 1"); }
            }

            static public string Accent2
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accent 2"); }
            }

            static public string Accent3
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accent 3"); }
            }

            static public string Accent4
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accent 4"); }
            }

            static public string Accent5
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accent 5"); }
            }

            static public string Accent6
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Accent 6"); }
            }

            static public string Background1
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Background 1"); }
            }

            static public string Background2
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Background 2"); }
            }

            static public string Text1
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text 1"); }
            }

            static public string Text2
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text 2"); }
            }
        }

        static public class Palettes
        {
            static public string Apex
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Apex"); }
            }

            static public string Aspect
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Aspect"); }
            }

            static public string Civic
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Civic"); }
            }

            static public string Concourse
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Concourse"); }
            }

            static public string Equity
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Equity"); }
            }

            static public string Flow
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Flow"); }
            }

            static public string Foundry
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Foundry"); }
            }

            static public string GrayScale
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Grayscale"); }
            }

            static public string Median
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Median"); }
            }

            static public string Metro
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Metro"); }
            }

            static public string Module
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Module"); }
            }

            static public string Office
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Office"); }
            }

            static public string Opulent
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Opulent"); }
            }

            static public string Oriel
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Oriel"); }
            }

            static public string Origin
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Origin"); }
            }

            static public string Paper
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Paper"); }
            }

            static public string Solstice
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Solstice"); }
            }

            static public string Technic
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Technic"); }
            }

            static public string Trek
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Trek"); }
            }

            static public string Urban
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Urban"); }
            }

            static public string Verve
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Verve"); }
            }
        }

        static public class RibbonCustomization
        {
            static public string AddToQat
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add to Quick Access Toolbar"); }
            }

            static public string CustomizeQat
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Customize Quick Access Toolbar"); }
            }

            static public string MinimizeRibbon
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimize the Ribbon"); }
            }

            static public string MoreControls
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "More Controls"); }
            }

            static public string RemoveFromQat
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Remove from Quick Access Toolbar"); }
            }

            static public string ShowAboveRibbon
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Above the Ribbon"); }
            }

            static public string ShowBelowRibbon
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Below the Ribbon"); }
            }

            static public string ShowQatAboveRibbon
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Quick Access Toolbar Above the Ribbon"); }
            }

            static public string ShowQatBelowRibbon
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Quick Access Toolbar Below the Ribbon"); }
            }
        }

        static public class WindowButtons
        {
            static public string Close
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Close"); }
            }

            static public string Help
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Help"); }
            }

            static public string Maximize
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximize"); }
            }

            static public string Minimize
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimize"); }
            }

            static public string MinimizeWindow
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimize Window"); }
            }

            static public string RestoreDown
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Restore Down"); }
            }

            static public string RestoreUp
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Restore Up"); }
            }

            static public string RestoreWindow
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Restore Window"); }
            }
        }
    }
}
