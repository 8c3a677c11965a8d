/*
 * Finds the panel that lays out an ItemsControl's items. It first tries the visual parent of the
 * first generated item container. Otherwise it takes the control's first FrameworkElement child,
 * finds the first ItemsPresenter beneath it and uses that presenter's first child.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using System;
using System.Linq;

namespace C1.WinUI.Core
{
    internal static class ItemsControlEx
    {
        public static Panel GetItemsHost(this ItemsControl control, bool useFirstChildContainer = true)
        {
            if (control == null)
            {
                throw new ArgumentNullException(nameof(control));
            }

            if (useFirstChildContainer)
            {
                // When no item container has been generated yet, ContainerFromIndex(0) gives null
                // and the search falls through to the template walk.
                var container = control.ItemContainerGenerator.ContainerFromIndex(0);
                if (container != null)
                {
                    return VisualTreeHelper.GetParent(container) as Panel;
                }
            }

            var elem = control.GetChildren(true, true).OfType<FrameworkElement>().FirstOrDefault();
            if (elem != null)
            {
                var itemsPresenter = elem.GetChildren(true, true).OfType<ItemsPresenter>().FirstOrDefault();
                // A presenter with no children, or a first child that isn't a Panel, leads to a
                // null result.
                if (itemsPresenter != null && VisualTreeHelper.GetChildrenCount(itemsPresenter) > 0)
                {
                    return VisualTreeHelper.GetChild(itemsPresenter, 0) as Panel;
                }
            }
            return null;
        }
    }
}
