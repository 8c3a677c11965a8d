using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using C1.Win.FlexReport;
using Xunit;

// The designer control (C1FlexReportDesigner) on the example's report definition (examples/FlexReport/Sales.flxr):
// it opens the definition, lists its sections and fields, moves a selected field and the saved file has it moved.
public class DesignerJobTests
{
    static T Licensed<T>(Func<T> make)
    {
        try
        {
            return make();
        }
        catch (LicenseException)
        {
            // The first licence check of the process answers "No License"; the object is then made as the licensing allows.
            return make();
        }
    }

    [Fact]
    public void OpensListsMovesAndSavesAField()
    {
        var report = Licensed(() => new C1FlexReport());
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        using (var form = new Form())
        using (var designer = Licensed(() => new C1FlexReportDesigner()))
        {
            designer.Dock = DockStyle.Fill;
            form.Controls.Add(designer);
            designer.Report = report;
            form.Size = new System.Drawing.Size(800, 600);
            form.Show();
            Application.DoEvents();

            var sections = designer.Report.Sections.Cast<Section>().Select(s => s.Name).ToList();
            Assert.Contains("Detail", sections);
            Assert.Contains("PageFooter", sections);
            var fields = designer.Report.Fields.Cast<FieldBase>().Select(f => f.Name).ToList();
            Assert.Contains("ProductName", fields);
            Assert.Contains("PageNumber", fields);

            FieldBase field = designer.Report.Fields["ProductName"];
            double left = field.Left, top = field.Top;
            Assert.True(designer.SelectField(field, true, true));
            // The designer moves in its own units (1/96 inch): 20 right and 4 down are 300 and 60 twips of the report.
            Assert.True(designer.MoveSelection(20, 4));
            Assert.Equal(left + 300, field.Left, 3);
            Assert.Equal(top + 60, field.Top, 3);

            string saved = Path.Combine(Path.GetTempPath(), "FlexDesigner.Tests." + Guid.NewGuid().ToString("N") + ".flxr");
            try
            {
                designer.Report.Save(saved);
                var reread = Licensed(() => new C1FlexReport());
                reread.Load(saved, "SalesByCategory");
                FieldBase again = reread.Fields["ProductName"];
                Assert.Equal(left + 300, again.Left, 3);
                Assert.Equal(top + 60, again.Top, 3);
            }
            finally
            {
                File.Delete(saved);
            }
        }
    }

    [Fact]
    public void DeletingAddedSubSectionsSelectsTheRightSection()
    {
        var report = Licensed(() => new C1FlexReport());
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        using (var designer = Licensed(() => new C1FlexReportDesigner()))
        {
            designer.Report = report;
            Section footer = designer.Report.Sections.Cast<Section>().First(s => s.Name == "Footer");
            Section pageHeader = designer.Report.Sections.Cast<Section>().First(s => s.Name == "PageHeader");
            designer.DoAddSubSection(footer, 300);
            designer.DoAddSubSection(pageHeader, 300);
            // The footer's new sub-section (the last band) first, then the page header's, which lies before it.
            Assert.True(designer.SelectSubSection(footer.SubSections[1], true, true));
            Assert.True(designer.SelectSubSection(pageHeader.SubSections[1], false, false));
            designer.DoDeleteSelection();
            Assert.Equal(1, footer.SubSections.Count);
            Assert.Equal(1, pageHeader.SubSections.Count);
            Assert.Equal("Footer", designer.SelectedSections.Single().Name);
        }
    }

    [Fact]
    public void SelectingASelectedSectionAgainListsItOnce()
    {
        var report = Licensed(() => new C1FlexReport());
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        using (var designer = Licensed(() => new C1FlexReportDesigner()))
        {
            designer.Report = report;
            Section detail = designer.Report.Sections.Cast<Section>().First(s => s.Name == "Detail");
            Assert.True(designer.SelectSection(detail, true, true));
            Assert.True(designer.SelectSection(detail, false, true));
            Assert.Single(designer.SelectedSections);
        }
    }

    [Fact]
    public void LighteningPureRedKeepsItsHue()
    {
        // Pure red's hue is the end of the hue circle, which is its start again.
        var red = C1.Win.FlexReport.FlexDesigner.Koler.KoLighten(C1.Util.DX.ColorF.FromArgb(255, 255, 0, 0), 1.0);
        Assert.Equal(System.Drawing.Color.Red.ToArgb(), red.ToColor().ToArgb());
    }
}
