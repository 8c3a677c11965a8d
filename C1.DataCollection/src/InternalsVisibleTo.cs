// The grids that keep their row and column sizes in the sparse lists (C1DynamicList.cs).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Blazor.Grid")]
[assembly: InternalsVisibleTo("C1.WinUI.Grid")]
[assembly: InternalsVisibleTo("BELVIVAN.Grid")]
