// Draws the toolbar images of the print preview control (the 26 names C1PrintPreviewControl's InitializeComponent reads)
// and writes them as added/Resources/C1.Win.FenleVel.C1PrintPreviewControl.resources:
// mcs DrawResources.cs -r:System.Drawing.dll; mono DrawResources.exe <file>.
// Not part of the assembly (the project leaves it out of its sources).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;

static class Gen
{
    static readonly Pen Dark = new Pen(Color.FromArgb(60, 60, 60));
    static readonly Brush Blue = new SolidBrush(Color.FromArgb(45, 105, 190));
    static readonly Brush Green = new SolidBrush(Color.FromArgb(60, 150, 70));

    static Bitmap Draw(Action<Graphics> draw)
    {
        var b = new Bitmap(16, 16);
        using (var g = Graphics.FromImage(b)) { g.Clear(Color.Transparent); g.SmoothingMode = SmoothingMode.AntiAlias; draw(g); }
        return b;
    }
    static void Page(Graphics g, int x, int y, int w, int h) { g.FillRectangle(Brushes.White, x, y, w, h); g.DrawRectangle(Dark, x, y, w - 1, h - 1); }
    static void Lines(Graphics g, int x, int y, int w, int n) { for (int i = 0; i < n; i++) g.DrawLine(Pens.Gray, x, y + 2 * i, x + w, y + 2 * i); }
    static void Lens(Graphics g) { g.FillEllipse(Brushes.AliceBlue, 1, 1, 10, 10); g.DrawEllipse(new Pen(Color.Black, 1.5f), 1, 1, 10, 10); g.DrawLine(new Pen(Color.Black, 2.5f), 10, 10, 15, 15); }
    static void Plus(Graphics g) { g.DrawLine(new Pen(Color.Black, 1.5f), 3, 6, 9, 6); g.DrawLine(new Pen(Color.Black, 1.5f), 6, 3, 6, 9); }
    static void Minus(Graphics g) { g.DrawLine(new Pen(Color.Black, 1.5f), 3, 6, 9, 6); }
    // A triangle pointing left (dir -1) or right (dir 1), with or without a bar at its point.
    static void Arrow(Graphics g, int dir, bool bar, Brush brush)
    {
        int tip = dir > 0 ? 12 : 3, back = dir > 0 ? 5 : 10;
        g.FillPolygon(brush, new[] { new Point(back, 3), new Point(tip, 8), new Point(back, 13) });
        if (bar) g.FillRectangle(brush, dir > 0 ? 13 : 1, 3, 2, 10);
    }
    static void Bent(Graphics g, int dir)
    {
        var p = new Pen(Color.FromArgb(45, 105, 190), 2f);
        g.DrawArc(p, 3, 4, 10, 9, dir > 0 ? 180 : 0, dir > 0 ? 180 : -180);
        int x = dir > 0 ? 13 : 3;
        g.FillPolygon(Blue, new[] { new Point(x - 3, 6), new Point(x + 3, 6), new Point(x, 10) });
    }

    static void Main(string[] args)
    {
        using (var w = new ResourceWriter(args[0]))
        {
            w.AddResource("btnFileOpen.Image", Draw(g => { g.FillRectangle(Brushes.Goldenrod, 1, 5, 14, 9); g.FillRectangle(Brushes.Khaki, 1, 3, 6, 3); g.DrawRectangle(Dark, 1, 5, 13, 8); }));
            w.AddResource("btnFileSave.Image", Draw(g => { g.FillRectangle(Blue, 1, 1, 14, 14); g.FillRectangle(Brushes.White, 4, 1, 8, 6); g.FillRectangle(Brushes.LightGray, 4, 10, 8, 5); }));
            w.AddResource("btnPageSetup.Image", Draw(g => { Page(g, 2, 1, 11, 14); g.DrawRectangle(Pens.SteelBlue, 4, 3, 6, 9); }));
            w.AddResource("btnPrint.Image", Draw(g => { Page(g, 4, 1, 8, 6); g.FillRectangle(Brushes.DimGray, 1, 6, 14, 6); Page(g, 4, 10, 8, 5); }));
            w.AddResource("btnReflow.Image", Draw(g => { Page(g, 2, 1, 11, 14); Lines(g, 4, 4, 7, 4); g.DrawArc(new Pen(Color.Green, 1.5f), 8, 8, 7, 7, 90, 270); }));
            w.AddResource("btnZoomTool.Image", Draw(Lens));
            w.AddResource("itemZoomInTool.Image", Draw(g => { Lens(g); Plus(g); }));
            w.AddResource("itemZoomOutTool.Image", Draw(g => { Lens(g); Minus(g); }));
            w.AddResource("btnZoomOut.Image", Draw(g => { Lens(g); Minus(g); }));
            w.AddResource("btnZoomIn.Image", Draw(g => { Lens(g); Plus(g); }));
            w.AddResource("btnGoFirst.Image", Draw(g => Arrow(g, -1, true, Blue)));
            w.AddResource("btnGoPrev.Image", Draw(g => Arrow(g, -1, false, Blue)));
            w.AddResource("btnGoNext.Image", Draw(g => Arrow(g, 1, false, Blue)));
            w.AddResource("btnGoLast.Image", Draw(g => Arrow(g, 1, true, Blue)));
            w.AddResource("btnHistoryPrev.Image", Draw(g => Bent(g, -1)));
            w.AddResource("btnHistoryNext.Image", Draw(g => Bent(g, 1)));
            w.AddResource("btnPageSingle.Image", Draw(g => Page(g, 4, 1, 8, 14)));
            w.AddResource("btnPageContinuous.Image", Draw(g => { Page(g, 4, -4, 8, 9); Page(g, 4, 7, 8, 9); }));
            w.AddResource("btnPageFacing.Image", Draw(g => { Page(g, 1, 2, 7, 12); Page(g, 8, 2, 7, 12); }));
            w.AddResource("btnPageFacingContinuous.Image", Draw(g => { Page(g, 1, -4, 7, 9); Page(g, 8, -4, 7, 9); Page(g, 1, 7, 7, 9); Page(g, 8, 7, 7, 9); }));
            w.AddResource("btnHandTool.Image", Draw(g => { g.FillEllipse(Brushes.PeachPuff, 3, 6, 10, 9); for (int i = 0; i < 4; i++) g.FillRectangle(Brushes.PeachPuff, 4 + 2 * i, 2, 2, 7); g.DrawEllipse(Dark, 3, 6, 9, 8); }));
            w.AddResource("btnSelectTextTool.Image", Draw(g => { g.DrawLine(new Pen(Color.Black, 1.5f), 8, 2, 8, 14); g.DrawLine(Pens.Black, 5, 2, 11, 2); g.DrawLine(Pens.Black, 5, 14, 11, 14); }));
            w.AddResource("btnFind.Image", Draw(g => { Page(g, 1, 1, 9, 12); Lines(g, 3, 4, 5, 3); Lens(g); }));
            w.AddResource("btnSearchNext.Image", Draw(g => Arrow(g, 1, false, Green)));
            w.AddResource("btnSearchPrevious.Image", Draw(g => Arrow(g, -1, false, Green)));
            w.AddResource("btnCloseSearch.Image", Draw(g => { var p = new Pen(Color.Firebrick, 2f); g.DrawLine(p, 4, 4, 12, 12); g.DrawLine(p, 12, 4, 4, 12); }));
        }
    }
}
