using System;
using System.Linq;
using System.Windows.Forms;
using C1.Schedule;
using C1.Win.Schedule;
using Xunit;

// The appointment form of a new appointment whose recurrence editor is cancelled, on a shown schedule.
public class CancelledRecurrenceTests
{
    [Fact]
    public void CancelledRecurrenceOfANewAppointmentLeavesNoAppointmentInTheView()
    {
        using (var form = new Form())
        {
            C1Schedule schedule;
            // The first control of a process reports the missing licence; later ones run unlicensed.
            try { schedule = new C1Schedule(); }
            catch (System.ComponentModel.LicenseException) { schedule = new C1Schedule(); }
            schedule.Dock = DockStyle.Fill;
            form.ClientSize = new System.Drawing.Size(900, 600);
            form.Controls.Add(schedule);
            form.Show();
            schedule.ViewType = ScheduleViewEnum.DayView;
            schedule.GoToDate(new DateTime(2026, 12, 16));
            schedule.CreateAppointment();
            var dialog = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "AppointmentForm");
            var items = dialog.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).ToList();
            // The recurrence editor opens modally; its Cancel is pressed once it shows, then the form is closed unsaved.
            dialog.BeginInvoke((MethodInvoker)(() => ((Button)Application.OpenForms.OfType<C1.Win.Schedule.Forms.RecurrenceForm>().Single().Controls.Find("btnCancel", true).Single()).PerformClick()));
            items.Single(i => i.Name == "btnRecurrence").PerformClick();
            dialog.Close();
            Application.DoEvents();

            // No appointment of the storage, and none in the view down the day's column.
            Assert.Empty(schedule.DataStorage.AppointmentStorage.Appointments);
            var shown = Enumerable.Range(0, schedule.Height / 4).Select(i => schedule.GetAppointmentAtPoint(new System.Drawing.Point(schedule.Width / 2, i * 4))).Where(a => a != null);
            Assert.Empty(shown);
        }
    }
}
