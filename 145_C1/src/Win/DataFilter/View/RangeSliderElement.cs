/*
 * A two-thumb range slider that maps values in [MinValue, MaxValue] onto pixel positions across
 * RangeWidth. Each thumb holds its own Value and Position. UpdateThumbPosition turns a value into
 * pixels and UpdateThumbValue turns pixels back into a value, and both mirror the result in
 * right-to-left layout. A click near the line moves the nearer thumb to the click and captures it
 * for dragging. The thumbs' ValueChanging and ValueChanged events are raised again as the Lower
 * and Upper events, and the value setters keep lower at or below upper.
 */
using C1.Framework;
using C1.Win.DataFilter.Styles;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View
{
  internal class RangeSliderElement : BasePanel
  {
    private ThumbElement _thumbLower;
    private ThumbElement _thumbUpper;

    public RangeSliderElement(ThumbElement lowerThumb, ThumbElement upperThumb)
    {
      _thumbLower = lowerThumb;
      _thumbLower.ValueChanged += ThumbLower_ValueChanged;
      _thumbLower.ValueChanging += ThumbLower_ValueChanging;
      this.Children.Add(_thumbLower);


      _thumbUpper = upperThumb;
      _thumbUpper.ValueChanged += ThumbUpper_ValueChanged;
      _thumbUpper.ValueChanging += ThumbUpper_ValueChanging;
      this.Children.Add(_thumbUpper);


      HitTestable = true;

      // LowerValue is set while UpperValue is still the thumb's initial 0, so the lower setter
      // keeps 0, and then upper takes 100.
      LineWidth = 2;
      MaxValue = 100;
      MinValue = 0;
      ThumbHeight = 10;
      ThumbWidth = 3;
      LowerValue = MinValue;
      UpperValue = MaxValue;
      LineColor = Color.Gray;
    }

    private void ThumbUpper_ValueChanging(object sender, EventArgs e)
    {
      OnUpperValueChanging();
    }

    private void ThumbLower_ValueChanging(object sender, EventArgs e)
    {
      OnLowerValueChanging();
    }

    private void ThumbUpper_ValueChanged(object sender, EventArgs e)
    {
      OnUpperValueChanged();
    }

    private void ThumbLower_ValueChanged(object sender, EventArgs e)
    {
      OnLowerValueChanged();
    }

    protected DataFilterTheme Theme
    {
      get
      {
        return ((DataFilterView)this.GetParentOfType(typeof(DataFilterView))).Theme;
      }
    }

    private double RangeValue
    {
      get
      {
        return MaxValue - MinValue;
      }
    }

    private int RangeWidth
    {
      get
      {
        Style s = RenderStyle;
        // Two thumb widths are reserved. For example, Width 200, ThumbWidth 6 and padding plus
        // margins of 8 give 200 - 12 - 8 = 180 pixels.
        return Width - ThumbWidth * 2 - s.Padding.Width - s.Margins.Width;
      }
    }

    public int ThumbWidth
    {
      get
      {
        return _thumbLower.Width;
      }
      set
      {
        // The width is stored on the thumbs themselves, and the getter reads the lower one.
        _thumbLower.Width = value;
        _thumbUpper.Width = value;
      }
    }
    public int ThumbHeight
    {
      get;
      set;
    }
    public int LineWidth
    {
      get;
      set;
    }
    public double MaxValue
    {
      get;
      set;
    }
    public double MinValue
    {
      get;
      set;
    }
    public double LowerValue
    {
      get
      {
        return _thumbLower.Value;
      }
      set
      {
        // The value is clamped to [MinValue, UpperValue], with the upper bound tested first. With
        // MinValue 0 and UpperValue 40, 55 becomes 40 and -5 becomes 0. When the thumb is not
        // pressed, assigning a new value raises LowerValueChanged through the thumb's event.
        if (value > UpperValue)
        {
          _thumbLower.Value = UpperValue;
        }
        else if (value < MinValue)
        {
          _thumbLower.Value = MinValue;
        }
        else
        {
          _thumbLower.Value = value;
        }
        UpdateThumbPosition(_thumbLower);
      }
    }
    public double UpperValue
    {
      get
      {
        return _thumbUpper.Value;
      }
      set
      {
        // This mirrors the lower setter and clamps to [LowerValue, MaxValue], so the upper value
        // never drops below the lower one.
        if (value < LowerValue)
        {
          _thumbUpper.Value = LowerValue;
        }
        else if (value > MaxValue)
        {
          _thumbUpper.Value = MaxValue;
        }
        else
        {
          _thumbUpper.Value = value;
        }
        UpdateThumbPosition(_thumbUpper);
      }
    }

    public Color LineColor
    {
      get;
      set;
    }

    public event EventHandler UpperValueChanging;
    protected void OnUpperValueChanging()
    {
      if (UpperValueChanging != null)
        UpperValueChanging(this, EventArgs.Empty);
    }

    public event EventHandler UpperValueChanged;
    protected void OnUpperValueChanged()
    {
      if (UpperValueChanged != null)
        UpperValueChanged(this, EventArgs.Empty);
    }

    public event EventHandler LowerValueChanging;
    protected void OnLowerValueChanging()
    {
      if (LowerValueChanging != null)
        LowerValueChanging(this, EventArgs.Empty);
    }

    public event EventHandler LowerValueChanged;
    protected void OnLowerValueChanged()
    {
      if (LowerValueChanged != null)
        LowerValueChanged(this, EventArgs.Empty);
    }

    public override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      // The hit area is the line widened by 2 pixels above and below.
      Rectangle bounds = GetLineBounds();
      bounds.Y -= 2;
      bounds.Height += 4;
      if (bounds.Contains(e.Location))
      {
        Style s = RenderStyle;
        // The click is turned into thumb-position coordinates. Ties go to the lower thumb: with
        // thumbs at 30 and 90, a hit at 60 moves the lower one.
        int hitPosition = e.X - s.Padding.Left - s.Margins.Left - ThumbWidth;
        int distLower = Math.Abs(hitPosition - _thumbLower.Position);
        int distUpper = Math.Abs(hitPosition - _thumbUpper.Position);
        if (distLower <= distUpper)
        {
          ActivateThumb(hitPosition, _thumbLower);
        }
        else
        {
          ActivateThumb(hitPosition, _thumbUpper);
        }
      }
    }

    public override void Layout(Graphics g)
    {
      if (IsDirty)
      {
        // Only the height is derived: ThumbHeight inflated by the style. The width is kept.
        if (AutoSize)
        {
          Style s = RenderStyle;
          Rectangle bounds = this.ContentBounds;
          bounds.Height = ThumbHeight;
          bounds = s.Inflate(bounds);
          this.SetSize(bounds.Size);
        }
        LayoutChildren(g);
        SetDirty(false);
      }
    }

    protected override void LayoutChildren(Graphics g)
    {
      Style s = RenderStyle;
      // The thumbs are centred vertically. For example, Height 30 and ThumbHeight 16 give top = 15
      // - 8 = 7.
      int top = Height / 2 - ThumbHeight / 2;

      _thumbLower.Height = ThumbHeight;
      _thumbLower.Layout(g);
      UpdateThumbPosition(_thumbLower);
      int x = _thumbLower.Position + s.Padding.Left + s.Margins.Left + _thumbLower.Width / 2;
      Point loc = new Point(x, top);
      // Location is assigned only when it differs from the current one.
      if (_thumbLower.Location != loc)
        _thumbLower.Location = loc;
      _thumbLower.SetDirty(false);

      _thumbUpper.Height = ThumbHeight;
      _thumbUpper.Layout(g);
      UpdateThumbPosition(_thumbUpper);
      x = _thumbUpper.Position + s.Padding.Left + s.Margins.Left + _thumbUpper.Width / 2;
      loc = new Point(x, top);
      if (_thumbUpper.Location != loc)
        _thumbUpper.Location = loc;
      _thumbUpper.SetDirty(false);
    }

    // The element layer re-aligns (does not lay out again) an element its parent resizes: the thumbs
    // are placed again for the new width.
    protected override void AlignChildren(Graphics g) => LayoutChildren(g);

    public override void RenderContent(Graphics g, Rectangle r)
    {
      base.RenderContent(g, r);
      Rectangle lineBounds = GetLineBounds();
      using (Brush b = new SolidBrush(LineColor))
      {
        // The line is drawn over the base content as a filled bar that is LineWidth pixels tall.
        g.FillRectangle(b, lineBounds);
      }
    }

    public void ApplyStyle(DataFilterTheme theme)
    {
      LineColor = theme.Button.BorderColor;
      // The themed sizes (16 by 6) replace the constructor defaults (10 by 3), and SetDirty forces
      // a fresh layout.
      ThumbHeight = 16;
      ThumbWidth = 6;
      _thumbLower.ApplyStyle(theme);
      _thumbUpper.ApplyStyle(theme);
      SetDirty(true);
    }

    private void ActivateThumb(int position, ThumbElement thumb)
    {
      XView view = (XView)this.HostControl;
      thumb.IsHot = true;
      // The thumb is marked pressed before its value is set, so the thumb's Value setter raises
      // ValueChanging rather than ValueChanged.
      thumb.IsPressed = true;
      thumb.Position = position;
      UpdateThumbValue(thumb);
      thumb.SetDirty(true);
      view.CapturedElement = thumb;
    }

    public void UpdateThumbValue(ThumbElement thumb)
    {
      bool rtl = this.RightToLeft;
      // Position is clamped to [0, RangeWidth] first, then kept from crossing the other thumb. In
      // right-to-left layout the comparisons flip, so the lower thumb stays at or to the right of
      // the upper one.
      if (thumb.Position < 0)
      {
        thumb.Position = 0;
      }
      if (thumb.Position > RangeWidth)
      {
        thumb.Position = RangeWidth;
      }
      if (thumb == _thumbLower) 
      {
        if (_thumbLower.Position >= _thumbUpper.Position && !rtl)
        {
          _thumbLower.Position = _thumbUpper.Position;
        }
        if(_thumbLower.Position <= _thumbUpper.Position && rtl)
        {
          _thumbLower.Position = _thumbUpper.Position;
        }
      }
      else
      {
        if(_thumbUpper.Position <= _thumbLower.Position && !rtl)
        {
          _thumbUpper.Position = _thumbLower.Position;
        }
        if (_thumbUpper.Position >= _thumbLower.Position && rtl)
        {
          _thumbUpper.Position = _thumbLower.Position;
        }
      }
      // With RangeWidth 180 and a range of 0 to 100, the ratio is 1.8. Position 90 gives 50. In
      // right-to-left layout, position 36 gives (180 - 36) / 1.8 = 80.
      double ratio = RangeWidth / RangeValue;
      if (rtl)
      {
        thumb.Value = (RangeWidth - thumb.Position) / ratio + MinValue;
        return;
      }
      thumb.Value = thumb.Position / ratio + MinValue;
    }

    private void UpdateThumbPosition(ThumbElement thumb)
    {
      bool rtl = this.RightToLeft;
      // An empty range gives a ratio of 0, so every value maps to 0, or to RangeWidth in
      // right-to-left layout.
      double ratio = RangeValue == 0d ? 0 : RangeWidth / RangeValue;
      int valuable = 0;
      if (rtl)
      {
        thumb.Position = RangeWidth - (int)((thumb.Value - MinValue) * ratio);
        valuable = thumb == _thumbUpper ? -1 : 1;
      }
      else
      {
        thumb.Position = (int)((thumb.Value - MinValue) * ratio);
        // The result is truncated to whole pixels and then offset by half a thumb width. Left to
        // right, the lower thumb is shifted left and the upper thumb right. With value 50, ratio
        // 1.8 and width 6, lower lands at 87 and upper at 93.
        valuable = thumb == _thumbLower ? -1 : 1;
      }
      thumb.Position += thumb.Width / 2 * valuable;
      thumb.SetDirty(true);
    }

    private Rectangle GetLineBounds()
    {
      // The bounds are in host-view coordinates. The bar is LineWidth tall, centred vertically,
      // and spans the full content width.
      Rectangle bounds = ((XView)HostControl).GetBounds(this);
      Style s = RenderStyle;
      int x = bounds.X + s.Padding.Left + s.Margins.Left;
      int y = bounds.Y + Height / 2 - LineWidth / 2;
      int width = Width - s.Padding.Width - s.Margins.Width;
      return new Rectangle(x, y, width, LineWidth);
    }
  }
}
