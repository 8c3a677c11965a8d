// Namespaces the files of part 216 import that hold no type of this build: the grid-control layer of this
// build is part 027's (namespace C1.Blazor.Grid), and the licensing and utility classes the newer edition
// keeps in C1.Blazor.Core.Licensing and C1.Blazor.Core.Util stand in C1.Blazor.Core here.
namespace C1.Blazor.GridControl { }
namespace C1.Blazor.Core.Licensing { }
namespace C1.Blazor.Core.Util { }
namespace C1.Blazor.GridControl.Core { }
