/*
 * Turns a ButtonStyles theme into one base style and six named state styles, each scaled for the
 * device DPI, then picks among them by the button's current state whenever the dynamic "Button"
 * style is refreshed.
 */
using System.Drawing;
using C1.Framework;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Styles;
using C1.Win.Input.Utils;
using C1.Win.Themes;

namespace C1.Win.Input.Views
{
  internal class ButtonView : ButtonBaseView
  {
    public override void ApplyStyle(BaseStyle style)
    {
      base.ApplyStyle(style);

      var bs = style as ButtonStyles;

      Style.Name = "Button";
      Style.Padding = bs.Padding;
      Style.Margins = bs.Margins;
      Style.Font = bs.Font;
      Style.Border = bs.Border;
      Style.Corners = bs.Corners;
      ScaleToDeviceDPI(Style);

      // Each state style takes the shared bs.Border instead of keeping a border of its own.
      var style1 = CreateStyle("Default");
      bs.Default.ApplyToStyle(style1);
      style1.Border = bs.Border;
      ScaleToDeviceDPI(style1);

      var style2 = CreateStyle("Hot");
      bs.Hot.ApplyToStyle(style2);
      style2.Border = bs.Border;
      ScaleToDeviceDPI(style2);

      var style3 = CreateStyle("Pressed");
      bs.Pressed.ApplyToStyle(style3);
      style3.Border = bs.Border;
      ScaleToDeviceDPI(style3);

      var style4 = CreateStyle("HotPressed");
      bs.HotPressed.ApplyToStyle(style4);
      style4.Border = bs.Border;
      ScaleToDeviceDPI(style4);

      var style5 = CreateStyle("Disabled");
      bs.Disabled.ApplyToStyle(style5);
      style5.Border = bs.Border;
      ScaleToDeviceDPI(style5);

      // IsDefault starts from the Default colors, but takes a border derived from the main Style
      // and the border color of the Hot state.
      var style6 = CreateStyle("IsDefault");
      bs.Default.ApplyToStyle(style6);
      ScaleToDeviceDPI(style6);
      style6.Border = GetIsDefaultBorder(Style);
      style6.BorderColor = style2.BorderColor;
    }

    protected override Style GetActualStyle(string name)
    {
      if (name == "Button")
      {
        var style = GetStyle("Default");

        // Priority runs disabled, then pressed (HotPressed when also hot), then hot, then default
        // button, else Default; an enabled, unpressed button that is both hot and default gets
        // Hot.
        if (!IsEnabled)
          style = GetStyle("Disabled");
        else if (IsPressed)
          style = GetStyle(IsHot ? "HotPressed" : "Pressed");
        else if (IsHot)
          style = GetStyle("Hot");
        else if (IsDefault)
          style = GetStyle("IsDefault");
        return style;
      }

      return null;
    }

    protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
    {
      if (ds.Name == "Button")
      {
        var style = GetActualStyle(ds.Name);
        // Only the back brush, border, border brush and fore color are copied; the back image
        // comes from the host control, or is null without one.
        ds.BackBrushProvider = style.BackBrushProvider;
        ds.Border = style.Border;
        ds.BorderBrush = style.BorderBrush;
        ds.ForeColor = style.ForeColor;
        ds.BackImage = HostControl?.BackgroundImage;
        return true;
      }
      else
        return base.UpdateStyle(ds, targetElement);
    }
  }
}
