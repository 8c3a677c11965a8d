using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using EnvDTE;
using EnvDTE80;
using GrapeCity.Tools.CyriRia.Properties;
using Microsoft;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Newtonsoft.Json.Linq;
using VSLangProj;
using Task = System.Threading.Tasks.Task;
using Process = System.Diagnostics.Process;
using Thread = System.Threading.Thread;

namespace GrapeCity.Tools.CyriRia
{
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF)
    /// to do it: it derives from the Package class that provides the implementation of the
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register itself and its components with the shell. These attributes tell the pkgdef creation
    /// utility what data to put into .pkgdef file.
    /// </para>
    /// <para>
    /// To get loaded into VS, the package must be referred by &lt;Asset Type="Microsoft.VisualStudio.VsPackage" ...&gt; in .vsixmanifest file.
    /// </para>
    /// </remarks>
    [PackageRegistration(UseManagedResourcesOnly = true, AllowsBackgroundLoading = true)]
    [Guid(CyriRiaPackage.PackageGuidString)]
    [ProvideAutoLoad("{10534154-102D-46E2-ABA8-A6BFA25BA0BE}", PackageAutoLoadFlags.BackgroundLoad)]
    public sealed class CyriRiaPackage : AsyncPackage
    {
        /// <summary>
        /// CyriRiaPackage GUID string.
        /// </summary>
        public const string PackageGuidString = "92631d4c-9144-4f0a-abd2-39f70c8d94af";

        private DTE _dte;
        private Events2 _dteEvents;
        private ReferencesEvents _crefEvents;
        private ReferencesEvents _vbrefEvents;
        private bool _solLoaded;
        private JArray _gcLicenseRefs;

        #region Package Members

        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited, so this is the place
        /// where you can put all the initialization code that rely on services provided by VisualStudio.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token to monitor for initialization cancellation, which can occur when VS is shutting down.</param>
        /// <param name="progress">A provider for progress updates.</param>
        /// <returns>A task representing the async work of package initialization, or an already completed task if there is none. Do not return null from this method.</returns>
        protected override async Task InitializeAsync(CancellationToken cancellationToken, IProgress<ServiceProgressData> progress)
        {
            // When initialized asynchronously, the current thread may be a background thread at this point.
            // Do any initialization that requires the UI thread after switching to the UI thread.
            await this.JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            // Every later step depends on DTE, so initialisation stops here if it is not
            // available.
            object o = await GetServiceAsync(typeof(DTE));
            _dte = o as DTE;
            Assumes.Present(_dte);

            //get known GC license references
            _gcLicenseRefs = JArray.Parse(Encoding.UTF8.GetString(Resources.c1ProductsAndLicenses));

            //Fetch installed and valid Keys
            GetInstalledKeyList();

            //Set Temp base folder
            _tempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp");
            // The temp folder is created up front because the license tool writes its output files
            // there.
            if (!Directory.Exists(_tempFolder))
            {
                Directory.CreateDirectory(_tempFolder);
            }

            //set solution load bool
            _solLoaded = true;

            // The Events2 object is kept in a field so the event sources stay referenced and their
            // handlers stay attached.
            _dteEvents = _dte.Events as Events2;
            //set solution events
            _dteEvents.SolutionEvents.Opened += SolutionEvents_Opened;
            _dteEvents.SolutionEvents.AfterClosing += SolutionEvents_AfterClosing;

            //set Refererece Events
            _crefEvents = _dteEvents.GetObject("CSharpReferencesEvents") as ReferencesEvents;
            // Both C# and VB reference events share one handler; other project languages are not
            // watched.
            _vbrefEvents = _dteEvents.GetObject("VBReferencesEvents") as ReferencesEvents;
            _crefEvents.ReferenceAdded += _refEvents_ReferenceAdded;
            _vbrefEvents.ReferenceAdded += _refEvents_ReferenceAdded;
        }

        #endregion

        #region Support Methods

        private void SolutionEvents_AfterClosing()
        {
            _solLoaded = false;
        }

        private void SolutionEvents_Opened()
        {
            _solLoaded = true;
        }

        private void _refEvents_ReferenceAdded(Reference pReference)
        {
            // References added while no solution is open, for example while a solution is closing,
            // are ignored.
            if (!_solLoaded) return;
            // A build number of zero makes the reference produce no license work at all.
            if (pReference.BuildNumber == 0) return;
            ThreadHelper.ThrowIfNotOnUIThread(nameof(_refEvents_ReferenceAdded));
            // Run blocks the UI thread until the whole license job, including the fixed pauses,
            // has finished.
            ThreadHelper.JoinableTaskFactory.Run(async () =>
            {
                //need to switch to main thread
                await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();

                var currentProject = pReference.ContainingProject; //get project that triggered reference
                try
                {
                    // Items whose ProjectItems collection is empty or throws are treated as
                    // non-regular projects and skipped.
                    if (currentProject.ProjectItems.Count == 0) return; //not a regular project, so ignore
                }
                catch
                {
                    return; //not a regular project, so ignore
                }

                var projectFile = currentProject.FullName;
                var projectFilePath = new DirectoryInfo(projectFile).Parent.FullName;
                var licXmlName = string.Empty;
                var refname = pReference.Name;
                var version = pReference.Version;
                var outputName = "";
                var outputExteOverridden = GetOutPutExtensionType(projectFile);
                if (FetchAssemblyName(projectFile, out var asmName))
                {
                    outputName = asmName;
                }
                else
                {
                    outputName = Path.GetFileNameWithoutExtension(projectFile); //fallback outputname
                }

                try
                {
                    // Only references whose name starts with "c1." (case-insensitive) are handled.
                    if (!refname.ToLower().StartsWith("c1.")) return; //not a c1 reference
                    if (string.IsNullOrEmpty(version)) return; //No Version

                    var keyFolder = Path.Combine(new[] { Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GrapeCity" });
                    if (!Directory.Exists(keyFolder)) return; //No GC Product installed 
                    var versionSplits = version.Split('.');
                    if (versionSplits.Length != 4) return; //Returned version string is invalid
                    // The third version part is compared as a number, for example 4.5.20202.1
                    // gives 20202. A non-numeric part throws and is swallowed by the catch below.
                    int yearMain = int.Parse(versionSplits[2]);
                    // Versions below 20202 are only rechecked for UWP projects, where the version
                    // is read again from the extension manifest in the reference folder.
                    if (yearMain < 20202)
                    {
                        if (!IsUWP(projectFile)) return; //not a UWP project
                        var refPath = pReference.Path;
                        if (!Directory.Exists(refPath)) return;
                        var manifestPath = Path.Combine(refPath, "extension.vsixmanifest");
                        if (!File.Exists(manifestPath)) return;
                        var doc = XDocument.Parse(File.ReadAllText(manifestPath, Encoding.UTF8));
                        var identity = doc.Root.Descendants(doc.Root.GetDefaultNamespace() + "Identity")
                            .FirstOrDefault();
                        if (identity == null) return;
                        version = identity.Attribute("Version")?.Value;
                        if (version == null) return;
                        versionSplits = version.Split(new[] { "." }, StringSplitOptions.None);
                        if (versionSplits.Length != 4) return; //Returned version string is invalid

                        yearMain = int.Parse(versionSplits[2]);
                        // If the manifest version is also below 20202, no license file is
                        // produced.
                        if (yearMain < 20202) return; //not requiring a gcl reference
                    }


                    //Get reference product info
                    var gcRefProduct = _gcLicenseRefs.Where(r => refname.ToLower().StartsWith(r["Assembly"].ToString().ToLower())).FirstOrDefault();

                    //Not found try abbreviation
                    if (gcRefProduct == null)
                    {
                        // A trailing dot is added so that a reference named exactly like a shorter
                        // entry that ends with a dot, such as "c1.win" against "c1.win.", still
                        // matches.
                        var refNameAbb = refname.ToLower() + ".";
                        gcRefProduct = _gcLicenseRefs.Where(g => refNameAbb.StartsWith(g["Assembly"].ToString().ToLower())).FirstOrDefault();
                    }


                    if (gcRefProduct != null)
                    {
                        var gclPath = Path.Combine(new[] { Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GrapeCity", "gclm", "gclm.exe" });
                        // The installed tool is preferred; otherwise the embedded copy is written
                        // into the user temp folder once and reused from then on, even if it is
                        // outdated.
                        if (!File.Exists(gclPath)) //Not found try in user TEMP
                        {
                            var usrTempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp");
                            if (!Directory.Exists(usrTempPath))
                                Directory.CreateDirectory(usrTempPath);

                            gclPath = Path.Combine(usrTempPath, "gclm.exe");
                            if (!File.Exists(gclPath))
                                File.WriteAllBytes(gclPath, Resources.gclm); //write embedded file
                        }

                        // The license file sits beside the project file and is named after the
                        // output assembly, for example MyApp.gclicx.
                        licXmlName = Path.Combine(projectFilePath, outputName + ".gclicx");

                        var existingFiles = new List<string>();
                        //get existing files
                        if (File.Exists(licXmlName))
                        {
                            // Existing lines are loaded so that entries from earlier references
                            // are kept when new ones are merged in.
                            existingFiles = File.ReadAllLines(licXmlName, Encoding.UTF8)?.ToList();
                        }

                        // One temporary output path is shared by every product and every run of
                        // the license tool in this event, so it is deleted or overwritten before
                        // each run rather than created fresh.
                        var outXml = Path.Combine(_tempFolder, Guid.NewGuid() + ".c1fl");
                        foreach (var prodguid in gcRefProduct["ProductGuids"])
                        {
                            var prodFolder = Path.Combine(keyFolder, prodguid.ToString());
                            // A product GUID counts only when its folder exists, it has a .license
                            // file, and its key was found valid when the package started.
                            if (!Directory.Exists(prodFolder)) continue; //prod not installed
                            if (!File.Exists(Path.Combine(prodFolder, ".license"))) continue; //no licensing
                            // The key list is read only once, at initialisation, so keys installed
                            // later are not seen until Visual Studio restarts.
                            if (!_allLicenses.Contains(prodguid.ToString())) continue; //invalid key
                            var generated = true;
                            // One Process object is reused for each run in this product's loop.
                            var p = new Process();
                            var si = new ProcessStartInfo
                            {
                                FileName = gclPath,
                                CreateNoWindow = true,
                                WindowStyle = ProcessWindowStyle.Hidden,
                                WorkingDirectory =
                                    Path.GetDirectoryName(gclPath)
                            };
                            try
                            {
                                switch (outputExteOverridden)
                                {
                                    // With no recognised output type, the tool runs twice, once
                                    // for name.exe and once for name.dll, so the license file
                                    // covers whichever the project builds.
                                    case 0: // No overridden output extension specified
                                        foreach (var fExtn in new[] { "exe", "dll" })
                                        {
                                            // The output from the previous run, or from the
                                            // previous product, must be cleared first, or stale
                                            // entries would be merged under the wrong assembly
                                            // name.
                                            File.Delete(outXml); //del C1XML
                                            generated = true;
                                            var finalAssemblyName = outputName + "." + fExtn;
                                            si.Arguments =
                                                $"{prodguid} -lc \"{outXml}\" \"{finalAssemblyName}\"";
                                            p.StartInfo = si;
                                            p.Start();
                                            p.WaitForExit();
                                            // The pause after WaitForExit gives the tool's output
                                            // file time to appear before it is checked; removing
                                            // it can make a successful run look empty.
                                            Thread.Sleep(1000); //This is required, somehow sometimes wait is insufficient, we will see
                                            // A missing or empty output counts as a failed run for
                                            // this file extension, and the next extension is still
                                            // tried.
                                            if (!File.Exists(outXml) ||
                                                File.ReadAllText(outXml, Encoding.UTF8) == string.Empty)
                                            {
                                                generated = false;
                                                try
                                                {
                                                    File.Delete(outXml);
                                                }
                                                catch
                                                {
                                                    /* ignored */
                                                }
                                                //something went wrong
                                            }


                                            if (!generated) continue;

                                            //read all and add new ones
                                            foreach (var nPkg in File.ReadLines(outXml, Encoding.UTF8))
                                            {
                                                if (string.IsNullOrEmpty(nPkg)) continue; //ignore empty
                                                // Lines are merged as a set: existing lines keep
                                                // their order, new non-empty lines are appended
                                                // once, and duplicates are dropped.
                                                if (!existingFiles.Contains(nPkg)) existingFiles.Add(nPkg);
                                            }

                                            // The whole file is rewritten after each successful
                                            // run, so an exception later in this iteration still
                                            // leaves the merged entries on disk.
                                            File.WriteAllLines(licXmlName, existingFiles.ToArray(), Encoding.UTF8);
                                            try
                                            {
                                                //check whether file is already added
                                                var alreadyAdded = false;
                                                foreach (ProjectItem pxItem in currentProject.ProjectItems)
                                                {
                                                    // Only an exact string match on the full path
                                                    // counts; a differently cased path would add the
                                                    // file a second time.
                                                    if (pxItem.Properties.Item("FullPath").Value.ToString() == licXmlName)
                                                    {
                                                        pxItem.Properties.Item("BuildAction").Value = prjBuildAction.prjBuildActionEmbeddedResource;
                                                        currentProject.Save(); //save project;
                                                        // Finding the file ends only this search, so the
                                                        // remaining runs and product GUIDs still proceed.
                                                        alreadyAdded = true;
                                                        break; //already added
                                                    }
                                                }

                                                if (alreadyAdded) continue;
                                                var proItem = currentProject.ProjectItems.AddFromFile(licXmlName);
                                                //may need this
                                                proItem.Properties.Item("BuildAction").Value =
                                                    prjBuildAction.prjBuildActionEmbeddedResource;
                                                currentProject.Save(); //save project;
                                            }
                                            catch
                                            {
                                                /*ignored*/
                                            }
                                        }
                                            break;
                                    case 1: //cons output - exe
                                        var finalExeAssemblyName = "";
                                        finalExeAssemblyName = outputName + ".exe";
                                        si.Arguments =
                                            $"{prodguid} -lc \"{outXml}\" \"{finalExeAssemblyName}\"";
                                        p.StartInfo = si;
                                        p.Start();
                                        p.WaitForExit();
                                        Thread.Sleep(1000); //This is required, somehow sometimes wait is insufficient, we will see
                                        if (!File.Exists(outXml) ||
                                            File.ReadAllText(outXml, Encoding.UTF8) == string.Empty)
                                        {
                                            try
                                            {
                                                File.Delete(outXml);
                                            }
                                            catch
                                            {
                                                /* ignored */
                                            }
                                            //something went wrong
                                            continue;
                                        }

                                        //read all and add new ones
                                        foreach (var nPkg in File.ReadLines(outXml, Encoding.UTF8))
                                        {
                                            if (string.IsNullOrEmpty(nPkg)) continue; //ignore empty
                                            if (!existingFiles.Contains(nPkg)) existingFiles.Add(nPkg);
                                        }

                                        File.WriteAllLines(licXmlName, existingFiles.ToArray(), Encoding.UTF8);
                                        try
                                        {
                                            //check whether file is already added
                                            var alreadyAdded = false;
                                            foreach (ProjectItem pxItem in currentProject.ProjectItems)
                                            {
                                                if (pxItem.Properties.Item("FullPath").Value.ToString() == licXmlName)
                                                {
                                                    pxItem.Properties.Item("BuildAction").Value =
                                                        prjBuildAction.prjBuildActionEmbeddedResource;
                                                    currentProject.Save(); //save project;
                                                    // As above, finding the file here moves on to
                                                    // the next product GUID.
                                                    alreadyAdded = true;
                                                    break; //already added
                                                }
                                            }

                                            if (alreadyAdded) continue;
                                            var proItem = currentProject.ProjectItems.AddFromFile(licXmlName);
                                            //may need this
                                            proItem.Properties.Item("BuildAction").Value =
                                                prjBuildAction.prjBuildActionEmbeddedResource;
                                            currentProject.Save(); //save project;
                                        }
                                        catch
                                        {
                                            // A failure to add or save the project item moves on
                                            // to the next product GUID; the merged license file on
                                            // disk is kept.
                                            continue;
                                        }
                                            break;
                                    case 2: //class library output - dll
                                        var finalDllAssemblyName = "";
                                        finalDllAssemblyName = outputName + ".dll";
                                        si.Arguments =
                                            $"{prodguid} -lc \"{outXml}\" \"{finalDllAssemblyName}\"";
                                        p.StartInfo = si;
                                        p.Start();
                                        p.WaitForExit();
                                        Thread.Sleep(1000); //This is required, somehow sometimes wait is insufficient, we will see
                                        if (!File.Exists(outXml) ||
                                            File.ReadAllText(outXml, Encoding.UTF8) == string.Empty)
                                        {
                                            try
                                            {
                                                File.Delete(outXml);
                                            }
                                            catch
                                            {
                                                /* ignored */
                                            }
                                            //something went wrong
                                            continue;
                                        }

                                        //read all and add new ones
                                        foreach (var nPkg in File.ReadLines(outXml, Encoding.UTF8))
                                        {
                                            if (string.IsNullOrEmpty(nPkg)) continue; //ignore empty
                                            if (!existingFiles.Contains(nPkg)) existingFiles.Add(nPkg);
                                        }

                                        File.WriteAllLines(licXmlName, existingFiles.ToArray(), Encoding.UTF8);
                                        try
                                        {
                                            //check whether file is already added
                                            var alreadyAdded = false;
                                            foreach (ProjectItem pxItem in currentProject.ProjectItems)
                                            {
                                                if (pxItem.Properties.Item("FullPath").Value.ToString() == licXmlName)
                                                {
                                                    pxItem.Properties.Item("BuildAction").Value =
                                                        prjBuildAction.prjBuildActionEmbeddedResource;
                                                    currentProject.Save(); //save project;
                                                    // Finding the file here also moves on to the
                                                    // next product GUID.
                                                    alreadyAdded = true;
                                                    break; //already added
                                                }
                                            }

                                            if (alreadyAdded) continue;
                                            var proItem = currentProject.ProjectItems.AddFromFile(licXmlName);
                                            //may need this
                                            proItem.Properties.Item("BuildAction").Value =
                                                prjBuildAction.prjBuildActionEmbeddedResource;
                                            currentProject.Save(); //save project;
                                        }
                                        catch
                                        {
                                            // As in the exe case, a project item failure only
                                            // skips to the next product GUID.
                                            continue;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            catch
                            {
                                //ignored
                            }
                        }

                        // Once a product entry has matched, the handler ends here whether or not
                        // any license was produced.
                        return; //complete
                    }
                }
                catch
                {
                    //ignored
                }
            });
        }

        /// <summary>
        /// Returns 1 for an OutputType ending in "exe" (Exe, WinExe, AppContainerExe), 2 for
        /// Library, and 0 when the element is missing, other, or the file cannot be parsed.
        /// </summary>
        private int GetOutPutExtensionType(string projPath)
        {
            try
            {
                var doc = XDocument.Parse(File.ReadAllText(projPath, Encoding.UTF8));
                var ns = doc.Root.GetDefaultNamespace();
                // A missing OutputType makes FirstOrDefault return null; the resulting exception
                // falls through to the default of 0.
                var outputExtension = doc.Root.Descendants(ns + "OutputType").FirstOrDefault().Value;
                if (outputExtension.ToLower().Trim().EndsWith("exe"))
                {
                    return 1; //exe outputs
                }
                else if (outputExtension.ToLower() == "library")
                {
                    return 2; //class lib outputs
                }
            }
            catch
            {
                //ignored
            }

            return 0; //default
        }

        /// <summary>
        /// Returns false only when the project cannot be read or has no AssemblyName element; the
        /// caller then falls back to the project file name.
        /// </summary>
        private bool FetchAssemblyName(string projPath, out string asmName)
        {
            asmName = "";
            try
            {
                // UWP projects always use the project file name as the assembly name, without
                // reading AssemblyName.
                if (IsUWP(projPath))
                {
                    asmName = Path.GetFileNameWithoutExtension(projPath);
                    return true;
                }

                var doc = XDocument.Parse(File.ReadAllText(projPath, Encoding.UTF8));
                var ns = doc.Root.GetDefaultNamespace();
                asmName = doc.Root.Descendants(ns + "AssemblyName").FirstOrDefault().Value;
            }
            catch
            {
                return false;
            }

            return true;
        }

        private bool IsUWP(string projPath)
        {
            try
            {
                var doc = XDocument.Parse(File.ReadAllText(projPath, Encoding.UTF8));
                var ns = doc.Root.GetDefaultNamespace();
                // The comparison is case-sensitive, unlike the OutputType check in
                // GetOutPutExtensionType.
                return doc.Root.Descendants(ns + "OutputType").FirstOrDefault().Value == "AppContainerExe";
            }
            catch
            {
                //ignored
            }

            return false;
        }

        private List<string> _allLicenses = new List<string>();

        private void GetInstalledKeyList()
        {
            try
            {
                // The key query assembly is loaded from an embedded resource and called by
                // reflection, so a change to its type or method name silently leaves the key list
                // empty.
                var cma = Assembly.Load(Resources.C1LicenseActivation);
                var t = cma?.GetType("C1LicenseActivation.QueryKeys");
                if (t != null)
                {
                    const BindingFlags flags = BindingFlags.Static | BindingFlags.Public;
                    var m = t.GetMethod("GetInstalledKeys", flags);
                    if (m != null)
                    {
                        // The true argument is passed as the method's only parameter; a null
                        // result throws in the loop and ends the scan, keeping any keys already
                        // added.
                        var mR = m.Invoke(null, new object[] { true }) as string[];
                        foreach (var l in mR)
                        {
                            var splits = l.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                            // Only entries with exactly seven fields are used; field 1 marks
                            // expiry and field 3 holds the product GUID that is matched against
                            // the product folders.
                            if (splits.Count() == 7 && !splits[1].ToLower().Trim().EndsWith("expired"))
                                _allLicenses.Add(splits[3].Trim());
                        }
                    }
                }
            }
            catch
            {
                //ignored
            }
        }

        private string _tempFolder = "";
        #endregion
    }
}
