using System;
using System.Reflection;
using System.Windows;

namespace BELVIVAN.Core.DesignTools
{
  public class DesignResources
  {
    private static ResourceDictionary _resources;

    /// <summary>
    /// Gets the design-time ResourceDictionary, loading it once and caching it
    /// </summary>
    /// <param name="assembly">If specified, load the resources from the assembly; otherwise load the default resource from the assembly where this method is called</param>
    /// <param name="resourcePath">If specified, take this as the file name, otherwise using the default resource path ';component/Resources/DesignResources.xaml'</param>
    /// <returns></returns>
    public static ResourceDictionary GetResources(Assembly assembly = null, string resourcePath = null)
    {
      // The first call caches the result, so the assembly and resourcePath arguments of later
      // calls are ignored.
      if (_resources == null)
      {
        string assemblyShortName = (assembly != null) ? assembly.GetName().Name : typeof(DesignResources).Assembly.GetName().Name;
        // The result is "<short name>;component/Resources/DesignResources.xaml", or the short name
        // followed by resourcePath when one is given.
        Uri resourceLocater = new Uri(assemblyShortName + ( resourcePath == null ?  ";component/Resources/DesignResources.xaml" : resourcePath), UriKind.RelativeOrAbsolute);
        try
        {
          _resources = (ResourceDictionary)Application.LoadComponent(resourceLocater);
        }
        catch
        {
          // Falls back to a file at the component root; if this also fails, the exception reaches
          // the caller and nothing is cached.
          _resources = (ResourceDictionary)Application.LoadComponent(new Uri(assemblyShortName + ";component/DesignResources.xaml", UriKind.RelativeOrAbsolute));
        }
      }
      return _resources;
    }
  }
}
