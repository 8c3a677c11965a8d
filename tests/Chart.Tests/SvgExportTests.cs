using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using C1.Chart;
using C1.Win.Chart;
using Xunit;

public class SvgExportTests
{
    public class Sale
    {
        public string Month { get; set; }
        public double Sales { get; set; }
    }

    static List<Sale> Sales(params double[] values)
    {
        return values.Select((v, i) => new Sale { Month = "M" + i, Sales = v }).ToList();
    }

    static XDocument Save(FlexChartBase chart)
    {
        var ms = new MemoryStream();
        chart.SaveImage(ms, ImageFormat.Svg, 401, 301);
        return XDocument.Parse(System.Text.Encoding.UTF8.GetString(ms.ToArray()));
    }

    static void AssertNumbersUsePoints(XDocument svg)
    {
        foreach (var el in svg.Descendants())
        {
            foreach (var name in new[] { "d", "font-size" })
            {
                var a = el.Attribute(name);
                Assert.True(a == null || !a.Value.Contains(","), name + "=\"" + a?.Value + "\"");
            }
            var t = el.Attribute("transform");
            // rotate(angle,cx,cy): three numbers, split by commas only.
            Assert.True(t == null || t.Value.Split(',').Length == 3, "transform=\"" + t?.Value + "\"");
        }
    }

    [Fact]
    public void SvgUnderACommaDecimalCultureKeepsDecimalPoints()
    {
        var culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            FlexPie pie;
            // The first control of a process reports the missing licence; later ones run unlicensed.
            try { pie = new FlexPie(); }
            catch (LicenseException) { pie = new FlexPie(); }
            pie.Binding = "Sales";
            pie.BindingName = "Month";
            // Slices, and a single value that makes a whole circle.
            pie.DataSource = Sales(1, 2, 2.3);
            AssertNumbersUsePoints(Save(pie));
            pie.DataSource = Sales(5);
            AssertNumbersUsePoints(Save(pie));
            pie.InnerRadius = 0.4;
            pie.DataSource = Sales(1, 2, 2.3);
            AssertNumbersUsePoints(Save(pie));
            pie.DataSource = Sales(5);
            AssertNumbersUsePoints(Save(pie));

            FlexChart chart;
            try { chart = new FlexChart(); }
            catch (LicenseException) { chart = new FlexChart(); }
            chart.DataSource = Sales(1, 2, 2.3);
            chart.BindingX = "Month";
            chart.Series.Add(new Series { Binding = "Sales" });
            chart.AxisX.LabelAngle = 33.5;
            var svg = Save(chart);
            Assert.Contains(svg.Descendants(), el => el.Attribute("transform") != null);
            AssertNumbersUsePoints(svg);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
