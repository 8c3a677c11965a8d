using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Calendar;
using GardeRel.Controls.PreviewControls;
using Xunit;

// This edition's calendar-view preview: its property grid edits the previewed calendar, with the designer's category
// and description texts.
public class CalendarViewPreviewTests
{
    // The calendar and the input controls are licensed: the first made in a process answers "not licensed".
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    [Fact]
    public void ThePropertyGridEditsTheCalendar()
    {
        MainFormStart.Start();
        using (C1CalendarViewPreview preview = Create(() => new C1CalendarViewPreview()))
        {
            var grid = (PropertyGrid)preview.Controls.Find("propertyGrid1", true)[0];
            var calendar = (C1CalendarView)preview.Controls.Find("c1Calendar1", true)[0];
            PropertyDescriptor dimensions = TypeDescriptor.GetProperties(grid.SelectedObject)["CalendarDimensions"];
            Assert.Equal("Appearance", dimensions.Category);
            Assert.Equal("Gets or sets a value that indicates how many months will be shown.", dimensions.Description);

            dimensions.SetValue(grid.SelectedObject, 3);
            Assert.Equal(3, calendar.CalendarDimensions);
            Assert.Equal(3, dimensions.GetValue(grid.SelectedObject));
        }
    }
}
