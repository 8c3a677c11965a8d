using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Schedule;
using C1.Win.Schedule;
using Xunit;

// The schedule's storages bound to data tables through their mappings, as a user's program binds them.
public class ScheduleBindingTests
{
    static readonly DateTime Monday = new DateTime(2026, 12, 14);

    static C1Schedule CreateSchedule()
    {
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { return new C1Schedule(); }
        catch (System.ComponentModel.LicenseException) { return new C1Schedule(); }
    }

    static DataTable Appointments()
    {
        var table = new DataTable("Appointments");
        table.Columns.Add("Id", typeof(Guid));
        table.Columns.Add("Subject", typeof(string));
        table.Columns.Add("Start", typeof(DateTime));
        table.Columns.Add("End", typeof(DateTime));
        table.Columns.Add("Properties", typeof(string));
        table.Rows.Add(Guid.NewGuid(), "Planning", Monday.AddHours(9), Monday.AddHours(10), null);
        table.Rows.Add(Guid.NewGuid(), "Review", Monday.AddDays(1).AddHours(14), Monday.AddDays(1).AddHours(15), null);
        return table;
    }

    static void Bind(AppointmentStorage storage, DataTable table)
    {
        storage.Mappings.IdMapping.MappingName = "Id";
        storage.Mappings.Subject.MappingName = "Subject";
        storage.Mappings.Start.MappingName = "Start";
        storage.Mappings.End.MappingName = "End";
        storage.Mappings.AppointmentProperties.MappingName = "Properties";
        storage.DataSource = table;
    }

    [Fact]
    public void BoundAppointmentsShowInTheScheduleAndEditsReachTheTable()
    {
        using (var form = new Form { ClientSize = new Size(900, 600) })
        {
            var schedule = CreateSchedule();
            schedule.Dock = DockStyle.Fill;
            form.Controls.Add(schedule);
            var table = Appointments();
            var storage = schedule.DataStorage.AppointmentStorage;
            Bind(storage, table);
            form.Show();

            var shown = new List<string>();
            schedule.BeforeAppointmentFormat += (s, e) => shown.Add(e.Appointment.Subject);
            schedule.ViewType = ScheduleViewEnum.WorkWeekView;
            schedule.GoToDate(Monday);
            Application.DoEvents();
            Assert.Equal(new[] { "Planning", "Review" }, shown.Distinct().OrderBy(s => s));

            var planning = storage.Appointments.Single(a => a.Subject == "Planning");
            Assert.Equal((Guid)table.Rows[0]["Id"], planning.Id);
            planning.Subject = "Planning (moved)";
            planning.Start = Monday.AddHours(11);
            Assert.Equal("Planning (moved)", table.Rows[0]["Subject"]);
            Assert.Equal(Monday.AddHours(11), table.Rows[0]["Start"]);
            Assert.Equal(Monday.AddHours(12), table.Rows[0]["End"]);

            storage.Appointments.Add(Monday.AddDays(2).AddHours(8), TimeSpan.FromHours(1)).Subject = "Breakfast";
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal("Breakfast", table.Rows[2]["Subject"]);

            storage.Appointments.Remove(planning);
            Assert.Equal(new[] { "Review", "Breakfast" }, table.Rows.Cast<DataRow>().Select(r => (string)r["Subject"]));
        }
    }

    [Fact]
    public void ChangedRowUpdatesItsAppointmentAndKeepsOtherPropertiesInTheirField()
    {
        var storage = new C1.Win.Schedule.C1ScheduleStorage();
        var table = Appointments();
        Bind(storage.AppointmentStorage, table);
        var review = storage.AppointmentStorage.Appointments.Single(a => a.Subject == "Review");
        var important = storage.LabelStorage.Labels.FindByText("Important");

        // The label is no mapped field: it goes to the properties field and comes back from it.
        review.Label = important;
        table.Rows[1]["Subject"] = "Review (final)";

        var same = storage.AppointmentStorage.Appointments.Single(a => a.Id == (Guid)table.Rows[1]["Id"]);
        Assert.Same(review, same);
        Assert.Equal("Review (final)", review.Subject);
        Assert.Same(important, review.Label);
        Assert.Contains(important.Id.ToString(), (string)table.Rows[1]["Properties"]);
    }

    [Fact]
    public void RowsAddedToAndDeletedFromTheTableComeAndGoInTheStorage()
    {
        var storage = new C1.Win.Schedule.C1ScheduleStorage();
        var table = Appointments();
        Bind(storage.AppointmentStorage, table);
        var apps = storage.AppointmentStorage.Appointments;
        var review = apps.Single(a => a.Subject == "Review");

        table.Rows.Add(Guid.NewGuid(), "Retro", Monday.AddDays(4).AddHours(16), Monday.AddDays(4).AddHours(17), null);
        table.Rows[0].Delete();

        Assert.Equal(new[] { "Review", "Retro" }, apps.Select(a => a.Subject));
        Assert.Same(review, apps[0]);
        Assert.Equal(TimeSpan.FromHours(1), apps[1].Duration);
    }

    [Fact]
    public void StorageWithoutItsRequiredStartMappingLoadsNothing()
    {
        var storage = new C1.Win.Schedule.C1ScheduleStorage();
        var apps = storage.AppointmentStorage;
        apps.Appointments.Add(Monday, TimeSpan.FromHours(1)).Subject = "Unbound";
        apps.Mappings.Subject.MappingName = "Subject";

        apps.DataSource = Appointments();

        Assert.Equal(new[] { "Unbound" }, apps.Appointments.Select(a => a.Subject));
    }

    [Fact]
    public void LabelsAreReadWithTheirColorsFromNumbersOrNames()
    {
        var storage = new C1.Win.Schedule.C1ScheduleStorage();
        var table = new DataTable();
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Color", typeof(string));
        table.Rows.Add("Urgent", Color.Red.ToArgb().ToString());
        table.Rows.Add("Later", "Blue");
        var labels = storage.LabelStorage;
        labels.Mappings.TextMapping.MappingName = "Name";
        labels.Mappings.ColorMapping.MappingName = "Color";

        labels.DataSource = table;

        Assert.Equal(new[] { "Urgent", "Later" }, labels.Labels.Select(l => l.Text));
        Assert.Equal(Color.Red.ToArgb(), labels.Labels[0].Color.ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), labels.Labels[1].Color.ToArgb());
        labels.Labels[1].Color = Color.Green;
        Assert.Equal(Color.Green.ToArgb().ToString(), table.Rows[1]["Color"]);
    }
}
