/*
 * Writes and removes the registry entries that make the Salesforce ADO.NET provider and its data
 * source known to the Visual Studio data designer. Register creates a provider key that names the
 * designer assembly and the interfaces the provider supports, then a data source key that points
 * back to that provider. Unregister deletes both keys. Every assembly-qualified name takes its
 * version from the assembly running this code, so the designer assembly must carry the same
 * version number.
 */
using System;
using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.Salesforce.VSIX
{
    public class C1SalesforceProviderRegistration : RegistrationAttribute
    {
        /// <summary>
        /// The same GUIDs also appear as literals in the key paths of Register and Unregister, so a
        /// change must be made in every place.
        /// </summary>
        public const string DataSourceGuid = "{c6962cbb-5aaf-42ca-ba92-50ac4582756c}";
        public const string DataProviderGuid = "{069c68b3-341e-4cff-87cd-5ff4fe6af8ef}";


        public override void Register(RegistrationContext context)
        {
            // Declared outside the try so the finally block can close it even when a later
            // SetValue or CreateSubkey throws; it stays null if CreateKey itself fails.
            Key key = null;
            try
            {
                Version protocolVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                key = context.CreateKey("DataProviders\\{069c68b3-341e-4cff-87cd-5ff4fe6af8ef}");
                // The default (null-named) value is a plain name, while Description, DisplayName
                // and ShortDisplayName hold a resource name combined with an assembly reference.
                key.SetValue(null, @"C1 Salesforce Provider");
                key.SetValue("Description", string.Format("Provider_Description, C1.AdoNet.Salesforce.Resources, C1.AdoNet.Salesforce.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", protocolVersion));
                key.SetValue("DisplayName", string.Format("Provider_DisplayName, C1.AdoNet.Salesforce.Resources, C1.AdoNet.Salesforce.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", protocolVersion));
                key.SetValue("InvariantName", "C1.AdoNet.Salesforce");
                key.SetValue("PlatformVersion", "2.0");
                key.SetValue("ShortDisplayName", string.Format("Provider_ShortDisplayName, C1.AdoNet.Salesforce.Resources, C1.AdoNet.Salesforce.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", protocolVersion));
                key.SetValue("Technology", "{77AB9A9D-78B9-4ba7-91AC-873F5338F1D2}");
                key.SetValue("Assembly", string.Format("C1.AdoNet.Salesforce.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", protocolVersion));
                // Subkeys created with no values, such as IVsDataCommand, list the interface
                // without naming an implementing type.
                Key subkey = key.CreateSubkey("SupportedObjects");
                Key subkey2 = subkey.CreateSubkey("IVsDataConnectionProperties");
                subkey2.SetValue(null, @"Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
                subkey2.SetValue("Assembly", @"Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                // The provider's own implementation types carry no Assembly value, unlike the
                // framework types, which name Microsoft.VisualStudio.Data.Framework explicitly.
                subkey.CreateSubkey("IVsDataConnectionSupport").SetValue(null, @"C1.AdoNet.Salesforce.C1SalesforceConnectionSupport");
                Key subkey3 = subkey.CreateSubkey("IVsDataConnectionUIProperties");
                subkey3.SetValue(null, @"Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
                subkey3.SetValue("Assembly", @"Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                subkey.CreateSubkey("IVsDataCommand");
                Key subkey4 = subkey.CreateSubkey("IDSRefBuilder");
                subkey4.SetValue(null, @"Microsoft.VisualStudio.Data.Framework.DSRefBuilder");
                subkey4.SetValue("Assembly", @"Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                subkey.CreateSubkey("IVsDataConnectionEquivalencyComparer").SetValue(null, @"C1.AdoNet.Salesforce.C1SalesforceConnectionEquivalencyComparer");
                subkey.CreateSubkey("IVsDataMappedObjectConverter");
                subkey.CreateSubkey("IVsDataObjectIdentifierConverter");
                subkey.CreateSubkey("IVsDataObjectIdentifierResolver");
                subkey.CreateSubkey("IVsDataObjectMemberComparer");
                subkey.CreateSubkey("IVsDataObjectSelector");
                subkey.CreateSubkey("IVsDataSourceInformation");
                Key subkey5 = subkey.CreateSubkey("IVsDataObjectSupport");
                subkey5.SetValue(null, @"Microsoft.VisualStudio.Data.Framework.DataObjectSupport");
                subkey5.SetValue("Assembly", @"Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                subkey5.SetValue("XmlResource", @"C1.AdoNet.Salesforce.ObjectSupport");
                Key subkey6 = subkey.CreateSubkey("IVsDataViewSupport");
                subkey6.SetValue(null, @"Microsoft.VisualStudio.Data.Framework.DataViewSupport");
                subkey6.SetValue("Assembly", @"Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                subkey6.SetValue("XmlResource", @"C1.AdoNet.Salesforce.ViewSupport");
                // The data source links to the provider twice: as the DefaultProvider value and as
                // an empty subkey under SupportingProviders.
                Key key2 = context.CreateKey("DataSources\\{c6962cbb-5aaf-42ca-ba92-50ac4582756c}");
                key2.SetValue(null, @"C1 Salesforce Data Source");
                key2.SetValue("DefaultProvider", DataProviderGuid);
                key2.CreateSubkey("SupportingProviders").CreateSubkey(DataProviderGuid);
            }
            finally
            {
                // key is still null when CreateKey threw, and this check keeps a
                // NullReferenceException from hiding that exception.
                if (key != null)
                {
                    key.Close();
                }
            }
        }

        public override void Unregister(RegistrationContext context)
        {
            // Removes the same two key paths that Register created.
            context.RemoveKey("DataProviders\\{069c68b3-341e-4cff-87cd-5ff4fe6af8ef}");
            context.RemoveKey("DataSources\\{c6962cbb-5aaf-42ca-ba92-50ac4582756c}");
        }
    }
}
