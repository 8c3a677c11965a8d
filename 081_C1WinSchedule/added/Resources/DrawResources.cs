// Draws the images of the schedule's forms (the names src/Properties/Resources.Designer.cs reads) and writes them as
// added/Resources/C1.Win.Schedule.Properties.Resources.resources: mcs DrawResources.cs -r:System.Drawing.dll; mono DrawResources.exe <file>.
// Not part of the assembly (the project leaves it out of its sources).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;

static class Gen
{
    static Bitmap New(int w = 16, int h = 16) { var b = new Bitmap(w, h); using (var g = Graphics.FromImage(b)) g.Clear(Color.Transparent); return b; }
    static Bitmap Draw(Action<Graphics> draw, int w = 16, int h = 16)
    {
        var b = New(w, h);
        using (var g = Graphics.FromImage(b)) { g.SmoothingMode = SmoothingMode.AntiAlias; draw(g); }
        return b;
    }
    static Icon ToIcon(Bitmap b) => Icon.FromHandle(b.GetHicon());
    static readonly Pen Dark = new Pen(Color.FromArgb(60, 60, 60));
    static void Calendar(Graphics g) { g.FillRectangle(Brushes.White, 1, 2, 14, 13); g.FillRectangle(new SolidBrush(Color.FromArgb(192, 80, 77)), 1, 2, 14, 4); g.DrawRectangle(Dark, 1, 2, 13, 12); for (int x = 3; x < 14; x += 3) for (int y = 8; y < 14; y += 3) g.FillRectangle(Brushes.Gray, x, y, 2, 2); }
    static void Bell(Graphics g) { g.FillPie(Brushes.Goldenrod, 3, 2, 10, 14, 180, 180); g.FillRectangle(Brushes.Goldenrod, 3, 9, 10, 3); g.FillEllipse(Brushes.DarkGoldenrod, 7, 12, 3, 3); }
    static void Person(Graphics g, Color c) { g.FillEllipse(new SolidBrush(c), 5, 1, 6, 6); g.FillPie(new SolidBrush(c), 2, 7, 12, 14, 180, 180); }
    static void Main(string[] args)
    {
        using (var w = new ResourceWriter(args[0]))
        {
            w.AddResource("appointment", Draw(Calendar));
            w.AddResource("appointmentIcon", ToIcon(Draw(Calendar)));
            w.AddResource("appSubjectImage", Draw(g => { Calendar(g); }, 32, 32));
            w.AddResource("bell", ToIcon(Draw(Bell)));
            w.AddResource("btnDate", Draw(Calendar));
            w.AddResource("btnPage", Draw(g => { g.FillRectangle(Brushes.White, 3, 1, 10, 14); g.DrawRectangle(Dark, 3, 1, 9, 13); }));
            w.AddResource("btnPages", Draw(g => { g.FillRectangle(Brushes.White, 5, 1, 9, 12); g.DrawRectangle(Dark, 5, 1, 8, 11); g.FillRectangle(Brushes.White, 2, 3, 9, 12); g.DrawRectangle(Dark, 2, 3, 8, 11); }));
            w.AddResource("btnTime", Draw(g => { g.FillEllipse(Brushes.White, 1, 1, 14, 14); g.DrawEllipse(Dark, 1, 1, 13, 13); g.DrawLine(Dark, 8, 8, 8, 3); g.DrawLine(Dark, 8, 8, 11, 9); }));
            w.AddResource("contacts", ToIcon(Draw(g => Person(g, Color.SteelBlue))));
            w.AddResource("delete", Draw(g => { var p = new Pen(Color.Firebrick, 2.5f); g.DrawLine(p, 3, 3, 13, 13); g.DrawLine(p, 13, 3, 3, 13); }));
            w.AddResource("importance_down", Draw(g => g.FillPolygon(Brushes.RoyalBlue, new[] { new Point(8, 15), new Point(3, 8), new Point(6, 8), new Point(6, 1), new Point(10, 1), new Point(10, 8), new Point(13, 8) })));
            w.AddResource("importance_up", Draw(g => { g.FillRectangle(Brushes.Red, 6, 1, 4, 10); g.FillEllipse(Brushes.Red, 6, 12, 4, 4); }));
            w.AddResource("Open", Draw(g => { g.FillRectangle(Brushes.Goldenrod, 1, 4, 14, 10); g.FillRectangle(Brushes.Khaki, 1, 2, 6, 3); g.DrawRectangle(Dark, 1, 4, 13, 9); }));
            w.AddResource("Preview", Draw(g => { g.FillRectangle(Brushes.White, 2, 1, 9, 12); g.DrawRectangle(Dark, 2, 1, 8, 11); g.DrawEllipse(new Pen(Color.Black, 1.5f), 7, 7, 5, 5); g.DrawLine(new Pen(Color.Black, 2), 12, 12, 15, 15); }));
            w.AddResource("print", Draw(g => { g.FillRectangle(Brushes.LightGray, 1, 6, 14, 6); g.DrawRectangle(Dark, 1, 6, 13, 5); g.FillRectangle(Brushes.White, 4, 1, 8, 5); g.DrawRectangle(Dark, 4, 1, 7, 5); g.FillRectangle(Brushes.White, 4, 10, 8, 5); g.DrawRectangle(Dark, 4, 10, 7, 5); }));
            w.AddResource("recc", Draw(g => { var p = new Pen(Color.SeaGreen, 2); g.DrawArc(p, 2, 2, 12, 12, 30, 300); g.FillPolygon(Brushes.SeaGreen, new[] { new Point(12, 1), new Point(15, 6), new Point(10, 6) }); }));
            w.AddResource("resources", ToIcon(Draw(g => { g.FillRectangle(Brushes.SlateGray, 2, 5, 12, 9); g.FillRectangle(Brushes.LightSteelBlue, 4, 2, 8, 4); })));
            w.AddResource("save", Draw(g => { g.FillRectangle(Brushes.RoyalBlue, 1, 1, 14, 14); g.FillRectangle(Brushes.White, 4, 1, 8, 5); g.FillRectangle(Brushes.LightGray, 4, 9, 8, 6); }));
            w.AddResource("sound1", Draw(g => { g.FillPolygon(Brushes.DimGray, new[] { new Point(2, 6), new Point(5, 6), new Point(9, 2), new Point(9, 14), new Point(5, 10), new Point(2, 10) }); g.DrawArc(Dark, 8, 4, 6, 8, -60, 120); g.DrawArc(Dark, 7, 1, 9, 14, -60, 120); }));
        }
    }
}
