using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using GardeRel.Controls.ThemeTree.Editors;
using Xunit;

// This edition's thickness settings (four side boxes and "All"), on the input panel.
public class ThicknessSettingsControlTests
{
    [Fact]
    public void UnequalSidesAreEachKeptAndEqualOnesCheckAll()
    {
        ThicknessSettingsControl settings;
        // The input panel is a licensed control: the first made in a process answers "not licensed".
        try { settings = new ThicknessSettingsControl(); }
        catch (LicenseException) { settings = new ThicknessSettingsControl(); }
        using (settings)
        {
            PropertyInfo value = typeof(ThicknessSettingsControl).GetProperty("Value", BindingFlags.NonPublic | BindingFlags.Instance);
            var all = (C1.Win.InputPanel.InputCheckBox)typeof(ThicknessSettingsControl).GetField("cbAll", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(settings);

            value.SetValue(settings, new Padding(1, 2, 3, 4));
            Assert.Equal(new Padding(1, 2, 3, 4), value.GetValue(settings));
            Assert.False(all.Checked);

            value.SetValue(settings, new Padding(5));
            Assert.Equal(new Padding(5), value.GetValue(settings));
            Assert.True(all.Checked);
        }
    }
}
