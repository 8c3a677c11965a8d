/*
 * A ribbon bottom toolbar element. It cannot be dragged, reports itself to accessibility as a
 * toolbar listing its children, and accepts dropped draggable elements except toolbars. Its style
 * and height (the QAT item height) come from the style set.
 */
using C1.Framework;
using System.Drawing;

namespace C1.Win.Ribbon
{
  internal class XRibbonBottomToolBar : XRibbonElement
  {
    internal XRibbonBottomToolBar(IRibbonItem ribbonItem)
        : base(ribbonItem)
    { }

    #region overrides

    internal override bool IsDraggable
    {
      get { return false; }
    }

    #endregion

    #region Accessibility

    protected override System.Windows.Forms.AccessibleRole AccRole
    {
      get { return System.Windows.Forms.AccessibleRole.ToolBar; }
    }
    protected override string AccName
    {
      get { return "Bottom Toolbar"; }
    }
    protected override System.Collections.ArrayList AccChildren
    {
      get
      {
        System.Collections.ArrayList list = new System.Collections.ArrayList();
        RibbonUtil.EnumAccItems(list, (System.Collections.ArrayList)Children);
        return list;
      }
    }

    #endregion

    internal override bool CanAcceptDrop(XRibbonElement xElement)
    {
      return (xElement.IsDraggable && !(xElement is XRibbonToolBar));
    }
    public override Element HitTest(Point pt)
    {
      // Outside design mode this defers to the base. In the designer, only XRibbonElement children
      // are tested, topmost (last) first, after shifting the point into this element's
      // coordinates; the toolbar itself is never returned.
      if (!IsDesignMode()) return base.HitTest(pt);
      if (!Visible) return null;
      pt.Offset(-Bounds.X, -Bounds.Y);

      for (int i = Children.Count - 1; i >= 0; i--)
      {
        Element el = Children[i];
        if (el is XRibbonElement)
        {
          Element rv = el.HitTest(pt);
          if (rv != null) { return rv; }
        }
      }
      return null;
    }

    internal override void ApplyStyleSet(XStyleSet xss)
    {
      Style = xss[XRibbonStyles.BottomToolBar];
      Height = RibbonItem.LogicalToDeviceUnits(xss.RibbonStyle.ConstSet[StyleConst.QatItemHeight]);
      base.ApplyStyleSet(xss);
    }

    protected override void OnStateChanged(ElementFlags oldFlags)
    {
      base.OnStateChanged(oldFlags);
      // OnHotChanged runs only when the hot flag actually changes.
      if (IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)) {
        OnHotChanged();
      }
    }

    internal bool ShouldReserveSpace
    {
      // Space is reserved only while the toolbar is visible and holds at least one child.
      get { return Visible && (Children.Count > 0); }
    }
  }
}
