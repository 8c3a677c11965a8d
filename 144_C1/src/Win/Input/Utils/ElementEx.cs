/*
 * Helpers on element trees, both reading Children as an ArrayList. ClearChildren disposes each
 * direct child's style and then empties the list; grandchildren are left untouched. GetInnerImage
 * searches depth-first, in child order, for the first ImageElement.
 */
using System.Collections;
using System.Drawing;
using C1.Framework;

namespace C1.Win.Input.Utils
{
    internal static class ElementEx
    {
        internal static void ClearChildren(this Element element)
        {
            if (element.HasChildren)
            {
                foreach (Element item in element.Children as ArrayList)
                {
                    if (item.Style != null)
                    {
                        item.Style.Dispose();
                    }
                }
                (element.Children as ArrayList).Clear();
            }
        }

        internal static Image GetInnerImage(this Element element)
        {
            Image image;
            if (element.HasChildren)
            {
                foreach (Element el in element.Children as ArrayList)
                {
                    if (el is ImageElement ie)
                    {
                        return ie.Image;
                    }
                    else
                    {
                        // A non-image child is searched recursively, so an image nested inside it
                        // is returned before later siblings are checked.
                        image = GetInnerImage(el);
                        if (image != null)
                        {
                            return image;
                        }
                    }
                }
            }
            return null;
        }
    }
}
