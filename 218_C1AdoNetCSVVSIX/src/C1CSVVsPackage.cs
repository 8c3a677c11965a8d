/*
 * Puts the provider's components into a named Visual Studio toolbox tab. The constructor
 * subscribes to two toolbox events. On initialization the items are added; on upgrade they are
 * removed and then added again. Both steps load the component assembly by a name built from this
 * package's own version, list its toolbox items and pass each one to the toolbox service. The
 * class attributes register the package, its toolbox items and the data provider entries.
 */
using C1.AdoNet.CSV;
using Microsoft.VisualStudio.Shell;
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace C1.AdoNet.CSV.VSIX
{
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [Guid(C1CSVVsPackage.PackageGuidString)]
    [ProvideToolboxItems(15)]
    [C1CSVProviderRegistration]
    public sealed class C1CSVVsPackage : Package
    {
        public const string PackageGuidString = "71c9d990-8830-4705-a6ff-c912eaf5b707";
        private const string TAB_NAME = "C1 ADO.NET Provider for CSV";

        public C1CSVVsPackage()
        {
            // Handlers are attached in the constructor, before Initialize runs.
            this.ToolboxInitialized += this.VSPackage_ToolboxInitialized;
            this.ToolboxUpgraded += this.VSPackage_ToolboxUpgraded;
        }

        private System.Reflection.AssemblyName GetAssemblyName()
        {
            var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            // The full name uses this package's version, so the component assembly must ship at
            // the same version or Load throws.
            var assembly = System.Reflection.Assembly.Load($"C1.AdoNet.CSV, Version={version}, Culture=neutral, PublicKeyToken=79882d576c6336da");
            var assemblyName = assembly.GetName();
            return assemblyName;
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        private void InstallToolboxItems()
        {
            var toolbox = (IToolboxService)GetService(typeof(IToolboxService));
            foreach (ToolboxItem item in ToolboxService.GetToolboxItems(this.GetAssemblyName()))
            {
                // Every item goes into the single tab named by TAB_NAME.
                toolbox.AddToolboxItem(item, TAB_NAME);
            }
        }
        private void RemoveToolboxItems()
        {
            var toolbox = (IToolboxService)GetService(typeof(IToolboxService));
            foreach (ToolboxItem item in ToolboxService.GetToolboxItems(this.GetAssemblyName()))
            {
                toolbox.RemoveToolboxItem(item);
            }
        }

        private void VSPackage_ToolboxInitialized(object sender, EventArgs e)
        {
            this.InstallToolboxItems();
        }

        private void VSPackage_ToolboxUpgraded(object sender, EventArgs e)
        {
            // Removing first keeps the re-added items from appearing twice.
            this.RemoveToolboxItems();
            this.InstallToolboxItems();
        }
    }
}
