using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Calendar;
using Xunit;

public class CalendarTests
{
    static C1CalendarView Calendar(DateTime selected)
    {
        var cal = Controls.Create(() => new C1CalendarView());
        cal.Size = new Size(520, 260);
        cal.CalendarDimensions = 2;
        cal.MaxSelectionCount = 7;
        cal.SelectedDates = new[] { selected };
        // Shown on a form, as a program shows it: the control finishes its setup when it first becomes visible.
        var form = new Form { ClientSize = cal.Size, ShowInTaskbar = false };
        form.Controls.Add(cal);
        form.Show();
        Draw(cal);
        return cal;
    }

    // The calendar draws in its view, a child control.
    static Bitmap Draw(C1CalendarView cal)
    {
        Control view = cal.Controls[0];
        var bmp = new Bitmap(view.Width, view.Height);
        view.DrawToBitmap(bmp, new Rectangle(0, 0, view.Width, view.Height));
        return bmp;
    }

    // A key pressed in the view, routed as the control routes it.
    static void Press(C1CalendarView cal, Keys key)
    {
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(cal.Controls[0], new object[] { new KeyEventArgs(key) });
    }

    // A key pressed in the form's focused control as the message loop routes it: the form takes it first (the arrows
    // move the focus) unless the control takes it as input.
    static void Route(C1CalendarView cal, Keys key)
    {
        Control c = cal.FindForm().ActiveControl;
        var m = Message.Create(c.Handle, 0x0100, (IntPtr)key, IntPtr.Zero); // WM_KEYDOWN
        if (!c.PreProcessMessage(ref m))
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { m });
    }

    [Fact]
    public void TheArrowAndPageKeysMoveTheSelectionInTheFocusedView()
    {
        var cal = Calendar(new DateTime(2026, 12, 9));
        cal.Controls[0].Focus(); // as a click on a day focuses it
        foreach (var key in new[] { Keys.Right, Keys.Right, Keys.PageDown, Keys.End })
            Route(cal, key);
        Assert.Equal(new[] { new DateTime(2027, 1, 31) }, cal.SelectedDates);
    }

    [Fact]
    public void ShowsTheMonthsOfTheSelection()
    {
        var cal = Calendar(new DateTime(2026, 12, 14));
        // Two months from the selected one, each laid out as a grid of day cells.
        Assert.Equal(new DateTime(2026, 12, 1), cal.GetDisplayRange(false).Start);
        Assert.Equal(new DateTime(2027, 1, 31), cal.GetDisplayRange(false).End);
        Element root = ((XView)cal.Controls[0]).Element;
        var months = root.Children.Cast<Element>().Where(e => e is GridPanel).ToList();
        Assert.Equal(2, months.Count);
        Assert.All(months, m => Assert.True(m.Width > 0 && m.Height > 0));
        using (var bmp = Draw(cal))
            Assert.Contains(Enumerable.Range(0, bmp.Width), x => bmp.GetPixel(x, bmp.Height / 3).GetBrightness() < 0.5f);
    }

    [Fact]
    public void SelectsDatesAndRanges()
    {
        var cal = Calendar(new DateTime(2026, 12, 14));
        int changes = 0;
        cal.SelectionChanged += (s, e) => changes++;

        Press(cal, Keys.Right);
        Assert.Equal(new[] { new DateTime(2026, 12, 15) }, cal.SelectedDates);
        Assert.True(changes > 0);

        // A range is cut to MaxSelectionCount days.
        cal.SelectedDates = Enumerable.Range(0, 10).Select(i => new DateTime(2026, 12, 1).AddDays(i)).ToArray();
        cal.MaxSelectionCount = 3;
        Assert.Equal(new[] { 1, 2, 3 }, cal.SelectedDates.Select(d => d.Day));
    }

    [Fact]
    public void NavigatesMonths()
    {
        var cal = Calendar(new DateTime(2026, 12, 14));
        DateTime? shown = null;
        cal.DisplayRangeChanged += (s, e) => shown = e.Start;

        Press(cal, Keys.PageDown);
        Assert.Equal(new[] { new DateTime(2027, 1, 14) }, cal.SelectedDates);

        Press(cal, Keys.PageUp);
        Press(cal, Keys.PageUp);
        Assert.Equal(new[] { new DateTime(2026, 11, 14) }, cal.SelectedDates);
        Assert.Equal(new DateTime(2026, 11, 1), cal.GetDisplayRange(false).Start);
        Assert.NotNull(shown);
    }

    // The month title shows year and month as two pickers side by side ("2026 December" in the invariant culture,
    // "December 2026" in others); their texts must not run together: no dark pixel at the border between the two.
    [Fact]
    public void MonthTitleSeparatesYearAndMonth()
    {
        var cal = Calendar(new DateTime(2026, 12, 14));
        Element root = ((XView)cal.Controls[0]).Element;
        var texts = new[] { Texts(root).First(t => t.Text == "2026"), Texts(root).First(t => t.Text == "December") }
            .OrderBy(t => Offset(t).X).ToArray();
        Point left = Offset(texts[0]), right = Offset(texts[1]);
        Assert.True(right.X >= left.X + texts[0].Width);
        using (var bmp = Draw(cal))
            for (int x = left.X + texts[0].Width - 1; x <= right.X; x++)
                for (int row = right.Y; row < right.Y + texts[1].Height; row++)
                    Assert.True(bmp.GetPixel(x, row).GetBrightness() > 0.5f, $"text at ({x},{row})");
    }

    [Fact]
    public void DrawsABoldedDateInBold()
    {
        var cal = Calendar(new DateTime(2026, 12, 14));
        cal.BoldedDates = new[] { new DateTime(2026, 12, 25) };
        Draw(cal).Dispose();
        // The theme sets no day font, so the days draw with the control's and the bolded one with its bold.
        var days = Texts(((XView)cal.Controls[0]).Element).Where(t => t.Text == "24" || t.Text == "25").Take(2).ToArray();
        Assert.False(days[0].Style.Font?.Bold ?? false);
        Assert.True(days[1].Style.Font?.Bold ?? false);
    }

    // The bold font a bolded date was drawn with stays usable when the control's font changes.
    [Fact]
    public void DrawsABoldedDateAfterTheFontChanges()
    {
        var cal = Calendar(new DateTime(2026, 12, 14));
        cal.BoldedDates = new[] { new DateTime(2026, 12, 25) };
        Draw(cal).Dispose();
        cal.Font = new Font(FontFamily.GenericSansSerif, 11f);
        Draw(cal).Dispose();
    }

    // Dates given with a time of day are kept as their days: selected and shown bold.
    [Fact]
    public void TakesDatesWithATimeOfDayAsDays()
    {
        var cal = Calendar(new DateTime(2027, 2, 10));
        cal.BoldedDates = new[] { new DateTime(2027, 2, 12, 9, 30, 0) };
        cal.SelectedDates = new[] { new DateTime(2027, 2, 15, 18, 0, 0) };
        Draw(cal).Dispose();
        Assert.Equal(new[] { new DateTime(2027, 2, 15) }, cal.SelectedDates);
        var days = Texts(((XView)cal.Controls[0]).Element).Where(t => t.Text == "11" || t.Text == "12").Take(2).ToArray();
        Assert.False(days[0].Style.Font?.Bold ?? false);
        Assert.True(days[1].Style.Font?.Bold ?? false);
    }

    // MinimumSize is a floor: the control grows past it.
    [Fact]
    public void GrowsPastItsMinimumSize()
    {
        var cal = Calendar(new DateTime(2026, 12, 14));
        cal.MinimumSize = new Size(100, 100);
        cal.Size = new Size(900, 600);
        Assert.Equal(new Size(900, 600), cal.Size);
    }

    [Fact]
    public void FramesTodayInTheMonthGrid()
    {
        // The day's style set the Today border colour, the view drew the border only from a brush nobody set.
        var today = DateTime.Today;
        var cal = Calendar(today.AddDays(today.Day > 15 ? -7 : 7));
        var day = All(((XView)cal.Controls[0]).Element).First(e => e.GetType().Name == "DayElement" && Date(e) == today);
        Point p = Offset(day);
        using (var bmp = Draw(cal))
            Assert.Equal(SystemColors.HotTrack.ToArgb(), bmp.GetPixel(p.X + day.Width / 2, p.Y).ToArgb());
    }

    static DateTime Date(Element day)
    {
        var p = day.GetType().GetProperty("Day");
        return (DateTime)p.PropertyType.GetProperty("Date").GetValue(p.GetValue(day));
    }

    static System.Collections.Generic.IEnumerable<Element> All(Element e) => new[] { e }.Concat(e.Children.Cast<Element>().SelectMany(All));

    static System.Collections.Generic.IEnumerable<TextElement> Texts(Element e) =>
        (e as TextElement != null ? new[] { (TextElement)e } : Enumerable.Empty<TextElement>())
            .Concat(e.Children.Cast<Element>().SelectMany(Texts));

    static Point Offset(Element e)
    {
        var p = Point.Empty;
        for (; e != null; e = e.Parent)
            p.Offset(e.X, e.Y);
        return p;
    }
}
