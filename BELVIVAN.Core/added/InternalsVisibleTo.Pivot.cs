// Written for the build: the WPF pivot controls (014) use the core's internal helpers (LicenseHelper, ThemeEx,
// the C1.CodeGeneration attributes), as the other BELVIVAN.* assemblies do (AssemblyInfo.cs).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BELVIVAN.Pivot")]
