/*
 * Provides element helpers: recursive style disposal over an element tree, and conversion of a
 * Thickness to a WinForms Padding.
 */
using C1.Framework;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers
{
    internal static class StyleEx
    {
        internal static void DisposeStyles(this Element element)
        {
            if (element.HasChildren)
            {
                foreach (Element child in (ArrayList)element.Children)
                {
                    // Children that implement IFinalized are not descended into and their styles
                    // are left alone, but they are still removed when the list is cleared.
                    if (!(child is IFinalized))
                    {
                        child.DisposeStyles();
                    }
                }
                ((ArrayList)element.Children).Clear();
            }
            // The element's own style is disposed last, and only if it has one.
            element.Style?.Dispose();
        }

        public static Padding AsPadding(this Thickness thickness)
        {
            return new Padding(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
        }
    }
}
