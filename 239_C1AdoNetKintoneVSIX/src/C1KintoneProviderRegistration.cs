/*
 * Writes Visual Studio registry entries for a data provider and a data source when the package is
 * registered, and removes both when it is unregistered. The provider key holds display strings,
 * built from the running assembly's version, plus a SupportedObjects subtree. That subtree maps
 * Data Designer interface names to implementing types, either in
 * Microsoft.VisualStudio.Data.Framework or named by string in the provider's own namespace. The
 * data source key points back to the provider GUID as its default and supporting provider. The
 * GUID constants are repeated as literals inside the key paths, so both must change together.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Security.Permissions;
using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.Kintone.VSIX
{
  public class C1KintoneProviderRegistration : RegistrationAttribute
  {
    /// <summary>
    /// Names the data source key; Register and Unregister embed this GUID as a literal, so editing
    /// the constant alone moves nothing.
    /// </summary>
    public const string DataSourceGuid = "{92f0c52c-9cef-4c9f-bcb0-5728415dd77f}";

    /// <summary>
    /// Names the provider key; the same literal appears in both key paths and in the data source's
    /// DefaultProvider and SupportingProviders values.
    /// </summary>
    public const string DataProviderGuid = "{28978960-f03f-4f48-86fc-eb5dd62836f1}";

    public override void Register(RegistrationAttribute.RegistrationContext context)
    {
      // Declared outside the try so the finally block can close it even if creation fails partway.
      RegistrationAttribute.Key key1 = (RegistrationAttribute.Key) null;
      try
      {
        // The VSIX assembly's own version is stamped into every resource and assembly reference,
        // so the provider and designer assemblies are expected to carry the same version.
        Version version = Assembly.GetExecutingAssembly().GetName().Version;
        key1 = context.CreateKey("DataProviders\\{28978960-f03f-4f48-86fc-eb5dd62836f1}");
        key1.SetValue((string) null, (object) "C1 Kintone Provider");
        key1.SetValue("Description", (object) string.Format("Provider_Description, {0}.Resources, {0}.Designer, Version={1}, Culture=neutral, PublicKeyToken=79882d576c6336da", (object) "C1.AdoNet.Kintone", (object) version));
        key1.SetValue("DisplayName", (object) string.Format("Provider_DisplayName, {0}.Resources, {0}.Designer, Version={1}, Culture=neutral, PublicKeyToken=79882d576c6336da", (object) "C1.AdoNet.Kintone", (object) version));
        key1.SetValue("InvariantName", (object) "C1.AdoNet.Kintone");
        key1.SetValue("PlatformVersion", (object) "2.0");
        key1.SetValue("ShortDisplayName", (object) string.Format("Provider_ShortDisplayName, {0}.Resources, {0}.Designer, Version={1}, Culture=neutral, PublicKeyToken=79882d576c6336da", (object) "C1.AdoNet.Kintone", (object) version));
        key1.SetValue("Technology", (object) "{77AB9A9D-78B9-4ba7-91AC-873F5338F1D2}");
        key1.SetValue("Assembly", (object) string.Format("{0}, Version={1}, Culture=neutral, PublicKeyToken=79882d576c6336da", (object) "C1.AdoNet.Kintone.Designer", (object) version));
        // Each subkey here is named after an interface; its default value names the implementing
        // type, and an Assembly value is added only for framework types.
        RegistrationAttribute.Key key2 = key1.CreateSubkey("SupportedObjects");
        RegistrationAttribute.Key connectionPropertiesKey = key2.CreateSubkey("IVsDataConnectionProperties");
        connectionPropertiesKey.SetValue((string) null, (object) "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
        connectionPropertiesKey.SetValue("Assembly", (object) "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
        key2.CreateSubkey("IVsDataConnectionSupport").SetValue((string) null, (object) "C1.AdoNet.Kintone.C1KintoneConnectionSupport");
        RegistrationAttribute.Key connectionUIPropertiesKey = key2.CreateSubkey("IVsDataConnectionUIProperties");
        connectionUIPropertiesKey.SetValue((string) null, (object) "Microsoft.VisualStudio.Data.Framework.AdoDotNet.AdoDotNetConnectionProperties");
        connectionUIPropertiesKey.SetValue("Assembly", (object) "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
        // Created with no values, so only the subkey name is written.
        key2.CreateSubkey("IVsDataCommand");
        RegistrationAttribute.Key refBuilderKey = key2.CreateSubkey("IDSRefBuilder");
        refBuilderKey.SetValue((string) null, (object) "Microsoft.VisualStudio.Data.Framework.DSRefBuilder");
        refBuilderKey.SetValue("Assembly", (object) "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
        key2.CreateSubkey("IVsDataConnectionEquivalencyComparer").SetValue((string) null, (object) "C1.AdoNet.Kintone.C1KintoneConnectionEquivalencyComparer");
        key2.CreateSubkey("IVsDataMappedObjectConverter");
        key2.CreateSubkey("IVsDataObjectIdentifierConverter");
        key2.CreateSubkey("IVsDataObjectIdentifierResolver");
        key2.CreateSubkey("IVsDataObjectMemberComparer");
        key2.CreateSubkey("IVsDataObjectSelector");
        key2.CreateSubkey("IVsDataSourceInformation");
        RegistrationAttribute.Key objectSupportKey = key2.CreateSubkey("IVsDataObjectSupport");
        objectSupportKey.SetValue((string) null, (object) "Microsoft.VisualStudio.Data.Framework.DataObjectSupport");
        objectSupportKey.SetValue("Assembly", (object) "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
        // XmlResource is written only for object and view support, naming the resource by string.
        objectSupportKey.SetValue("XmlResource", (object) "C1.AdoNet.Kintone.ObjectSupport");
        RegistrationAttribute.Key viewSupportKey = key2.CreateSubkey("IVsDataViewSupport");
        viewSupportKey.SetValue((string) null, (object) "Microsoft.VisualStudio.Data.Framework.DataViewSupport");
        viewSupportKey.SetValue("Assembly", (object) "Microsoft.VisualStudio.Data.Framework, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
        viewSupportKey.SetValue("XmlResource", (object) "C1.AdoNet.Kintone.ViewSupport");
        // The data source key is created after the provider key is filled in.
        RegistrationAttribute.Key key3 = context.CreateKey("DataSources\\{92f0c52c-9cef-4c9f-bcb0-5728415dd77f}");
        key3.SetValue((string) null, (object) "C1 Kintone Data Source");
        key3.SetValue("DefaultProvider", (object) "{28978960-f03f-4f48-86fc-eb5dd62836f1}");
        // The provider GUID is stored as a subkey name, not as a value.
        key3.CreateSubkey("SupportingProviders").CreateSubkey("{28978960-f03f-4f48-86fc-eb5dd62836f1}");
      }
      finally
      {
        // Closes the provider key even when a SetValue or CreateSubkey call throws.
        if (key1 != null)
          key1.Close();
      }
    }

    public override void Unregister(RegistrationAttribute.RegistrationContext context)
    {
      // Removes the two keys written by Register, using the same literal paths.
      context.RemoveKey("DataProviders\\{28978960-f03f-4f48-86fc-eb5dd62836f1}");
      context.RemoveKey("DataSources\\{92f0c52c-9cef-4c9f-bcb0-5728415dd77f}");
    }
  }
}
