/*
 * Represents one selectable text entry of a list picker and pairs the shown text with an integer
 * key. Accessibility clients see it as a read-only menu item. Its default action hands the item to
 * the hosting popup list view, which closes the popup and reports the item's position as the new
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Util.Localization;
using C1.Win.Localization;

namespace C1.Win.Calendar.UI
{
  internal class ListElement : TextElement, IAccessibleElement
  {
    internal ListElement(string text, int key) : base(text)
    {
      Key = key;
      HitTestable = true;
      AccessibleObject = new ElementAccessibleObject(this);
    }

    public int Key { get; set; }

    public int Index
    {
      get
      {
        // The index is the item's position among its parent's children, found by a linear search;
        // an item without a parent reports -1.
        if (Parent != null)
          return ((System.Collections.ArrayList)Parent.Children).IndexOf((object)this);
        return -1;
      }
    }

    Element IAccessibleElement.Element
    {
      get { return this; }
    }

    public AccessibleObject AccessibleObject { get; }

    AccessibleRole IAccessibleElement.Role
    {
      get { return AccessibleRole.MenuItem; }
    }

    string IAccessibleElement.Name
    {
      get { return Text; }
    }

    string IAccessibleElement.Value
    {
      get { return Text; }
      set { }
    }

    AccessibleStates IAccessibleElement.State
    {
      get { return AccessibleStates.Default | AccessibleStates.ReadOnly; }
    }

    List<IAccessibleElement> IAccessibleElement.Children
    {
      get { return null; }
    }

    string IAccessibleElement.DefaultAction
    {
      get { return "Click"; }
    }

    void IAccessibleElement.DoDefaultAction()
    {
      var xCtrl = HostControl as ListPickerPopupForm.DateListPickerPopupXView;
      if (xCtrl != null)
      {
        xCtrl.SelectItem(this);
      }
    }

    void IAccessibleElement.Focus()
    {
      this.Focus();
    }
  }
}
