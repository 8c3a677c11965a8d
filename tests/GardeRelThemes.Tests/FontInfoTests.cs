using System.Drawing;
using System.Drawing.Text;
using GardeRel.Utils;
using Xunit;

// The font name drop-down's list of installed fonts, enumerated once per process.
public class FontInfoTests
{
    [Fact]
    public void InstalledFontsListTheSystemsFamilies()
    {
        string family;
        using (var fonts = new InstalledFontCollection())
            family = fonts.Families[0].Name;

        FontInfo info = FontInfoCollection.InstalledFonts.FindByName(family.ToUpperInvariant());
        Assert.NotNull(info);
        Assert.Equal(family, info.Name);
        Assert.Contains(FontStyle.Regular, info.Styles);
        Assert.NotEmpty(info.Charsets);
    }
}
