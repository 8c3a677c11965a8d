using System;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("VelteNor C1Schedule")]
[assembly: AssemblyDescription("Google-like scheduling, appointment, and calendar control")]

[assembly: ComVisible(false)]
[assembly: CLSCompliant(true)]
