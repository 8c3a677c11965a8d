using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Controls.DesignerControls.BTPD;
using GardeRel.Controls.ThemeTree.Editors;
using C1NavBar = C1.Win.Command.C1NavBar;
using Xunit;

// The base-theme-properties editor of this edition (080's editor with this part's property editors, read with
// C1.Win.Themes): a page of the navigation bar for each group of the theme's base theme properties, with an editor for
// each property, made when the editor is activated.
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
    public void ShowsAPageWithAnEditorForEachBaseThemeProperty()
    {
        MainFormStart.Start();
        // A theme whose base theme properties hold one group with two colours.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".c1theme");
        File.WriteAllText(file, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sea.c1theme")).Replace(
            "Name=\"Sea\">\n  <Children>\n", "Name=\"Sea\">\n  <Children>\n    <BaseThemeProperties Name=\"BaseThemeProperties\"><Children><Node Name=\"Material\"><Children>" +
            "<Color Name=\"Primary\"><Value>Navy</Value></Color><Color Name=\"Accent\"><Value>Gold</Value></Color></Children></Node></Children></BaseThemeProperties>\n"));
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
            // Inactive, it makes nothing yet.
            Assert.Empty(All(editor).OfType<BtpEditorBase>());
            editor.Active = true;

            C1NavBar bar = All(editor).OfType<C1NavBar>().Single();
            var page = Assert.Single(bar.Panels);
            Assert.Equal(@"BaseThemeProperties\Material", ((ThemeItem)page.Tag).FullName);
            BtpPropEditor[] editors = All(page).OfType<BtpPropEditor>().ToArray();
            Assert.Equal(new[] { @"BaseThemeProperties\Material\Accent", @"BaseThemeProperties\Material\Primary" },
                editors.Select(e => e.ThemeItem.FullName).OrderBy(n => n));
            Assert.All(editors, e => Assert.IsType<ColorEditor>(e.PropEditor));
            Assert.Same(page, bar.SelectedPanel);
        }
    }
}
