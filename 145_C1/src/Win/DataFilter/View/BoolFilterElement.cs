/*
 * Keeps a check box element and a BoolFilter in step both ways. The constructor copies the
 * filter's Text and Value and subscribes to its PropertyChanged, and toggling the box writes
 * Checked back through SetValue. The tooltip text comes from the enclosing DataFilterView's
 * BeforeTooltipShow handlers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;
using C1.DataFilter;

namespace C1.Win.DataFilter.View
{
  internal class BoolFilterElement : CheckBoxElement, IElementWithStyle, IFocusContainer
  {
    private BoolFilter _filter;
    public BoolFilterElement(BoolFilter filter) : base()
    {
      _filter = filter;
      this.Text = filter.Text;
      this.Checked = filter.Value;
      // Later changes to the filter's label or value reach the element through this handler.
      filter.PropertyChanged += Filter_PropertyChanged;
      this.HitTestable = true;
      this.Focusable = true;
    }

    private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the "Text" and "Value" names are mirrored. Any other property name is ignored.
      switch(e.PropertyName)
      {
        case "Text":
          this.Text = _filter.Text;
          break;
        case "Value":
          this.Checked = _filter.Value;
          break;
        default:
          break;
      }
    }

    public override string ToolTipText
    {
      get
      {
        DataFilterView v = (DataFilterView)this.GetParentOfType(typeof(DataFilterView));
        if (v != null)
        {
          // Handlers may replace ToolTip or set Cancel. A cancelled request, or an element outside
          // a DataFilterView, shows no tooltip.
          BeforeTooltipShowEventArgs a = new C1.DataFilter.BeforeTooltipShowEventArgs(_filter, _filter.Value);
          v.RaiseBeforeTooltipShow(a);
          return a.Cancel ? string.Empty : a.ToolTip;
        }
        return string.Empty;
      }
    }

    protected override void OnCheckedChanged()
    {
      base.OnCheckedChanged();
      // Base handling runs first, then the new check state is written to the filter.
      _filter.SetValue(this.Checked, true);
    }

    public override void OnGotFocus(System.EventArgs e)
    {
      base.OnGotFocus(e);
      // HostControl is cast without a check, so this element must be hosted in an XView.
      XView view = (XView)HostControl;
      view.ScrollIntoView(this);
    }

    public List<Element> GetFocusableElements()
    {
      return new List<Element>() { this };
    }
  }
}
