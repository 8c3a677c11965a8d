using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexReport.FlexChart;
using C1.Win.FlexReport.FlexDesigner;
using Xunit;

// A FlexChart field in the report the designer shows gets the chart field's designer (which draws a sample chart of
// the field's groups and series), not the plain field designer.
public class ChartFieldDesignerTests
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
    public void Designer_FlexChartField_GetsTheChartFieldDesigner()
    {
        var report = Licensed(() => new C1FlexReport());
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        Section header = report.Sections.Header;
        header.Visible = true;
        header.Height = 3000;
        var field = new FlexChartField { Name = "SalesChart", Left = 0, Top = 0, Width = 6000, Height = 2800 };
        field.CategoryGroups.Add(new DataGroup { Name = "ByCategory", GroupExpression = "Category" });
        field.Series.Add(new Series { Name = "Amounts", YExpression = "Sum(Amount)" });
        header.Fields.Add(field);

        using (var form = new Form())
        using (var designer = Licensed(() => new C1FlexReportDesigner()))
        {
            designer.Dock = DockStyle.Fill;
            form.Controls.Add(designer);
            designer.Report = report;
            form.Size = new System.Drawing.Size(800, 600);
            form.Show();
            Application.DoEvents();

            Assert.IsType<FlexChartFieldDesigner>(designer.ObjectDesigners[field]);
        }
    }
}
