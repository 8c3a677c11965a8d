using System;
using System.IO;
using System.Linq;
using C1.Schedule;
using Xunit;
using C1ScheduleStorage = C1.Win.Schedule.C1ScheduleStorage;

public class ScheduleDataLayerTests
{
    // March 2026 starts on a Sunday; its Mondays are the 2nd, 9th, 16th, 23rd and 30th.
    static readonly DateTime March = new DateTime(2026, 3, 1);
    static readonly DateTime Monday = new DateTime(2026, 3, 2);

    static Appointment Fill(C1ScheduleStorage storage)
    {
        var apps = storage.AppointmentStorage.Appointments;
        var room = new Resource("Room 1");
        storage.ResourceStorage.Resources.Add(room);
        var weekly = apps.Add(Monday.AddHours(9), TimeSpan.FromHours(1));
        weekly.Subject = "Standup";
        weekly.GetRecurrencePattern().DayOfWeekMask = WeekDaysEnum.Monday;
        var review = apps.Add(Monday.AddDays(1).AddHours(14), TimeSpan.FromHours(2));
        review.Subject = "Review";
        review.Label = storage.LabelStorage.Labels.FindByText("Important");
        review.Resources.Add(room);
        apps.Add(Monday.AddDays(2).AddHours(10), TimeSpan.FromHours(1)).Subject = "Call";
        apps.Add(Monday.AddDays(3).AddHours(12), TimeSpan.FromHours(1)).Subject = "Lunch";
        apps.Add(Monday.AddDays(4), TimeSpan.FromDays(1)).Subject = "Trip";
        return weekly;
    }

    static string[] Month(C1ScheduleStorage storage)
    {
        return storage.AppointmentStorage.Appointments.GetOccurrences(March, March.AddMonths(1))
            .Select(a => a.Subject + " " + a.Start.ToString("dd HH:mm")).ToArray();
    }

    [Fact]
    public void WeeklyAppointmentRecursAndOneOccurrenceIsDeleted()
    {
        using (var storage = new C1ScheduleStorage())
        {
            Fill(storage);
            Assert.Equal(5, storage.AppointmentStorage.Appointments.Count);
            var standups = storage.AppointmentStorage.Appointments.GetOccurrences(March, March.AddMonths(1))
                .Where(a => a.Subject == "Standup").ToList();
            Assert.Equal(new[] { 2, 9, 16, 23, 30 }, standups.Select(a => a.Start.Day));
            Assert.All(standups, a => Assert.Equal(RecurrenceStateEnum.Occurrence, a.RecurrenceState));

            standups[2].Delete();
            Assert.Equal(new[] { 2, 9, 23, 30 }, storage.AppointmentStorage.Appointments.GetOccurrences(March, March.AddMonths(1))
                .Where(a => a.Subject == "Standup").Select(a => a.Start.Day));
            Assert.Equal(5, storage.AppointmentStorage.Appointments.Count);
        }
    }

    [Theory]
    [InlineData(FileFormatEnum.XML)]
    [InlineData(FileFormatEnum.Binary)]
    public void SavesAndLoadsLabelsResourcesAndRecurrence(FileFormatEnum format)
    {
        var stream = new MemoryStream();
        string[] month;
        using (var storage = new C1ScheduleStorage())
        {
            var weekly = Fill(storage);
            var occurrences = storage.AppointmentStorage.Appointments.GetOccurrences(March, March.AddMonths(1))
                .Where(a => a.Subject == "Standup").ToList();
            occurrences[1].Delete();
            occurrences[3].Start = occurrences[3].Start.AddHours(2);   // moved: an exception of the series
            Assert.Equal(RecurrenceStateEnum.Exception, occurrences[3].RecurrenceState);
            month = Month(storage);
            storage.Export(stream, format);
        }
        using (var storage = new C1ScheduleStorage())
        {
            storage.Import(new MemoryStream(stream.ToArray()), format);
            Assert.Equal(month, Month(storage));
            var review = storage.AppointmentStorage.Appointments.Single(a => a.Subject == "Review");
            Assert.Same(storage.LabelStorage.Labels.FindByText("Important"), review.Label);
            Assert.Same(storage.ResourceStorage.Resources.Single(), review.Resources.Single());
            Assert.Equal("Room 1", review.Resources[0].Text);
            var pattern = storage.AppointmentStorage.Appointments.Single(a => a.Subject == "Standup").GetRecurrencePattern();
            Assert.Single(pattern.RemovedOccurrences);
            Assert.Equal(new DateTime(2026, 3, 23, 11, 0, 0), pattern.Exceptions.Single().Start);
        }
    }

    [Fact]
    public void ICalendarKeepsRecurrenceRemovedAndChangedOccurrences()
    {
        var stream = new MemoryStream();
        string[] month;
        using (var storage = new C1ScheduleStorage())
        {
            var apps = storage.AppointmentStorage.Appointments;
            var monthly = apps.Add(new DateTime(2026, 3, 27, 16, 0, 0), TimeSpan.FromHours(1));
            monthly.Subject = "Report";
            var p = monthly.GetRecurrencePattern();
            p.RecurrenceType = RecurrenceTypeEnum.ByMonthWeekday;
            p.Instance = WeekOfMonthEnum.Last;
            p.DayOfWeekMask = WeekDaysEnum.Friday;
            p.Occurrences = 4;
            var weekly = Fill(storage);
            var standups = apps.GetOccurrences(March, March.AddMonths(1)).Where(a => a.Subject == "Standup").ToList();
            standups[0].Delete();
            standups[2].Subject = "Standup (remote)";
            month = apps.GetOccurrences(March, March.AddMonths(5)).Select(a => a.Subject + " " + a.Start.ToString("MM-dd HH:mm")).ToArray();
            storage.Export(stream, FileFormatEnum.ICAL);
        }
        using (var storage = new C1ScheduleStorage())
        {
            storage.Import(new MemoryStream(stream.ToArray()), FileFormatEnum.ICAL);
            Assert.Equal(month, storage.AppointmentStorage.Appointments.GetOccurrences(March, March.AddMonths(5))
                .Select(a => a.Subject + " " + a.Start.ToString("MM-dd HH:mm")).ToArray());
        }
    }

    [Fact]
    public void DaysBoldTheDatesWithAppointments()
    {
        using (var storage = new C1ScheduleStorage())
        {
            var apps = storage.AppointmentStorage.Appointments;
            int changes = 0;
            storage.Days.BoldedDatesChanged += (s, e) => changes++;
            apps.Add(Monday.AddDays(2).AddHours(22), TimeSpan.FromHours(4)).Subject = "Night shift";   // into Thursday
            var weekly = apps.Add(Monday.AddHours(9), TimeSpan.FromHours(1));
            var pattern = weekly.GetRecurrencePattern();
            pattern.DayOfWeekMask = WeekDaysEnum.Monday;
            pattern.Occurrences = 3;
            Assert.True(changes >= 2);
            apps.GetOccurrences(Monday.AddDays(7), Monday.AddDays(8))[0].Delete();

            var dates = storage.Days.BoldedDates;
            Assert.Equal(new[] { 2, 4, 5, 16 }, dates.Items.Select(d => d.Day));
            Assert.Equal(Monday.AddDays(14), dates.GetNextDate(Monday.AddDays(3)));
            Assert.Equal(DateTime.MaxValue, dates.GetNextDate(Monday.AddDays(14)));
            Assert.Equal(new[] { "Night shift" }, storage.Days[Monday.AddDays(3)].Appointments.Select(a => a.Subject));

            storage.Info.WeekStart = DayOfWeek.Monday;
            Assert.Equal(Monday, storage.Days.GetFirstWeekDay(Monday.AddDays(6)));
        }
    }

    [Fact]
    public void DueReminderFiresAndIsSnoozedAndDismissed()
    {
        using (var storage = new C1ScheduleStorage())
        {
            var fired = new System.Threading.ManualResetEventSlim();
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
            storage.Reminders.ReminderAdd += (s, e) => log.Enqueue("add " + e.Reminder.Caption);
            storage.Reminders.ReminderFire += (s, e) => { e.Reminder.IsActive = true; log.Enqueue("fire " + e.Reminder.Caption); fired.Set(); };
            storage.Reminders.ReminderSnooze += (s, e) => log.Enqueue("snooze " + e.Reminder.Caption);
            storage.Reminders.ReminderRemove += (s, e) => log.Enqueue("remove " + e.Reminder.Caption);
            var call = storage.AppointmentStorage.Appointments.Add(DateTime.Now.AddMinutes(10), TimeSpan.FromMinutes(30));
            call.Subject = "Call";
            call.ReminderSet = true;   // 15 minutes before: due now
            storage.AppointmentStorage.Appointments.Add(DateTime.Now.AddHours(2), TimeSpan.FromMinutes(30)).ReminderSet = true;
            storage.Reminders.UpdateAll();
            Assert.Equal(2, storage.Reminders.Count);

            Assert.True(fired.Wait(5000));
            var reminder = storage.Reminders.Single(r => r.ParentAppointment == call);
            reminder.Snooze(TimeSpan.FromMinutes(5));
            Assert.False(reminder.IsActive);
            Assert.True(reminder.NextReminderDate > DateTime.Now.AddMinutes(4));
            reminder.Dismiss();
            Assert.False(call.ReminderSet);
            Assert.Single(storage.Reminders);
            Assert.Equal(new[] { "add Call", "add ", "fire Call", "snooze Call", "remove Call" }, log.ToArray());
        }
    }

    [Fact]
    public void MonthlyOnLastFridayEndsAfterCount()
    {
        var apps = new C1ScheduleStorage().AppointmentStorage.Appointments;
        var app = apps.Add(new DateTime(2026, 1, 30, 16, 0, 0), TimeSpan.FromHours(1));
        var pattern = app.GetRecurrencePattern();
        pattern.RecurrenceType = RecurrenceTypeEnum.ByMonthWeekday;
        pattern.Instance = WeekOfMonthEnum.Last;
        pattern.DayOfWeekMask = WeekDaysEnum.Friday;
        pattern.Occurrences = 3;
        Assert.Equal(new[] { new DateTime(2026, 1, 30, 16, 0, 0), new DateTime(2026, 2, 27, 16, 0, 0), new DateTime(2026, 3, 27, 16, 0, 0) },
            apps.GetOccurrences(new DateTime(2026, 1, 1), new DateTime(2027, 1, 1)).Select(a => a.Start));
    }

    [Fact]
    public void CanceledEditKeepsCategories()
    {
        using (var storage = new C1ScheduleStorage())
        {
            var app = storage.AppointmentStorage.Appointments.Add(Monday, TimeSpan.FromHours(1));
            var business = storage.CategoryStorage.Categories[0];
            app.Categories.Add(business);
            app.BeginEdit();
            app.Categories.Clear();
            app.CancelEdit();
            Assert.Equal(new[] { business }, app.Categories);
        }
    }
}
