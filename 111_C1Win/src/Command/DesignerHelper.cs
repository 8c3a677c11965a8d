/*
 * Returns a docking tab's designer of type T from its site's designer host, or null while that
 * host is missing or loading.
 */
using System.ComponentModel.Design;

namespace C1.Win.Command
{
    static class DesignerHelper
    {
        public static T GetDesigner<T>(this C1DockingTab dockingTab) where T: class
        {
            IDesignerHost host = dockingTab.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

            if (host == null || host.Loading) return null;

            return host.GetDesigner(dockingTab) as T;
        }
    }
}
