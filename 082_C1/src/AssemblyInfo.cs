using System;
using System.Reflection;
#if GRAPECITY
using System.Security.Permissions;
#endif
using System.Security;

using C1.Util.Licensing;

#if REDIST
[assembly: System.Reflection.AssemblyDescription("${revinfo}")]
[assembly: System.Reflection.AssemblyTitle("Cells for .NET")]
#else
[assembly: System.Reflection.AssemblyDescription("${revinfo}, Copyright (c) GrapeCity, Inc. All rights reserved")]
[assembly: System.Reflection.AssemblyTitle("C1.Win.FinancialChart.4.Toolbar.dll")]
[assembly: System.Reflection.AssemblyCopyright("Copyright (c) GrapeCity, Inc. All rights reserved")]
#endif
[assembly: System.Reflection.AssemblyProduct("Toolbar control of FinancialChart for .NET")]
[assembly: System.Reflection.AssemblyTrademark("VelteNor is a trademark of GrapeCity, Inc.")]

[assembly: System.Reflection.AssemblyVersion(C1.Util.Licensing.VersionConst.VersionStr)]
[assembly: System.Reflection.AssemblyConfiguration("")]
[assembly: System.Reflection.AssemblyInformationalVersion(C1.Util.Licensing.VersionConst.VerString)]

[assembly: System.Resources.NeutralResourcesLanguage("en")]
#if !GRAPECITY
[assembly: System.CLSCompliant(true)]
#endif

#if GRAPECITY
[assembly: System.Security.Permissions.StrongNameIdentityPermissionAttribute(
					System.Security.Permissions.SecurityAction.InheritanceDemand,
					PublicKey = LicDetails.PublicDataKey)]
[assembly: System.Reflection.AssemblyKeyFile(LicDetails.KeyFile)]
#else
[assembly: AssemblyDelaySign(true)]
[assembly: AssemblyKeyFile("")]
#endif

[assembly: System.Security.SecurityTransparent]
