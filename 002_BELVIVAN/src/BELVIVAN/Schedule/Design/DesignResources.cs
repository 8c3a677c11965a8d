/*
 * Loads the assembly's DesignResources.xaml dictionary through a component URI built from the
 * assembly's simple name, and keeps it in a static field so later calls get the same instance.
 */
using System.ComponentModel.Design;
using System.Windows;

namespace BELVIVAN.Schedule.Design
{
    /// <summary>
    /// Provides the resource dictionary used at design time.
    /// </summary>
    internal class DesignResources
    {
        static ResourceDictionary _resources;
        public static ResourceDictionary GetResources()
        {
            if (_resources == null)
                _resources = (ResourceDictionary)Application.LoadComponent(
                    new System.Uri(typeof(DesignResources).Assembly.GetName().Name + ";component/DesignResources.xaml", System.UriKind.RelativeOrAbsolute));

            return _resources;
        }                
    }
}
