using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.InputPanel;
using Xunit;

public class DatePickerDropDownTests
{
    static Element Find(Element e, Func<Element, bool> match)
    {
        if (match(e))
            return e;
        if (e.HasChildren)
            foreach (Element child in e.Children)
                if (Find(child, match) is Element found)
                    return found;
        return null;
    }

    static Form Open(InputDatePicker picker)
    {
        object x = typeof(InputDatePicker).GetProperty("XInputDatePicker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(picker);
        x.GetType().GetProperty("IsDroppedDown", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(x, true);
        Application.DoEvents();
        return (Form)x.GetType().GetProperty("PopupForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(x);
    }

    // The drop-down shows its whole month caption (the header spans the day columns, which did not widen for it); a
    // click on a day sets the date (the popup's message filter closed it on the press, reading no popup style on Mono,
    // and the view sent the release to no element once the calendar let go of the pressed day); opened again, the
    // popup has its size (its new view, not sized yet, shrank the calendar to a pixel).
    [Fact]
    public void ClickOnADayOfTheDropDownSetsTheDate()
    {
        var table = new DataTable("Products");
        table.Columns.Add("FirstSold", typeof(DateTime));
        table.Rows.Add(new DateTime(2019, 11, 2));

        GaldaZoPanel panel;
        try { panel = new GaldaZoPanel(); }
        catch (LicenseException) { panel = new GaldaZoPanel(); }
        using (var form = new Form { Width = 500 })
        {
            panel.Dock = DockStyle.Fill;
            form.Controls.Add(panel);
            panel.DataSource = table;
            form.Show();
            Application.DoEvents();

            var picker = panel.Items.OfType<InputDatePicker>().Single();
            Form popup = Open(picker);
            var view = popup.Controls.OfType<XView>().Single();
            Size size = popup.Size;
            var caption = Find(view.Element, e => e.GetType().Name == "MonthCaptionElement");
            int shown = caption.Width;
            caption.SetDirty();
            using (Graphics g = view.CreateGraphics())
                caption.Layout(g);
            Assert.True(shown >= caption.Width, "caption " + shown + " wide for a text " + caption.Width + " wide");

            var day = Find(view.Element, e => e.GetType().Name == "DayElement"
                && (DateTime)e.GetType().GetProperty("Day").GetValue(e) == new DateTime(2019, 11, 16));
            Rectangle r = view.GetBounds(day);
            var args = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            var down = Message.Create(view.Handle, 0x201 /* WM_LBUTTONDOWN */, IntPtr.Zero, IntPtr.Zero);
            ((IMessageFilter)popup).PreFilterMessage(ref down);
            foreach (string method in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { args });
            Application.DoEvents();
            Assert.Equal(new DateTime(2019, 11, 16), picker.Value);

            Assert.Equal(size, Open(picker).Size);
        }
    }
}
