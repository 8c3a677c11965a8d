// Written for the build: names 219's files use as the WPF edition read them.
// The data layer names the view as WPF.GanttView.X and the localizer as WPF.Localization.X: this edition's
// BELVIVAN.GanttView and BELVIVAN.Localization.
global using WPF = BELVIVAN;
// The view's cancellable events are System.ComponentModel's (their docs say so); the WPF grid's namespace,
// imported beside it, has a CancelEventArgs of its own.
global using CancelEventArgs = System.ComponentModel.CancelEventArgs;
// The view's files name the localizer (BELVIVAN.Localization.C1Localizer) and the data layer's XmlUtil (C1.GanttView)
// without importing their namespaces.
global using BELVIVAN.Localization;
global using C1.GanttView;
// The sort dialog names the string tables (namespace BELVIVAN.GanttView.Resources) as Strings.X.
global using Strings = BELVIVAN.GanttView.Resources;
