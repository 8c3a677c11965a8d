// Written from its caller (ComboParamSection, the parameter section for a list of allowed values): the section reads
// the Tag of an item of its combo box's item list (WPF's ItemCollection, whose items are objects) by index. The items
// it puts there are C1ComboBoxItems; an item's Tag is its element's Tag (null for an item that is no element).
using System.Windows;

namespace BELVIVAN.Viewer
{
    internal static class ComboBoxItemTagExtension
    {
        extension(object item)
        {
            internal object Tag
            {
                get
                {
                    var element = item as FrameworkElement;
                    if (element != null)
                        return element.Tag;
                    var contentElement = item as FrameworkContentElement;
                    return contentElement != null ? contentElement.Tag : null;
                }
            }
        }
    }
}
