// Written for the build: the WPF Gantt view (219) uses the core's internal helpers (LicenseHelper, the
// C1.CodeGeneration attributes), as the other BELVIVAN.* assemblies do (AssemblyInfo.cs).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BELVIVAN.GanttView")]
