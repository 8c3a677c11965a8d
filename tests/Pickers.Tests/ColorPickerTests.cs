using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Pickers;
using Xunit;

/// <summary>The colour picker: a colour picked in its drop-down becomes its value.</summary>
public class ColorPickerTests
{
    /// <summary>The first swatch in the element tree (a palette colour) that the user can click, other than the given colour.</summary>
    private static ButtonElement FindSwatch(Element root, Color other)
    {
        foreach (Element e in root.Children)
        {
            if (e.Visible && e.HitTestable && e is ButtonElement b && e.GetType().Name == "ColorElement")
            {
                var c = (Color)e.GetType().GetProperty("Color").GetValue(e);
                if (c.A == 255 && c.ToArgb() != other.ToArgb())
                    return b;
            }
            var found = FindSwatch(e, other);
            if (found != null)
                return found;
        }
        return null;
    }

    [Fact]
    public void ColorPicker_PickedSwatchBecomesTheColorAndRaisesColorChanged()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var picker = Controls.Create(() => new C1ColorPicker());
            picker.Width = 200;
            form.Controls.Add(picker);
            form.Show();
            Application.DoEvents();
            picker.Color = Color.White;
            int changed = 0;
            picker.ColorChanged += (s, e) => changed++;

            picker.DroppedDown = true;
            Application.DoEvents();
            Assert.True(picker.DroppedDown);
            var view = (XView)((Form)picker.DropDownForm).Controls.Cast<Control>().First();
            var swatch = FindSwatch(view.Element, Color.White);
            Assert.NotNull(swatch);
            var picked = (Color)swatch.GetType().GetProperty("Color").GetValue(swatch);

            swatch.OnClick(EventArgs.Empty);
            Application.DoEvents();
            Assert.Equal(picked.ToArgb(), picker.Color.ToArgb());
            Assert.Equal(1, changed);
            picker.DroppedDown = false;
        }
    }
}
