using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Schedule;
using C1.Win.Schedule;
using Xunit;

// A weekly series (Monday and Wednesday) in a shown week view: one occurrence removed as the Delete key does it,
// then the series deleted as its appointment form's delete button does it.
public class DeletedOccurrenceTests
{
    // The appointments the view shows a box of, found by hit tests across the control.
    static List<Appointment> Shown(C1Schedule schedule)
    {
        Application.DoEvents();
        var shown = new List<Appointment>();
        for (int x = 0; x < schedule.Width; x += 5)
            for (int y = 0; y < schedule.Height; y += 5)
            {
                var app = schedule.GetAppointmentAtPoint(new Point(x, y));
                if (app != null && !shown.Contains(app))
                    shown.Add(app);
            }
        return shown;
    }

    [Fact]
    public void DeletedOccurrenceAndSeriesLeaveTheViewAtOnce()
    {
        using (var form = new Form())
        {
            C1Schedule schedule;
            // The first control of a process reports the missing licence; later ones run unlicensed.
            try { schedule = new C1Schedule(); }
            catch (System.ComponentModel.LicenseException) { schedule = new C1Schedule(); }
            var monday = new DateTime(2026, 12, 21);
            var series = schedule.DataStorage.AppointmentStorage.Appointments.Add(monday.AddHours(9), TimeSpan.FromHours(1));
            var pattern = series.GetRecurrencePattern();
            pattern.RecurrenceType = RecurrenceTypeEnum.ByWeek;
            pattern.DayOfWeekMask = WeekDaysEnum.Monday | WeekDaysEnum.Wednesday;
            schedule.Settings.FirstVisibleTime = TimeSpan.FromHours(8);
            schedule.Dock = DockStyle.Fill;
            form.ClientSize = new Size(900, 600);
            form.Controls.Add(schedule);
            form.Show();
            schedule.ViewType = ScheduleViewEnum.WeekView;
            schedule.GoToDate(monday);
            var wednesday = Shown(schedule).Single(a => a.Start == monday.AddDays(2).AddHours(9));
            schedule.SelectAppointment(wednesday, false);

            // The question of the Delete key is answered with its preselected "Remove this occurrence".
            form.BeginInvoke((MethodInvoker)(() => ((Button)Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "QRemoveForm").Controls.Find("btnOk", true).Single()).PerformClick()));
            schedule.RemoveAppointment(wednesday);
            Assert.Equal(new[] { monday.AddHours(9) }, Shown(schedule).Select(a => a.Start));
            Assert.Empty(schedule.SelectedAppointments);

            series.Delete();
            Assert.Empty(Shown(schedule));
        }
    }
}
