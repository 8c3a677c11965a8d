// The print library's (217) RTF exporter and metafile converter draw on the model with GDI+'s rectangles, points,
// sizes, images, string formats and fonts. The drawing members themselves are 075's, read into this
// class by the build step (ElbeLioSource Members); these overloads convert 217's GDI+ arguments to the model's geometry
// (C1.Win.Interop) and font and call them.
using System;
using System.IO;
using System.Drawing;
using C1.ElbeLio.Objects;
using C1.Util;
using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;
using Size = C1.Win.Interop.Size;

namespace C1.ElbeLio
{
    internal partial class ElbeLioDocument
    {
        #region geometry

        private static Rect ToRect(RectangleF rc)
        {
            return new Rect(rc.X, rc.Y, rc.Width, rc.Height);
        }

        private static Point[] ToPoints(PointF[] points)
        {
            var result = new Point[points.Length];
            for (int i = 0; i < points.Length; i++)
                result[i] = new Point(points[i].X, points[i].Y);
            return result;
        }

        #endregion

        #region shapes

        public void DrawRectangle(Pen pen, RectangleF rc)
        {
            DrawRectangle(pen, ToRect(rc));
        }

        public void FillRectangle(Color clr, RectangleF rc)
        {
            FillRectangle(clr, ToRect(rc));
        }

        public void DrawRectangle(Pen pen, RectangleF rc, SizeF corners)
        {
            DrawRectangle(pen, ToRect(rc), new Size(corners.Width, corners.Height));
        }

        public void FillRectangle(Color clr, RectangleF rc, SizeF corners)
        {
            FillRectangle(clr, ToRect(rc), new Size(corners.Width, corners.Height));
        }

        public void DrawEllipse(Pen pen, RectangleF rc)
        {
            DrawEllipse(pen, ToRect(rc));
        }

        public void FillEllipse(Color clr, RectangleF rc)
        {
            FillEllipse(clr, ToRect(rc));
        }

        public void DrawPie(Pen pen, RectangleF rc, float startAngle, float sweepAngle)
        {
            DrawPie(pen, ToRect(rc), startAngle, sweepAngle);
        }

        public void FillPie(Color clr, RectangleF rc, float startAngle, float sweepAngle)
        {
            FillPie(clr, ToRect(rc), startAngle, sweepAngle);
        }

        public void DrawArc(Pen pen, RectangleF rc, float startAngle, float sweepAngle)
        {
            DrawArc(pen, ToRect(rc), startAngle, sweepAngle);
        }

        public void DrawPolyline(Pen pen, PointF[] points)
        {
            DrawPolyline(pen, ToPoints(points));
        }

        public void DrawPolygon(Pen pen, PointF[] points)
        {
            DrawPolygon(pen, ToPoints(points));
        }

        public void FillPolygon(Color clr, PointF[] points)
        {
            FillPolygon(clr, ToPoints(points));
        }

        public void DrawBeziers(Pen pen, PointF[] points)
        {
            DrawBeziers(pen, ToPoints(points));
        }

        public void FillBeziers(Color clr, PointF[] points)
        {
            FillBeziers(clr, ToPoints(points));
        }

        public void DrawPath(Pen pen, PointF[] points, byte[] types, bool close)
        {
            DrawPath(pen, ToPoints(points), types, close);
        }

        public void FillPath(Color clr, PointF[] points, byte[] types, bool winding)
        {
            FillPath(clr, ToPoints(points), types, winding);
        }

        /// <summary>Draws a GDI+ bitmap as a picture shape (or as the fill of the current shape it covers).</summary>
        public void DrawImage(Bitmap image, RectangleF rcImage, RectangleF rcClip)
        {
            if (image == null)
                return;
            DrawImage(new WriteableBitmap(image), ToRect(rcImage), ToRect(rcClip));
        }

        internal void AddTextShape(RectangleF rc, RtfObject content, bool overlapping = false)
        {
            AddTextShape(ToRect(rc), content, overlapping);
        }

        #endregion

        /// <summary>Sets the fill mode of the paths that follow from GDI+'s.</summary>
        internal void SetFillMode(System.Drawing.Drawing2D.FillMode mode)
        {
            SetFillMode(mode == System.Drawing.Drawing2D.FillMode.Winding ? FillMode.Winding : FillMode.Alternate);
        }

        #region text

        /// <summary>A paragraph of a text in the current font and colour, laid out by a default string format.</summary>
        public RtfParagraph GetParagraph(string text)
        {
            using (var sf = new StringFormat())
                return GetParagraph(text, sf, 0);
        }

        /// <summary>The size of a text on one line, in points, in a GDI+ font.</summary>
        public static SizeF MeasureString(string text, System.Drawing.Font font)
        {
            Size size = MeasureText(text, font);
            return new SizeF((float)size.Width, (float)size.Height);
        }

        /// <summary>The size of a text on one line, in points, in a metafile's font.</summary>
        public static SizeF MeasureString(string text, MetafileConverterBase.MetaFont font)
        {
            return MeasureString(text, font.Font);
        }

        /// <summary>Makes a metafile's font the current font.</summary>
        internal void SetFont(MetafileConverterBase.MetaFont font, bool init)
        {
            SetFont((Font)font.Font, init);
        }

        /// <summary>
        /// A paragraph of a text in the current font and colour, laid out by a GDI+ string format: its lines are the
        /// text's lines, its alignment the format's (in vertical text, the line alignment's), its clipping and wrapping
        /// the format's flags; expand is the extra spacing between characters.
        /// </summary>
        public RtfParagraph GetParagraph(string text, StringFormat sf, float expand)
        {
            var paragraph = new RtfParagraph(_section);
            bool vertical = (sf.FormatFlags & StringFormatFlags.DirectionVertical) != 0;
            paragraph.ForeColor = _color;
            paragraph.Clipped = (sf.FormatFlags & StringFormatFlags.NoClip) == 0;
            paragraph.WordWrap = (sf.FormatFlags & StringFormatFlags.NoWrap) != 0;
            if (vertical)
                paragraph.TextFlow = (sf.FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0 ? RtfTextFlow.BottomToTop : RtfTextFlow.TopToBottom;
            switch (vertical ? sf.LineAlignment : sf.Alignment)
            {
                case StringAlignment.Center:
                    paragraph.Alignment = RtfHorizontalAlignment.Center;
                    break;
                case StringAlignment.Far:
                    paragraph.Alignment = RtfHorizontalAlignment.Right;
                    break;
            }
            string[] lines = (text ?? string.Empty).Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                    paragraph.Add(new RtfLineBreak());
                var str = new RtfString(lines[i], CurrentFont);
                str.ForeColor = _color;
                str.Expand = expand;
                paragraph.Add(str);
            }
            return paragraph;
        }

        #endregion

        #region saving

        /// <summary>Writes the document to a file, in the format its extension names (.docx Open XML, .txt text, else RTF).</summary>
        public void Save(string fileName)
        {
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            var format = extension == ".docx" ? FileFormat.OpenXml : extension == ".txt" ? FileFormat.Text : FileFormat.Rtf;
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                Save(stream, format);
        }

        internal void SaveToOpenXml(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                Save(stream, FileFormat.OpenXml);
        }

        #endregion
    }
}
