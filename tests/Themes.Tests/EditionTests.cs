using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using C1.Win.Accordion;
using C1.Win.Input.DbNavigator;
using Xunit;
using EditionTheme = C1.Win.Themes.C1Theme;
using EditionController = C1.Win.Themes.C1ThemeController;

// Job: load, apply and save a theme with the C1.Win.Themes edition, whose controller themes the
// controls of that edition (they declare C1.Win.Themes.ControlThemeVersion).
public class EditionTests
{
    const string ThemeXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<C1Theme DocVersion=""1.1.1 4.8.20223.584"" Name=""Sea"">
  <Children>
    <Node Name=""C1Accordion""><Children><Node Name=""Common""><Children><Node Name=""Default""><Children>
      <Color Name=""BackColor""><Value>Teal</Value></Color>
    </Children></Node></Children></Node></Children></Node>
    <Node Name=""GaldaZo""><Children><Node Name=""C1DbNavigator""><Children><Node Name=""Common""><Children>
      <Color Name=""BackColor""><Value>Khaki</Value></Color>
    </Children></Node></Children></Node></Children></Node>
  </Children>
</C1Theme>";

    static T Create<T>(System.Func<T> make)
    {
        try { return make(); }
        catch (System.ComponentModel.LicenseException) { return make(); }
    }

    [Fact]
    public void ControllerThemesTheEditionsControlsAndSaves()
    {
        var theme = new EditionTheme();
        theme.Load(new MemoryStream(Encoding.UTF8.GetBytes(ThemeXml)));
        var nav = Create(() => new C1DbNavigator());
        var acc = Create(() => new C1Accordion());
        using (var panel = new Panel())
        {
            panel.Controls.Add(nav);
            panel.Controls.Add(acc);
            EditionController.ApplyThemeToControlTree(panel, theme);
            Assert.Equal(Color.Khaki.ToArgb(), nav.Styles.Common.BackColor.ToArgb());
            Assert.Equal(Color.Teal.ToArgb(), acc.Styles.Common.Default.BackColor.ToArgb());
        }

        var saved = new MemoryStream();
        theme.Save(saved);
        var back = new EditionTheme();
        back.Load(new MemoryStream(saved.ToArray()));
        Assert.Equal("Sea", back.Name);
        Assert.Equal(Color.Teal.ToArgb(), back.GetColor(@"C1Accordion\Common\Default\BackColor").ToArgb());
    }

    [Fact]
    public void MultiColorLinearBrushWithoutColorsGivesABrush()
    {
        using (var brush = new C1.Win.Themes.ThemeMultiColorLinearBrush().GetBrush(new Rectangle(0, 0, 20, 10)))
            Assert.NotNull(brush);
    }
}
