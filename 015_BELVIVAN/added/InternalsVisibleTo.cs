// The WPF assemblies that use this assembly's internal helpers (PlatformIndependent). Append one line per assembly.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BELVIVAN.Calendar")]
[assembly: InternalsVisibleTo("BELVIVAN.GanttView")]
