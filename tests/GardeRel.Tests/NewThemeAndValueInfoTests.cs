using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Dialogs;
using Xunit;

// The new-theme dialog ThemeHandler opens (074's, read for this edition) and the value info the theme
// tree shows (its names read as 167's).
public class NewThemeAndValueInfoTests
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

    [Fact]
    public void CreatesANewThemeInTheDialogAndSavesIt()
    {
        ThemeHandler handler = Start();
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            Form dialog = Application.OpenForms.OfType<CreateNewThemeDialog>().FirstOrDefault();
            if (dialog == null || !dialog.Visible)
                return;
            timer.Stop();
            dialog.Controls.Find("tbThemeName", true)[0].Text = "Fresh";
            ((IButtonControl)dialog.AcceptButton).PerformClick();
        };
        timer.Start();
        Assert.True(handler.NewTheme(MainForm.Instance));
        timer.Dispose();

        Assert.Equal("Fresh", handler.Theme.Name);
        Assert.Null(handler.FileName);
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".c1theme");
        Assert.True(handler.SaveTheme(MainForm.Instance, file));
        var back = new C1Theme();
        back.Load(file);
        Assert.Equal("Fresh", back.Name);
        File.Delete(file);
    }

    [Fact]
    public void ValueInfoGivesTheLibrarysValueSourceAndReference()
    {
        ThemeHandler handler = Start();
        Assert.True(handler.OpenTheme(MainForm.Instance, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ocean.c1theme"), false));
        var prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Labels\ForeColor");
        ThemeItem target = prop.Ref;
        Assert.NotNull(target);

        ThemeValueInfo info = ThemeValueInfo.Create(prop);
        Assert.Equal(ThemeValueType.Ref, info.ValueType);
        PropState state = info.ToPropState();
        Assert.Equal(ValueSource.Reference, state.ValueSource);
        Assert.Same(target, state.Ref);

        // A value of its own drops the reference.
        Assert.True(handler.ChangePropValue(prop, Color.Gold));
        prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Labels\ForeColor");
        state = ThemeValueInfo.Create(prop).ToPropState();
        Assert.Equal(ValueSource.Value, state.ValueSource);
        Assert.Null(state.Ref);
        Assert.Equal(Color.Gold, state.Value);
    }
}
