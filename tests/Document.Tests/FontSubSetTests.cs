using C1.Util;
using C1.Util.DX.DirectWrite;
using C1.Win.Document.Util;
using Xunit;

// The export surface's font subset (DXFontSubSet on C1.Pdf's FontSubSet): a face's tables, names, style and PANOSE
// classification read from its installed font file.
public class FontSubSetTests
{
    [Fact]
    public void SubsetReadsTheFacesFamilyStyleAndPanoseFromItsFontFile()
    {
        using (var font = new System.Drawing.Font("DejaVu Sans", 10, System.Drawing.FontStyle.Bold))
        using (var face = new FontFace(font))
        {
            FontSubSet subSet = DXFontSubSet.GetFontSubSet(face, true);

            Assert.Equal("DejaVu Sans", subSet.FontFamilyName);
            Assert.True(subSet.CoreFontBold);
            Assert.False(subSet.CoreFontItalic);
            Assert.Equal(new FontKey("DejaVu Sans", true, false), subSet.FontKey);
            Assert.NotEqual(new byte[10], subSet.Panose);
            using (var glyf = subSet.GetFontTableStream("glyf"))
                Assert.True(glyf.Length > 0);
        }
    }

    [Fact]
    public void InfoSubsetHasNoGlyphTables()
    {
        using (var font = new System.Drawing.Font("DejaVu Sans", 10, System.Drawing.FontStyle.Italic))
        using (var face = new FontFace(font))
        {
            FontSubSet subSet = DXFontSubSet.GetFontSubSet(face, false);

            Assert.True(subSet.CoreFontItalic);
            Assert.Null(subSet.GetFontTableStream("glyf"));
        }
    }
}
