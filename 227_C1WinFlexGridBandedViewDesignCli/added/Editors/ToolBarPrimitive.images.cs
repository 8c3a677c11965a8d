// Draws the band editor toolbar's four button images and writes them to ToolBarPrimitive.resources (run once with
// Mono: mcs ToolBarPrimitive.images.cs -r:System.Drawing.dll && mono ToolBarPrimitive.images.exe ToolBarPrimitive.resources);
// not compiled into the client.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;

static class Gen
{
    static Bitmap Icon(bool child, bool parent, bool remove)
    {
        var bmp = new Bitmap(24, 24);
        using (var g = Graphics.FromImage(bmp))
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(Color.Transparent);
            using (var band = new SolidBrush(Color.FromArgb(70, 110, 180)))
            using (var pen = new Pen(Color.FromArgb(40, 70, 130)))
            {
                // a band header over two columns
                g.FillRectangle(band, 2, 3, 14, 5);
                g.DrawRectangle(pen, 2, 10, 6, 8);
                g.DrawRectangle(pen, 9, 10, 7, 8);
                if (child) { g.DrawLine(pen, 5, 8, 5, 10); g.DrawLine(pen, 12, 8, 12, 10); }
                if (parent) g.DrawRectangle(pen, 1, 1, 16, 18);
            }
            var sign = remove ? Color.FromArgb(200, 40, 40) : Color.FromArgb(40, 150, 40);
            using (var p = new Pen(sign, 3))
            {
                g.DrawLine(p, 14, 19, 22, 19);
                if (!remove) g.DrawLine(p, 18, 15, 18, 23);
            }
        }
        return bmp;
    }

    static void Main(string[] args)
    {
        using (var w = new ResourceWriter(args[0]))
        {
            w.AddResource("addButton.Image", Icon(false, false, false));
            w.AddResource("addChildButton.Image", Icon(true, false, false));
            w.AddResource("addParentButton.Image", Icon(false, true, false));
            w.AddResource("removeButton.Image", Icon(false, false, true));
        }
    }
}
