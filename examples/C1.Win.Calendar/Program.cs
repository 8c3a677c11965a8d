using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Calendar;

// Shows a C1CalendarView with two months side by side, selects a week of dates and prints the
// selection and the months on view after each selection change.
// With an argument the form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1CalendarView", ClientSize = new Size(520, 260) };
        C1CalendarView cal;
        try { cal = new C1CalendarView(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            cal = new C1CalendarView();
        }
        cal.Dock = DockStyle.Fill;
        cal.CalendarDimensions = 2;
        cal.MaxSelectionCount = 7;
        cal.BoldedDates = new[] { new DateTime(2026, 12, 25) };
        cal.SelectionChanged += (s, e) => Console.WriteLine("Selected: " + string.Join(", ", Array.ConvertAll(cal.SelectedDates, d => d.ToShortDateString())));
        cal.DisplayRangeChanged += (s, e) => Console.WriteLine($"Showing {e.Start:d} - {e.End:d}");
        form.Controls.Add(cal);

        form.Shown += (s, e) =>
        {
            var first = new DateTime(2026, 12, 14);
            var week = new DateTime[7];
            for (int i = 0; i < 7; i++)
                week[i] = first.AddDays(i);
            cal.SelectedDates = week;
            var range = cal.GetDisplayRange(true);
            Console.WriteLine($"Months on view: {range.Start:d} - {range.End:d}");
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                {
                    // The calendar draws in its view, a child control.
                    Control view = cal.Controls[0];
                    view.DrawToBitmap(bmp, new Rectangle(cal.Left + view.Left, cal.Top + view.Top, view.Width, view.Height));
                }
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
