/*
 * Overrides focus navigation so that Tab moves between the elements that the enclosing ISlicerView
 * lists as focusable, in that list's order. It also supplies a slicer-specific accessibility
 * object.
 */
using C1.Framework;
using C1.Win.FlexPivot.Internals;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.FlexPivot
{
    internal class InternalXView : XView
    {
        protected override Element GetNextElement(Element e, bool forward,
            bool tabStopOnly, bool nested, bool wrap)
        {
            Element result = null;
            if (e != null)
            {
                // Only elements nested inside an ISlicerView are handled; for any other element,
                // or a null one, null is returned.
                ISlicerView slicerView = e.GetParentOfType(typeof(ISlicerView)) as ISlicerView;
                if (slicerView != null)
                {
                    List<Element> list = slicerView.GetFocusableElements();
                    // If e is not in the list, idx is -1, so moving forward lands on the first
                    // element.
                    int idx = list.IndexOf(e);
                    if (forward)
                    {
                        if (idx + 1 < list.Count)
                        {
                            return list[idx + 1];
                        }
                        // Example: with 3 elements, moving forward from index 2 returns index 0
                        // only when wrap is set; otherwise it falls through and returns null.
                        if (wrap)
                        {
                            return list[0];
                        }
                    }
                    else
                    {
                        if (idx > 0)
                        {
                            return list[idx - 1];
                        }
                        if (wrap)
                        {
                            return list[list.Count - 1];
                        }
                    }
                }
            }
            return result;
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new FlexPivotSlicerInnerAccessibleObject(this);
        }
    }
}
