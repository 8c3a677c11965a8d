using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree;
using GardeRel.Controls.ThemeTree.Editors;
using Xunit;

// The theme tree's grid edits a colour in its value cell: the cell's editor makes its drop-down, which takes the
// designer theme; the input, command and grid controls on it declare the theme versions they read, so the theme
// library themes them without its version warning.
public class TreeInPlaceEditTests
{
    // The grid and the editors are licensed controls: the first made in a process answers "not licensed".
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    static ThemeFlexGrid FindGrid(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            ThemeFlexGrid grid = child as ThemeFlexGrid ?? FindGrid(child);
            if (grid != null)
                return grid;
        }
        return null;
    }

    [Fact]
    public void EditsAColourInTheGridsValueCell()
    {
        lock (typeof(DesignerTests))
        {
            if (MainForm.Instance == null)
            {
                DesignerData.Init();
                MainForm.Instance = MainFormTests.NewMainForm();
            }
        }
        var handler = new ThemeHandler();
        Assert.True(handler.OpenTheme(MainForm.Instance, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ocean.c1theme"), false));
        var prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");
        Create(() => new ColorEditor()).Dispose();

        using (var form = new Form())
        {
            ThemeTreeControl tree = Create(() => new ThemeTreeControl());
            tree.Dock = DockStyle.Fill;
            form.Controls.Add(tree);
            form.Show();
            tree.ThemeHandler = handler;
            tree.RootItem = handler.Theme;
            tree.SetFocusedItem(prop);

            ThemeFlexGrid grid = FindGrid(tree);
            Assert.True(grid.StartEditing(grid.Row, 1));
            var editor = Assert.IsType<ColorEditor>(grid.Editor);
            Assert.NotNull(editor.DropDownForm);
            editor.Value = Color.SeaGreen;
            grid.FinishEditing(false);
        }

        ThemeValueInfo info = ThemeValueInfo.Create((ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor"));
        Assert.Equal(Color.SeaGreen.ToArgb(), ((Color)info.Value).ToArgb());
    }
}
