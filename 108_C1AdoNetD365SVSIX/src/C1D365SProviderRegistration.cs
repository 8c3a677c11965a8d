/*
 * Registers the D365S data provider and its data source with Visual Studio by writing registry
 * keys, and removes them again on unregistration. Register builds a DataProviders key holding
 * provider-level values and a SupportedObjects tree that maps each supported interface to an
 * implementing class. It then writes a DataSources key whose DefaultProvider value and
 * SupportingProviders subkey both point back to the provider GUID. Unregister deletes the same two
 * top-level keys, so both methods depend on the two GUID constants.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.D365S.VSIX
{
  /// <summary>
	/// Provides Visual Studio Registration for C1 ADO.NET Provider for D365S.
	/// </summary>
	public class C1D365SProviderRegistration : RegistrationAttribute
  {
    /// <summary>
    /// GUID of the data source.
    /// </summary>
    public const string DataSourceGuid = "{c9f60d71-c1e7-4c31-a44b-86167abe2910}";

    /// <summary>
    /// GUID of the data provider.
    /// </summary>
    public const string DataProviderGuid = "{71f1225e-959a-45d8-ab9e-06fd4ffc1b0c}";

    /// <summary>
    /// Full display name of the framework assembly, written as the Assembly value beside framework
    /// class names so Visual Studio knows which assembly holds those types.
    /// </summary>
    private const string DataFrameworkAssembly = "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";

    /// <summary>
    /// Creates registry entries for the provider and data source.
    /// </summary>
    /// <param name="context"></param>
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "context is not allocated")]
    public override void Register(RegistrationAttribute.RegistrationContext context)
    {
      // Declared outside the try so the finally block can reach it, and starts as null so a
      // failure in CreateKey leaves nothing to close.
      RegistrationAttribute.Key key = null;
      try
      {
        var assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        var assmenblyQualifiedName = string.Format("C1.AdoNet.D365S.Designer, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", assemblyVersion);
        // Create key to register our provider
        key = context.CreateKey(@"DataProviders\" + DataProviderGuid);

        // Passing null as the name writes the key's default value, here and on the subkeys below.
        key.SetValue(null, "C1 D365S Provider");

        // Provider-level data
        key.SetValue("Description", "Provider_Description, C1.AdoNet.D365S.Resources, " + assmenblyQualifiedName);
        // These values take the form resource name, resources base name, assembly name, so the
        // text comes from the designer assembly's resources rather than being stored literally.
        key.SetValue("DisplayName", "Provider_DisplayName, C1.AdoNet.D365S.Resources, " + assmenblyQualifiedName);
        key.SetValue("InvariantName", "C1.AdoNet.D365S");
        key.SetValue("PlatformVersion", "2.0");
        key.SetValue("ShortDisplayName", "Provider_ShortDisplayName, C1.AdoNet.D365S.Resources, " + assmenblyQualifiedName);
        key.SetValue("Technology", @"{77AB9A9D-78B9-4ba7-91AC-873F5338F1D2}");
        key.SetValue("Assembly", assmenblyQualifiedName);

        // Object semantics and support sub-key data
        RegistrationAttribute.Key support = key.CreateSubkey(@"SupportedObjects");

        // <<DataConnectionProperties>>
        RegistrationAttribute.Key prop = support.CreateSubkey("IVsDataConnectionProperties");
        prop.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
        prop.SetValue("Assembly", DataFrameworkAssembly);

        // <<DataConnectionSupport>>
        RegistrationAttribute.Key connSupport = support.CreateSubkey("IVsDataConnectionSupport");
        // Provider-specific classes are registered by type name alone, with no Assembly value,
        // unlike the framework classes.
        connSupport.SetValue(null, "C1.AdoNet.D365S.C1D365SConnectionSupport");

        // <<AdoConnectionProperties>>
        RegistrationAttribute.Key propUI = support.CreateSubkey("IVsDataConnectionUIProperties");
        propUI.SetValue(null, "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
        propUI.SetValue("Assembly", DataFrameworkAssembly);

        // <<DataCommand>>
        support.CreateSubkey("IVsDataCommand");

        // <<DSRefBuilder>>
        RegistrationAttribute.Key refBuilder = support.CreateSubkey("IDSRefBuilder");
        refBuilder.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DSRefBuilder");
        refBuilder.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

        // <<DataConnectionEquivalencyComparer>>
        RegistrationAttribute.Key connEquiv = support.CreateSubkey("IVsDataConnectionEquivalencyComparer");
        connEquiv.SetValue(null, "C1.AdoNet.D365S.C1D365SConnectionEquivalencyComparer");

        // <<DataMappedObjectConverter>>
        support.CreateSubkey("IVsDataMappedObjectConverter");

        // <<DataObjectIdentifierConverter>>
        support.CreateSubkey("IVsDataObjectIdentifierConverter");

        // <<DataObjectIdentifierResolver>>
        support.CreateSubkey("IVsDataObjectIdentifierResolver");

        // <<DataObjectMemberComparer>>
        support.CreateSubkey("IVsDataObjectMemberComparer");

        // <<DataObjectSelector>>
        support.CreateSubkey("IVsDataObjectSelector");

        // <<DataSourceInformation>>
        support.CreateSubkey("IVsDataSourceInformation");

        // <<DataObjectSupport>>
        RegistrationAttribute.Key objectSupport = support.CreateSubkey("IVsDataObjectSupport");
        // The framework's DataObjectSupport class is paired with an XmlResource value naming a
        // provider resource, so the framework class is reused with this provider's own resource;
        // view support follows the same pattern.
        objectSupport.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataObjectSupport");
        objectSupport.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
        objectSupport.SetValue("XmlResource", "C1.AdoNet.D365S.ObjectSupport");

        // <<DataViewSupport>>
        RegistrationAttribute.Key viewSupport = support.CreateSubkey("IVsDataViewSupport");
        viewSupport.SetValue(null, "Microsoft.VisualStudio.Data.Framework.DataViewSupport");
        viewSupport.SetValue("Assembly", "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
        viewSupport.SetValue("XmlResource", "C1.AdoNet.D365S.ViewSupport");

        // The data source key is created at the context root, not under the provider key, and its
        // DefaultProvider value links it to the provider registered above.
        RegistrationAttribute.Key dataSource = context.CreateKey(@"DataSources\" + DataSourceGuid);
        dataSource.SetValue(null, "C1 D365S Data Source");
        dataSource.SetValue("DefaultProvider", DataProviderGuid);

        // Add supporting providers (for compatibility with the user's preferred data provider)
        RegistrationAttribute.Key supporting = dataSource.CreateSubkey("SupportingProviders");
        supporting.CreateSubkey(DataProviderGuid);
      }
      finally
      {
        // Closing in finally releases the provider key even if a later CreateKey or SetValue call
        // throws.
        if (key != null) key.Close();
      }
    }

    /// <summary>
    /// Removes our registry keys.
    /// </summary>
    /// <param name="context"></param>
    public override void Unregister(RegistrationAttribute.RegistrationContext context)
    {
      // These paths must match the ones passed to CreateKey in Register for the same keys to be
      // removed.
      context.RemoveKey(@"DataProviders\" + DataProviderGuid);
      context.RemoveKey(@"DataSources\" + DataSourceGuid);
    }
  }
}
