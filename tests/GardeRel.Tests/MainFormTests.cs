using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Controls;
using GardeRel.Controls.PreviewControls;
using GardeRel.Controls.ThemeTree;
using GardeRel.Controls.ThemeTree.Editors;
using GardeRel.Dialogs;
using Xunit;

// The designer's own main form, made as Program.Main makes it: its first licensed control answers "No License" from the
// form's constructor (the first licence check of a process refuses), so the form is made again, as the licensing allows.
public class MainFormTests
{
    internal static MainForm Start()
    {
        lock (typeof(DesignerTests))
        {
            if (MainForm.Instance == null)
            {
                DesignerData.Init();
                MainForm.Instance = NewMainForm();
            }
        }
        return MainForm.Instance;
    }

    internal static MainForm NewMainForm()
    {
        try { return new MainForm(); }
        catch (LicenseException) { return new MainForm(); }
    }

    static string Ocean
    {
        get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ocean.c1theme"); }
    }

    static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true).Single();
    }

    static Control[] All(Control parent)
    {
        return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
    }

    // The main form as Program.Main starts it, with "/open:file" on the command line or none: a main form of its own (the
    // first one made in the process has met the licence refusal in Start), given the file as DesignerData.Init reads it
    // from the command line (here the test runner's), and shown (its Shown job: the start page, then the file).
    static MainForm Open(string fileToOpen)
    {
        Start();
        MainForm form = MainForm.Instance = NewMainForm();
        ProgramParams programParams = null;
        if (fileToOpen != null)
        {
            programParams = new ProgramParams();
            typeof(ProgramParams).GetField("_fileToOpen", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(programParams, fileToOpen);
        }
        typeof(DesignerData).GetField("s_ProgramParams", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, programParams);
        form.Show();
        Application.DoEvents();
        return form;
    }

    [Fact]
    public void StartsWithAThemeFileAndPreviewsAndSavesAColourChangedInItsTree()
    {
        MainForm form = Open(Ocean);
        ThemeHandler handler = form.ThemeHandler;
        Assert.Equal("Ocean", handler.Theme.Name);
        Assert.Contains("Ocean", form.Text);

        // The theme tree shows the opened theme, and the start page has given way to it.
        ThemeTreeControl tree = Find<ThemeTreeControl>(form, "ttcMain");
        Assert.Same(handler.Theme, tree.RootItem);
        Assert.Empty(form.Controls.OfType<StartPageControl>());

        // The focused colour's preview shows the theme's colours.
        var prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");
        tree.SetFocusedItem(prop);
        ThemePreviewBase preview = Find<Panel>(form, "pnlPreviewContainer").Controls.OfType<ThemePreviewBase>().Single();
        Assert.Equal(Color.LightBlue.ToArgb(), preview.BackColor.ToArgb());

        // A colour changed in the tree's colour editor goes into the theme, the preview and the saved file.
        ThemeItemEditor row = tree.FocusedItemEditor;
        using (var editor = Assert.IsType<ColorEditor>(row.CreateValueEditor()))
        {
            editor.Link = new ThemeItemEditorLink(row);
            editor.Value = Color.Crimson;
        }
        Assert.True(handler.Modified);
        Assert.Equal(Color.Crimson.ToArgb(), handler.Theme.GetColor(@"WinForms\Containers\BackColor").ToArgb());
        Assert.Equal(Color.Crimson.ToArgb(), preview.BackColor.ToArgb());

        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".c1theme");
        Assert.True(handler.SaveTheme(form, file));
        var back = new C1Theme();
        back.Load(file);
        Assert.Equal(Color.Crimson.ToArgb(), back.GetColor(@"WinForms\Containers\BackColor").ToArgb());
        File.Delete(file);
    }

    [Fact]
    public void CreatesANewThemeFromItsStartPageAndSavesIt()
    {
        MainForm form = Open(null);
        StartPageControl page = form.Controls.OfType<StartPageControl>().Single();

        // The new-theme dialog is filled in and accepted once it shows.
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            Form dialog = Application.OpenForms.OfType<CreateNewThemeDialog>().FirstOrDefault();
            if (dialog == null || !dialog.Visible)
                return;
            timer.Stop();
            dialog.Controls.Find("tbThemeName", true)[0].Text = "FromStart";
            ((IButtonControl)dialog.AcceptButton).PerformClick();
        };
        timer.Start();
        LinkLabel link = All(page).OfType<LinkLabel>().First(l => l.Text == "Create new theme...");
        typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        timer.Dispose();

        ThemeHandler handler = form.ThemeHandler;
        Assert.Equal("FromStart", handler.Theme.Name);
        Assert.Same(handler.Theme, Find<ThemeTreeControl>(form, "ttcMain").RootItem);
        Assert.Empty(form.Controls.OfType<StartPageControl>());

        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".c1theme");
        Assert.True(handler.SaveTheme(form, file));
        var back = new C1Theme();
        back.Load(file);
        Assert.Equal("FromStart", back.Name);
        File.Delete(file);
    }
}
