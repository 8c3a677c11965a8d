using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Controls;
using GardeRel.Controls.ThemeTree;
using GardeRel.Controls.ThemeTree.Editors;
using Xunit;

// The theme tree: a colour changed through the colour editor the tree makes for the colour's row.
public class TreeColorEditorTests
{
    static ThemeHandler Start()
    {
        lock (typeof(DesignerTests))
        {
            if (MainForm.Instance == null)
            {
                DesignerData.Init();
                MainForm.Instance = MainFormTests.NewMainForm();
            }
        }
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
        Assert.True(handler.OpenTheme(MainForm.Instance, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ocean.c1theme"), false));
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

    // The colour's drop-down opens on the tab of the list that holds the colour: System for a system colour, Web for a web one.
    [Fact]
    public void ColourDropDownOpensOnTheTabOfItsColoursList()
    {
        ThemeHandler handler = Start();
        Assert.True(handler.OpenTheme(MainForm.Instance, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ocean.c1theme"), false));
        var prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");
        Create(() => new ColorEditor()).Dispose();

        using (ThemeTreeControl tree = Create(() => new ThemeTreeControl()))
        {
            tree.ThemeHandler = handler;
            tree.RootItem = handler.Theme;
            tree.SetFocusedItem(prop);
            using (var host = new Form())
            {
                var editor = (ColorEditor)tree.FocusedItemEditor.CreateValueEditor();
                editor.Link = new ThemeItemEditorLink(tree.FocusedItemEditor);
                host.Controls.Add(editor);
                host.Show();
                foreach (var shown in new[] { Tuple.Create(SystemColors.Window, ShowColors.SystemColors), Tuple.Create(Color.Crimson, ShowColors.Web) })
                {
                    editor.Value = shown.Item1;
                    editor.OpenDropDown();
                    EditorDockingTab tab = editor.DropDownForm.Controls.OfType<EditorDockingTab>().Single();
                    Assert.Equal(shown.Item2, ((ColorListBox)tab.SelectedTab.Controls[0]).ShowColors);
                    editor.CloseDropDown(false);
                }
            }
        }
    }
}
