using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using GardeRel.Controls;
using C1.Win.C1Themes;
using GardeRel;
using GardeRel.Classes;
using GardeRel.Controls.BackgroundEditor;
using GardeRel.Controls.ThemeTree.Editors;
using Xunit;

// The tree's background editors: the solid editor's colour may be transparent only where the background allows it;
// the blend editor adds a gradient point and gives it back in the blend.
public class TreeBackgroundEditorTests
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

    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    [Fact]
    public void SolidColorIsTransparentOnlyWhereTheBackgroundAllowsIt()
    {
        ThemeHandler handler = Start();
        Assert.True(handler.OpenTheme(MainForm.Instance, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ocean.c1theme"), false));
        ThemeSectionPropBag section = handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor").ThemeSection;
        var background = new ThemeSolidBackground(Color.Teal);

        using (ThemeSolidBackgroundEditor editor = Create(() => new ThemeSolidBackgroundEditor()))
        {
            var colorEditor = (ColorEditor)editor.Controls.Find("ceSolidColor", true)[0];

            editor.Init(handler, section, BackgroundFlags.AllowTransparent, ThemeBackgroundType.Solid, background);
            Assert.True(colorEditor.AllowTransparent);

            editor.Init(handler, section, BackgroundFlags.None, ThemeBackgroundType.Solid, background);
            Assert.False(colorEditor.AllowTransparent);
            Assert.Equal(Color.Teal.ToArgb(), colorEditor.Value.Value.ToArgb());
        }
    }

    [Fact]
    public void BlendEditorAddsAPointBetweenTheSelectedOneAndTheNext()
    {
        ThemeHandler handler = Start();
        Assert.True(handler.OpenTheme(MainForm.Instance, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ocean.c1theme"), false));
        ThemeSectionPropBag section = handler.Theme.Children.GetItemByPath(@"WinForms\Containers\BackColor").ThemeSection;

        using (ThemeBlendEditor editor = Create(() => new ThemeBlendEditor()))
        {
            editor.Init(handler, section);
            editor.SetBlend(ThemeBlend.Default);
            int changes = 0;
            editor.Changed += (sender, e) => changes++;

            // The editor's Add button adds the point on its gradient strip.
            var points = (GradientPointsControl)editor.Controls.Find("gpeMain", true)[0];
            GradientPoint added = points.AddPoint();
            Assert.Same(added, points.SelectedPoint);
            Assert.Equal(1, changes);

            ThemeBlendItem[] items = editor.GetBlend().Cast<ThemeBlendItem>().ToArray();
            Assert.Equal(new[] { 0f, 0.5f, 1f }, items.Select(item => item.Position.Value).ToArray());
            Assert.Equal(new[] { 0f, 0.5f, 1f }, items.Select(item => item.Factor.Value).ToArray());
        }
    }
}
