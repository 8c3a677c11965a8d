using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using C1.C1Report;
using C1.Win.C1ReportDesigner;
using Xunit;

public class DesignerTests
{
    [Fact]
    public void DesignerLoadsDefinitionListsSectionsAndFieldsAndSavesAChange()
    {
        C1ReportDesigner designer;
        // the first designer of a process reports the missing licence; later ones run unlicensed
        try { designer = new C1ReportDesigner(); }
        catch (LicenseException) { designer = new C1ReportDesigner(); }

        C1Report report = ReportTests.Load(ReportTests.Sales());
        designer.Report = report;

        // the design surface lists the sections in print order, the group's header and footer around the detail
        var sections = Enumerable.Range(0, designer.GetSectionCount()).Select(i => designer.SI(i).Section.Name).ToArray();
        Assert.Equal(new[] { "Header", "PageHeader", "RegionHeader", "Detail", "RegionFooter", "PageFooter", "Footer" }, sections);
        Assert.Equal(new[] { "RegionCount", "RegionTotal" }, report.Sections["RegionFooter"].Fields.Cast<Field>().Select(f => f.Name).OrderBy(n => n));

        // align the footer's count to the total (the reference, selected last) and save
        designer.SelectedFields = new[] { report.Fields["RegionCount"], report.Fields["RegionTotal"] };
        designer.AlignSelectedFields(AlignOperationEnum.AlignLeft);
        Assert.True(designer.UndoStack.CanUndo);
        string file = Path.Combine(Path.GetTempPath(), "c1report-designer-" + Guid.NewGuid().ToString("N") + ".xml");
        try
        {
            report.Save(file);
            var reloaded = new C1Report();
            reloaded.Load(file, "Sales by Region");
            Assert.Equal(5000, reloaded.Fields["RegionCount"].Left);
            Assert.Equal(report.Fields.Count, reloaded.Fields.Count);
        }
        finally
        {
            File.Delete(file);
        }
    }
}
