using System;
using System.Drawing;
using System.IO;
using C1.Win.C1Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Controls.PreviewControls;
using Xunit;

// The previews' base (074's ThemePreviewBase, built for this designer): an active preview takes the theme's
// container colour when a theme opens and again when a colour is changed in it.
public class PreviewThemeTests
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
    public void AnActivePreviewTakesAChangedColour()
    {
        ThemeHandler handler = Start();
        using (var preview = new ThemePreviewBase())
        {
            preview.Handler = handler;
            preview.Active = true;
            Assert.True(handler.OpenTheme(MainForm.Instance, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ocean.c1theme"), false));
            var prop = (ColorProp)handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor");
            Assert.Equal(handler.Theme.GetColor(@"WinForms\Containers\BackColor").ToArgb(), preview.BackColor.ToArgb());

            Assert.True(handler.ChangePropValue(prop, Color.Crimson));
            Assert.Equal(Color.Crimson.ToArgb(), preview.BackColor.ToArgb());
        }
    }
}
