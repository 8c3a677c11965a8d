using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Schedule;
using C1.Win.Schedule;

// A C1Schedule with five appointments of its storage (one recurring weekly, one with a label and a resource,
// one all-day event) beside a C1Calendar bound to it: the calendar bolds the days that hold appointments and
// choosing a day there moves the schedule. The schedule is shown in its day, week and month views.
// With an argument (a PNG path) each view is drawn into that file with the view's name added
// (out.png -> out.day.png, out.week.png, out.month.png) and the program closes.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        C1Schedule schedule;
        try { schedule = new C1Schedule(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            schedule = new C1Schedule();
        }
        C1Calendar calendar;
        try { calendar = new C1Calendar(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            Console.WriteLine("Licence: " + ex.Message);
            calendar = new C1Calendar();
        }

        DateTime monday = new DateTime(2026, 12, 14);
        var apps = schedule.DataStorage.AppointmentStorage.Appointments;
        var standup = apps.Add(monday.AddHours(9), TimeSpan.FromMinutes(30));
        standup.Subject = "Stand-up";
        var pattern = standup.GetRecurrencePattern();
        pattern.RecurrenceType = RecurrenceTypeEnum.ByWeek;
        pattern.DayOfWeekMask = WeekDaysEnum.Monday | WeekDaysEnum.Wednesday;
        var room = new Resource("Room 2");
        schedule.DataStorage.ResourceStorage.Resources.Add(room);
        var review = apps.Add(monday.AddDays(1).AddHours(14), TimeSpan.FromMinutes(90));
        review.Subject = "Design review";
        review.Label = schedule.DataStorage.LabelStorage.Labels.FindByText("Important");
        review.Resources.Add(room);
        apps.Add(monday.AddDays(2).AddHours(12), TimeSpan.FromHours(1)).Subject = "Lunch with Ana";
        apps.Add(monday.AddDays(3).AddHours(16), TimeSpan.FromHours(2)).Subject = "Release";
        var conference = apps.Add(monday.AddDays(4), TimeSpan.FromDays(1));
        conference.Subject = "Conference";
        conference.AllDayEvent = true;

        // The day and week views open at the start of the working day.
        schedule.Settings.FirstVisibleTime = TimeSpan.FromHours(8);
        schedule.Dock = DockStyle.Fill;
        calendar.Dock = DockStyle.Left;
        calendar.Width = 200;
        calendar.Schedule = schedule;
        var form = new Form { Text = "C1Schedule", ClientSize = new Size(900, 560) };
        form.Controls.Add(schedule);
        form.Controls.Add(calendar);
        schedule.SelectionChanged += (s, e) => Console.WriteLine("Schedule shows " + string.Join(", ", Array.ConvertAll(schedule.SelectedDates, d => d.ToString("d"))));

        form.Shown += (s, e) =>
        {
            calendar.SelectedDates = new[] { monday.AddDays(1) };
            Console.WriteLine("Bolded: " + string.Join(", ", Array.ConvertAll(calendar.BoldedDates, d => d.ToString("d"))));
            if (args.Length == 0)
                return;
            foreach (var view in new[] { ScheduleViewEnum.DayView, ScheduleViewEnum.WeekView, ScheduleViewEnum.MonthView })
            {
                schedule.ViewType = view;
                schedule.GoToDate(monday.AddDays(1));
                Application.DoEvents();
                schedule.EnsureVisibleTime(TimeSpan.FromHours(8));
                Application.DoEvents();
                string name = view.ToString().Replace("View", "").ToLowerInvariant();
                string file = Path.ChangeExtension(args[0], name + ".png");
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    Draw(form, bmp, Point.Empty);
                    bmp.Save(file);
                }
                Console.WriteLine("Saved " + file);
            }
            form.Close();
        };
        Application.Run(form);
    }

    // Draws the control and then its children over it (Mono's DrawToBitmap leaves the children out).
    static void Draw(Control control, Bitmap bmp, Point offset)
    {
        control.DrawToBitmap(bmp, new Rectangle(offset, control.Size));
        foreach (Control child in control.Controls)
            if (child.Visible)
                Draw(child, bmp, new Point(offset.X + child.Left, offset.Y + child.Top));
    }
}
