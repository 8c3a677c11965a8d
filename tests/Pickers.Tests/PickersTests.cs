using System.Drawing.Text;
using System.Linq;
using C1.Win.Input.Pickers;
using Xunit;

public class PickersTests
{
    [Fact]
    public void FontPickerListsInstalledFontsAndPicksOne()
    {
        string[] names;
        using (var fonts = new InstalledFontCollection())
            names = fonts.Families.Select(f => f.Name).Distinct().OrderBy(n => n).ToArray();
        Assert.True(names.Length > 1);

        var picker = Controls.Create(() => new C1FontPicker());
        int changed = 0;
        picker.SelectedFontFamilyChanged += (s, e) => changed++;

        picker.SelectedFontFamily = names[0];
        Assert.Equal(names[0], picker.Text);

        // The spin picks the next font of the installed list; value and text follow.
        picker.SpinDown();
        Assert.Equal(names[1], picker.SelectedFontFamily);
        Assert.Equal(names[1], picker.Text);
        Assert.Equal(2, changed);
    }
}
