// Written for the build: the Blazor control assemblies use Core's internal helpers (ThemeEx, LicenseManager,
// DependencyPropertyEx, the code-generation attributes). Assemblies are not signed here, so plain names.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Blazor.Accordion")]
[assembly: InternalsVisibleTo("C1.Blazor.DataPager")]
[assembly: InternalsVisibleTo("C1.Blazor.ListView")]
[assembly: InternalsVisibleTo("C1.Blazor.TreeView")]
[assembly: InternalsVisibleTo("C1.Blazor.Menu")]
[assembly: InternalsVisibleTo("C1.Blazor.Calendar")]
[assembly: InternalsVisibleTo("C1.Blazor.DateTimeEditors")]
[assembly: InternalsVisibleTo("C1.Blazor.Grid")]
[assembly: InternalsVisibleTo("C1.Blazor.Chart")]
[assembly: InternalsVisibleTo("C1.Blazor.DataFilter")]
[assembly: InternalsVisibleTo("Blazor.Tests")]
[assembly: InternalsVisibleTo("C1.Blazor.Input")]
