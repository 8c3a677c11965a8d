// Written for the build: the WPF assemblies built on this one use its internal helpers (LicenseHelper, ThemeEx,
// DependencyPropertyEx, the C1.CodeGeneration attributes), as the C1.WinUI.* assemblies use C1.WinUI.Core's.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BELVIVAN.TabControl")]
[assembly: InternalsVisibleTo("BELVIVAN.Input")]
[assembly: InternalsVisibleTo("BELVIVAN.ColorPicker")]
[assembly: InternalsVisibleTo("BELVIVAN.DataPager")]
[assembly: InternalsVisibleTo("BELVIVAN.Calendar")]
[assembly: InternalsVisibleTo("BELVIVAN.PropertyGrid")]
[assembly: InternalsVisibleTo("BELVIVAN.Accordion")]
[assembly: InternalsVisibleTo("BELVIVAN.Docking")]
[assembly: InternalsVisibleTo("BELVIVAN.ImportServices")]
[assembly: InternalsVisibleTo("BELVIVAN.Schedule")]
[assembly: InternalsVisibleTo("BELVIVAN.Chart")]
[assembly: InternalsVisibleTo("BELVIVAN.Chart.Finance")]
[assembly: InternalsVisibleTo("BELVIVAN.Grid")]
