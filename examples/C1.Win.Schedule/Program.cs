using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Schedule;
using C1.Win.Schedule;
using C1ScheduleStorage = C1.Win.Schedule.C1ScheduleStorage;

// Fills a C1ScheduleStorage with appointments (one recurring weekly, one with a label and a resource),
// moves one, deletes one and one occurrence of the weekly series, saves the rest to XML and loads them
// into a second storage, whose appointments of the next two weeks the form lists (the schedule control itself
// is not built yet, see README). With an argument the form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var storage = new C1ScheduleStorage();
        var apps = storage.AppointmentStorage.Appointments;
        DateTime monday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek + 1);
        var meeting = apps.Add(monday.AddHours(9), TimeSpan.FromHours(1));
        meeting.Subject = "Team meeting";
        meeting.GetRecurrencePattern().DayOfWeekMask = WeekDaysEnum.Monday | WeekDaysEnum.Thursday;
        var room = new Resource("Room 2");
        storage.ResourceStorage.Resources.Add(room);
        var review = apps.Add(monday.AddHours(14), TimeSpan.FromMinutes(90));
        review.Subject = "Design review";
        review.Label = storage.LabelStorage.Labels.FindByText("Important");
        review.Resources.Add(room);
        var gym = apps.Add(monday.AddHours(18), TimeSpan.FromHours(1));
        gym.Subject = "Gym";
        apps.Add(monday.AddDays(2), TimeSpan.FromDays(1)).Subject = "Conference";
        apps[3].AllDayEvent = true;

        review.Start = review.Start.AddDays(1);   // move to Tuesday, same length
        gym.Delete();
        apps.GetOccurrences(monday.AddDays(3), monday.AddDays(4))[0].Delete();   // no meeting this Thursday

        string file = Path.Combine(Path.GetTempPath(), "ScheduleExample.xml");
        storage.Export(file, FileFormatEnum.XML);
        var loaded = new C1ScheduleStorage();
        loaded.Import(file, FileFormatEnum.XML);

        var form = new Form { Text = "C1ScheduleStorage", ClientSize = new Size(520, 200) };
        var lines = new System.Collections.Generic.List<string>();
        var list = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };
        list.Paint += (s, e) =>
        {
            for (int i = 0; i < lines.Count; i++)
                e.Graphics.DrawString(lines[i], form.Font, Brushes.Black, 8, 8 + i * 20);
        };
        foreach (Appointment app in loaded.AppointmentStorage.Appointments.GetOccurrences(monday, monday.AddDays(14)))
        {
            lines.Add($"{app.Subject}: {app.Start:ddd dd HH:mm} - {app.End:ddd HH:mm}{(app.AllDayEvent ? " (all day)" : "")}"
                + (app.Label != null ? $" [{app.Label.Text}]" : "") + (app.Resources.Count > 0 ? $" in {app.Resources}" : "")
                + (app.RecurrenceState == RecurrenceStateEnum.Occurrence ? " (weekly)" : ""));
            Console.WriteLine(lines[lines.Count - 1]);
        }
        Console.WriteLine($"Saved to {file} and loaded {loaded.AppointmentStorage.Appointments.Count} appointments");
        form.Controls.Add(list);

        form.Shown += (s, e) =>
        {
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    list.DrawToBitmap(bmp, list.Bounds);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
        storage.Dispose();
        loaded.Dispose();
    }
}
