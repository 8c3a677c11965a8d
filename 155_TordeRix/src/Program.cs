using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using TordeRix.Properties;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace TordeRix
{
    internal class Program
    {
        static bool IS64Bit = false;
        static bool ISFRAMEWORK20 = false;
        static bool ISFRAMEWORK40 = false;
        static bool ISFRAMEWORK452 = false;
        static bool IsSilent = false;
        static bool ISVS2019Communinity = false;
        static string VS2019CommunityExtension = "";
        static bool ISVS2019Professional = false;
        static string VS2019ProfessionalExtension = "";
        static bool ISVS2019Preview = false;
        static string VS2019PreviewExtension = "";
        static bool ISVS2019Enterprise = false;
        static string VS2019EnterpriseExtension = "";
        static string msi = "C1Studios.msi";
        static string Log = "";
        static List<string> ProductsToInstall;
        static void Main(string[] args)
        {
            var dir=Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            try
            {

                // Options are prefix-matched with the value attached, as in -pWPF,MVC or
                // -lC:\x.log. A later -p or -l replaces an earlier one; other arguments are
                // ignored.
                foreach (string s in args)
                {
                    if (s.StartsWith("-s"))
                    {
                        IsSilent = true;
                    }
                    if (s.StartsWith("-p"))
                    {
                        ProductsToInstall = s.Substring(2).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                    }
                    if (s.StartsWith("-l"))
                    {
                        Log = s.Substring(2);
                    }

                }

                PopulateVSDetails();
                DoubleCheckVS19Details();
                IS64Bit = CheckIf64();
                // Detection must finish before RunStudiosMsi, which copies these flags into the
                // registry through SetFrameWorksInReg.
                CheckFrameWorks(); 

                // Writes the launcher's own folder to path.txt in the per-user Temp folder before
                // the MSI starts. This throws if that folder is missing; PopulateVSDetails creates
                // it earlier.
                File.WriteAllText(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp"), "path.txt"), dir);
              dir = Path.Combine(dir, msi);
                RunStudiosMsi(dir);
            }
            catch
            {

            }
        }
     
        static void PopulateVSDetails()
        {
            try
            {
                var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp");
                if (!Directory.Exists(root))
                {
                    Directory.CreateDirectory(root);
                }
                // A fresh GUID folder for each run keeps the extracted tool and its output from
                // clashing with earlier runs. Nothing here deletes the folder.
                root = Path.Combine(root, Guid.NewGuid().ToString());
                Directory.CreateDirectory(root);
                File.WriteAllBytes(Path.Combine(root, "vswhere.exe"), Resources.vswhere);
                File.WriteAllText(Path.Combine(root, "testvs19.bat"), Resources.testvs19);
                Process pr = new Process();
                ProcessStartInfo prs = new ProcessStartInfo
                {
                    // TORDERIX_SHELL names the interpreter for the batch file where the system has none for .bat (e.g. /bin/sh on Mono).
                    FileName = Environment.GetEnvironmentVariable("TORDERIX_SHELL") ?? Path.Combine(root, "testvs19.bat"),
                    Arguments = Environment.GetEnvironmentVariable("TORDERIX_SHELL") == null ? root : "\"" + Path.Combine(root, "testvs19.bat") + "\" \"" + root + "\"",
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                pr.StartInfo = prs;
                pr.Start();
                // Blocks until the batch file exits, so vsdetails.txt is complete before it is
                // parsed.
                pr.WaitForExit();
                // Only entries whose installationVersion starts with "16" are taken in this pass;
                // the later pass over the same file takes "17". Both passes read vsdetails.txt,
                // which the batch file is expected to write into root; if it is missing, the outer
                // catch ends detection silently.
                var jsonData = JArray.Parse(File.ReadAllText(Path.Combine(root, "vsdetails.txt"))).Where(v => v["installationVersion"] != null && v["installationVersion"].ToString().StartsWith("16")).ToList();
                foreach (var p in jsonData)
                {
                    var productId = p["productId"]?.ToString();
                    if (!string.IsNullOrEmpty(productId))
                    {
                        productId = productId.ToLower();
                        var productPath = p["productPath"]?.ToString();
                        if (!string.IsNullOrEmpty(productPath))
                        {
                            string vsExtensions = "";
                            try
                            {
                                if (!File.Exists(productPath))
                                {
                                    continue;
                                }
                                vsExtensions = Path.Combine(Path.GetDirectoryName(productPath), "Extensions");
                                if (!Directory.Exists(vsExtensions))
                                {
                                    continue;
                                }
                            }
                            catch
                            {
                                continue;
                            }
                            switch (productId)
                            {
                                case "microsoft.visualstudio.product.community":
                                    ISVS2019Communinity = true;
                                    VS2019CommunityExtension = vsExtensions;
                                    break;
                                case "microsoft.visualstudio.product.professional":
                                    ISVS2019Professional = true;
                                    VS2019ProfessionalExtension = vsExtensions;
                                    break;
                                case "microsoft.visualstudio.product.enterprise":
                                    // An Enterprise entry counts as Preview only when its
                                    // Extensions path contains "preview" in any case, so a preview
                                    // install under a non-preview folder is recorded as
                                    // Enterprise.
                                    if (vsExtensions.ToLower().Contains("preview"))
                                    {
                                        ISVS2019Preview = true;
                                        VS2019PreviewExtension = vsExtensions;
                                    }
                                    else
                                    {
                                        ISVS2019Enterprise = true;
                                        VS2019EnterpriseExtension = vsExtensions;
                                    }
                                    break;
                            }
                        }
                    }
                }
                  // Second pass over the same vswhere output; these entries are written to the
                  // registry straight away rather than kept in static fields like the "16" ones.
                  jsonData = JArray.Parse(File.ReadAllText(Path.Combine(root, "vsdetails.txt"))).Where(v => v["installationVersion"] != null && v["installationVersion"].ToString().StartsWith("17")).ToList();
                foreach (var p in jsonData)
                {
                    var productId = p["productId"]?.ToString();
                    if (!string.IsNullOrEmpty(productId))
                    {
                        productId = productId.ToLower();
                        var productPath = p["productPath"]?.ToString();
                        if (!string.IsNullOrEmpty(productPath))
                        {
                            var channelId = p["channelId"]?.ToString();
                            string vsFile = "";
                            try
                            {
                                if (!File.Exists(productPath))
                                {
                                    continue;
                                }
                                vsFile = Path.GetDirectoryName(productPath);
                                if (!Directory.Exists(Path.Combine(vsFile,"Extensions")))
                                {
                                    continue;
                                }
                            }
                            catch
                            {
                                continue;
                            }
                            switch (productId)
                            {
                                case "microsoft.visualstudio.product.community":
                                    // channelId is not checked for null, so an entry without
                                    // channelId throws here and the outer catch stops the whole
                                    // loop, skipping any remaining entries.
                                    if (channelId.ToLower().EndsWith("preview"))
                                    {
                                        // Community, Professional and Enterprise previews all
                                        // write the same VS22PRV value, so when more than one
                                        // preview is installed the last entry in the JSON wins.
                                        RegistryOps.CreateRegEntry("VS22PRV", vsFile);
                                    }
                                    else
                                    {
                                        RegistryOps.CreateRegEntry("VS22CMU", vsFile);
                                    }
                                  
                                    break;
                                case "microsoft.visualstudio.product.professional":
                                    if (channelId.ToLower().EndsWith("preview"))
                                    {
                                        RegistryOps.CreateRegEntry("VS22PRV", vsFile);
                                    }
                                    else
                                    {
                                        RegistryOps.CreateRegEntry("VS22PRO", vsFile);
                                    }
                                    break;
                                case "microsoft.visualstudio.product.enterprise":
                                    if (channelId.ToLower().EndsWith("preview"))
                                    {
                                        RegistryOps.CreateRegEntry("VS22PRV", vsFile);
                                    }
                                    else
                                    {
                                        RegistryOps.CreateRegEntry("VS22ENT", vsFile);
                                    }
                                    break;
                            }
                        }
                    }
                }
              
            }
            catch
            {

            }
        }
        /// <summary>
        /// Fallback for the 2019 editions vswhere did not report: each flag still false is set if
        /// the default Extensions folder exists under Program Files. Flags already set by
        /// PopulateVSDetails are never overwritten.
        /// </summary>
        static void DoubleCheckVS19Details()
        {
            // On a 64-bit machine the 2019 editions are looked for under the x86 Program Files
            // folder. If the variable is unset, pr is null, Path.Combine throws, and the catch
            // leaves that edition unset.
            var pr = CheckIf64() ? Environment.GetEnvironmentVariable("ProgramFiles(x86)") : Environment.GetEnvironmentVariable("ProgramFiles");
            var path = "";
            if (!ISVS2019Communinity)
            {
                try
                {
                    path = Path.Combine(pr, "Microsoft Visual Studio", "2019", "Community", "Common7", "IDE", "Extensions");
                    if (Directory.Exists(path))
                    {
                        ISVS2019Communinity = true;
                        VS2019CommunityExtension = path;
                    }
                }
                catch
                {


                }



            }
           
          
            if (!ISVS2019Professional)
            {
                try
                {
                    path = Path.Combine(pr, "Microsoft Visual Studio", "2019", "Professional", "Common7", "IDE", "Extensions");
                    if (Directory.Exists(path))
                    {
                        ISVS2019Professional = true;
                        VS2019ProfessionalExtension = path;
                    }
                }
                catch
                {


                }

            }
            if (!ISVS2019Preview)
            {
                try
                {
                    path = Path.Combine(pr, "Microsoft Visual Studio", "2019", "Preview", "Common7", "IDE", "Extensions");
                    if (Directory.Exists(path))
                    {
                        ISVS2019Preview = true;
                        VS2019PreviewExtension = path;
                    }
                }
                catch
                {


                }

            }
            if (!ISVS2019Enterprise)
            {
                try
                {
                    path = Path.Combine(pr, "Microsoft Visual Studio", "2019", "Enterprise", "Common7", "IDE", "Extensions");
                    if (Directory.Exists(path))
                    {
                        ISVS2019Enterprise = true;
                        VS2019EnterpriseExtension = path;
                    }
                }
                catch
                {


                }


            }
        }

        /// <summary>
        /// Treats the machine as 64-bit unless the first processor's Identifier contains "x86". A
        /// missing key gives false; a missing Identifier value throws here and is not caught inside
        /// this method.
        /// </summary>
        static bool CheckIf64()
        {
            var s = false;
            string models = "Identifier";
            using (RegistryKey rkOperatingSystem = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0", false))
            {
                if (rkOperatingSystem == null)
                    return false;

                var envelope = rkOperatingSystem.GetValue(models);
                s = !envelope.ToString().Contains("x86");
            }
            return s;
        }
        internal static void CheckFrameWorks()
        {
            // Check for .NET Framework 2.0
            ISFRAMEWORK20 = IsNetfx20Installed();


            // Check for .NET Framework v4.x Client & .NET Framework v4.x Full
            ISFRAMEWORK40 = IsNetfx40ClientInstalled() || IsNetfx40FullInstalled();

            // Check for .NET Framework v4.5.2
            ISFRAMEWORK452 = IsNetfx452Installed();

        }

        private static bool IsNetfx20Installed()
        {
            bool bIsNetfx20Installed = false;
            try
            {
                object objValue = Registry.GetValue(GSzNetfx20RegKeyName, GSzNetfxStandardRegValueName, "");

                // The cast throws when the value is absent, because the default "" is returned as
                // a string; the catch then leaves the result false.
                if (objValue != null && 1 == (int)objValue)
                {
                    bIsNetfx20Installed = true;
                }
            }
            catch
            {
                //// Intentional blank
            }
            try
            {

                if (bIsNetfx20Installed)
                {
                    // Only after 2.0 is found, it makes sure v2.0.50727\AssemblyFoldersEx exists
                    // under the .NETFramework key, in the Wow6432Node view on 64-bit machines.
                    // Opening for write needs admin rights; failures are swallowed and the
                    // detection result is still returned.
                    var s = CheckIf64() ? "SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework" : "SOFTWARE\\Microsoft\\.NETFramework";
                    var rk = Registry.LocalMachine.OpenSubKey(s, true);
                    if (rk == null)
                    {
                        return bIsNetfx20Installed;
                    }
                    var check = rk.GetSubKeyNames().Where(n => n == "v2.0.50727").FirstOrDefault();
                    if (check == null)
                    {
                        rk.CreateSubKey("v2.0.50727");
                    }
                    // Reopened for write after the subkey may have been created, so the next
                    // lookup sees AssemblyFoldersEx under v2.0.50727 and not under the parent.
                    rk = rk.OpenSubKey("v2.0.50727", true);
                   
                    check = rk.GetSubKeyNames().Where(n => n == "AssemblyFoldersEx").FirstOrDefault();
                    if (check == null)
                    {
                        rk.CreateSubKey("AssemblyFoldersEx");
                    }
                }
              
            }
            catch
            {
                // Intentional blank
            }
            return bIsNetfx20Installed;
        }

        private static bool IsNetfx40FullInstalled()
        {
            bool bIsNetfx40FullInstalled = false;
            try
            {
                object objValue = Registry.GetValue(GSzNetfx40FullRegKeyName, GSzNetfxStandardRegValueName, "");

                if (objValue != null && 1 == (int)objValue)
                {
                    bIsNetfx40FullInstalled = true;
                }
            }
            catch
            {
                //// Intentional blank
            }

            // An Install value of 1 alone is not enough; the Version string must also be at least
            // 4.0.30319.0.
            return bIsNetfx40FullInstalled && CheckNetfxBuildNumber(GSzNetfx40FullRegKeyName, GSzNetfxStandardVersionRegValueName, GiNetfx40VersionMajor, GiNetfx40VersionMinor, GiNetfx40VersionBuild, GiNetfx40VersionRevision);
        }

        private static bool IsNetfx40ClientInstalled()
        {
            bool bIsNetfx40ClientInstalled = false;
            try
            {
                object objValue = Registry.GetValue(GSzNetfx40ClientRegKeyName, GSzNetfxStandardRegValueName, "");

                if (objValue != null && 1 == (int)objValue)
                {
                    bIsNetfx40ClientInstalled = true;
                }
            }
            catch (Exception)
            {
                //// Intentional blank
            }

            return bIsNetfx40ClientInstalled && CheckNetfxBuildNumber(GSzNetfx40ClientRegKeyName, GSzNetfxStandardVersionRegValueName, GiNetfx40VersionMajor, GiNetfx40VersionMinor, GiNetfx40VersionBuild, GiNetfx40VersionRevision);
        }

        private static bool IsNetfx452Installed()
        {
            bool bIsNetfx452Installed = false;
            try
            {
                object objValue = Registry.GetValue(GSzNetfx40FullRegKeyName, GSzNetfx45RegValueName, "");

                // Any Release value of at least 379893 counts, so later 4.x releases are accepted
                // as well.
                if (objValue != null && GDwNetfx452ReleaseVersion <= (int)objValue)
                {
                    bIsNetfx452Installed = true;
                }
            }
            catch
            {
                //// Intentional blank
            }
            try
            {
                if (bIsNetfx452Installed)
                {
                    var s = CheckIf64() ? "SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework" : "SOFTWARE\\Microsoft\\.NETFramework";
                    var rk = Registry.LocalMachine.OpenSubKey(s, true);
                    if (rk == null)
                    {
                        return bIsNetfx452Installed;
                    }
                    var check = rk.GetSubKeyNames().Where(n => n == "v4.5.2").FirstOrDefault();
                    if (check == null)
                    {
                        rk.CreateSubKey("v4.5.2");
                    }
                    rk = rk.OpenSubKey("v4.5.2", true);
                    check = rk.GetSubKeyNames().Where(n => n == "AssemblyFoldersEx").FirstOrDefault();
                    if (check == null)
                    {
                        rk.CreateSubKey("AssemblyFoldersEx");
                    }
                }
            }
            catch
            {
                // Intentional blank
            }
            return bIsNetfx452Installed;
        }

        /// <summary>
        /// Compares a dotted Version string field by field against the requested version; missing
        /// trailing fields count as 0. For example "4.0.30319" becomes 4.0.30319.0 and passes
        /// against 4.0.30319.0, while "4.0.30318.9" fails. A non-numeric field makes Convert throw,
        /// and callers do not catch it.
        /// </summary>
        private static bool CheckNetfxBuildNumber(string pszNetfxRegKeyName, string pszNetfxRegKeyValue, int iRequestedVersionMajor, int iRequestedVersionMinor, int iRequestedVersionBuild, int iRequestedVersionRevision)
        {
            int iActualVersionMajor = 0;
            int iActualVersionMinor = 0;
            int iActualVersionBuild = 0;
            int iActualVersionRevision = 0;

            object objValue = Registry.GetValue(pszNetfxRegKeyName, pszNetfxRegKeyValue, "");
            // An absent value comes back as "" rather than null, so it splits to one empty part
            // and Convert.ToInt32 throws on it.
            if (objValue != null)
            {
                string[] stringVersionComponentArray = ((string)objValue).Split('.');
                if (stringVersionComponentArray.Length > 0)
                {
                    iActualVersionMajor = Convert.ToInt32(stringVersionComponentArray[0]);

                    if (stringVersionComponentArray.Length > 1)
                    {
                        iActualVersionMinor = Convert.ToInt32(stringVersionComponentArray[1]);
                    }
                    if (stringVersionComponentArray.Length > 2)
                    {
                        iActualVersionBuild = Convert.ToInt32(stringVersionComponentArray[2]);
                    }
                    if (stringVersionComponentArray.Length > 3)
                    {
                        iActualVersionRevision = Convert.ToInt32(stringVersionComponentArray[3]);
                    }
                }
            }

            if (iActualVersionMajor > iRequestedVersionMajor) { return true; }
            if (iActualVersionMajor == iRequestedVersionMajor)
            {
                if (iActualVersionMinor > iRequestedVersionMinor) { return true; }
                if (iActualVersionMinor == iRequestedVersionMinor)
                {
                    if (iActualVersionBuild > iRequestedVersionBuild) { return true; }
                    if (iActualVersionBuild == iRequestedVersionBuild && iActualVersionRevision >= iRequestedVersionRevision) { return true; }
                }
            }
            return false;
        }
        static void RunStudiosMsi(string msiLoc)
        {

            Process pr = new Process();
            string msiArgs = "";
            if (!IsSilent)
            {
                msiArgs = "/i \"" + msiLoc + "\"";
            }
            else
            {
                msiArgs = "/i \"" + msiLoc + "\"" + " /qn";
                // With -p, only the listed codes become features plus Common_Feature. Unknown
                // codes are skipped, and duplicates are passed on twice. The log switch is added
                // only in silent mode.
                if (ProductsToInstall?.Count() > 0)
                {
                    List<string> addlocalList = new List<string>();
                    List<string> visibleList = new List<string>();
                    foreach (var s in ProductsToInstall)
                    {
                        switch (s)
                        {
                            case "WIF":
                                addlocalList.Add("WIF_Feature");
                                visibleList.Add("ISWIN=\"1\"");
                                break;
                            case "WPF":
                                addlocalList.Add("WPF_Feature");
                                visibleList.Add("ISWPF=\"1\"");
                                break;
                            case "API":
                                addlocalList.Add("API_Feature");
                                visibleList.Add("ISAPI=\"1\"");
                                break;
                            case "WEF":
                                addlocalList.Add("Asp_Wjm_Features");
                                visibleList.Add("ISASPNET=\"1\"");
                                break;
                            case "INS":
                                addlocalList.Add("INS_Features");
                                visibleList.Add("ISINTELLISPELL=\"1\"");
                                break;
                            case "MVC":
                                addlocalList.Add("MVC_Features");
                                visibleList.Add("ISMVC=\"1\"");
                                break;
                            case "CORE":
                                addlocalList.Add("COR_Features");
                                visibleList.Add("ISMVCCORE=\"1\"");
                                break;
                            case "UWP":
                                addlocalList.Add("UWP_Features");
                                visibleList.Add("ISUWP=\"1\"");
                                break;
                            case "BLZ":
                                addlocalList.Add("BLZ_Features");
                                visibleList.Add("ISBLZ=\"1\"");
                                break;
                            case "SVC":
                                addlocalList.Add("SVC_Features");
                                visibleList.Add("ISSVC=\"1\"");
                                break;
                            case "WNU":
                                addlocalList.Add("WNU_Features");
                                visibleList.Add("ISWINUI=\"1\"");
                                break;
                        }
                    }
                    // Common_Feature is always added, so a -p list with no recognised code still
                    // installs it alone.
                    addlocalList.Add("Common_Feature");
                    msiArgs += " ADDLOCAL=\"" + string.Join(",", addlocalList.ToArray()) + "\"";
                    msiArgs += " " + string.Join(" ", visibleList.ToArray());
                    if (!string.IsNullOrEmpty(Log))
                    {
                        // Quotes are removed from the log path so it cannot end the quoted
                        // argument early.
                        msiArgs += " /lvex \"" + Log.Replace("\"", "") + "\"";
                    }
                }
                else
                {
                    // With no -p list, every feature is installed except WNU_Features, which is
                    // installed only when WNU is asked for.
                    msiArgs += " ADDLOCAL=\"WIF_Feature,WPF_Feature,API_Feature,Asp_Wjm_Features,INS_Features,MVC_Features,COR_Features,UWP_Features,BLZ_Features,Common_Feature,SVC_Features\"";
                    msiArgs += " ISWIN=\"1\" ISWPF=\"1\" ISMVC=\"1\" ISMVCCORE=\"1\" ISUWP=\"1\" ISAPI=\"1\" ISINTELLISPELL=\"1\" ISASPNET=\"1\" ISSVC=\"1\" ISBLZ=\"1\"";
                    if (!string.IsNullOrEmpty(Log))
                    {
                        msiArgs += " /lvex \"" + Log.Replace("\"", "") + "\"";
                    }
                }
            }
            // Framework flags go into HKCU just before msiexec starts, so the installer can read
            // them. Start does not wait for the install to finish.
            SetFrameWorksInReg();
            ProcessStartInfo prs = new ProcessStartInfo
            {
                // TORDERIX_MSIEXEC names the Windows Installer program where msiexec.exe is not on the system.
                FileName = Environment.GetEnvironmentVariable("TORDERIX_MSIEXEC") ?? "msiexec.exe",
                Arguments = msiArgs,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };
            pr.StartInfo = prs;
            pr.Start();
        }
        /// <summary>
        /// Passes the 2019 edition flags and extension folders to msiexec as public properties.
        /// Only folders recorded earlier are used, and a folder is added unescaped inside its
        /// quotes.
        /// </summary>
        static void RunMsi(string msiLoc)
        {
            Process pr = new Process();
            string msiArgs = "/i \"" + msiLoc + "\"";
            if (ISVS2019Communinity)
            {
                msiArgs += " IS2019COMUINSTALLED=\"1\" VS2019COMMEXTDIR=\"" + VS2019CommunityExtension + "\"";
            }
            if (ISVS2019Enterprise)
            {
                msiArgs += " IS2019ENTINSTALLED=\"1\" VS2019ENTEXTDIR=\"" + VS2019EnterpriseExtension + "\"";
            }
            if (ISVS2019Preview)
            {
                msiArgs += " IS2019PRVINSTALLED=\"1\" VS2019PRVEXTDIR=\"" + VS2019PreviewExtension + "\"";
            }
            if (ISVS2019Professional)
            {
                msiArgs += " IS2019PROINSTALLED=\"1\" VS2019PROEXTDIR=\"" + VS2019ProfessionalExtension + "\"";
            }
            ProcessStartInfo prs = new ProcessStartInfo
            {
                FileName = "msiexec.exe",
                Arguments = msiArgs,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };
            pr.StartInfo = prs;
            pr.Start();
        }
        /// <summary>
        /// Each flag is written as the string "1" only when true; values left from earlier runs are
        /// never cleared. Exactly one of IS64BIT or IS32BIT is written on each run.
        /// </summary>
        internal static void SetFrameWorksInReg()
        {
            try
            {
                // If the key cannot be opened or created, no values are written at all.
                if (Registry.CurrentUser.OpenSubKey("Software\\VelteNor", false) == null)
                {
                    Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("VelteNor");
                }
            }
            catch
            {
                return;
            }

            if (ISFRAMEWORK20)
            {

                try
                {
                    Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VelteNor", true).SetValue("ISFRAMEWORK20", "1", RegistryValueKind.String);
                }
                catch
                {

                }
            }
            if (ISFRAMEWORK40)
            {

                try
                {
                    Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VelteNor", true).SetValue("ISFRAMEWORK40", "1", RegistryValueKind.String);
                }
                catch
                {

                }
            }
            if (ISFRAMEWORK452)
            {
                try
                {
                    Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VelteNor", true).SetValue("ISFRAMEWORK452", "1", RegistryValueKind.String);
                }
                catch
                {

                }
            }
            if (IS64Bit)
            {
                try
                {
                    Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VelteNor", true).SetValue("IS64BIT", "1", RegistryValueKind.String);
                }
                catch
                {

                }
            }
            else
            {
                try
                {

                    Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VelteNor", true).SetValue("IS32BIT", "1", RegistryValueKind.String);
                }
                catch
                {

                }
            }

        }
        private const string GSzNetfx45RegKeyName = @"HKEY_LOCAL_MACHINE\Software\Microsoft\NET Framework Setup\NDP\v4\Full";
        private const string GSzNetfx45RegValueName = "Release";

        private const string GSzNetfx20RegKeyName = @"HKEY_LOCAL_MACHINE\Software\Microsoft\NET Framework Setup\NDP\v2.0.50727";
        private const string GSzNetfx40ClientRegKeyName = @"HKEY_LOCAL_MACHINE\Software\Microsoft\NET Framework Setup\NDP\v4\Client";
        private const string GSzNetfx40FullRegKeyName = @"HKEY_LOCAL_MACHINE\Software\Microsoft\NET Framework Setup\NDP\v4\Full";
        private const string GSzNetfxStandardRegValueName = "Install";

        private const string GSzNetfxStandardVersionRegValueName = "Version";
        /// <summary>
        /// Minimum Release value that IsNetfx452Installed accepts.
        /// </summary>
        private const int GDwNetfx452ReleaseVersion = 379893;
        private const int GiNetfx40VersionBuild = 30319;
        private const int GiNetfx40VersionMajor = 4;
        private const int GiNetfx40VersionMinor = 0;
        private const int GiNetfx40VersionRevision = 0;



    }
}
