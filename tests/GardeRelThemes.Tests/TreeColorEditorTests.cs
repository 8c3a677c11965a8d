using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree;
using GardeRel.Controls.ThemeTree.Editors;
using Xunit;

// The theme tree of this edition (080's tree read with C1.Win.Themes): a colour changed through the colour editor
// the tree makes for the colour's row.
public class TreeColorEditorTests
{
    static ThemeHandler Start()
    {
        MainFormStart.Start();
        return new ThemeHandler();
    }

    // The grid and the editors are licensed controls: the first made in a process answers "not licensed".
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    [Fact]
    public void ChangesAColourThroughTheTreesColorEditor()
    {
        ThemeHandler handler = Start();
        Assert.True(handler.OpenTheme(MainForm.Instance, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sea.c1theme"), false));
        var prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");
        Create(() => new ColorEditor()).Dispose();

        using (ThemeTreeControl tree = Create(() => new ThemeTreeControl()))
        {
            tree.ThemeHandler = handler;
            tree.RootItem = handler.Theme;
            tree.SetFocusedItem(prop);
            ThemeItemEditor row = tree.FocusedItemEditor;
            Assert.Same(prop, row.ThemeItems[0]);

            // The value cell's editor, linked to its row as the tree's grid links it when the cell is edited.
            using (var editor = Assert.IsType<ColorEditor>(row.CreateValueEditor()))
            {
                editor.Link = new ThemeItemEditorLink(row);
                editor.Value = Color.Crimson;
                Assert.Equal(Color.Crimson.ToArgb(), editor.Value.Value.ToArgb());
            }
        }

        prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");
        ThemeValueInfo info = ThemeValueInfo.Create(prop);
        Assert.Equal(ThemeValueType.Const, info.ValueType);
        Assert.Equal(Color.Crimson.ToArgb(), ((Color)info.Value).ToArgb());
        Assert.True(handler.Modified);
    }

    // Typed text with an alpha past 255 is refused, as a channel past 255 is.
    [Fact]
    public void ColourTextWithAnAlphaOutOfRangeIsRefused()
    {
        Color c;
        Assert.False(GardeRel.Utils.Utils.TryParseColorFromDisplayText("300; 10; 20; 30", null, out c));
    }
}
