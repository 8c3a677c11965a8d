using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Chart;
using C1.Win.Chart;
using Xunit;

public class SunburstTests
{
    public class Node
    {
        public string Name { get; set; }
        public double Size { get; set; }
        public List<Node> Items { get; set; }
    }

    class Burst : Sunburst
    {
        public void Click(int x, int y, MouseButtons button)
        {
            OnMouseClick(new MouseEventArgs(button, 1, x, y, 0));
            using (var bmp = new Bitmap(Width, Height))
                DrawToBitmap(bmp, new Rectangle(0, 0, Width, Height));
        }
    }

    [Fact]
    public void DrilledLevelFillsTheRingsAndClimbsBackOneLevel()
    {
        Burst b;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { b = new Burst(); }
        catch (LicenseException) { b = new Burst(); }
        b.Size = new Size(400, 300);
        b.Legend.Position = Position.None;
        b.Binding = "Size";
        b.BindingName = "Name";
        b.ChildItemsPath = "Items";
        b.Drilldown = true;
        var x = new Node { Name = "x", Size = 1 };
        var a1 = new Node { Name = "a1", Items = new List<Node> { x, new Node { Name = "y", Size = 1 } } };
        var a = new Node { Name = "A", Items = new List<Node> { a1, new Node { Name = "a2", Size = 2 } } };
        b.DataSource = new List<Node> { a, new Node { Name = "B", Items = new List<Node> { new Node { Name = "b1", Size = 4 } } } };
        b.Click(0, 0, MouseButtons.None); // no button: only draws
        // The first item of each level is the upper half; the centre's ring is the top level.
        Assert.Same(a, b.HitTest(new Point(160, 148)).Item);
        b.Click(160, 148, MouseButtons.Left);
        b.Click(160, 148, MouseButtons.Left);

        // Only x and y are left: x's half reaches the rim, numbered afresh.
        var hti = b.HitTest(new Point(80, 148));
        Assert.Same(x, hti.Item);
        Assert.Equal((0, 0.0), (hti.PointIndex, hti.Distance));
        b.Click(160, 148, MouseButtons.Right);
        Assert.Same(a1, b.HitTest(new Point(160, 148)).Item);
    }
}
