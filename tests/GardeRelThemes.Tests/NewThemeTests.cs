using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Dialogs;
using Xunit;

// A new theme made in the dialog ThemeHandler opens, then saved.
public class NewThemeTests
{
    [Fact]
    public void CreatesANewThemeInTheDialogAndSavesIt()
    {
        MainFormStart.Start();
        ThemeHandler handler = new ThemeHandler();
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
        Assert.True(handler.NewTheme(MainForm.Instance));
        timer.Dispose();

        Assert.Equal("Lagoon", handler.Theme.Name);
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".c1theme");
        Assert.True(handler.SaveTheme(MainForm.Instance, file));
        var back = new C1Theme();
        back.Load(file);
        Assert.Equal("Lagoon", back.Name);
        File.Delete(file);
    }
}
