using System.Drawing;
using System.Windows.Forms;
using C1.Win.TouchToolKit;
using Xunit;

public class DetachTests
{
    [Fact]
    public void DetachingTheZoomGivesTheFormItsControlsBackUnzoomed()
    {
        C1Zoom zoom;
        try { zoom = new C1Zoom(); }
        catch (System.ComponentModel.LicenseException) { zoom = new C1Zoom(); }
        var form = new Form { ClientSize = new Size(360, 240) };
        var button = new Button { Text = "OK", Location = new Point(80, 48), Size = new Size(75, 25) };
        form.Controls.Add(button);
        zoom.Target = form;
        form.Show();
        Application.DoEvents();
        zoom.ZoomFactor = 2f;
        Assert.NotSame(form, button.Parent);

        zoom.Target = null;
        Assert.Same(form, button.Parent);
        Assert.Single(form.Controls);
        Assert.Equal(new Rectangle(80, 48, 75, 25), button.Bounds);
        form.Close();
    }
}
