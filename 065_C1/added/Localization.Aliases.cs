// The viewer's description and category attributes (src/Win/FlexViewer/Localization) for every file of this
// assembly: the infrastructure's (C1.Util.Localization, C1.Win.Localization's base attributes) and the document engine's (095's, whose internals the pane
// uses) have the same names, and the files import those namespaces too.
global using C1DescriptionAttribute = C1.Win.FlexViewer.Localization.C1DescriptionAttribute;
global using C1CategoryAttribute = C1.Win.FlexViewer.Localization.C1CategoryAttribute;
global using Strings = C1.Win.FlexViewer.Localization.Strings;
