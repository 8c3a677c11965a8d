using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Pickers;
using Xunit;

/// <summary>What the font picker shows: its editor's text and its drop-down list.</summary>
public class FontPickerViewTests
{
    [Fact]
    public void FontPicker_EditorShowsTheSelectedFamily()
    {
        using (var picker = Controls.Create(() => new C1FontPicker()))
        {
            string name = SystemFonts.DefaultFont.FontFamily.Name;
            picker.SelectedFontFamily = name;
            TextBox editor = Assert.IsAssignableFrom<TextBox>(Assert.Single(picker.Controls.Cast<Control>()));
            Assert.Equal(name, editor.Text);
        }
    }

    [Fact]
    public void FontPicker_DropDownOpensWithItsRows()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var picker = Controls.Create(() => new C1FontPicker());
            picker.Width = 240;
            form.Controls.Add(picker);
            form.Show();
            Application.DoEvents();

            picker.DroppedDown = true;
            Application.DoEvents();
            Assert.True(picker.DroppedDown);
            var popup = (Form)picker.DropDownForm;
            Assert.True(popup.Height > 100, "drop-down height " + popup.Height);
            picker.DroppedDown = false;
        }
    }

    [Fact]
    public void FontPicker_ListOpensAgainAfterItClosedAndTakesAPick()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var picker = Controls.Create(() => new C1FontPicker());
            picker.Width = 240;
            form.Controls.Add(picker);
            form.Show();
            picker.DroppedDown = true;
            Application.DoEvents();
            picker.DroppedDown = false;
            // The second opening lays the rows out with the fonts the first one drew with.
            picker.DroppedDown = true;
            Application.DoEvents();

            // A click on the list's second row picks its font.
            var view = (XView)((Form)picker.DropDownForm).Controls.Cast<Control>().First();
            var row = view.Element.Children[1];
            Controls.Click(view, row);
            Assert.Equal(((TextElement)row.Children[1]).Text, picker.SelectedFontFamily);
            picker.DroppedDown = false;
        }
    }

    [Fact]
    public void FontPicker_WheelScrollsTheOpenList()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var view = OpenList(form, out var picker);
            view.Height = 40; // fewer rows than fonts, however few are installed
            var wheel = typeof(Control).GetMethod("OnMouseWheel", BindingFlags.Instance | BindingFlags.NonPublic);
            wheel.Invoke(view, new object[] { new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120) });
            Assert.True(view.ScrollPosition.Y < 0, "scrolled to " + view.ScrollPosition.Y);
            wheel.Invoke(view, new object[] { new MouseEventArgs(MouseButtons.None, 0, 10, 10, 120) });
            Assert.Equal(0, view.ScrollPosition.Y);
            picker.DroppedDown = false;
        }
    }

    [Fact]
    public void FontPicker_ScrollBarScrollsTheOpenList()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var view = OpenList(form, out var picker);
            view.Height = 40; // fewer rows than fonts, however few are installed
            var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            wndProc.Invoke(view, new object[] { Message.Create(view.Handle, 0x0115, (IntPtr)1, IntPtr.Zero) }); // WM_VSCROLL, SB_LINEDOWN
            Assert.True(view.ScrollPosition.Y < 0, "scrolled to " + view.ScrollPosition.Y);
            wndProc.Invoke(view, new object[] { Message.Create(view.Handle, 0x0115, (IntPtr)2, IntPtr.Zero) }); // SB_PAGEUP
            Assert.Equal(0, view.ScrollPosition.Y);
            picker.DroppedDown = false;
        }
    }

    [Fact]
    public void FontPicker_RowsThePointerRestedOnAreNotHotAtTheNextOpening()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var view = OpenList(form, out var picker);

            // The pointer rests on the first row, then on the second, and the list closes under it.
            foreach (var row in view.Element.Children.Cast<Element>().Take(2))
            {
                var r = row.GetBounds(null);
                Cursor.Position = view.PointToScreen(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
                Application.DoEvents();
            }
            picker.DroppedDown = false;
            picker.DroppedDown = true;
            Application.DoEvents();
            Assert.DoesNotContain(view.Element.Children.Cast<Element>(), row => row.IsHot);
            picker.DroppedDown = false;
        }
    }

    /// <summary>Shows a font picker on the form and opens its list; returns the list's view.</summary>
    private static XView OpenList(Form form, out C1FontPicker picker)
    {
        picker = Controls.Create(() => new C1FontPicker());
        form.Controls.Add(picker);
        form.Show();
        picker.DroppedDown = true;
        Application.DoEvents();
        return (XView)((Form)picker.DropDownForm).Controls.Cast<Control>().First();
    }
}
