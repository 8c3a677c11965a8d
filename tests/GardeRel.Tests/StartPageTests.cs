using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Controls;
using GardeRel.Dialogs;
using Xunit;

// The start page: its topic bar's links create a theme (through the new-theme dialog) or open a recent one.
public class StartPageTests
{
    static void Click(Control parent, string text)
    {
        LinkLabel link = All(parent).OfType<LinkLabel>().First(l => l.Text == text);
        typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
    }

    static Control[] All(Control parent)
    {
        return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
    }

    // The command holder on the page is licensed: the first made in a process answers "not licensed".
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (System.ComponentModel.LicenseException) { return create(); }
    }

    [Fact]
    public void CreatesANewThemeFromTheStartPageAndSavesIt()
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
        string recent = Path.Combine(Path.GetTempPath(), "recent.c1theme");
        string opened = null;
        bool done = false;
        using (var form = new Form())
        using (var page = Create(() => new StartPageControl()))
        {
            page.ThemeHandler = handler;
            page.RecentFiles = new System.Collections.Generic.List<string> { recent };
            page.CreateTheme = () => handler.NewTheme(form);
            page.OpenRecent = file => { opened = file; return true; };
            page.Done += (s, e) => done = true;
            page.Dock = DockStyle.Fill;
            form.Controls.Add(page);
            form.Show();
            Application.DoEvents();

            // The recent themes page lists the file by name; its link opens it by path.
            Click(page, "recent.c1theme");
            Assert.Equal(recent, opened);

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
            Click(page, "Create new theme...");
            timer.Dispose();
        }

        Assert.True(done);
        Assert.Equal("FromStart", handler.Theme.Name);
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".c1theme");
        Assert.True(handler.SaveTheme(MainForm.Instance, file));
        var back = new C1Theme();
        back.Load(file);
        Assert.Equal("FromStart", back.Name);
        File.Delete(file);
    }
}
