using System;
using System.ComponentModel;
using System.Windows.Forms;
using GardeRel.Controls;
using GardeRel.Controls.PreviewPrimitives;
using Xunit;

// This edition's settings pane of the preview forms: its editors show the previews' settings and write them back.
public class SettingsUserControlTests
{
    // The pane's editors and the grid are licensed controls: the first made in a process answers "not licensed".
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    [Fact]
    public void ACheckBoxShowsAndSetsTheChartsLegend()
    {
        MainFormStart.Start();
        using (C1ChartPrimitive chart = Create(() => new C1ChartPrimitive()))
        using (SettingsUserControl settings = Create(() => new SettingsUserControl()))
        {
            var showLegend = (C1.Win.Input.C1CheckBox)settings.Controls.Find("chkChart2dShowLegend", true)[0];
            Assert.False(showLegend.Enabled);
            chart.LegendVisible2D = true;
            settings.C1Chart = chart;
            Assert.True(showLegend.Enabled);
            Assert.True(showLegend.Checked);

            int changes = 0;
            settings.PropertiesChanged += (s, e) => changes++;
            showLegend.Checked = false;
            Assert.False(chart.LegendVisible2D);
            Assert.Equal(1, changes);
        }
    }

    [Fact]
    public void ACaptionOpensItsSectionAndClosesTheOthers()
    {
        MainFormStart.Start();
        using (var form = new Form())
        using (SettingsUserControl settings = Create(() => new SettingsUserControl()))
        {
            settings.Dock = DockStyle.Fill;
            form.Controls.Add(settings);
            form.Show();
            Control flexPanel = settings.lblFlexGrid.Parent;
            Control chartPanel = settings.lblChart.Parent;
            Assert.Equal(settings.lblChart.Height, chartPanel.Height);

            int selected = 0;
            settings.SelectedPageChanged += (s, e) => selected++;
            settings.LabelCaption_Click(settings.lblChart, EventArgs.Empty);
            Assert.Same(settings.lblChart, settings.SelectedLabel);
            Assert.Equal(1, selected);
            Assert.Equal(DockStyle.Fill, chartPanel.Dock);
            Assert.Equal(DockStyle.None, flexPanel.Dock);
            Assert.Equal(settings.lblFlexGrid.Height, flexPanel.Height);
        }
    }

    // A view button writes to its preview: without one it cannot be clicked.
    [Fact]
    public void AViewButtonIsDisabledWithoutItsPreview()
    {
        MainFormStart.Start();
        using (SettingsUserControl settings = Create(() => new SettingsUserControl()))
            Assert.False(settings.Controls.Find("btnFlexSubtotalStyles", true)[0].Enabled);
    }
}
