using System;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;

[assembly: System.CLSCompliant(false)]
[assembly: SecurityTransparent]

[assembly: AssemblyProduct("VelteNor versioned by true")]
[assembly: AssemblyCompany("GrapeCity, Inc.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyDescription("VelteNor versioned by true")]
[assembly: ComVisible(false)]
[assembly: NeutralResourcesLanguage("en")]
[assembly: AssemblyFileVersion("4.8.20223.584")]
