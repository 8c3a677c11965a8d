using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Schedule;
using C1.Win.Schedule.Design.Server.Designers;
using C1.Win.Schedule.UI;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class ScheduleDesignerTests
{
    static (DesignerHost host, C1Schedule schedule) Create()
    {
        var host = new DesignerHost(typeof(C1ScheduleDesigner).Assembly);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(800, 600);
        return (host, host.Drop<C1Schedule>());
    }

    [Fact]
    public void ResetAppearanceVerbGoesBackToTheSystemStyleAndUndoBringsTheCustomThemeBack()
    {
        var (host, schedule) = Create();
        schedule.Theme = ScheduleTheme.Default;
        schedule.Theme.TitleText = "Team";
        Assert.Equal(VisualStyle.Custom, schedule.GetVisualStyle());

        var verb = ((ComponentDesigner)host.GetDesigner(schedule)).Verbs.Cast<DesignerVerb>().Single();
        Assert.Equal("Reset Appearance", verb.Text);
        verb.Invoke();

        Assert.Equal(VisualStyle.System, schedule.GetVisualStyle());
        Assert.NotEqual("Team", schedule.Theme.TitleText);
        Assert.Equal("Change c1Schedule1", host.UndoSteps.Last());

        host.Undo();
        Assert.Equal(VisualStyle.Custom, schedule.GetVisualStyle());
        Assert.Equal("Team", schedule.Theme.TitleText);
    }

    [Fact]
    public void ChoosingTheAppointmentDataSourceBindsTheStorageAsOneUndoStep()
    {
        var (host, schedule) = Create();
        var storage = schedule.DataStorage.AppointmentStorage;
        storage.Mappings.Subject.MappingName = "Subject";
        storage.Mappings.Start.MappingName = "Start";
        var table = new DataTable();
        table.Columns.Add("Subject", typeof(string));
        table.Columns.Add("Start", typeof(DateTime));
        table.Rows.Add("Planning", new DateTime(2026, 12, 14, 9, 0, 0));
        var refreshed = new List<IComponent>();
        ((DesignerActionUIService)host.GetService(typeof(DesignerActionUIService))).Refreshed += (s, e) => refreshed.Add(e.Component);
        var list = ((ComponentDesigner)host.GetDesigner(schedule)).ActionLists.Single();

        TypeDescriptor.GetProperties(list)["AppointmentDataSource"].SetValue(list, table);

        Assert.Same(table, storage.DataSource);
        Assert.Equal(new[] { "Planning" }, storage.Appointments.Select(a => a.Subject));
        Assert.Equal("Set AppointmentStorage DataSource", host.UndoSteps.Last());
        Assert.Equal(new IComponent[] { schedule }, refreshed);

        host.Undo();
        Assert.Null(storage.DataSource);
    }

    [Fact]
    public void CalendarSmartTagLinksTheScheduleAndThenOffersItsWeekSettings()
    {
        var (host, schedule) = Create();
        var calendar = host.Drop<C1Calendar>();
        var list = ((ComponentDesigner)host.GetDesigner(calendar)).ActionLists.Single();
        Func<string[]> items = () => list.GetSortedActionItems().OfType<DesignerActionPropertyItem>().Select(i => i.MemberName).ToArray();
        Assert.DoesNotContain("WeekStart", items());

        TypeDescriptor.GetProperties(list)["Schedule"].SetValue(list, schedule);

        Assert.Same(schedule, calendar.Schedule);
        Assert.Equal("Set Schedule", host.UndoSteps.Last());
        Assert.Contains("WeekStart", items());
        TypeDescriptor.GetProperties(list)["WeekStart"].SetValue(list, DayOfWeek.Wednesday);
        Assert.Equal(DayOfWeek.Wednesday, schedule.CalendarInfo.WeekStart);
    }

    [Fact]
    public void CalendarDimensionsOutsideOneToTwelveShowAnErrorAndChangeNothing()
    {
        var (host, _) = Create();
        var calendar = host.Drop<C1Calendar>();
        var list = ((ComponentDesigner)host.GetDesigner(calendar)).ActionLists.Single();
        int old = calendar.CalendarDimensions;

        TypeDescriptor.GetProperties(list)["CalendarDimensions"].SetValue(list, "13");

        Assert.Equal(old, calendar.CalendarDimensions);
        Assert.Equal("Calendar Dimensions should be a number from 1 to 12.", ((UIService)host.GetService(typeof(IUIService))).Errors.Single());
    }
}
