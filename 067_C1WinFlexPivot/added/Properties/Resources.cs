using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.FlexPivot.Properties
{
    /// <summary>
    /// The command and cursor images of the pivot controls. The part holds no image files, so each image
    /// is drawn once, in code, at 16x16 (the cursor image at 32x32).
    /// </summary>
    internal static class Resources
    {
        private static Bitmap _copy, _search, _fieldSettings, _delete, _moveArrow;

        /// <summary>Two overlapping pages.</summary>
        internal static Bitmap copy_16x16
        {
            get { return _copy ?? (_copy = Draw(16, g =>
            {
                g.FillRectangle(Brushes.White, 1, 1, 9, 11);
                g.DrawRectangle(Pens.DimGray, 1, 1, 9, 11);
                g.FillRectangle(Brushes.White, 5, 4, 9, 11);
                g.DrawRectangle(Pens.DimGray, 5, 4, 9, 11);
                for (int y = 7; y <= 12; y += 2)
                    g.DrawLine(Pens.SteelBlue, 7, y, 12, y);
            })); }
        }

        /// <summary>A magnifying glass.</summary>
        internal static Bitmap search_16x16
        {
            get { return _search ?? (_search = Draw(16, g =>
            {
                using (var pen = new Pen(Color.DimGray, 2))
                {
                    g.DrawEllipse(pen, 2, 2, 8, 8);
                    g.DrawLine(pen, 9, 9, 14, 14);
                }
            })); }
        }

        /// <summary>A field list with a settings wheel.</summary>
        internal static Bitmap fieldsettings_16x16
        {
            get { return _fieldSettings ?? (_fieldSettings = Draw(16, g =>
            {
                for (int y = 2; y <= 10; y += 4)
                    g.FillRectangle(Brushes.SteelBlue, 1, y, 8, 2);
                using (var pen = new Pen(Color.DimGray, 2))
                    g.DrawEllipse(pen, 8, 8, 6, 6);
                g.FillEllipse(Brushes.White, 10, 10, 2, 2);
            })); }
        }

        /// <summary>A red cross (a field dragged out of the areas is removed).</summary>
        internal static Bitmap delete
        {
            get { return _delete ?? (_delete = Draw(16, g =>
            {
                using (var pen = new Pen(Color.Firebrick, 3))
                {
                    g.DrawLine(pen, 3, 3, 12, 12);
                    g.DrawLine(pen, 12, 3, 3, 12);
                }
            })); }
        }

        /// <summary>The arrow of the drag cursor (its tip at 10,10), with a small field box.</summary>
        internal static Bitmap move_arrow
        {
            get { return _moveArrow ?? (_moveArrow = Draw(32, g =>
            {
                var arrow = new[] { new Point(10, 10), new Point(10, 26), new Point(14, 22), new Point(17, 29), new Point(19, 28), new Point(16, 21), new Point(21, 21) };
                g.FillPolygon(Brushes.White, arrow);
                g.DrawPolygon(Pens.Black, arrow);
                g.FillRectangle(Brushes.White, 20, 24, 10, 6);
                g.DrawRectangle(Pens.Black, 20, 24, 10, 6);
            })); }
        }

        private static Bitmap Draw(int size, System.Action<Graphics> draw)
        {
            var bmp = new Bitmap(size, size);
            using (var g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                draw(g);
            }
            return bmp;
        }
    }
}
