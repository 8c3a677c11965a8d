using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Controls.PreviewControls;
using GardeRel.Controls.ThemeTree;
using GardeRel.Dialogs;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The designer's main form as a user meets it: started with a theme on the command line, a colour changed and
// saved, then a new theme made from the start page and saved. The steps run in their order on one form.
[TestCaseOrderer("MainFormTests+StepOrderer", "GardeRelThemes.Tests")]
public class MainFormTests
{
    public class StepOrderer : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }

    static readonly string s_sea = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".c1theme");

    static MainForm Form
    {
        get
        {
            MainForm form = MainFormStart.Start();
            if (!form.Visible)
            {
                // Program.Main with /open:<file>: the form opens the file when it is first shown.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sea.c1theme"), s_sea, true);
                var programParams = new ProgramParams();
                typeof(ProgramParams).GetField("_fileToOpen", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(programParams, s_sea);
                typeof(DesignerData).GetField("s_ProgramParams", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, programParams);
                form.Show();
                Application.DoEvents();
            }
            return form;
        }
    }

    static ThemePreviewBase Preview(MainForm form)
    {
        return form.Controls.Find("pnlPreviewContainer", true)[0].Controls.OfType<ThemePreviewBase>().SingleOrDefault();
    }

    [Fact]
    public void Step1_StartsWithTheThemeInTheTreeAndAPreview()
    {
        MainForm form = Form;
        ThemeHandler handler = form.ThemeHandler;
        Assert.Equal("Sea", handler.Theme.Name);
        Assert.Equal(s_sea, handler.FileName);
        var tree = (ThemeTreeControl)form.Controls.Find("ttcMain", true)[0];
        Assert.Same(handler.Theme, tree.RootItem);
        Assert.Equal("BaseThemeProperties", tree.FocusedItemName);
        // The base properties have no preview of their own; an item of the WinForms section shows its preview in the theme's colours.
        Assert.Null(Preview(form));
        tree.FocusedItemName = @"WinForms\Containers\BackColor";
        ThemePreviewBase preview = Preview(form);
        Assert.NotNull(preview);
        Assert.True(preview.Visible);
        Assert.Equal(Color.Azure.ToArgb(), preview.BackColor.ToArgb());
    }

    [Fact]
    public void Step2_AChangedColourReachesThePreviewAndTheSavedFile()
    {
        MainForm form = Form;
        ThemeHandler handler = form.ThemeHandler;
        var prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");
        Assert.True(handler.ChangePropValue(prop, Color.Coral));
        Assert.Equal(Color.Coral.ToArgb(), Preview(form).BackColor.ToArgb());

        Assert.True(handler.SaveTheme(form));
        Assert.False(handler.Modified);
        var back = new C1Theme();
        back.Load(s_sea);
        Assert.Equal(Color.Coral.ToArgb(), back.GetColor(@"WinForms\Containers\BackColor").ToArgb());
    }

    [Fact]
    public void Step3_ANewThemeFromTheStartPageIsSaved()
    {
        MainForm form = Form;
        // Closing the theme brings the start page back.
        typeof(MainForm).GetMethod("DoClose", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
        Control link = form.Controls.Find("lnkCreateNewTheme", true).Single();
        Assert.True(link.Visible);

        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            Form dialog = Application.OpenForms.OfType<CreateNewThemeDialog>().FirstOrDefault();
            if (dialog == null || !dialog.Visible)
                return;
            timer.Stop();
            dialog.Controls.Find("tbThemeName", true)[0].Text = "Lagoon";
            ((IButtonControl)dialog.AcceptButton).PerformClick();
        };
        timer.Start();
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
        timer.Dispose();

        ThemeHandler handler = form.ThemeHandler;
        Assert.Equal("Lagoon", handler.Theme.Name);
        Assert.Empty(form.Controls.Find("lnkCreateNewTheme", true));
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".c1theme");
        Assert.True(handler.SaveTheme(form, file));
        var back = new C1Theme();
        back.Load(file);
        Assert.Equal("Lagoon", back.Name);
        File.Delete(file);
    }
}
