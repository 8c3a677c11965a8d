/*
 * Replaces the view's focus traversal with a walk over the focusable elements of the enclosing
 * ISlicerView, optionally wrapping at either end. It also gives the view a
 * FlexPivotSlicerInnerAccessibleObject as its accessibility object.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.FlexPivot.Internals;

namespace C1.Win.FlexPivot
{
  internal class InternalXView : XView
  {
    protected override Element GetNextElement(Element e, bool forward, bool tabStopOnly, bool nested, bool wrap)
    {
      Element result = null;
      if (e != null)
      {
        ISlicerView slicerView = e.GetParentOfType(typeof(ISlicerView)) as ISlicerView;
        if (slicerView != null)
        {
          List<Element> elements = slicerView.GetFocusableElements();
          // With three elements and e at index 2, forward returns null without wrap and
          // elements[0] with it. If e is not in the list, IndexOf gives -1, so forward picks the
          // first element.
          int indexOfUserElement = elements.IndexOf(e);
          if (forward)
          {
            if (indexOfUserElement + 1 < elements.Count)
            {
              return elements[indexOfUserElement + 1];
            }
            else if (wrap)
            {
              return elements[0];
            }
          }
          else
          {
            if (indexOfUserElement > 0)
            {
              return elements[indexOfUserElement - 1];
            }
            else if (wrap)
            {
              return elements[elements.Count - 1];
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
