using System;
using System.Drawing;
using System.IO;
using C1.Win.C1Themes;
using GardeRel;
using GardeRel.Classes;
using Xunit;

// The designer as Program.Main starts it: DesignerData.Init, then the main form, whose theme
// handler opens, edits and saves a theme.
public class DesignerTests
{
    static readonly object s_lock = new object();

    static ThemeHandler Start()
    {
        lock (s_lock)
        {
            if (MainForm.Instance == null)
            {
                DesignerData.Init();
                MainForm.Instance = MainFormTests.NewMainForm();
            }
        }
        // A handler of its own per test, so no test meets another's unsaved changes.
        return new ThemeHandler();
    }

    static string Ocean
    {
        get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ocean.c1theme"); }
    }

    [Fact]
    public void StartsAndOpensATheme()
    {
        ThemeHandler handler = Start();
        Assert.True(handler.OpenTheme(MainForm.Instance, Ocean, false));
        Assert.Equal("Ocean", handler.Theme.Name);
        Assert.Equal(Ocean, handler.FileName);
        // Merging the theme template on load added the base theme properties.
        Assert.True(handler.Modified);
        Assert.Equal(Ocean, DesignerData.RecentFiles[0]);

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
        Assert.True(handler.OpenTheme(MainForm.Instance, Ocean, false));
        var prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Labels\ForeColor");
        Assert.False(prop.IsValueConst);

        // Setting a value drops the reference and marks the theme modified.
        Assert.True(handler.ChangePropValue(prop, Color.Gold));
        Assert.True(handler.Modified);
        Assert.Null(prop.Ref);
        Assert.True(handler.UndoStack.Undo(1));
        prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Labels\ForeColor");
        Assert.NotNull(prop.Ref);
        Assert.True(handler.UndoStack.Redo(1));
        prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Labels\ForeColor");
        Assert.Equal(Color.Gold, prop.Value);

        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".c1theme");
        Assert.True(handler.SaveTheme(MainForm.Instance, file));
        Assert.False(handler.Modified);
        Assert.Equal(file, handler.FileName);

        var back = new C1Theme();
        back.Load(file);
        Assert.Equal(Color.Gold.ToArgb(), back.GetColor(@"WinForms\Labels\ForeColor").ToArgb());
        Assert.Equal(Color.LightBlue.ToArgb(), back.GetColor(@"WinForms\Containers\BackColor").ToArgb());
        File.Delete(file);
    }

    [Fact]
    public void UndoAfterARedoToTheTopOfTwelveActions()
    {
        ThemeHandler handler = Start();
        Assert.True(handler.OpenTheme(MainForm.Instance, Ocean, false));
        string path = @"WinForms\Labels\ForeColor";
        for (int i = 1; i <= 12; i++)
            Assert.True(handler.ChangePropValue((ColorProp)handler.Theme.Children.GetItemByPath(path), Color.FromArgb(i, i, i)));
        Assert.True(handler.UndoStack.Undo(1));
        Assert.True(handler.UndoStack.Redo(1));

        // The thirteenth action drops the oldest; the twelve kept undo one by one.
        Assert.True(handler.ChangePropValue((ColorProp)handler.Theme.Children.GetItemByPath(path), Color.Gold));
        Assert.Equal(12, handler.UndoStack.GetUndoActionList().Length);
        Assert.True(handler.UndoStack.Undo(1));
        Assert.Equal(Color.FromArgb(12, 12, 12).ToArgb(), ((ColorProp)handler.Theme.Children.GetItemByPath(path)).Value.ToArgb());
    }

    [Fact]
    public void RecentFilesMoveToFrontAndKeepTheirLimit()
    {
        Start();
        int max = DesignerData.MaxRecentFileCount;
        for (int i = 0; i <= max; i++)
            DesignerData.AddRecentFile("theme" + i + ".c1theme");
        Assert.Equal(max, DesignerData.RecentFiles.Count);
        Assert.Equal("theme" + max + ".c1theme", DesignerData.RecentFiles[0]);
        Assert.DoesNotContain("theme0.c1theme", DesignerData.RecentFiles);

        // An entry already listed, in any case, moves to the front instead of being added again.
        DesignerData.AddRecentFile("THEME3.c1theme");
        Assert.Equal("THEME3.c1theme", DesignerData.RecentFiles[0]);
        Assert.Equal(max, DesignerData.RecentFiles.Count);
        Assert.DoesNotContain("theme3.c1theme", DesignerData.RecentFiles);
    }
}
