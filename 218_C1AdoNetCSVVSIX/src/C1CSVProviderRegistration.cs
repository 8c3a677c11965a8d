/*
 * Registers a data provider and a data source for the Visual Studio data designer when the package
 * is registered, and deletes them when it is unregistered. Register writes a provider key named by
 * DataProviderGuid, with resource-based display strings tied to this assembly's version. It then
 * adds a SupportedObjects subkey that maps designer interfaces to the types that implement them.
 * Last comes a data source key that points back to the provider. Unregister removes the two
 * top-level keys by the same GUID paths, so both methods must keep using the same constants.
 */
using Microsoft.VisualStudio.Shell;
using System;
using System.Reflection;

namespace C1.AdoNet.CSV.VSIX
{
    public class C1CSVProviderRegistration : RegistrationAttribute
    {
        /// <summary>
        /// The two GUIDs are linked: the data source key stores DataProviderGuid as its
        /// DefaultProvider and as the name of a SupportingProviders subkey.
        /// </summary>
        public const string DataSourceGuid = "{e46bafe5-72fe-4bd4-ae9d-3da8d958d73d}";
        public const string DataProviderGuid = "{6845e547-cf6a-459c-ab32-85ce3c8a5053}";

        public override void Register(RegistrationContext context)
        {
            // Declared outside the try so the finally can close it even if a later SetValue or
            // CreateSubkey throws; only this provider key is closed there.
            RegistrationAttribute.Key key = null;
            try
            {
                Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

                key = context.CreateKey("DataProviders\\" + DataProviderGuid);
                // A null value name sets the key's default value, here the provider's plain name.
                key.SetValue(null, "C1 CSV Provider");
                // Description, DisplayName and ShortDisplayName hold a resource name followed by
                // an assembly-qualified name rather than literal text.
                key.SetValue("Description", string.Format("Provider_Description, C1.AdoNet.CSV.Resources, C1.AdoNet.CSV.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", version));
                key.SetValue("DisplayName", string.Format("Provider_DisplayName, C1.AdoNet.CSV.Resources, C1.AdoNet.CSV.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", version));
                key.SetValue("InvariantName", "C1.AdoNet.CSV");
                key.SetValue("PlatformVersion", "2.0");
                key.SetValue("ShortDisplayName", string.Format("Provider_ShortDisplayName, C1.AdoNet.CSV.Resources, C1.AdoNet.CSV.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", version));
                key.SetValue("Technology", "{77AB9A9D-78B9-4ba7-91AC-873F5338F1D2}");
                key.SetValue("Assembly", string.Format("C1.AdoNet.CSV.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", version));

                // Each subkey under SupportedObjects is named after an interface; its default
                // value gives the implementing type and Assembly gives where that type lives,
                // while subkeys left without values are only created.
                var key2 = key.CreateSubkey("SupportedObjects");
                var key3 = key2.CreateSubkey("IVsDataConnectionProperties");
                key3.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
                key3.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

                var key4 = key2.CreateSubkey("IVsDataConnectionSupport");
                key4.SetValue(null, "C1.AdoNet.CSV.C1CSVConnectionSupport");

                var key5 = key2.CreateSubkey("IVsDataConnectionUIProperties");
                key5.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
                key5.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

                var key6 = key2.CreateSubkey("IVsDataCommand");

                var key7 = key2.CreateSubkey("IDSRefBuilder");
                key7.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DSRefBuilder");
                key7.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

                var key8 = key2.CreateSubkey("IVsDataConnectionEquivalencyComparer");
                key8.SetValue(null, "C1.AdoNet.CSV.C1CSVConnectionEquivalencyComparer");

                var key9 = key2.CreateSubkey("IVsDataMappedObjectConverter");
                var key10 = key2.CreateSubkey("IVsDataObjectIdentifierConverter");
                var key11 = key2.CreateSubkey("IVsDataObjectIdentifierResolver");
                var key12 = key2.CreateSubkey("IVsDataObjectMemberComparer");
                var key13 = key2.CreateSubkey("IVsDataObjectSelector");
                var key14 = key2.CreateSubkey("IVsDataSourceInformation");

                // Object support and view support use shared framework types, each given this
                // provider's own XmlResource name.
                var key15 = key2.CreateSubkey("IVsDataObjectSupport");
                key15.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataObjectSupport");
                key15.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                key15.SetValue("XmlResource", "C1.AdoNet.CSV.ObjectSupport");

                var key16 = key2.CreateSubkey("IVsDataViewSupport");
                key16.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataViewSupport");
                key16.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                key16.SetValue("XmlResource", "C1.AdoNet.CSV.ViewSupport");

                // Created from the context rather than under the provider key, so it sits under
                // DataSources, the same path Unregister removes.
                var key17 = context.CreateKey("DataSources\\" + DataSourceGuid);
                key17.SetValue(null, "C1 CSV Data Source");
                key17.SetValue("DefaultProvider", DataProviderGuid);

                var key18 = key17.CreateSubkey("SupportingProviders");
                // The subkey's name alone records the supporting provider; no values are set on
                // it.
                key18.CreateSubkey(DataProviderGuid);
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
        }

        public override void Unregister(RegistrationContext context)
        {
            // Only the two top-level paths written by Register are removed here.
            context.RemoveKey("DataProviders\\" + DataProviderGuid);
            context.RemoveKey("DataSources\\" + DataSourceGuid);
        }
    }
}
