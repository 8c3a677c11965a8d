using System.Drawing;
using C1.Win.Document;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Pdf.Actions;
using GrapeCity.Documents.Pdf.Annotations;
using Xunit;
using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;

// The PDF document source's links (built with the export group, -p:ExportTrial=true): outline and annotation targets
// resolved to pages of the loaded document, and the page's link areas hit-tested at 96 dpi.
public class PdfSourceTests
{
    [Fact]
    public void NamedDestinationResolvesToItsPageAndPoint()
    {
        var doc = new GcPdfDocument();
        doc.NewPage();
        var second = doc.NewPage();
        doc.NamedDestinations["ch2"] = new DestinationXYZ { Page = second, Left = 10, Top = 20 };

        var target = Assert.IsType<C1LinkTargetPage>(C1PdfDocumentSource.CreateLinkTarget(doc, null, new DestinationRef("ch2")));
        Assert.Equal(1, target.PageIndex);
        Assert.Equal(new Rect(10, 20, 0, 0), target.PageBounds);
        Assert.Null(C1PdfDocumentSource.CreateLinkTarget(doc, null, new DestinationRef("missing")));
    }

    [Fact]
    public void ActionWinsOverDestinationAndPageIndexMustExist()
    {
        var doc = new GcPdfDocument();
        var page = doc.NewPage();

        Assert.Null(C1PdfDocumentSource.CreateLinkTarget(doc, new ActionURI(""), new DestinationFit { Page = page }));
        var file = Assert.IsType<C1LinkTargetFile>(C1PdfDocumentSource.CreateLinkTarget(doc, new ActionURI("http://example.com/"), new DestinationFit { Page = page }));
        Assert.Equal("http://example.com/", file.FileName);
        Assert.Null(C1PdfDocumentSource.CreateLinkTarget(doc, null, new DestinationFit { PageIndex = 1 }));
    }

    [Fact]
    public void LinkAnnotationIsHitAtNinetySixDpi()
    {
        var doc = new GcPdfDocument();
        var page = doc.NewPage();
        // One inch in from the top left corner, one inch wide and half an inch tall: (96, 96, 96, 48) at 96 dpi.
        page.Annotations.Add(new LinkAnnotation { Rect = new RectangleF(72, 72, 72, 36), Action = new ActionURI("http://example.com/"), Contents = "Example" });

        var map = new RenderPdfFragment.PdfPageAnnotationsMap();
        map.Build(page);

        var link = map.HitTest(new Point(150, 120));
        Assert.NotNull(link);
        Assert.Equal("http://example.com/", Assert.IsType<C1LinkTargetFile>(link.LinkTarget).FileName);
        Assert.Null(map.HitTest(new Point(150, 150)));
    }
}
