using System;
using System.Globalization;
using System.Linq;
using C1.Schedule;
using Xunit;
using C1ScheduleStorage = C1.Win.Schedule.C1ScheduleStorage;

// What the WPF scheduler (070) asks of the shared data layer when an appointment is dragged to another group and
// when a monthly recurrence names its week.
public class ScheduleGroupingTests
{
    [Fact]
    public void AppointmentDraggedToAnotherResourceGroupChangesItsResource()
    {
        using (var storage = new C1ScheduleStorage())
        {
            var room1 = new Resource("Room 1");
            var room2 = new Resource("Room 2");
            var pc = new Resource("Projector");
            storage.ResourceStorage.Resources.Add(room1);
            storage.ResourceStorage.Resources.Add(room2);
            storage.ResourceStorage.Resources.Add(pc);
            var app = storage.AppointmentStorage.Appointments.Add(new DateTime(2026, 3, 2, 9, 0, 0), TimeSpan.FromHours(1));
            app.Resources.Add(room1);
            app.Resources.Add(pc);

            app.SetOwner(room2, room1, "Resource");
            Assert.Equal(new[] { "Projector", "Room 2" }, app.Resources.Select(r => r.Text).OrderBy(t => t));

            // Grouped by category, a resource owner is no category: the resources stay.
            app.SetOwner(room1, room2, "Category");
            Assert.Equal(new[] { "Projector", "Room 2" }, app.Resources.Select(r => r.Text).OrderBy(t => t));
        }
    }

    [Fact]
    public void WeekOfMonthNameIsTheRecurrenceText()
    {
        Assert.Equal("last", CalendarInfo.GetInstanceName(WeekOfMonthEnum.Last, CultureInfo.InvariantCulture));
        Assert.Equal("second", CalendarInfo.GetInstanceName(WeekOfMonthEnum.Second, CultureInfo.InvariantCulture));
    }
}
