using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.CalendarView;
using C1.Win.Calendar;
using C1.Win.Calendar.Design.Server.Designers;
using C1.Win.Design.Protocol.Endpoints.Calendar;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class CalendarDesignerTests
{
    static (DesignerHost host, C1CalendarView calendar) Create()
    {
        var host = new DesignerHost(typeof(C1CalendarViewDesigner).Assembly);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(600, 600);
        return (host, host.Drop<C1CalendarView>());
    }

    [Fact]
    public void NewCalendarIsSizedToItsLayoutAndKeepsAutoSize()
    {
        var (host, calendar) = Create();
        calendar.Size = new Size(10, 10);

        ((C1CalendarViewDesigner)host.GetDesigner(calendar)).InitializeNewComponent(null);

        Assert.NotEqual(new Size(10, 10), calendar.Size);
        Assert.False(calendar.AutoSize);
    }

    [Fact]
    public void PropertyGridHidesColorsAndSpacing()
    {
        var (_, calendar) = Create();
        var names = TypeDescriptor.GetProperties(calendar).Cast<PropertyDescriptor>().Select(p => p.Name).ToList();

        Assert.DoesNotContain("BackColor", names);
        Assert.DoesNotContain("Padding", names);
        Assert.Contains("MaxColumns", names);
    }

    [Fact]
    public void SmartTagSetsPropertiesAsUndoableSteps()
    {
        var (host, calendar) = Create();
        var list = host.GetDesigner(calendar) is C1CalendarViewDesigner d ? d.ActionLists.Single() : null;
        var items = list.GetSortedActionItems().Cast<DesignerActionPropertyItem>().Select(i => i.MemberName);
        Assert.Equal(new[] { "MaxSelectionCount", "CalendarDimensions", "MaxColumns" }, items);
        var old = calendar.CalendarDimensions;

        TypeDescriptor.GetProperties(list)["CalendarDimensions"].SetValue(list, 2);
        Assert.Equal(2, calendar.CalendarDimensions);
        Assert.Equal("Set CalendarDimensions", host.UndoSteps.Last());

        host.Undo();
        Assert.Equal(old, calendar.CalendarDimensions);
    }

    [Fact]
    public void WorkDaysEndpointsCountFromFirstDayOfWeek()
    {
        var (host, calendar) = Create();
        calendar.FirstDayOfWeek = DayOfWeek.Monday;

        var days = host.SendRequest<GetWorkDaysResponse>("Calendar/GetWorkDays",
            new GetWorkDaysRequest(calendar, new WorkDays(new[] { DayOfWeek.Sunday, DayOfWeek.Tuesday })));
        Assert.Equal(calendar.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Monday), days.Days[0]);
        Assert.Equal(new[] { 1, 6 }, days.CheckedIndices);

        var created = host.SendRequest<CreateWorkDaysResponse>("Calendar/CreateWorkDays", new CreateWorkDaysRequest(calendar, new[] { 0, 6 }));
        Assert.Equal(new[] { DayOfWeek.Sunday, DayOfWeek.Monday }, created.WorkDays.Days.OrderBy(x => x).ToArray());
    }

    [Fact]
    public void CalendarTypesEndpointListsCultureCalendarsWithCurrentIndex()
    {
        var (host, calendar) = Create();

        var types = host.SendRequest<GetCalendarTypesResponse>("Calendar/GetCalendarTypes", new GetCalendarTypesRequest(calendar, "GregorianCalendar"));

        Assert.Contains("GregorianCalendar", types.CalendarTypes);
        Assert.Equal("GregorianCalendar", types.CalendarTypes[types.CurrentIndex.Value]);
        Assert.Equal(types.CalendarTypes.Length, types.CalendarTypes.Distinct().Count());
    }
}
