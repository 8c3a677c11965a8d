using C1.Win.GanttView;
using Xunit;

// WeekDays has a second name for no day (NotSpecified, the WPF edition's). Recurrences and schedules save their week
// days by ToString, which must still give None (the name older files hold).
public class EnumNamesTests
{
    [Fact]
    public void NoWeekDaysKeepsItsSavedName()
    {
        Assert.Equal("None", WeekDays.None.ToString());
    }
}
