/*
 * Registers the provider's data-designer entries through its attribute and keeps the provider's
 * toolbox items in a named tab. It adds them when the toolbox is first initialized and replaces
 * them on upgrade. Both paths enumerate the items of the C1.AdoNet.Salesforce assembly whose
 * version matches this package's own.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.Salesforce.VSIX
{
    [Guid("efc3cf28-ecd0-4a25-84b3-b977a63e8f08")]
    [ProvideToolboxItems(15)]
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [C1SalesforceProviderRegistration]
    public sealed class C1SalesforceVsPackage : Package
    {
        public const string PackageGuidString = "efc3cf28-ecd0-4a25-84b3-b977a63e8f08";

        private const string TAB_NAME = "C1 ADO.NET Provider for Salesforce";

        public C1SalesforceVsPackage()
        {
            ToolboxInitialized += VSPackage_ToolboxInitialized;
            ToolboxUpgraded += VSPackage_ToolboxUpgraded;
        }

        /// <summary>
        /// Assembly.Load throws if no C1.AdoNet.Salesforce assembly with the matching version and
        /// key can be found, which stops both toolbox methods.
        /// </summary>
        private AssemblyName GetAssemblyName()
        {
            var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            return Assembly.Load(String.Format("C1.AdoNet.Salesforce, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", version)).GetName();
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        private void InstallToolboxItems()
        {
            var toolboxSvc = (IToolboxService)GetService(typeof(IToolboxService));

            foreach (ToolboxItem item in ToolboxService.GetToolboxItems(GetAssemblyName()))
            {
                toolboxSvc.AddToolboxItem(item, TAB_NAME);
            }
        }

        private void RemoveToolboxItems()
        {
            var toolboxSvc = (IToolboxService)GetService(typeof(IToolboxService));

            foreach (ToolboxItem item in ToolboxService.GetToolboxItems(GetAssemblyName()))
            {
                toolboxSvc.RemoveToolboxItem(item);
            }
        }

        void VSPackage_ToolboxInitialized(object sender, EventArgs e)
        {
            InstallToolboxItems();
        }

        void VSPackage_ToolboxUpgraded(object sender, EventArgs e)
        {
            // Removing before reinstalling keeps items from the previous toolbox version from
            // staying beside the new ones.
            RemoveToolboxItems();
            InstallToolboxItems();
        }
    }
}
