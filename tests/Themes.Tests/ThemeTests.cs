using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Serialization;
using C1.Win.Input.DbNavigator;
using Xunit;

// Job: load a theme, apply it to controls, save it (C1.Win.C1Themes).
public class ThemeTests
{
    // A small theme in the format C1Theme.Save writes: the label's fore colour is a link to the
    // containers' fore colour.
    const string ThemeXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<C1Theme DocVersion=""1.1.1 4.8.20223.584"" Name=""Ocean"">
  <Children>
    <Node Name=""WinForms"">
      <Children>
        <Node Name=""Containers"">
          <Children>
            <Color Name=""BackColor""><Value>LightBlue</Value></Color>
            <Color Name=""ForeColor""><Value>Navy</Value></Color>
          </Children>
        </Node>
        <Node Name=""Labels"">
          <Children>
            <Color Name=""BackColor""><Value>Navy</Value></Color>
            <Color Name=""ForeColor""><Ref>WinForms\Containers\ForeColor</Ref></Color>
          </Children>
        </Node>
      </Children>
    </Node>
    <Node Name=""GaldaZo"">
      <Children>
        <Node Name=""C1DbNavigator"">
          <Children>
            <Node Name=""Common"">
              <Children>
                <Color Name=""BackColor""><Ref>WinForms\Containers\BackColor</Ref></Color>
              </Children>
            </Node>
          </Children>
        </Node>
      </Children>
    </Node>
  </Children>
</C1Theme>";

    static C1Theme Load(string xml)
    {
        var theme = new C1Theme();
        theme.Load(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        return theme;
    }

    [Fact]
    public void LoadApplySaveAndLoadBack()
    {
        var theme = Load(ThemeXml);
        Assert.Equal("Ocean", theme.Name);

        using (var panel = new Panel())
        using (var label = new Label())
        {
            panel.Controls.Add(label);
            C1ThemeController.ApplyThemeToControlTree(panel, theme);
            Assert.Equal(Color.LightBlue.ToArgb(), panel.BackColor.ToArgb());
            Assert.Equal(Color.Navy.ToArgb(), label.BackColor.ToArgb());
            Assert.Equal(Color.Navy.ToArgb(), label.ForeColor.ToArgb()); // through the link
        }

        var saved = new MemoryStream();
        theme.Save(saved);
        string xml = Encoding.UTF8.GetString(saved.ToArray());
        Assert.Contains(@"<Ref>WinForms\Containers\ForeColor</Ref>", xml);

        var back = Load(xml);
        Assert.Equal("Ocean", back.Name);
        Assert.Equal(Color.LightBlue.ToArgb(), back.GetColor(@"WinForms\Containers\BackColor").ToArgb());
        Assert.Equal(Color.Navy.ToArgb(), back.GetColor(@"WinForms\Labels\ForeColor").ToArgb());
        Assert.Equal(C1Theme.GetThemeName(new MemoryStream(saved.ToArray())), "Ocean");
    }

    [Fact]
    public void DbNavigatorTakesItsStylesFromTheTheme()
    {
        // C1ThemeController hands the theme to a control's ThemeChanged(object); the navigator's
        // theme provider reads its values (GaldaZo\C1DbNavigator\...) from the C1Theme.
        C1DbNavigator nav;
        try { nav = new C1DbNavigator(); }
        catch (System.ComponentModel.LicenseException) { nav = new C1DbNavigator(); }
        using (nav)
        {
            nav.ThemeChanged(Load(ThemeXml));
            Assert.Equal(Color.LightBlue.ToArgb(), nav.Styles.Common.BackColor.ToArgb());
            nav.ThemeChanged(null);
            Assert.Equal(Color.Empty, nav.Styles.Common.BackColor);
        }
    }

    [Fact]
    public void CompressedFileRoundTrip()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + C1Theme.CompressedExt);
        try
        {
            Load(ThemeXml).Save(file);
            var back = new C1Theme();
            back.Load(file);
            Assert.Equal("Ocean", back.Name);
            Assert.Equal(Color.Navy.ToArgb(), back.GetColor(@"WinForms\Labels\ForeColor").ToArgb());
        }
        finally
        {
            File.Delete(file);
        }
    }

    static T RoundTrip<T>(T brush) where T : ThemeBrushBase, new()
    {
        var saved = new MemoryStream();
        new ThemeSerializer().Write("Brush", brush, saved);
        var back = new T();
        new ThemeSerializer().Read(back, new MemoryStream(saved.ToArray()));
        return back;
    }

    [Fact]
    public void BrushesKeepAngleAndCenterThroughSaveAndLoad()
    {
        Assert.Equal(45f, RoundTrip(new ThemeTwoColorLinearBrush { Angle = 45, StartColor = Color.Red }).Angle);
        Assert.Equal(45f, RoundTrip(new ThemeMultiColorLinearBrush { Angle = 45 }).Angle);
        Assert.Equal(new Point(10, 20), RoundTrip(new ThemeTwoColorRadialBrush { Center = new Point(10, 20), CenterColor = Color.Red }).Center);
        Assert.Equal(new Point(10, 20), RoundTrip(new ThemeMultiColorRadialBrush { Center = new Point(10, 20) }).Center);
    }

    [Fact]
    public void BadThemeXmlIsRefused()
    {
        // An element of a type the serializer does not know, and a colour that is no colour.
        Assert.ThrowsAny<SerializerException>(() => Load(ThemeXml.Replace(
            "<Color Name=\"BackColor\"><Value>Navy</Value></Color>", "<Nowhere Name=\"BackColor\" />")));
        Assert.ThrowsAny<ArgumentException>(() => Load(ThemeXml.Replace("<Value>LightBlue</Value>", "<Value>NoSuchColour</Value>")));
    }

    // A converter for one enumeration, derived from VcEnum without type parameters of its own, as VcEnum's summary allows.
    class VcContentAlignment : VcEnum<ContentAlignment> { }

    [Fact]
    public void EnumConverterOfADerivedClassGivesItsEnumType()
    {
        Assert.Equal(typeof(ContentAlignment), new VcContentAlignment().GetEnumType());
    }
}
