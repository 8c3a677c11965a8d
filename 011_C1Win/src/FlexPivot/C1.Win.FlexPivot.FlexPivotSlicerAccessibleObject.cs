/*
 * Exposes the visible elements under the slicer's inner view to accessibility clients as children
 * of the view. The list comes from a fixed path down the element tree. GetChild returns a new
 * FlexPivotSlicerButtonElementAccessibleObject for each ButtonElement it finds, and GetChildCount
 * counts visible elements of any type.
 */
using System;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.FlexPivot.Slicer.Localization;

namespace C1.Win.FlexPivot
{
  internal class FlexPivotSlicerInnerAccessibleObject : Control.ControlAccessibleObject
  {
    private InternalXView _xView;

    public FlexPivotSlicerInnerAccessibleObject(InternalXView xView) : base(xView)
    {
      _xView = xView;
    }

    public override AccessibleRole Role
    {
      get
      {
        // Falls back to Pane only when the owner control keeps its role at Default.
        AccessibleRole role = Owner.AccessibleRole;
        if (role != AccessibleRole.Default)
        {
          return role;
        }
        return AccessibleRole.Pane;
      }
    }

    public override String Name
    {
      get { return "FlexPivotSlicerInner"; }
    }

    public override AccessibleObject GetChild(int index)
    {
      var buttonsElementList = GetButtonsElementList();
      if (buttonsElementList != null && 0 < buttonsElementList.Count && index < buttonsElementList.Count)
      {
        // Only visible elements advance the counter, so with [hidden, A, B] index 0 yields A and
        // index 1 yields B; a visible non-button at the index yields null.
        int visibleIndex = -1;
        foreach (Element childElem in buttonsElementList)
        {
          if (childElem.IsVisible)
            visibleIndex++;
          if (index == visibleIndex)
          {
            ButtonElement btnElement = childElem as ButtonElement;
            if (btnElement != null)
            {
              return GetButtonAccessibleObject(btnElement);
            }

          }
        }
      }
      return null;
    }

    public override int GetChildCount()
    {
      var childCount = 0;
      var buttonsElementList = GetButtonsElementList();
      if (buttonsElementList != null)
      {
        foreach (var elem in  buttonsElementList)
        {
          if (((Element)elem).IsVisible)
            childCount++;
        }
      }
      return childCount;
    }

    private AccessibleObject GetButtonAccessibleObject(ButtonElement buttonElement)
    {
      return new FlexPivotSlicerButtonElementAccessibleObject(_xView, buttonElement);
    }

    private ElementList GetButtonsElementList()
    {
      // Takes root, then its first child, then that child's first child; any missing or empty
      // level returns null, and GetChildCount then reports 0.
      ElementList childrenList = _xView?.Element?.Children;
      if (childrenList != null && childrenList.Count > 0)
      {
        ElementList cl2 = childrenList[0]?.Children;
        if (cl2 != null && cl2.Count > 0)
        {
          return cl2[0]?.Children;
        }
      }
      return null;
    }
  }
}
