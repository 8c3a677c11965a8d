// The controls built on the drop-down override its internal layout members (GetHeaderFragment, GetContentFragment,
// GetStyle, OnButtonCheckedChanged) and use the popup's internal members. Assemblies are not signed here, so plain names.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Blazor.Menu")]
[assembly: InternalsVisibleTo("C1.Blazor.DateTimeEditors")]
[assembly: InternalsVisibleTo("C1.Blazor.DataFilter")]
[assembly: InternalsVisibleTo("C1.Blazor.Grid")]
[assembly: InternalsVisibleTo("Blazor.Tests")]
