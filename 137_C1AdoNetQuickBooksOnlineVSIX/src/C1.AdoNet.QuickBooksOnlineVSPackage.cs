/*
 * Registers a QuickBooksOnline ADO.NET data provider and data source with the Visual Studio data
 * designer, and puts the provider's components on the toolbox. The registration attribute, applied
 * to the package class, writes a DataProviders key and a DataSources key at registration time and
 * removes both at unregistration. The package hooks toolbox events in its constructor: on toolbox
 * initialization it adds every toolbox item found in the C1.AdoNet.QuickBooksOnline assembly under
 * one tab, and on upgrade it removes them and adds them again. Registry strings and the toolbox
 * assembly lookup both take their version from the executing assembly, so all these assemblies
 * must carry that same version.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.QuickBooksOnline.VSIX
{
	/// <summary>
	/// Registration attribute whose two GUID constants key both the provider and the data source
	/// entries, so Register and Unregister must use the same values.
	/// </summary>
	public class C1QuickBooksOnlineProviderRegistration : RegistrationAttribute
	{
		/// <summary>
		/// The GUID of the data source for the C1 QuickBooksOnline.
		/// </summary>
		public const string DataSourceGuid = "{f93f68dc-a1b3-4438-94c8-9ed2d27d2c60}";
		/// <summary>
		/// The GUID of the data provider for the C1 QuickBooksOnline.
		/// </summary>
		public const string DataProviderGuid = "{f128aa81-903b-44b1-a0c2-2c4520490aa6}";

		public override void Register(RegistrationContext context)
		{
			// Declared outside the try so the finally block can close the provider key even when a
			// later write throws.
			RegistrationAttribute.Key key = null;
			try
			{
				Version v = Assembly.GetExecutingAssembly().GetName().Version;
				key = context.CreateKey("DataProviders\\" + DataProviderGuid);
				// Each value is a resource entry name, followed by a resource base name and the
				// designer assembly's full name.
				string value = string.Format("Provider_Description, C1.AdoNet.QuickBooksOnline.Resources, C1.AdoNet.QuickBooksOnline.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", v);
				string value2 = string.Format("Provider_DisplayName, C1.AdoNet.QuickBooksOnline.Resources, C1.AdoNet.QuickBooksOnline.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", v);
				string value3 = string.Format("Provider_ShortDisplayName, C1.AdoNet.QuickBooksOnline.Resources, C1.AdoNet.QuickBooksOnline.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", v);
				key.SetValue(null, "C1 QuickBooksOnline Provider");
				key.SetValue("Description", value);
				key.SetValue("DisplayName", value2);
				key.SetValue("InvariantName", "C1.AdoNet.QuickBooksOnline");
				key.SetValue("PlatformVersion", "2.0");
				key.SetValue("ShortDisplayName", value3);
				key.SetValue("Technology", "{77AB9A9D-78B9-4ba7-91AC-873F5338F1D2}");
				key.SetValue("Assembly", string.Format("C1.AdoNet.QuickBooksOnline.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", v));
				// Every subkey under SupportedObjects is named after a data designer interface;
				// some get an implementing type name, some also an Assembly value, and some are
				// created with no values.
				RegistrationAttribute.Key key2 = key.CreateSubkey("SupportedObjects");
				RegistrationAttribute.Key key3 = key2.CreateSubkey("IVsDataConnectionProperties");
				key3.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
				key3.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				// Only a type name is written here, with no Assembly value, unlike the framework
				// types above.
				key2.CreateSubkey("IVsDataConnectionSupport").SetValue(null, "C1.AdoNet.QuickBooksOnline.C1QuickBooksOnlineConnectionSupport");
				RegistrationAttribute.Key key4 = key2.CreateSubkey("IVsDataConnectionUIProperties");
				key4.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
				key4.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
			  key2.CreateSubkey("IVsDataCommand");
				RegistrationAttribute.Key key5 = key2.CreateSubkey("IDSRefBuilder");
				key5.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DSRefBuilder");
				key5.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				key2.CreateSubkey("IVsDataConnectionEquivalencyComparer").SetValue(null, "C1.AdoNet.QuickBooksOnline.C1QuickBooksOnlineConnectionEquivalencyComparer");
				key2.CreateSubkey("IVsDataMappedObjectConverter");
				key2.CreateSubkey("IVsDataObjectIdentifierConverter");
				key2.CreateSubkey("IVsDataObjectIdentifierResolver");
				key2.CreateSubkey("IVsDataObjectMemberComparer");
				key2.CreateSubkey("IVsDataObjectSelector");
				key2.CreateSubkey("IVsDataSourceInformation");
				// XmlResource names the resource that the framework object support type reads;
				// view support below follows the same pattern.
				RegistrationAttribute.Key key6 = key2.CreateSubkey("IVsDataObjectSupport");
				key6.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataObjectSupport");
				key6.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				key6.SetValue("XmlResource", "C1.AdoNet.QuickBooksOnline.ObjectSupport");
				RegistrationAttribute.Key key7 = key2.CreateSubkey("IVsDataViewSupport");
				key7.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataViewSupport");
				key7.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				key7.SetValue("XmlResource", "C1.AdoNet.QuickBooksOnline.ViewSupport");
				// Links the data source to the provider: DefaultProvider holds the provider GUID,
				// and the same GUID is added as a subkey of SupportingProviders.
				RegistrationAttribute.Key key9 = context.CreateKey("DataSources\\" + DataSourceGuid);
				key9.SetValue(null, "C1 QuickBooksOnline Data Source");
				key9.SetValue("DefaultProvider", DataProviderGuid);
				key9.CreateSubkey("SupportingProviders").CreateSubkey(DataProviderGuid);
			}
			finally
			{
				if (key != null)
				{
					key.Close();
				}
			}
		}

		/// <summary>
		/// Removes the two keys that Register creates, using the same GUID constants.
		/// </summary>
		public override void Unregister(RegistrationContext context)
		{
			context.RemoveKey("DataProviders\\" + DataProviderGuid);
			context.RemoveKey("DataSources\\" + DataSourceGuid);
		}
	}

	/// <summary>
	/// The number passed to ProvideToolboxItems is the toolbox item version; Visual Studio raises
	/// ToolboxUpgraded when that version changes.
	/// </summary>
	[Guid(PackageGuidString)]
	[ProvideToolboxItems(15)]
	[PackageRegistration(UseManagedResourcesOnly = true)]
	[C1QuickBooksOnlineProviderRegistration]
	public sealed class C1QuickBooksOnlineVsPackage : Package
	{
		/// <summary>
		/// C1Ado VSPackage GUID string.
		/// </summary>
		public const string PackageGuidString = "cda0a464-c7ad-4284-bc13-26fe989db90a";
		/// <summary>
		/// Tab under which InstallToolboxItems places every item.
		/// </summary>
		private const string TAB_NAME = "C1 ADO.NET Provider for QuickBooksOnline";

		/// <summary>
		/// Initializes a new instance of the <see cref="C1QuickBooksOnlineVsPackage"/> class.
		/// C1Ado VSPackage constructor.
		/// </summary>
		public C1QuickBooksOnlineVsPackage()
		{
			// Subscribed in the constructor so the handlers are attached before Visual Studio
			// raises either toolbox event.
			ToolboxInitialized += VSPackage_ToolboxInitialized;
			ToolboxUpgraded += VSPackage_ToolboxUpgraded;
		}

		/// <summary>
		/// Loads the provider assembly by full name at this package's own version; Assembly.Load
		/// throws if no matching assembly can be found, which stops both install and removal.
		/// </summary>
		private AssemblyName GetAssemblyName()
		{
			Version v = Assembly.GetExecutingAssembly().GetName().Version; // let current version be used
			return Assembly.Load(string.Format("C1.AdoNet.QuickBooksOnline, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", v)).GetName();
		}

		#region Package Members
		/// <summary>
		/// Initialization of the package; this method is called right after the package is sited, so this is the place
		/// where you can put all the initialization code that rely on services provided by VisualStudio.
		/// </summary>
		protected override void Initialize()
		{
			// No extra setup is done here; toolbox work happens only in the event handlers.
			base.Initialize();
		}

		private void InstallToolboxItems()
		{
			IToolboxService toolboxService = (IToolboxService)GetService(typeof(IToolboxService));
			// Enumerates the toolbox items declared in the provider assembly; each one is added to
			// TAB_NAME.
			System.Collections.ICollection itemsToAdd = ToolboxService.GetToolboxItems(GetAssemblyName());
			foreach (ToolboxItem item in itemsToAdd)
			{
				toolboxService.AddToolboxItem(item, TAB_NAME);
			}
		}

		private void RemoveToolboxItems()
		{
			IToolboxService toolboxService = (IToolboxService)GetService(typeof(IToolboxService));
			System.Collections.ICollection itemsToRemove = ToolboxService.GetToolboxItems(GetAssemblyName());
			foreach (ToolboxItem item in itemsToRemove)
			{
				// Items are removed without a tab name, using the same item list that installation
				// builds.
				toolboxService.RemoveToolboxItem(item);
			}
		}
		#endregion

		#region VS Package Event Handlers
		private void VSPackage_ToolboxInitialized(object sender, EventArgs e)
		{
			InstallToolboxItems();
		}

		private void VSPackage_ToolboxUpgraded(object sender, EventArgs e)
		{
			// Removing first keeps the re-add from leaving duplicate entries when the toolbox item
			// version changes.
			RemoveToolboxItems();
			InstallToolboxItems();
		}
		#endregion
	}
}
