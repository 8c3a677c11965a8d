// Written from its caller in part 244 (the viewer's main toolbar moves the viewer's document list combo into its tool
// strip, taking it first from wherever it was): an element is taken out of its parent, whichever kind of parent holds it.
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Core
{
    internal static partial class ViewEx
    {
        /// <summary>
        /// Takes the element out of its parent: an items control's items, a panel's children, a content control's or
        /// content presenter's content, or a decorator's child. An element with no parent is left as it is.
        /// </summary>
        internal static void RemoveFromParent(this FrameworkElement element)
        {
            DependencyObject parent = element.Parent ?? System.Windows.Media.VisualTreeHelper.GetParent(element);
            var itemsOwner = ItemsControl.ItemsControlFromItemContainer(element) ?? parent as ItemsControl;
            if (itemsOwner != null && itemsOwner.Items.Contains(element))
            {
                itemsOwner.Items.Remove(element);
                return;
            }
            var panel = parent as Panel;
            if (panel != null)
            {
                panel.Children.Remove(element);
                return;
            }
            var contentControl = parent as ContentControl;
            if (contentControl != null && contentControl.Content == element)
            {
                contentControl.Content = null;
                return;
            }
            var presenter = parent as ContentPresenter;
            if (presenter != null && presenter.Content == element)
            {
                presenter.Content = null;
                return;
            }
            var decorator = parent as Decorator;
            if (decorator != null && decorator.Child == element)
            {
                decorator.Child = null;
            }
        }
    }
}
