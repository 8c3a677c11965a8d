using System;
using System.Reflection;
using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.OData.VSIX
{
	/// <summary>
	/// Registers the C1 OData data provider and data source with the Visual Studio SDK.
	/// </summary>
	public class C1ODataProviderRegistration : RegistrationAttribute
	{
		#region Public constants and methods

		/// <summary>
		/// Represents the unique ID for our data source type.
		/// </summary>
		public const string DataSourceGuid = "{709d6c98-621f-41e7-b53a-6f6d4ca2e858}";

		/// <summary>
		/// Represents the unique ID for our data provider type.
		/// </summary>
		public const string DataProviderGuid = "{11a6b149-d74e-49a7-ab91-814cada20a55}";

		/// <summary>
		/// Registers the data source and data provider guids with the Visual Studio SDK.
		/// </summary>
		public override void Register(RegistrationContext context)
		{
			// Only the top-level provider key is closed here; subkeys and the data source key are
			// left to the registration context.
			Key key = null;
			try
			{
				// The executing assembly's version is stamped into every designer assembly
				// reference below, so the VSIX and the designer assembly must carry the same
				// version or the resource lookups fail to bind.
				Version version = Assembly.GetExecutingAssembly().GetName().Version;
				key = context.CreateKey("DataProviders\\" + DataProviderGuid);
				key.SetValue(null, "C1 OData Provider");
				// Description, DisplayName and ShortDisplayName are not literal text but "resource
				// name, base name, assembly" references resolved at design time from the designer
				// assembly.
				key.SetValue("Description", string.Format("Provider_Description, C1.AdoNet.OData.Resources, C1.AdoNet.OData.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", version));
				key.SetValue("DisplayName", string.Format("Provider_DisplayName, C1.AdoNet.OData.Resources, C1.AdoNet.OData.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", version));
				key.SetValue("InvariantName", "C1.AdoNet.OData");
				key.SetValue("PlatformVersion", "2.0");
				key.SetValue("ShortDisplayName", string.Format("Provider_ShortDisplayName, C1.AdoNet.OData.Resources, C1.AdoNet.OData.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", version));
				key.SetValue("Technology", "{77AB9A9D-78B9-4ba7-91AC-873F5338F1D2}");

				// The assembly holding this provider's own types, such as the connection support
				// and equivalency comparer named without an Assembly value below.
				key.SetValue("Assembly", string.Format("C1.AdoNet.OData.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", version));

				// declare supported objects
				var supObjs = key.CreateSubkey("SupportedObjects");

				// IVsDataConnectionProperties: provides connection information to the Visual Studio SDK.
				var connProps = supObjs.CreateSubkey("IVsDataConnectionProperties");
				// Connection properties come from the stock ADO.NET framework class, so only the
				// Assembly value ties them to the framework version named here.
				connProps.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
				connProps.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

				// IVsDataConnectionSupport: provides connection support services.
				supObjs.CreateSubkey("IVsDataConnectionSupport").SetValue(null, "C1.AdoNet.OData.C1ODataConnectionSupport");

				// IVsDataConnectionUIProperties: provides connection user interface information.
				var connUI = supObjs.CreateSubkey("IVsDataConnectionUIProperties");
				connUI.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
				connUI.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

				// IVsDataCommand: provides ADO.NET command services.
				supObjs.CreateSubkey("IVsDataCommand");

				// IDSRefBuilder: provides ADO.NET command text builder services.
				var refBuilder = supObjs.CreateSubkey("IDSRefBuilder");
				// Bound to the same framework assembly version as the other framework-backed
				// objects; all of these references must be changed together.
				refBuilder.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DSRefBuilder");
				refBuilder.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

				// IVsDataConnectionEquivalencyComparer: provides connection equivalency comparer services.
				supObjs.CreateSubkey("IVsDataConnectionEquivalencyComparer").SetValue(null, "C1.AdoNet.OData.C1ODataConnectionEquivalencyComparer");

				// IVsDataMappedObjectConverter: provides mapped object converter services.
				supObjs.CreateSubkey("IVsDataMappedObjectConverter");

				// IVsDataObjectIdentifierConverter: provides object identifier to name converter services.
				supObjs.CreateSubkey("IVsDataObjectIdentifierConverter");

				// IVsDataObjectIdentifierResolver: provides object name to identifier resolver services.
				supObjs.CreateSubkey("IVsDataObjectIdentifierResolver");

				// IVsDataObjectMemberComparer: provides object member name comparison services.
				supObjs.CreateSubkey("IVsDataObjectMemberComparer");

				// IVsDataObjectSelector: provides advanced object selector services.
				supObjs.CreateSubkey("IVsDataObjectSelector");

				// IVsDataSourceInformation: provides data source information.
				supObjs.CreateSubkey("IVsDataSourceInformation");

				// IVsDataObjectSupport: provides data object support services.
				var objSupport = supObjs.CreateSubkey("IVsDataObjectSupport");
				objSupport.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataObjectSupport");
				objSupport.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				// The XmlResource names the embedded resource the framework object support reads
				// to describe data objects.
				objSupport.SetValue("XmlResource", "C1.AdoNet.OData.ObjectSupport");

				// IVsDataViewSupport: provides data view support services.
				var viewSupport = supObjs.CreateSubkey("IVsDataViewSupport");
				viewSupport.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataViewSupport");
				viewSupport.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				// Same pattern as object support: a framework class driven by an embedded XML
				// resource from the provider.
				viewSupport.SetValue("XmlResource", "C1.AdoNet.OData.ViewSupport");

				// C1 OData data source:
				var sourceKey = context.CreateKey("DataSources\\" + DataSourceGuid);
				// The data source points back to the provider through both DefaultProvider and
				// SupportingProviders, so changing DataProviderGuid changes both links.
				sourceKey.SetValue(null, "C1 OData Data Source");
				sourceKey.SetValue("DefaultProvider", DataProviderGuid);
				var s = sourceKey.CreateSubkey("SupportingProviders");
				s.CreateSubkey(DataProviderGuid);
			}
			finally
			{
				if (key != null) key.Close();
			}
		}

		/// <summary>
		/// Unregisters the data source and data provider guids with the Visual Studio SDK.
		/// </summary>
		public override void Unregister(RegistrationContext context)
		{
			// Removes the keys that Register creates, provider and data source, so the two methods
			// must keep the same key paths.
			context.RemoveKey("DataProviders\\" + DataProviderGuid);
			context.RemoveKey("DataSources\\" + DataSourceGuid);
		}
		#endregion
	}
}
