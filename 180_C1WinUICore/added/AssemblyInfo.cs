// Written for the build: the C1.WinUI.* assemblies built on this one use its internal helpers (LicenseHelper, ThemeEx...).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.WinUI.Input")]
[assembly: InternalsVisibleTo("C1.WinUI.DataPager")]
[assembly: InternalsVisibleTo("C1.WinUI.Accordion")]
[assembly: InternalsVisibleTo("C1.WinUI.Calendar")]
[assembly: InternalsVisibleTo("C1.WinUI.Grid")]
