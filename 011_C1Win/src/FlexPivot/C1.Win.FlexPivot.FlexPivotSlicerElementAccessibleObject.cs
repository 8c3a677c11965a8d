/*
 * Presents one ButtonElement of an InternalXView as a push button to accessibility clients. Value
 * and DefaultAction both report the button's tooltip text. Bounds are mapped to screen
 * coordinates, and the default action and focus requests are passed on to the element.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.FlexPivot
{
  internal class FlexPivotSlicerButtonElementAccessibleObject : AccessibleObject
  {
    private InternalXView _xView;
    private ButtonElement _buttonElement;

    public FlexPivotSlicerButtonElementAccessibleObject(InternalXView xView, ButtonElement buttonElement)
    {
      _xView = xView;
      _buttonElement = buttonElement;
    }

    public override string Name => "Button";

    public override string Value => _buttonElement.ToolTipText;

    public override AccessibleRole Role => AccessibleRole.PushButton;

    public override AccessibleStates State
    {
      get
      {
        AccessibleStates l = AccessibleStates.Default;
        if (_buttonElement.ContainsFocus)
          l = l | AccessibleStates.Focused;
        return l;
      }
    }

    public override Rectangle Bounds
    {
      get
      {
        if (_xView != null && _buttonElement != null)
        {
          // GetBounds gives the element's rectangle within the view; RectangleToScreen converts it
          // to the screen coordinates accessibility clients expect.
          return _xView.RectangleToScreen(_xView.GetBounds(_buttonElement));
        }
        return Rectangle.Empty;
      }
    }

    public override AccessibleObject Parent => _xView.AccessibilityObject;

    public override string DefaultAction
    {
      get
      {
        if (_buttonElement != null)
          return _buttonElement.ToolTipText;
        return string.Empty;
      }
    }

    public override void DoDefaultAction()
    {
      _buttonElement?.PerformClick();
    }

    public override void Select(AccessibleSelection flags)
    {
      // Only the TakeFocus flag moves focus to the element; any other flag combination goes to the
      // base implementation.
      if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
        _buttonElement?.Focus();
      else
        base.Select(flags);
    }
  }
}
