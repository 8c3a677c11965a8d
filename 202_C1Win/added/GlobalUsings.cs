// The ribbon's own localized attributes: its files import C1.Win.C1Themes and C1.Win.Localization too, whose
// attribute classes of the same names would otherwise make [C1Description]/[C1Category] ambiguous.
global using C1DescriptionAttribute = C1.Win.C1Ribbon.Localization.C1DescriptionAttribute;
global using C1CategoryAttribute = C1.Win.C1Ribbon.Localization.C1CategoryAttribute;
// This edition names the super tooltip's namespace C1.Win.C1SuperTooltip; the same classes build once in C1.Framework
// under C1.Win.SuperTooltip, so the names C1SuperTooltip.X read there.
global using C1SuperTooltip = C1.Win.SuperTooltip;
// The ribbon's tooltip popup event (C1Ribbon.ToolTip_Popup), not the WinForms ToolTip's of the same name.
global using PopupEventArgs = C1.Win.SuperTooltip.PopupEventArgs;
// The theme brushes of the colour scheme (ColorSchemeStyle) are the C1Themes library's.
global using ThemeBrushBase = C1.Win.C1Themes.ThemeBrushBase;
global using ThemeSolidBrush = C1.Win.C1Themes.ThemeSolidBrush;
// The ribbon's own string tables; the C1Themes library (imported by many files) has classes of the same names.
global using Strings = C1.Win.C1Ribbon.Localization.Strings;
global using DesignStrings = C1.Win.C1Ribbon.Localization.DesignStrings;
// The super tooltip's Popup event (C1.Framework) takes this handler type; the files name it PopupEventHandler.
global using PopupEventHandler = System.EventHandler<C1.Win.SuperTooltip.PopupEventArgs>;
