/*
 * Declares the shell package, whose attributes register it, its toolbox items and, through
 * C1JsonProviderRegistration, the data provider and data source. The constructor hooks the toolbox
 * events. On first toolbox setup, every toolbox item found in the C1.AdoNet.Json assembly is added
 * under a fixed tab. On upgrade, those items are removed and then added again. Both paths load
 * that assembly at this package's own version number.
 */
using System;
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Reflection;
using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.Json.VSIX
{
    /// <summary>
    /// Visual Studio package for the custom data source and data provider.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly", Justification = "Not Serializable")]
    [Guid(PackageGuidString)]
    [ProvideToolboxItems(15)]
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [C1JsonProviderRegistration]
    public sealed class C1JsonVsPackage : Package
    {
        /// <summary>
        /// Identifies the <see cref="Guid"/> for this package.
        /// </summary>
        public const string PackageGuidString = "ca285dd6-8959-4854-bf07-a210cb165f20";
        /// <summary>
        /// Tab the items are added to; removal does not need it, since RemoveToolboxItem takes only
        /// the item.
        /// </summary>
        private const string TAB_NAME = "C1 ADO.NET Provider for Json";

        #region Constructor

        /// <summary>
        /// Constructor for the C1JsonVsPackage package class.
        /// </summary>
        public C1JsonVsPackage()
            : base()
        {
            // Subscribed in the constructor so the handlers are in place before the shell raises
            // either toolbox event.
            ToolboxInitialized += new EventHandler(VSPackage_ToolboxInitialized);
            ToolboxUpgraded += new EventHandler(VSPackage_ToolboxUpgraded);
        }

        #endregion

        private AssemblyName GetAssemblyName()
        {
            System.Version currentAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
            Assembly asm = Assembly.Load(string.Format("C1.AdoNet.Json, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", currentAssemblyVersion));
            return asm.GetName();
        }

        /// <summary>
        /// Performs additional package setup.
        /// </summary>
        /// <inheritdoc />
        protected override void Initialize()
        {
            base.Initialize();
        }

        private void InstallToolboxItems()
        {
            IToolboxService service = (IToolboxService)GetService(typeof(IToolboxService));

            // The static ToolboxService.GetToolboxItems enumerates the toolbox items exposed by
            // the named assembly. The instance service obtained above then places each one on the
            // tab.
            foreach (ToolboxItem item in ToolboxService.GetToolboxItems(GetAssemblyName()))
            {
                service.AddToolboxItem(item, TAB_NAME);
            }
        }

        private void RemoveToolboxItems()
        {
            IToolboxService service = (IToolboxService)GetService(typeof(IToolboxService));

            foreach (ToolboxItem item in ToolboxService.GetToolboxItems(GetAssemblyName()))
            {
                service.RemoveToolboxItem(item);
            }
        }

        private void VSPackage_ToolboxInitialized(object sender, EventArgs e)
        {
            InstallToolboxItems();
        }

        private void VSPackage_ToolboxUpgraded(object sender, EventArgs e)
        {
            // Removing before installing means an upgrade replaces the earlier items instead of
            // adding a second copy beside them.
            RemoveToolboxItems();
            InstallToolboxItems();
        }
    }
}
