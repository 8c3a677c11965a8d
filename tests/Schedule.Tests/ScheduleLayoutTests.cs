using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Schedule;
using Xunit;

// The views take the size of the control: the day view's slots scroll under its header to the first visible time,
// and the month view's weeks share the control's height (five of them) and scroll to the shown month.
public class ScheduleLayoutTests
{
    static readonly DateTime Tuesday = new DateTime(2026, 12, 15);

    static C1Schedule Show(Form form, ScheduleViewEnum view)
    {
        C1Schedule schedule;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { schedule = new C1Schedule(); }
        catch (System.ComponentModel.LicenseException) { schedule = new C1Schedule(); }
        schedule.Settings.FirstVisibleTime = TimeSpan.FromHours(8);
        schedule.Dock = DockStyle.Fill;
        form.ClientSize = new Size(700, 560);
        form.Controls.Add(schedule);
        form.Show();
        schedule.ViewType = view;
        schedule.GoToDate(Tuesday);
        Application.DoEvents();
        Application.DoEvents();
        return schedule;
    }

    static DateTime AtCentre(C1Schedule schedule) =>
        schedule.GetDateTimeAtPoint(schedule.PointToScreen(new Point(schedule.ClientSize.Width / 2, schedule.ClientSize.Height / 2)));

    [Fact]
    public void DayViewShowsTheWorkingHoursUnderItsHeader()
    {
        using (var form = new Form())
        {
            var schedule = Show(form, ScheduleViewEnum.DayView);
            DateTime centre = AtCentre(schedule);
            Assert.Equal(Tuesday, centre.Date);
            Assert.InRange(centre.TimeOfDay, TimeSpan.FromHours(9), TimeSpan.FromHours(14));
        }
    }

    [Fact]
    public void MonthViewWeeksShareTheHeightAndShowTheMonth()
    {
        using (var form = new Form())
        {
            var schedule = Show(form, ScheduleViewEnum.MonthView);
            // Five weeks from November 29: the middle one holds the shown Tuesday.
            DateTime centre = AtCentre(schedule).Date;
            Assert.InRange(centre, new DateTime(2026, 12, 13), new DateTime(2026, 12, 19));
            Assert.True(schedule.ScrollSize.Height > schedule.ClientSize.Height * 10, "the weeks of the whole calendar range scroll");
        }
    }
}
