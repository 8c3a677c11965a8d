using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.OData.VSIX
{
	/// <summary>
	/// The main package class.
	/// </summary>
	[Guid("78CF57D2-0730-4C66-B710-764A56AC6075")]
	[ProvideToolboxItems(15)]
	[PackageRegistration(UseManagedResourcesOnly = true)]
	[C1ODataProviderRegistration]
	public sealed class C1ODataVsPackage : Package
	{
		#region constants
		/// <summary>
		/// The GUID for this class library.
		/// </summary>
		public const string PackageGuidString = "78CF57D2-0730-4C66-B710-764A56AC6075";
		#endregion
		#region ctor
		/// <summary>
		/// C1ODataVsPackage constructor.
		/// </summary>
		public C1ODataVsPackage()
		{
			// Handlers are attached in the constructor so they are in place before the shell
			// raises either toolbox event.
			ToolboxInitialized += VSPackage_ToolboxInitialized;
			ToolboxUpgraded += VSPackage_ToolboxUpgraded;
		}
		#endregion

		#region private methods
		/// <summary>
		/// Gets the AssemblyName corresponding to the target version of 
		/// the C1.AdoNet.OData assembly.
		/// </summary>
		private AssemblyName GetAssemblyName()
		{
			// Loads the runtime assembly whose version matches this package, so toolbox items
			// always come from the matching release; Assembly.Load throws if that version is not
			// installed.
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			return Assembly.Load(string.Format("C1.AdoNet.OData, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", version)).GetName();
		}
		#endregion

		#region overrides
		/// <summary>
		/// Package Initialization
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
		}

		/// <summary>
		/// Installs the toolbox items.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
		private void InstallToolboxItems()
		{
			IToolboxService svc = (IToolboxService)GetService(typeof(IToolboxService));
			// Each item returned by the toolbox service for the assembly is added to the tab named
			// by TAB_NAME.
			foreach (ToolboxItem item in ToolboxService.GetToolboxItems(GetAssemblyName()))
			{
				// Adding an item that is already there is not guarded against here; the upgrade
				// path removes items first for that reason.
				svc.AddToolboxItem(item, TAB_NAME);
			}
		}

		private const string TAB_NAME = "C1 ADO.NET Provider for OData";

		/// <summary>
		/// Removes the toolbox items.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
		private void RemoveToolboxItems()
		{
			IToolboxService svc = (IToolboxService)GetService(typeof(IToolboxService));
			// Items are found by the same assembly name used to install them, so removal only
			// affects this version's items.
			foreach (ToolboxItem item in ToolboxService.GetToolboxItems(GetAssemblyName()))
			{
				svc.RemoveToolboxItem(item);
			}
		}
		#endregion
		#region event handlers
		/// <summary>
		/// Handles the ToolboxInitialized event raised by this Package
		/// for the first run experience.
		/// </summary>
		/// <param name="sender">The source of this event.</param>
		/// <param name="e">The arguments for this event.</param>
		private void VSPackage_ToolboxInitialized(object sender, EventArgs e)
		{
			InstallToolboxItems();
		}

		/// <summary>
		/// Handles the ToolboxUpgraded event raised by this Package 
		/// for updating experience.
		/// </summary>
		/// <param name="sender">The source of this event.</param>
		/// <param name="e">The arguments for this event.</param>
		private void VSPackage_ToolboxUpgraded(object sender, EventArgs e)
		{
			// Removing before installing keeps an upgrade from leaving old or duplicate entries in
			// the tab.
			RemoveToolboxItems();
			InstallToolboxItems();
		}
		#endregion
	}
}
