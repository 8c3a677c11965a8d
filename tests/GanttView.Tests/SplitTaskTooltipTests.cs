using System;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.SuperTooltip;
using Xunit;

// The split-task tooltip the chart shows while a task is being split: the shared super tooltip
// (C1.Framework) names the task under the mouse, holds the tip's image by key, and is cleared on hide.
public class SplitTaskTooltipTests
{
    [Fact]
    public void SplitTaskTooltipNamesTaskAndClearsOnHide()
    {
        var p = GanttViewTests.CreateProject();
        try
        {
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var tooltip = (C1SuperTooltip)typeof(C1.Win.GanttView.RenvaLin).GetField("_superTooltip", flags).GetValue(p.View);
            var chart = (Control)typeof(C1.Win.GanttView.RenvaLin).GetField("_chart", flags).GetValue(p.View);
            Assert.NotNull(tooltip.Images["SplitTask"]);

            p.View.ShowSplitTaskSuperTooltip(p.Build, p.Build.Start.Value.AddDays(1));
            Assert.Contains("Split Task: Build", tooltip.GetToolTip(chart));

            p.View.HideSplitTaskSuperTooltip();
            Assert.Equal(string.Empty, tooltip.GetToolTip(chart));
        }
        finally { p.Form.Dispose(); }
    }
    // The mouse over the chart where no bar is (below the last task) is the empty area, which shows no
    // task's tooltip (it read the tooltip of the missing task and ended the program).
    [Fact]
    public void MouseOverTheChartsEmptyAreaShowsNoTaskTooltip()
    {
        var p = GanttViewTests.CreateProject();
        try
        {
            var chart = (Control)typeof(C1.Win.GanttView.RenvaLin).GetField("_chart", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p.View);
            var onMouseMove = typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic);
            onMouseMove.Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.None, 0, chart.Width - 5, chart.Height - 5, 0) });
        }
        finally { p.Form.Dispose(); }
    }
}
