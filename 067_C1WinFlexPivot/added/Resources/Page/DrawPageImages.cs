// A tool, not part of the assembly: draws the pivot page's command images (16x16 PNGs beside this file), which
// FlexPivotPage.resx names; the part holds none. Run in this folder: mcs DrawPageImages.cs -r:System.Drawing.dll -out:/tmp/draw.exe && mono /tmp/draw.exe
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

static class DrawPageImages
{
    static void Save(string name, Action<Graphics> draw)
    {
        using (var bmp = new Bitmap(16, 16))
        {
            using (var g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.Transparent);
                draw(g);
            }
            bmp.Save(name + ".png", System.Drawing.Imaging.ImageFormat.Png);
        }
    }

    static void Arrow(Graphics g, bool left)
    {
        using (var pen = new Pen(Color.FromArgb(40, 90, 170), 2f))
        {
            // a curved stroke with a head at its start
            g.DrawArc(pen, 3, 4, 10, 9, left ? 200 : -20, left ? 230 : -230);
            var head = left
                ? new[] { new PointF(1, 6), new PointF(6, 4), new PointF(5, 10) }
                : new[] { new PointF(15, 6), new PointF(10, 4), new PointF(11, 10) };
            using (var b = new SolidBrush(pen.Color))
                g.FillPolygon(b, head);
        }
    }

    static void Grid(Graphics g, bool rows, bool cols)
    {
        g.FillRectangle(Brushes.White, 1, 2, 14, 12);
        g.FillRectangle(new SolidBrush(Color.FromArgb(200, 215, 235)), 1, 2, 14, 3);
        using (var pen = new Pen(Color.FromArgb(90, 100, 120)))
        {
            g.DrawRectangle(pen, 1, 2, 14, 12);
            for (int y = 5; rows && y < 14; y += 3) g.DrawLine(pen, 1, y, 15, y);
            for (int x = 5; cols && x < 15; x += 4) g.DrawLine(pen, x, 2, x, 14);
        }
    }

    static void Page(Graphics g)
    {
        g.FillRectangle(Brushes.White, 3, 1, 10, 14);
        g.DrawRectangle(Pens.DimGray, 3, 1, 10, 14);
        for (int y = 4; y < 13; y += 3) g.DrawLine(Pens.Gray, 5, y, 11, y);
    }

    static void Main()
    {
        Save("open", g =>
        {
            g.FillRectangle(new SolidBrush(Color.FromArgb(230, 190, 80)), 1, 4, 14, 10);
            g.FillRectangle(new SolidBrush(Color.FromArgb(245, 215, 120)), 1, 3, 6, 2);
            g.DrawRectangle(Pens.SaddleBrown, 1, 4, 14, 10);
        });
        Save("save", g =>
        {
            g.FillRectangle(new SolidBrush(Color.FromArgb(60, 90, 160)), 1, 1, 14, 14);
            g.FillRectangle(Brushes.White, 4, 1, 8, 5);
            g.FillRectangle(Brushes.LightGray, 4, 9, 8, 6);
        });
        Save("export", g =>
        {
            Grid(g, true, true);
            using (var pen = new Pen(Color.ForestGreen, 2f) { EndCap = LineCap.ArrowAnchor })
                g.DrawLine(pen, 6, 10, 14, 10);
        });
        Save("undo", g => Arrow(g, true));
        Save("redo", g => Arrow(g, false));
        Save("grid", g => Grid(g, true, true));
        Save("rows", g => Grid(g, true, false));
        Save("cols", g => Grid(g, false, true));
        Save("chart", g =>
        {
            g.FillRectangle(Brushes.SteelBlue, 2, 8, 3, 7);
            g.FillRectangle(Brushes.IndianRed, 6, 4, 3, 11);
            g.FillRectangle(Brushes.SeaGreen, 10, 6, 3, 9);
            g.DrawLine(Pens.DimGray, 1, 15, 15, 15);
        });
        Save("report", Page);
        Save("preview", g =>
        {
            Page(g);
            using (var pen = new Pen(Color.Black, 2f))
            {
                g.DrawEllipse(pen, 6, 6, 6, 6);
                g.DrawLine(pen, 11, 11, 15, 15);
            }
        });
        Save("print", g =>
        {
            g.FillRectangle(Brushes.White, 4, 1, 8, 5);
            g.DrawRectangle(Pens.DimGray, 4, 1, 8, 5);
            g.FillRectangle(Brushes.DimGray, 1, 6, 14, 6);
            g.FillRectangle(Brushes.White, 4, 10, 8, 5);
            g.DrawRectangle(Pens.DimGray, 4, 10, 8, 5);
        });
        Save("options", g =>
        {
            Page(g);
            g.FillEllipse(Brushes.DarkSlateGray, 8, 8, 7, 7);
            g.FillEllipse(Brushes.White, 10, 10, 3, 3);
        });
    }
}
