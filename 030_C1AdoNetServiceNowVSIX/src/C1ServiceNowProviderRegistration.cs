/*
 * Writes and removes the Visual Studio registration for a ServiceNow data provider, as a
 * registration attribute. Register creates a DataProviders key named by the provider GUID and
 * fills it with display names, resource references and the designer assembly, all stamped with the
 * executing assembly's version. It lists the supported data interfaces beneath that key, then
 * creates a DataSources key that points back at the provider GUID. Unregister deletes both keys by
 * the same GUIDs.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.ServiceNow.VSIX
{
    /// <summary>
    /// Provider regitration code.
    /// </summary>
    public class C1ServiceNowProviderRegistration : RegistrationAttribute
    {
		/// <summary>
		/// The two GUIDs are the only link between Register and Unregister: a key written under an
		/// earlier value is not removed after a change.
		/// </summary>
		public const string DataSourceGuid = "{dc5fecf4-64e6-43fa-8e32-59b0520d6446}";
		/// <summary>
		/// Used three times: as the provider key name, as the data source's DefaultProvider value
		/// and as its SupportingProviders subkey.
		/// </summary>
		public const string DataProviderGuid = "{dbb22d3b-21f2-497a-9b83-74b29103ed7c}";

		public override void Register(RegistrationContext context)
        {
            // Declared outside the try so the finally block can close it; it stays null if
            // CreateKey throws.
            Key key = null;
            try
            {
                string assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // Register the provider
                key = context.CreateKey(@"DataProviders\" + DataProviderGuid);

                // A null name sets the key's default value.
                key.SetValue(null, "C1 ServiceNow Provider");
                // Each of these values holds a resource entry name, a resource base name and the
                // fully qualified designer assembly name, separated by commas.
                key.SetValue("Description", "Provider_Description, C1.AdoNet.ServiceNow.Resources, C1.AdoNet.ServiceNow.Designer, Version=" + assemblyVersion + ", Culture=neutral, PublicKeyToken=79882d576c6336da");
                key.SetValue("DisplayName", "Provider_DisplayName, C1.AdoNet.ServiceNow.Resources, C1.AdoNet.ServiceNow.Designer, Version=" + assemblyVersion + ", Culture=neutral, PublicKeyToken=79882d576c6336da");
                key.SetValue("InvariantName", "C1.AdoNet.ServiceNow");
                key.SetValue("PlatformVersion", "2.0");
                key.SetValue("ShortDisplayName", "Provider_ShortDisplayName, C1.AdoNet.ServiceNow.Resources, C1.AdoNet.ServiceNow.Designer, Version=" + assemblyVersion + ", Culture=neutral, PublicKeyToken=79882d576c6336da");
                key.SetValue("Technology", "{77AB9A9D-78B9-4ba7-91AC-873F5338F1D2}");
                key.SetValue("Assembly", "C1.AdoNet.ServiceNow.Designer, Version=" + assemblyVersion + ", Culture=neutral, PublicKeyToken=79882d576c6336da");

				// Subkeys with a default value name an implementing type, with an Assembly value
				// where the type comes from the framework. Subkeys created with no values carry
				// only their name.
				var subKey = key.CreateSubkey("SupportedObjects");

				var subSubKey = subKey.CreateSubkey("IVsDataConnectionProperties");
				subSubKey.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
				subSubKey.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

				subKey.CreateSubkey("IVsDataConnectionSupport").SetValue(null, "C1.AdoNet.ServiceNow.C1ServiceNowConnectionSupport");

				var UIPropertiesSubKey = subKey.CreateSubkey("IVsDataConnectionUIProperties");
				UIPropertiesSubKey.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
				UIPropertiesSubKey.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

				subKey.CreateSubkey("IVsDataCommand");

				var refBuilder = subKey.CreateSubkey("IDSRefBuilder");
				refBuilder.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DSRefBuilder");
				refBuilder.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				subKey.CreateSubkey("IVsDataConnectionEquivalencyComparer").SetValue(null, "C1.AdoNet.ServiceNow.C1ServiceNowConnectionEquivalencyComparer");
				subKey.CreateSubkey("IVsDataMappedObjectConverter");
				subKey.CreateSubkey("IVsDataObjectIdentifierConverter");
				subKey.CreateSubkey("IVsDataObjectIdentifierResolver");
				subKey.CreateSubkey("IVsDataObjectMemberComparer");
				subKey.CreateSubkey("IVsDataObjectSelector");
				subKey.CreateSubkey("IVsDataSourceInformation");

				// Object and view support pair a framework type with an XmlResource value naming a
				// resource in the provider's namespace.
				var objectSupport = subKey.CreateSubkey("IVsDataObjectSupport");
				objectSupport.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataObjectSupport");
				objectSupport.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				objectSupport.SetValue("XmlResource", "C1.AdoNet.ServiceNow.ObjectSupport");

				var viewSupport = subKey.CreateSubkey("IVsDataViewSupport");
				viewSupport.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataViewSupport");
				viewSupport.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				viewSupport.SetValue("XmlResource", "C1.AdoNet.ServiceNow.ViewSupport");

				// Register the data source
				var dataSourceKey = context.CreateKey(@"DataSources\" + DataSourceGuid);
				dataSourceKey.SetValue(null, "C1 ServiceNow Data Source");
				dataSourceKey.SetValue("DefaultProvider", DataProviderGuid);
				var supportProvidersKey = dataSourceKey.CreateSubkey(@"SupportingProviders");
				supportProvidersKey.CreateSubkey(DataProviderGuid);
			}
            finally
            {
                // Guards the case where CreateKey threw before key was assigned.
                if (key != null)
                    key.Close();
            }
        }

        public override void Unregister(RegistrationContext context)
        {
            // Removes the same paths Register built, so both methods must build them the same way.
            context.RemoveKey(@"DataProviders\" + DataProviderGuid);
			context.RemoveKey(@"DataSources\" + DataSourceGuid);
		}
    }
}
