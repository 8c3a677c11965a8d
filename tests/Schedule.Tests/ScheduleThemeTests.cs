using System.IO;
using System.Linq;
using System.Text;
using C1.Win.Schedule.UI;
using Xunit;

public class ScheduleThemeTests
{
    // A theme definition: every style the theme type shows (a definition replaces all of a theme's styles),
    // then its own data.
    static string Definition(System.Type themeType, string name, string component, string data)
    {
        var sb = new StringBuilder("<Theme Name=\"" + name + "\" Component=\"" + component + "\"><Styles>");
        foreach (var p in themeType.GetProperties().Where(p => p.PropertyType == typeof(C1.Framework.Style)))
            sb.Append("<Style Name=\"" + p.Name + "\"><BackColor>White</BackColor><Hot><BackColor>Gray</BackColor></Hot></Style>");
        return sb.Append("</Styles>" + data + "</Theme>").ToString();
    }

    // A theme file holds themes for both controls: each control loads its own and skips the other's and a
    // definition it cannot read.
    [Fact]
    public void LoadThemesTakesOnlyTheControlsOwnThemes()
    {
        string file = Path.Combine(Path.GetTempPath(), "ScheduleThemeTests.xml");
        File.WriteAllText(file, "<Themes>" +
            Definition(typeof(ScheduleTheme), "Night schedule", "C1Schedule", "<PaletteType>2</PaletteType><ShowWeekTabs>false</ShowWeekTabs>") +
            Definition(typeof(CalendarTheme), "Night calendar", "C1Calendar", "") +
            Definition(typeof(ScheduleTheme), "Broken", "C1Schedule", "<PaletteType>not a number</PaletteType>") +
            "</Themes>");
        try
        {
            Assert.Equal(1, ScheduleTheme.LoadThemes(file));
            Assert.Equal(1, CalendarTheme.LoadThemes(file));
        }
        finally
        {
            ScheduleTheme.ClearThemes();
            CalendarTheme.ClearThemes();
            File.Delete(file);
        }
    }
}
