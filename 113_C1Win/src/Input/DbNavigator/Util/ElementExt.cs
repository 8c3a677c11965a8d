/*
 * Extension helpers for navigator elements. Two of them switch the hot state together with the
 * host control's cursor and mark the element for repaint. Three of them compute the space left
 * inside an element after its style's margins, padding and border, and, for the free width, its
 * visible children.
 */
using C1.Framework;
using C1.Win.Input.DbNavigator.Items;

namespace C1.Win.Input.DbNavigator.Util
{
    static class ElementExt
    {
        /// <summary>
        /// The cursor is changed only when the element has a host control; IsHot is set either way.
        /// </summary>
        internal static void Hot(this NavElement element)
        {
            if (element.HostControl != null)
            {
                element.HostControl.Cursor = System.Windows.Forms.Cursors.Hand;
            }
            element.IsHot = true;
            // SetDirty runs only when the element is not already dirty, so repeated hovering does
            // not repeat the call.
            if (!element.IsDirty)
            {
                element.SetDirty(true);
            }
        }

        /// <summary>
        /// A focused element is left hot, so it keeps its highlight and the host keeps its cursor
        /// when the mouse leaves.
        /// </summary>
        internal static void CheckHot(this NavElement element)
        {
            if (!element.Focused)
            {
                if (element.HostControl != null)
                {
                    element.HostControl.Cursor = System.Windows.Forms.Cursors.Default;
                }
                element.IsHot = false;
                if (!element.IsDirty)
                {
                    element.SetDirty(true);
                }
            }
        }

        /// <summary>
        /// Subtracts the style's margins, padding and border, then each visible child's width plus
        /// one spacing. The spacing is added back once because n children leave only n - 1 gaps.
        /// Example: width 100, padding 8, border 2, spacing 2 gives 92, and two visible children 20
        /// wide leave 92 - 22 - 22 = 48. The result goes negative when the children overflow.
        /// </summary>
        internal static int GetFreeWidth(this Element element)
        {
            int spacing = 0;
            int width = element.Width;
            if (element.Style != null)
            {
                spacing = element.Style.ChildSpacing.Width;
                width -= element.Style.Margins.Width + element.Style.Padding.Width + element.Style.Border.Width - spacing;
            }

            // The cast requires Children to be an ArrayList at run time; otherwise an
            // InvalidCastException is thrown.
            foreach (Element child in (System.Collections.ArrayList)element.Children)
            {
                if (child.Visible)
                {
                    width -= child.Width + spacing;
                }
            }

            return width;
        }

        /// <summary>
        /// Both inner-size helpers return the raw size when there is no style, and can go below
        /// zero for a small element.
        /// </summary>
        internal static int GetInnerWidth(this Element element)
        {
            int width = element.Width;
            if (element.Style != null)
            {
                width -= element.Style.Padding.Width + element.Style.Margins.Width + element.Style.Border.Width;
            }
            return width;
        }

        internal static int GetInnerHeight(this Element element)
        {
            int height = element.Height;
            if (element.Style != null)
            {
                height -= element.Style.Padding.Height + element.Style.Margins.Height + element.Style.Border.Height;
            }
            return height;
        }
    }
}
