using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Task = System.Threading.Tasks.Task;

namespace C1.AdoNet.ServiceNow.VSIX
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
    [ProvideToolboxItems(15)]
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [C1ServiceNowProviderRegistration]
    [Guid(C1ServiceNowVsPackage.PackageGuidString)]
    public sealed class C1ServiceNowVsPackage : Package
    {
        public const string PackageGuidString = "1066b87c-a835-4ec9-b7d2-619ed01e0db4";

        private const string TAB_NAME = "C1 ADO.NET Provider for ServiceNow";

        public C1ServiceNowVsPackage()
        {
            // Hooking the events in the constructor means they are in place before the shell
            // raises toolbox setup for this package.
            ToolboxInitialized += VSPackage_ToolboxInitialized;
            ToolboxUpgraded += VSPackage_ToolboxUpgraded;
        }

        /// <summary>
        /// Loads the provider assembly at this package's own version, so both must be built and
        /// deployed with matching versions or Assembly.Load throws.
        /// </summary>
        private AssemblyName GetAssemblyName()
        {
            var currentAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
            var asm = Assembly.Load($"C1.AdoNet.ServiceNow, Version={currentAssemblyVersion}, Culture=neutral, PublicKeyToken=79882d576c6336da");
            return asm.GetName();
        }

        /////////////////////////////////////////////////////////////////////////////
        // Overridden Package Implementation

        #region Package Members

        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited, so this is the place
        /// where you can put all the initialization code that rely on services provided by VisualStudio.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        #endregion

        /// <summary>
        /// Every toolbox item found in the provider assembly goes on one shared tab, created by
        /// name if the toolbox has none yet.
        /// </summary>
        private void InstallToolboxItems()
        {
            var ts = (System.Drawing.Design.IToolboxService)GetService(typeof(System.Drawing.Design.IToolboxService));
            foreach (System.Drawing.Design.ToolboxItem toolboxItem in System.Drawing.Design.ToolboxService.GetToolboxItems(GetAssemblyName()))
                ts.AddToolboxItem(toolboxItem, TAB_NAME);
        }

        /// <summary>
        /// Items are removed by matching the same list of items, so the tab name is not needed
        /// here.
        /// </summary>
        private void RemoveToolboxItems()
        {
            var ts = (System.Drawing.Design.IToolboxService)GetService(typeof(System.Drawing.Design.IToolboxService));
            foreach (System.Drawing.Design.ToolboxItem toolboxItem in System.Drawing.Design.ToolboxService.GetToolboxItems(GetAssemblyName()))
                ts.RemoveToolboxItem(toolboxItem);
        }

        private void VSPackage_ToolboxInitialized(object sender, EventArgs e)
        {
            InstallToolboxItems();
        }

        /// <summary>
        /// Removing before adding prevents duplicates when the toolbox is upgraded, since the tab
        /// may already hold the older items.
        /// </summary>
        private void VSPackage_ToolboxUpgraded(object sender, EventArgs e)
        {
            RemoveToolboxItems();
            InstallToolboxItems();
        }
    }
}
