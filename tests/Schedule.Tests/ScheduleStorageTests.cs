using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using C1.Schedule;
using Xunit;
using C1Brush = C1.Win.Schedule.C1Brush;
using C1ScheduleStorage = C1.Win.Schedule.C1ScheduleStorage;

public class ScheduleStorageTests
{
    static readonly DateTime Day = new DateTime(2026, 3, 2);

    [Fact]
    public void AddsMovesAndDeletesAppointments()
    {
        using (var storage = new C1ScheduleStorage())
        {
            var apps = storage.AppointmentStorage.Appointments;
            var log = new List<string>();
            apps.AppointmentAdded += (s, e) => log.Add("added " + e.Appointment.Subject);
            apps.AppointmentChanged += (s, e) => log.Add("changed " + e.Appointment.Subject);
            apps.AppointmentRemoved += (s, e) => log.Add("removed " + e.Appointment.Subject);

            var meeting = new Appointment(Day.AddHours(9), TimeSpan.FromHours(1)) { Subject = "Meeting" };
            apps.Add(meeting);
            var lunch = apps.Add(Day.AddHours(12), TimeSpan.FromMinutes(45));
            Assert.Same(apps, meeting.ParentCollection);

            // Moving keeps the duration; an edit reports one change, a canceled edit none.
            meeting.BeginEdit();
            meeting.Start = Day.AddDays(1).AddHours(14);
            meeting.Location = "Room 2";
            meeting.EndEdit();
            Assert.Equal(Day.AddDays(1).AddHours(15), meeting.End);
            lunch.BeginEdit();
            lunch.Start = Day.AddHours(13);
            lunch.CancelEdit();
            Assert.Equal(Day.AddHours(12), lunch.Start);

            Assert.Equal(new[] { lunch }, apps.GetOccurrences(Day, Day.AddDays(1)).ToArray());
            Assert.Equal(new[] { meeting }, apps.GetOccurrences(Day.AddDays(1), Day.AddDays(2)).ToArray());

            meeting.Delete();
            Assert.Equal(new[] { lunch }, apps.ToArray());
            Assert.Null(meeting.ParentCollection);
            Assert.Equal(new[] { "added Meeting", "added ", "changed Meeting", "removed Meeting" }, log);
        }
    }

    [Theory]
    [InlineData(FileFormatEnum.XML)]
    [InlineData(FileFormatEnum.ICAL)]
    [InlineData(FileFormatEnum.Binary)]
    public void SavesAndLoadsAppointments(FileFormatEnum format)
    {
        var stream = new MemoryStream();
        Guid id;
        using (var storage = new C1ScheduleStorage())
        {
            var app = storage.AppointmentStorage.Appointments.Add(Day.AddHours(10), TimeSpan.FromMinutes(90));
            app.Subject = "Review; plan, \"v2\"";
            app.Body = "line 1\nline 2";
            storage.AppointmentStorage.Appointments.Add(Day.AddDays(3), TimeSpan.FromHours(5)).AllDayEvent = true;
            id = app.Id;
            storage.Export(stream, format);
        }
        using (var storage = new C1ScheduleStorage())
        {
            bool loaded = false;
            storage.AppointmentsLoaded += (s, e) => loaded = true;
            storage.AppointmentStorage.Appointments.Add(Day, TimeSpan.FromHours(1));
            storage.Import(new MemoryStream(stream.ToArray()), format);
            Assert.True(loaded);
            var apps = storage.AppointmentStorage.Appointments;
            Assert.Equal(2, apps.Count);
            Assert.Equal(id, apps[0].Id);
            Assert.Equal("Review; plan, \"v2\"", apps[0].Subject);
            Assert.Equal("line 1\nline 2", apps[0].Body);
            Assert.Equal(Day.AddHours(10), apps[0].Start);
            Assert.Equal(Day.AddHours(11.5), apps[0].End);
            Assert.True(apps[1].AllDayEvent);
            Assert.Equal(Day.AddDays(3), apps[1].Start);
            Assert.Equal(TimeSpan.FromDays(1), apps[1].Duration);
            Assert.Same(apps, apps[1].ParentCollection);
        }
    }

    [Fact]
    public void BrushFollowsStyleAndSerializes()
    {
        var brush = new C1Brush { Style = C1BrushStyleEnum.DottedGrid, ForeColor = Color.Red, BackColor = Color.Blue };
        var hatch = Assert.IsType<HatchBrush>(brush.Brush);
        Assert.Equal(HatchStyle.Wave, hatch.HatchStyle);

        Assert.Equal(Color.Blue, Assert.IsType<SolidBrush>(new C1Brush { BackColor = Color.Blue }.Brush).Color);

        // An outside brush is adopted and mapped back to the style and colors.
        brush.BrushInternalSet(new HatchBrush(HatchStyle.ZigZag, Color.Green, Color.White));
        Assert.Equal(C1BrushStyleEnum.DottedDiamond, brush.Style);
        Assert.Equal(Color.Green.ToArgb(), brush.ForeColor.ToArgb());

        var f = new BinaryFormatter();
        var ms = new MemoryStream();
        f.Serialize(ms, brush);
        ms.Position = 0;
        var copy = (C1Brush)f.Deserialize(ms);
        Assert.Equal(C1BrushStyleEnum.DottedDiamond, copy.Style);
        Assert.Equal(Color.White.ToArgb(), copy.BackColor.ToArgb());
        Assert.Equal(HatchStyle.ZigZag, ((HatchBrush)copy.Brush).HatchStyle);
    }

    [Fact]
    public void BrushEqualsItself()
    {
        var brush = new C1Brush { BackColor = Color.Green };
        Assert.True(brush.Equals(brush));
    }
}

static class BrushExtensions
{
    // BrushInternal's setter is internal to the schedule assembly; reach it as the control's code does.
    public static void BrushInternalSet(this C1Brush brush, Brush value)
    {
        typeof(C1Brush).GetProperty("BrushInternal", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(brush, value);
    }
}
