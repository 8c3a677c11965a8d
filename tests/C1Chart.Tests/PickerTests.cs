using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Chart;
using C1.Win.C1Chart.Designer;
using Xunit;

public class PickerTests
{
    /// <summary>
    /// Clicks the button and, once its editor is open, lets edit change the editor and close it.
    /// </summary>
    static void OpenAndEdit<TForm>(Button button, Action<TForm> edit) where TForm : Form
    {
        Timer timer = new Timer { Interval = 50 };
        bool done = false;
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
            {
                TForm editor = f as TForm;
                if (editor != null && editor.Visible && !done)
                {
                    done = true;
                    timer.Stop();
                    edit(editor);
                    editor.Close();
                    return;
                }
            }
        };
        timer.Start();
        button.PerformClick();
        timer.Dispose();
        Assert.True(done, "the editor did not open");
    }

    [Fact]
    public void LinePicker_OpenedOnASeriesLineStyle_ChangesThatStyle()
    {
        C1Chart chart = new C1Chart();
        ChartDataSeries series = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
        ChartLineStyle style = series.LineStyle;
        style.Color = Color.Red;
        style.Pattern = LinePatternEnum.Solid;
        style.Thickness = 1;

        using (Form host = new Form())
        {
            LineEditButton button = new LineEditButton();
            host.Controls.Add(button);
            host.Show();
            button.LineColor = style.Color;
            button.LinePattern = style.Pattern;
            button.LineWidth = style.Thickness;

            Color shown = Color.Empty;
            OpenAndEdit<LineEditorForm>(button, editor =>
            {
                shown = editor.LineColor;
                editor.LineColor = Color.Blue;
                editor.LinePattern = LinePatternEnum.Dash;
                editor.LineWidth = 3;
            });

            Assert.Equal(Color.Red, shown);
            // what the editor held when it closed is the button's now; the designer writes it back
            style.Color = button.LineColor;
            style.Pattern = button.LinePattern;
            style.Thickness = button.LineWidth;
        }
        Assert.Equal(Color.Blue, series.LineStyle.Color);
        Assert.Equal(LinePatternEnum.Dash, series.LineStyle.Pattern);
        Assert.Equal(3, series.LineStyle.Thickness);
    }
}
