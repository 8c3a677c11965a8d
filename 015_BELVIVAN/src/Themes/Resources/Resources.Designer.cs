using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace BELVIVAN.Themes.Resources
{
  [DebuggerNonUserCode]
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  public class Resources
  {
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
      get
      {
        if (BELVIVAN.Themes.Resources.Resources.resourceMan == null)
          BELVIVAN.Themes.Resources.Resources.resourceMan = new ResourceManager("C1.Silverlight.Theming.Properties.Resources", typeof (BELVIVAN.Themes.Resources.Resources).Assembly);
        return BELVIVAN.Themes.Resources.Resources.resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
    {
      get
      {
        return BELVIVAN.Themes.Resources.Resources.resourceCulture;
      }
      set
      {
        BELVIVAN.Themes.Resources.Resources.resourceCulture = value;
      }
    }

    public static string InvalidResourceException_UnableToLoadResources
    {
      get
      {
        return BELVIVAN.Themes.Resources.Resources.ResourceManager.GetString(nameof (InvalidResourceException_UnableToLoadResources), BELVIVAN.Themes.Resources.Resources.resourceCulture);
      }
    }

    public static string ResourceParser_CanOnlyParseXAMLFilesWithResourceDictionaryAsTheRootElement
    {
      get
      {
        return BELVIVAN.Themes.Resources.Resources.ResourceManager.GetString(nameof (ResourceParser_CanOnlyParseXAMLFilesWithResourceDictionaryAsTheRootElement), BELVIVAN.Themes.Resources.Resources.resourceCulture);
      }
    }

    public static string Theme_ResourceNotFound
    {
      get
      {
        return BELVIVAN.Themes.Resources.Resources.ResourceManager.GetString(nameof (Theme_ResourceNotFound), BELVIVAN.Themes.Resources.Resources.resourceCulture);
      }
    }
  }
}
