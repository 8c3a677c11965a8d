/*
 * Walks up from a UI element to the highest ancestor it can reach and returns it. It follows
 * visual parents, and when the visual chain ends at an element whose logical parent is a Popup, it
 * steps over to that Popup and keeps climbing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;
namespace BELVIVAN
{
    internal static class ExtensionsPart
    {
        internal static UIElement GetTopMostParent(this UIElement element)
        {
            var retVal = element;

            // The loop ends only when neither the visual parent nor a Popup logical parent is
            // found, so the start element is returned unchanged if it has neither.
            while (true)
            {
                if (VisualTreeHelper.GetParent(retVal) is UIElement parent)
                {
                    retVal = parent;
                }
                else if (retVal is FrameworkElement frameworkElement && frameworkElement.Parent is UIElement uIEParent && uIEParent is Popup)
                {
                    retVal = uIEParent;
                }
                else
                {
                    break;
                }
            }

            return retVal;
        }
    }
}
