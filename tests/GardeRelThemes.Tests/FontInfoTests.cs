using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using GardeRel.Controls;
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

    class FontList : FontListBox
    {
        public void Draw(DrawItemEventArgs e) { OnDrawItem(e); }
    }

    // A list box asks for index -1 (no row) to draw its focus when nothing is selected.
    [Fact]
    public void TheFontListDrawsIndexMinusOneWithoutARow()
    {
        using (var list = new FontList())
        using (var bitmap = new Bitmap(100, 20))
        using (Graphics g = Graphics.FromImage(bitmap))
            list.Draw(new DrawItemEventArgs(g, list.Font, new Rectangle(0, 0, 100, 20), -1, DrawItemState.Focus));
    }
}
