using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input;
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

    /// <summary>The first element in the tree of the named type (the drop-down's pages are internal classes).</summary>
    private static Element Find(Element root, string typeName, string text = null)
    {
        foreach (Element e in root.Children)
        {
            if (e.GetType().Name == typeName && (text == null || e.Children.OfType<TextElement>().Any(t => t.Text == text)))
                return e;
            var found = Find(e, typeName, text);
            if (found != null)
                return found;
        }
        return null;
    }

    [Fact]
    public void ColorPicker_DropDownHoldsTheWholeCustomPageFromTheFirstOpening()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var picker = Controls.Create(() => new C1ColorPicker());
            picker.Width = 240;
            form.Controls.Add(picker);
            form.Show();
            Application.DoEvents();
            picker.Color = Color.Orange;
            picker.DroppedDown = true;
            Application.DoEvents();
            var dropDown = (Form)picker.DropDownForm;
            var view = (XView)dropDown.Controls.Cast<Control>().First();
            Size first = dropDown.Size;

            Find(view.Element, "TabElement", "Custom").OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Application.DoEvents();
            var page = Find(view.Element, "CustomColorsElement");
            Rectangle bounds = page.GetBounds(null);
            Assert.True(page.Visible);
            Assert.True(bounds.Right <= dropDown.ClientSize.Width && bounds.Bottom <= dropDown.ClientSize.Height, $"page {bounds} in {dropDown.ClientSize}");
            // The editor lines up under the palette, as wide as it.
            Assert.Equal(Find(page, "PaletteElement").Width, Find(page, "CustomizedColorElement").Width);

            picker.DroppedDown = false;
            picker.DroppedDown = true;
            Application.DoEvents();
            Assert.Equal(first, dropDown.Size);
            picker.DroppedDown = false;
        }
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

    [Fact]
    public void ColorPicker_ApplyOnTheCustomPageSetsTheTypedColor()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var picker = Controls.Create(() => new C1ColorPicker());
            picker.Width = 200;
            form.Controls.Add(picker);
            form.Show();
            picker.Color = Color.Orange;
            picker.DroppedDown = true;
            Application.DoEvents();
            var view = (XView)((Form)picker.DropDownForm).Controls.Cast<Control>().First();
            Controls.Click(view, Find(view.Element, "TabElement", "Custom"));
            Application.DoEvents();
            int changed = 0;
            picker.ColorChanged += (s, e) => changed++;

            // Red typed as 200; Apply is the editor's cell that spans its four rows, drawn below its first one.
            var red = Find(view.Element, "NumericElement");
            ((C1NumericEdit)red.GetType().GetProperty("Editor").GetValue(red)).Value = 200;
            Controls.Click(view, Find(view.Element, "ApplyButtonElement"));
            Assert.Equal(Color.FromArgb(200, 165, 0).ToArgb(), picker.Color.ToArgb());
            Assert.Equal(1, changed);
            picker.DroppedDown = false;
        }
    }

    [Fact]
    public void ColorPicker_TabOnTheCustomPageGoesFromRedToGreenToBlue()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var picker = Controls.Create(() => new C1ColorPicker());
            picker.Width = 200;
            form.Controls.Add(picker);
            form.Show();
            picker.DroppedDown = true;
            Application.DoEvents();
            var dropDown = (Form)picker.DropDownForm;
            var view = (XView)dropDown.Controls.Cast<Control>().First();
            Controls.Click(view, Find(view.Element, "TabElement", "Custom"));
            // Red, Green, Blue and Alpha, top down; each types into its text box.
            var boxes = view.Controls.OfType<C1NumericEdit>().OrderBy(c => c.Top).Select(c => c.Controls[0]).ToList();

            boxes[0].Focus(); // as a click into Red
            for (int i = 1; i <= 2; i++)
            {
                // Tab pressed in the focused box as the message loop routes it.
                Control c = dropDown.ActiveControl;
                var m = Message.Create(c.Handle, 0x0100, (IntPtr)Keys.Tab, IntPtr.Zero); // WM_KEYDOWN
                Assert.True(c.PreProcessMessage(ref m));
                Application.DoEvents();
                Assert.True(boxes[i].Focused, $"Tab {i}: the focus is on {dropDown.ActiveControl}");
            }
            picker.DroppedDown = false;
        }
    }
}
