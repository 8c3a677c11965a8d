// The WPF tree view and menu (052's and 034's runtime assemblies, written from their callers) and 203's and 014's WPF
// controls (BELVIVAN.Olap, BELVIVAN.Pivot) use the core's internal helpers (DependencyPropertyEx, TypeEx, LicenseHelper).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BELVIVAN.TreeView")]
[assembly: InternalsVisibleTo("BELVIVAN.Menu")]
[assembly: InternalsVisibleTo("BELVIVAN.Olap")]
[assembly: InternalsVisibleTo("BELVIVAN.Pivot")]
