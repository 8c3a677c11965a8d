using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Chart3D;
using Xunit;

public class WizardTests
{
    static T Find<T>(Control parent, string text) where T : Control
    {
        foreach (Control c in parent.Controls)
        {
            if (c is T && c.Text == text)
                return (T)c;
            T inner = Find<T>(c, text);
            if (inner != null)
                return inner;
        }
        return null;
    }

    [Fact]
    public void Properties_GalleryChoiceIsAppliedOnOK()
    {
        C1Chart3D chart = new C1Chart3D();
        chart.ChartGroups[0].ChartData.Set = new Chart3DDataSetGrid(0, 0, 1, 1, new double[3, 3]);
        chart.ChartGroups[0].ChartType = Chart3DTypeEnum.Surface;
        chart.ChartArea.View.RotationZ = 100;

        bool seen = false, surfaceShown = false;
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f is Chart3DWizard && f.Visible && !seen)
                {
                    seen = true;
                    timer.Stop();
                    surfaceShown = Find<RadioButton>(f, "Surface").Checked;
                    Find<RadioButton>(f, "Bar").Checked = true;
                    Find<CheckBox>(f, "Drop lines").Checked = true;
                    ((Button)f.AcceptButton).PerformClick();
                    return;
                }
            }
        };
        timer.Start();
        DialogResult result = chart.ShowProperties();
        timer.Dispose();

        Assert.True(seen, "the dialog did not open");
        // the gallery showed the chart as it was
        Assert.True(surfaceShown);
        Assert.Equal(DialogResult.OK, result);
        Assert.Equal(Chart3DTypeEnum.Bar, chart.ChartGroups[0].ChartType);
        Assert.True(chart.ChartGroups[0].Elevation.DropLines);
        // the view is kept
        Assert.Equal(100, chart.ChartArea.View.RotationZ);
    }
}
