/*
 * One handle of a RangeSliderElement. Dragging with the left button turns the mouse X into a
 * Position, and the owning slider clamps that position and converts it into Value. While the thumb
 * is pressed, value changes raise ValueChanging, and a single ValueChanged follows on mouse up if
 * anything changed. Changes made while the thumb is not pressed raise ValueChanged at once. The
 * tooltip text comes from DataFilterView handlers, using the enclosing accordion's filter and
 * GetThumbValue.
 */
using C1.Framework;
using C1.DataFilter;
using C1.Win.DataFilter.Styles;
using System;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View
{
  internal class ThumbElement : Element, IToolTipElement
  {
    private RangeSliderElement _owner;
    private double _value;
    private bool _isValueChanged;
    private bool _isUpper;

    public ThumbElement(bool upper = false)
    {
      _isUpper = upper;
      HitTestable = true;
      Style = new Style()
      {
        BackColor = System.Drawing.Color.Black
      };
    }

    public override void OnMouseMove(MouseEventArgs e)
    {
      Style s = this.Owner.RenderStyle;
      bool rtl = this.RightToLeft;
      if (IsPressed && e.Button == MouseButtons.Left)
      {
        this.Position = e.X - s.Padding.Left - s.Margins.Left;
        int wa = 0;
        if (!rtl)
        {
          // The offset is 2.5 widths for the upper thumb and 1.5 for the lower one, swapped in
          // right-to-left layout. With Width 6, that is 15 and 9 pixels.
          wa = _isUpper ? (int)(2.5 * Width) : (int)(1.5 * Width);
        }
        else
        {
          wa = _isUpper ? (int)(1.5 * Width) : (int)(2.5 * Width);
        }
        this.Position -= wa;
        this.Owner.UpdateThumbValue(this);
        SetDirty(true);
      }
    }
    /// <summary>
    /// The override is empty, so base leave-hover handling never runs for a thumb.
    /// </summary>
    public override void OnMouseLeaveHover(EventArgs e)
    {
    }

    public override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      // The flag is set by every value change, so a drag ends with one ValueChanged. The flag is
      // then reset.
      if (_isValueChanged)
      {
        OnValueChanged();
      }
      _isValueChanged = false;
    }

    private RangeSliderElement Owner
    {
      get
      {
        // The owning slider is looked up once and cached.
        if (_owner == null)
        {
          _owner = this.GetParentOfType(typeof(RangeSliderElement)) as RangeSliderElement;
        }
        return _owner;
      }
    }

    public int Position
    {
      get;
      set;
    }

    public double Value
    {
      get
      {
        return _value;
      }
      set
      {
        // Assigning the current value does nothing and raises no event.
        if (value != _value)
        {
          _value = value;
          _isValueChanged = true;
          if (IsPressed)
          {
            OnValueChanging();
            return;
          }
          OnValueChanged();
        }
      }
    }

    public event EventHandler ValueChanging;
    protected void OnValueChanging()
    {
      if(ValueChanging != null)
        ValueChanging(this, EventArgs.Empty);
    }

    public event EventHandler ValueChanged;
    protected void OnValueChanged()
    {
      if (ValueChanged != null)
        ValueChanged(this, EventArgs.Empty);
    }

    public void ApplyStyle(DataFilterTheme theme)
    {
      theme.Button.ApplyToStyle(Style);
      if (Style.Hot == null)
      {
        Style.Hot = new Style();
      }
      theme.Button.ApplyToStyle(Style.Hot);
      theme.Button.Hot.ApplyToStyle(Style.Hot);
      if (Style.Pressed == null)
      {
        Style.Pressed = new Style();
      }
      theme.Button.ApplyToStyle(Style.Pressed);
      theme.Button.Pressed.ApplyToStyle(Style.Pressed);
      this.SetDirty(true);
    }

    public virtual object GetThumbValue()
    {
      // The base thumb returns null. Overrides supply the value that is passed to tooltip
      // handlers.
      return null;
    }

    public string ToolTipText
    {
      get
      {
        DataFilterView v = (DataFilterView)this.GetParentOfType(typeof(DataFilterView));
        if (v != null)
        {
          // A thumb inside a DataFilterView must also sit inside an AccordionElement, because
          // e.Filter is read without a check.
          AccordionElement e = (AccordionElement)this.GetParentOfType(typeof(AccordionElement));
          BeforeTooltipShowEventArgs a = new C1.DataFilter.BeforeTooltipShowEventArgs(e.Filter, GetThumbValue());
          v.RaiseBeforeTooltipShow(a);
          return a.Cancel ? string.Empty : a.ToolTip;
        }
        return string.Empty;
      }
    }
  }
}
