/*
 * Writes and removes the shell registration for a custom data provider and data source, as an
 * attribute placed on the package class. Register creates a DataProviders key named by
 * DataProviderGuid and fills it with display strings, an invariant name and the designer assembly.
 * Under its SupportedObjects subkey, each subkey is named after an interface and may name the type
 * that implements it. It then creates a DataSources key named by DataSourceGuid that points back
 * at the provider, both as its default and as a supporting provider. Unregister deletes the same
 * two keys by the same paths.
 */
using System;
using System.Reflection;
using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.Json.VSIX
{
    /// <summary>
    /// Provides information to the Visual Studio shell's registration
    /// process regarding a custom data source and data provider.
    /// </summary>
    public class C1JsonProviderRegistration : RegistrationAttribute
    {
        /// <summary>
        /// Specifies the <see cref="Guid"/> of the data source being registered.
        /// </summary>
        public const string DataSourceGuid = "{62375869-1BF0-4C49-AC49-E0B058E08022}";

        /// <summary>
        /// Specifies the <see cref="Guid"/> of the data provider being registered.
        /// </summary>
        public const string DataProviderGuid = "{B4A38A5F-477A-40FC-83D0-C0C4DB5559AE}";

        /// <summary>
        /// Registers the data source and data provider with Visual Studio.
        /// </summary>
        /// <inheritdoc />
        public override void Register(RegistrationContext context)
        {
            // Declared outside the try so the finally block can close it; it is still null if
            // CreateKey throws, which is why Close is guarded.
            RegistrationAttribute.Key key = null;

            try
            {
                System.Version currentAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
                //
                // Create the data provider key (using the specified Guid)...
                //
                key = context.CreateKey(@"DataProviders\" + DataProviderGuid);

                // Passing null as the name sets the key's default value.
                key.SetValue(null, "C1 Json Provider");
                // Description, DisplayName and ShortDisplayName each hold an entry name, then a
                // resources name, then the full designer assembly name, in that order.
                key.SetValue("Description", string.Format("Provider_Description, C1.AdoNet.Json.Resources, C1.AdoNet.Json.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", currentAssemblyVersion));
                key.SetValue("DisplayName", string.Format("Provider_DisplayName, C1.AdoNet.Json.Resources, C1.AdoNet.Json.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", currentAssemblyVersion));
                // The invariant name links this registration to the ADO.NET provider name
                // "C1.AdoNet.Json", so both must be spelled the same.
                key.SetValue("InvariantName", "C1.AdoNet.Json");
                key.SetValue("PlatformVersion", "2.0");
                key.SetValue("ShortDisplayName", string.Format("Provider_ShortDisplayName, C1.AdoNet.Json.Resources, C1.AdoNet.Json.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", currentAssemblyVersion));
                key.SetValue("Technology", "{77AB9A9D-78B9-4ba7-91AC-873F5338F1D2}");
                key.SetValue("Assembly", string.Format("C1.AdoNet.Json.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", currentAssemblyVersion));

                // Add each of the supported object types.
                RegistrationAttribute.Key objectsKey = key.CreateSubkey("SupportedObjects");
                // Under SupportedObjects, each subkey's default value names the implementing type.
                // An Assembly value says where that type is loaded from. Types written without
                // one, such as C1JsonConnectionSupport, are given by full type name only.
                RegistrationAttribute.Key connectionPropertiesKey = objectsKey.CreateSubkey("IVsDataConnectionProperties");

                connectionPropertiesKey.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
                connectionPropertiesKey.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                objectsKey.CreateSubkey("IVsDataConnectionSupport").SetValue(null, "C1.AdoNet.Json.C1JsonConnectionSupport");

                RegistrationAttribute.Key connectionUIPropertiesKey = objectsKey.CreateSubkey("IVsDataConnectionUIProperties");

                connectionUIPropertiesKey.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
                connectionUIPropertiesKey.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                // Subkeys created with no values only mark the interface as supported; no
                // implementing type is named for them here.
                objectsKey.CreateSubkey("IVsDataCommand");

                RegistrationAttribute.Key DSRefBuilderKey = objectsKey.CreateSubkey("IDSRefBuilder");

                DSRefBuilderKey.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DSRefBuilder");
                DSRefBuilderKey.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                objectsKey.CreateSubkey("IVsDataConnectionEquivalencyComparer").SetValue(null, "C1.AdoNet.Json.C1JsonConnectionEquivalencyComparer");
                objectsKey.CreateSubkey("IVsDataMappedObjectConverter");
                objectsKey.CreateSubkey("IVsDataObjectIdentifierConverter");
                objectsKey.CreateSubkey("IVsDataObjectIdentifierResolver");
                objectsKey.CreateSubkey("IVsDataObjectMemberComparer");
                objectsKey.CreateSubkey("IVsDataObjectSelector");
                objectsKey.CreateSubkey("IVsDataSourceInformation");

                RegistrationAttribute.Key objectSupportKey = objectsKey.CreateSubkey("IVsDataObjectSupport");

                objectSupportKey.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataObjectSupport");
                objectSupportKey.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                // XmlResource names the embedded XML resource that DataObjectSupport reads;
                // DataViewSupport reads ViewSupport the same way below.
                objectSupportKey.SetValue("XmlResource", "C1.AdoNet.Json.ObjectSupport");
                RegistrationAttribute.Key viewSupportKey = objectsKey.CreateSubkey("IVsDataViewSupport");

                viewSupportKey.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataViewSupport");
                viewSupportKey.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                viewSupportKey.SetValue("XmlResource", "C1.AdoNet.Json.ViewSupport");

                //
                // Create the data source key (using the specified Guid)...
                //
                RegistrationAttribute.Key dataSourceKey = context.CreateKey(@"DataSources\" + DataSourceGuid);

                dataSourceKey.SetValue(null, "C1 Json Data Source");
                // The source refers to the provider by the same DataProviderGuid constant, so
                // changing that constant moves both registrations together.
                dataSourceKey.SetValue("DefaultProvider", DataProviderGuid);

                //
                // Establish supporting provider...
                //
                dataSourceKey.CreateSubkey(@"SupportingProviders").CreateSubkey(DataProviderGuid);
            }
            finally
            {
                // Runs whether or not the writes above succeeded, closing the provider key only if
                // it was created.
                if (key != null) key.Close();
            }
        }

        /// <summary>
        /// Performs custom registration unregistration tasks for the custom
        /// data source and data provider.
        /// </summary>
        /// <inheritdoc />
        public override void Unregister(RegistrationContext context)
        {
            // Uses the same paths that Register built, so unregistration mirrors registration.
            context.RemoveKey(@"DataProviders\" + DataProviderGuid);
            context.RemoveKey(@"DataSources\" + DataSourceGuid);
        }
    }
}
