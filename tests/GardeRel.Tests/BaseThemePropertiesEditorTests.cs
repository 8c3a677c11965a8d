using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Controls.DesignerControls.BTPD;
using C1NavBar = C1.Win.Command.C1NavBar;
using GardeRel.Controls.ThemeTree.Editors;
using Xunit;

// The base-theme-properties editor: a page of the navigation bar for each group of the theme's base theme
// properties, with an editor for each property; the first page is selected.
public class BaseThemePropertiesEditorTests
{
    // The editors are licensed controls: the first made in a process answers "not licensed".
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    static Control[] All(Control parent)
    {
        return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
    }

    [Fact]
    public void ShowsAPageForEachGroupOfTheBaseThemeProperties()
    {
        lock (typeof(DesignerTests))
        {
            if (MainForm.Instance == null)
            {
                DesignerData.Init();
                MainForm.Instance = MainFormTests.NewMainForm();
            }
        }
        // A theme whose base theme properties hold one group with a colour.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".c1theme");
        File.WriteAllText(file, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ocean.c1theme")).Replace(
            "Name=\"Ocean\">\n  <Children>\n", "Name=\"Ocean\">\n  <Children>\n    <BaseThemeProperties Name=\"BaseThemeProperties\"><Children><Node Name=\"Material\"><Children>" +
            "<Color Name=\"Primary\"><Value>Navy</Value></Color></Children></Node></Children></BaseThemeProperties>\n"));
        var handler = new ThemeHandler();
        Assert.True(handler.OpenTheme(MainForm.Instance, file, false));
        File.Delete(file);
        Create(() => new ColorEditor()).Dispose();

        using (var form = new Form())
        using (BaseThemePropertiesEditor editor = Create(() => new BaseThemePropertiesEditor()))
        {
            editor.Dock = DockStyle.Fill;
            form.Controls.Add(editor);
            form.Show();
            editor.ThemeHandler = handler;
            editor.Active = true;

            C1NavBar bar = All(editor).OfType<C1NavBar>().Single();
            Assert.NotEmpty(bar.Panels);
            Assert.All(bar.Panels, page =>
            {
                Assert.StartsWith(@"BaseThemeProperties", ((ThemeItem)page.Tag).FullName);
                Assert.NotEmpty(page.Controls.Cast<Control>());
            });
            Assert.Equal(0, bar.SelectedButtonIndex);
            Assert.Same(bar.Panels[0], bar.SelectedPanel);
            Assert.True(bar.SelectedPanel.Visible);
            Assert.False(bar.Panels.Skip(1).Any(page => page.Visible));
        }
    }
}
