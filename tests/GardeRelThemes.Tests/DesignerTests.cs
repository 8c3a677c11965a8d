using System;
using System.Drawing;
using System.IO;
using System.Text;
using C1.Win.Themes;
using GardeRel;
using GardeRel.Classes;
using Xunit;

// The C1.Win.Themes edition of the designer as Program.Main starts it: DesignerData.Init, then the
// main form, whose theme handler opens, edits and saves a theme.
public class DesignerTests
{
    static ThemeHandler Start()
    {
        MainFormStart.Start();
        // A handler of its own per test, so no test meets another's unsaved changes.
        return new ThemeHandler();
    }

    static string Sea
    {
        get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sea.c1theme"); }
    }

    [Fact]
    public void StartsAndOpensATheme()
    {
        ThemeHandler handler = Start();
        Assert.True(handler.OpenTheme(MainForm.Instance, Sea, false));
        Assert.Equal("Sea", handler.Theme.Name);
        Assert.Equal(Sea, handler.FileName);
        Assert.Equal(Sea, DesignerData.RecentFiles[0]);
        Assert.Equal(Color.Azure.ToArgb(), handler.Theme.GetColor(@"WinForms\Containers\BackColor").ToArgb());

        // A file that is no theme opens nothing.
        handler = Start();
        string bad = Path.GetTempFileName();
        File.WriteAllText(bad, "not a theme");
        Assert.False(handler.OpenTheme(MainForm.Instance, bad, false));
        Assert.Null(handler.Theme);
        File.Delete(bad);
    }

    [Fact]
    public void EditsAValueWithUndoAndSavesIt()
    {
        ThemeHandler handler = Start();
        Assert.True(handler.OpenTheme(MainForm.Instance, Sea, false));
        var prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");

        Assert.True(handler.ChangePropValue(prop, Color.Coral));
        Assert.True(handler.Modified);
        Assert.True(handler.UndoStack.Undo(1));
        prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");
        Assert.Equal(Color.Azure.ToArgb(), prop.Value.ToArgb());
        Assert.True(handler.UndoStack.Redo(1));
        prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");
        Assert.Equal(Color.Coral.ToArgb(), prop.Value.ToArgb());

        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".c1theme");
        Assert.True(handler.SaveTheme(MainForm.Instance, file));
        Assert.False(handler.Modified);
        Assert.Equal(file, handler.FileName);

        var back = new C1Theme();
        back.Load(file);
        Assert.Equal(Color.Coral.ToArgb(), back.GetColor(@"WinForms\Containers\BackColor").ToArgb());
        Assert.Equal(Color.PaleTurquoise.ToArgb(), back.GetColor(@"GaldaZo\C1DbNavigator\Common\BackColor").ToArgb());
        File.Delete(file);
    }

    [Fact]
    public void RecentFilesMoveToFrontAndKeepTheirLimit()
    {
        Start();
        int max = DesignerData.MaxRecentFileCount;
        for (int i = 0; i <= max; i++)
            DesignerData.AddRecentFile("sea" + i + ".c1theme");
        Assert.Equal(max, DesignerData.RecentFiles.Count);
        Assert.Equal("sea" + max + ".c1theme", DesignerData.RecentFiles[0]);
        Assert.DoesNotContain("sea0.c1theme", DesignerData.RecentFiles);

        // An entry already listed, in any case, moves to the front instead of being added again.
        DesignerData.AddRecentFile("SEA3.c1theme");
        Assert.Equal("SEA3.c1theme", DesignerData.RecentFiles[0]);
        Assert.Equal(max, DesignerData.RecentFiles.Count);
        Assert.DoesNotContain("sea3.c1theme", DesignerData.RecentFiles);
    }

    // A section file's theme node is skipped; the properties after it are still read.
    [Fact]
    public void BaseThemePropertiesReadPastTheThemeNode()
    {
        var section = new BaseThemePropertiesSection();
        string xml = "<BaseThemeProperties>\n  <ThemeNode>\n    <Item />\n  </ThemeNode>\n"
            + "  <SmallImage>Small.png</SmallImage>\n</BaseThemeProperties>";
        using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            new DesignerSerializer().Read(section, stream);
        Assert.Equal("Small.png", section.SmallImageResourceName);
    }

    [Fact]
    public void AProductSectionReadsPastTheThemeNode()
    {
        var section = new ProductSection();
        string xml = "<Product Name=\"Grid\">\n  <ThemeNode>\n    <Item />\n  </ThemeNode>\n"
            + "  <Caption>Grids</Caption>\n</Product>";
        using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            new DesignerSerializer().Read(section, stream);
        Assert.Equal("Grids", section.Caption);
    }
}
