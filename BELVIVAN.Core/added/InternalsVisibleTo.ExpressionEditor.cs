// Written for the build: the WPF expression editor (097) calls the core's licence helper (LicenseHelper), as the
// other BELVIVAN.* assemblies do (AssemblyInfo.cs).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BELVIVAN.ExpressionEditor")]
