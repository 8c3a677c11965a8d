using System.Reflection;
using System.Runtime.CompilerServices;
using System.Resources;
using System;

[assembly: AssemblyTitle("BELVIVAN.Schedule.DesignTools.16.10.20223.777")]
[assembly: AssemblyDescription("ReadOnly version of the BELVIVAN.Schedule control assembly. Supports Live Property Editing on the Design Surface.")]

[assembly: AssemblyCompany("GrapeCity, Inc.")]
[assembly: AssemblyProduct("BELVIVAN.Schedule")]
[assembly: AssemblyCopyright("Copyright (C) GrapeCity, Inc. All rights reserved.")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("4.6.20223.777")]
[assembly: AssemblyFileVersion("4.6.20223.777")]
[assembly: C1.Util.Licensing.C1ProductInfo("WPF_Schedule", "4.6.20223.777", "WPF_Schedule.DesignTools.16.10", "DisabledOnLicenseRequired")]
