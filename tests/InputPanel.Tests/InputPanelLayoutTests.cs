using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.InputPanel;
using Xunit;

public class InputPanelLayoutTests
{
    // An auto-sized panel grows in height by its top and bottom padding, not by its left and right one.
    [Fact]
    public void AutoSizedPanelAddsItsVerticalPaddingToItsHeight()
    {
        GaldaZoPanel panel;
        // The panel checks its licence: the first of a process reports it, later ones run unlicensed.
        try { panel = new GaldaZoPanel(); }
        catch (LicenseException) { panel = new GaldaZoPanel(); }
        panel.AutoSize = true;
        panel.Padding = new Padding(0);
        panel.Items.Add(new InputLabel { Text = "Name" });
        using (var form = new Form())
        {
            form.Controls.Add(panel);
            form.Show();
            Application.DoEvents();
            var size = panel.Size;
            panel.Padding = new Padding(10, 0, 10, 0);
            Application.DoEvents();
            Assert.Equal(size.Height, panel.Height);
            panel.Padding = new Padding(0, 10, 0, 10);
            Application.DoEvents();
            Assert.Equal(size.Width, panel.Width);
            Assert.True(panel.Height >= size.Height + 20, "height " + panel.Height);
            // A size set from outside is replaced by the same fitted size.
            var fitted = panel.Size;
            panel.Size = new System.Drawing.Size(300, 300);
            Assert.Equal(fitted, panel.Size);
        }
    }
}
