using System.Reflection;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("C1.AdoNet.OData.VSIX")]
[assembly: AssemblyDescription("A C1 ADO.NET Provider for OData")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Example Corp.")]
[assembly: AssemblyProduct("C1.AdoNet.OData")]
[assembly: AssemblyCopyright("Copyright © Example Corp.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
[assembly: AssemblyVersion("1.0.20223.90")]
[assembly: AssemblyFileVersion("1.0.20223.90")]
