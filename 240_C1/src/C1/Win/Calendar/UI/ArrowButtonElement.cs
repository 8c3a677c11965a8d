/*
 * Provides a repeat button that serves as a numeric arrow. Its look comes from a named
 * "NumericArrow" style whose back image is stretched at native scale. Accessibility clients see it
 * as a push button named by the arrow name given to the constructor. Its default action runs the
 * same click handling as a pointer click.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Util.Localization;
using C1.Win.Localization;

namespace C1.Win.Calendar.UI
{
  internal class ArrowButtonElement : RepeatButtonElement, IAccessibleElement
  {
    public ArrowButtonElement(string arrowName)
    {
      AccessibleObject = new ElementAccessibleObject(this);

      Style = new Style(this);
      Style.Name = "NumericArrow";
      Style.BackImageAlignment = ImageAlignment.Stretch;
      Style.BackImageScaling = ImageScaling.Native;
      ArrowName = arrowName;
    }

    public string ArrowName
    {
        get;
        set;
    }

    Element IAccessibleElement.Element
    {
      get { return this; }
    }

    public AccessibleObject AccessibleObject { get; }

    AccessibleRole IAccessibleElement.Role
    {
      get { return AccessibleRole.PushButton; }
    }

    string IAccessibleElement.Name
    {
      get { return ArrowName; }
    }

    string IAccessibleElement.Value { get; set; }

    AccessibleStates IAccessibleElement.State
    {
      get { return AccessibleStates.Default; }
    }

    List<IAccessibleElement> IAccessibleElement.Children
    {
      // No accessible children: the button is a leaf in the accessibility tree.
      get { return null; }
    }

    string IAccessibleElement.DefaultAction
    {
      get { return "Click"; }
    }

    void IAccessibleElement.DoDefaultAction()
    {
      OnClick();
    }

    void IAccessibleElement.Focus()
    {
      this.Focus();
    }
  }
}
