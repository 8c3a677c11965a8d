using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using C1.Win.Document;
using C1.Win.Document.Export;
using Xunit;
using Rect = C1.Win.Interop.Rect;

// Pages exported through the CSV filter: the text of each object at its place.
public class ExportCsvTests
{
    class SyncContext : IExecutionContext
    {
        public System.Threading.CancellationToken CancellationToken { get { return System.Threading.CancellationToken.None; } }
        public bool OnLongOperation(double complete, bool canCancel) { return true; }
    }

    [Fact]
    public void CsvFilter_ParagraphsOnAPage_AreWrittenInTheirOrder()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var page = new C1Page(doc) { FullWidth = 816, FullHeight = 1056 };
        var sectionFragment = new RenderSectionFragment(section) { Bounds = new Rect(0, 0, 816, 1056) };
        page.Fragments.Add(sectionFragment);
        string[] texts = { "Upper", "Lower" };
        for (int i = 0; i < texts.Length; i++)
        {
            var paragraph = new RenderParagraph();
            paragraph.Content.Add(new RenderParagraphText { Text = texts[i] });
            paragraph.Style.FontSize = 12;
            paragraph.Style.ForeColor = Color.Black;
            section.ChildObjects.Add(paragraph);
            sectionFragment.ChildFragments.Add(new RenderParagraphFragment(paragraph) { Bounds = new Rect(96, 96 + 48 * i, 288, 24), Length = -1 });
        }
        var ms = new MemoryStream();
        var filter = new CsvFilter { Stream = ms };
        filter.Document = doc;
        filter.Pages = new List<C1Page> { page };
        filter.Export(new SyncContext());

        string csv = Encoding.UTF8.GetString(ms.ToArray());
        Assert.True(csv.IndexOf("Upper") >= 0 && csv.IndexOf("Lower") > csv.IndexOf("Upper"), csv);
    }

    [Fact]
    public void CsvFilter_ValueWithALineBreak_IsQuoted()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var page = new C1Page(doc) { FullWidth = 816, FullHeight = 1056 };
        var sectionFragment = new RenderSectionFragment(section) { Bounds = new Rect(0, 0, 816, 1056) };
        page.Fragments.Add(sectionFragment);
        var value = new RenderValue();
        value.SetValue("Two\nLines", "Two\nLines", null);
        section.ChildObjects.Add(value);
        sectionFragment.ChildFragments.Add(new RenderValueFragment(value) { Bounds = new Rect(96, 96, 288, 24) });
        var ms = new MemoryStream();
        var filter = new CsvFilter { Stream = ms };
        filter.Document = doc;
        filter.Pages = new List<C1Page> { page };
        filter.Export(new SyncContext());

        string csv = Encoding.UTF8.GetString(ms.ToArray());
        Assert.Contains("\"Two\nLines\"", csv);
    }

    [Fact]
    public void CsvFilter_CurrencyWithTwoGroupSizes_GivesAGroupedFormat()
    {
        var nfi = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
        nfi.CurrencyGroupSizes = new[] { 3, 2 };
        Assert.StartsWith("$#,##,##0.00;", CsvFilter.GetCurrencyFormat(nfi));
    }
}
