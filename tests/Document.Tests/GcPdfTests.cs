using System.Drawing;
using C1.Win.Document.Export;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.TextMap;
using Xunit;

// The GcPdf paths that build on the plain stand-in of the maker's PDF library: the filter's security options and
// the caret of a text hit test.
public class GcPdfTests
{
    [Fact]
    public void SecurityOptions_NoEncryption_ReadsBackAsStandard40()
    {
        // Once a PDF filter has security options the document is encrypted.
        var options = new PdfSecurityOptions { EncryptionType = PdfEncryptionType.NotPermit };
        Assert.Equal(PdfEncryptionType.Standard40, options.EncryptionType);
        options.EncryptionType = PdfEncryptionType.Aes128;
        Assert.Equal(PdfEncryptionType.Aes128, options.EncryptionType);
    }

    [Fact]
    public void HitTestCaret_StandsOnTheEdgeOfTheHitSide()
    {
        // A character box from (10,0) to (20,12): A bottom left, B top left, C top right, D bottom right.
        var bounds = new Quadrilateral(new PointF(10, 12), new PointF(10, 0), new PointF(20, 0), new PointF(20, 12));
        var leading = new HitTestInfo { Pos = new MapPos { IsTrailing = false }, Bounds = bounds }.GetCaretCoords();
        var trailing = new HitTestInfo { Pos = new MapPos { IsTrailing = true }, Bounds = bounds }.GetCaretCoords();

        Assert.Equal(new C1.Win.Interop.Point(10, 0), leading.Min);
        Assert.Equal(new C1.Win.Interop.Point(10, 12), leading.Max);
        Assert.Equal(new C1.Win.Interop.Point(20, 0), trailing.Min);
        Assert.Equal(new C1.Win.Interop.Point(20, 12), trailing.Max);
    }
}
