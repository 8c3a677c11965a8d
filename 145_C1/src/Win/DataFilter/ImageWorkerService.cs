/*
 * Builds and caches small bitmaps for checkbox, radio, expand and collapse, spin arrow, filter
 * action and operator glyphs. GetImage is the only public entry point. It first looks for a cache
 * entry that matches the glyph and its three colors. On a miss it creates an entry and either has
 * one of the Render methods draw into it or, for operator glyphs, loads an embedded PNG and
 * recolors it, then stores the entry in _glyphs. Every size and coordinate passes through
 * HDPIService, and returned images stay owned by the cache until the service is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using Point = System.Drawing.Point;

namespace C1.Win.DataFilter
{
    internal class ImageWorkerService : IDisposable
    {
        /// <summary>
        /// Cache of every image produced so far, matched on glyph plus back, border and internal
        /// colors; lookups are linear scans and entries are only removed by Dispose.
        /// </summary>
        private readonly List<ColoredGlyph> _glyphs = new List<ColoredGlyph>();
        
        // dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes each cached entry, which releases its image, then empties the list; a GetImage
        /// call made after this finds nothing cached and draws fresh images.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _glyphs != null)
            {
                foreach (ColoredGlyph debugGlyph in _glyphs)
                {
                    debugGlyph.Dispose();
                }

                _glyphs.Clear();
            }
        }

        /// <summary>
        /// Returns the cached image for this exact glyph and color combination, or renders a new
        /// one. Hot, pressed and disabled variants share a renderer with their base glyph, so they
        /// differ only by the colors the caller passes in. A glyph with no case in the switch
        /// leaves Image null; the entry is still cached, and null is returned both now and on later
        /// calls. The result belongs to the cache, which disposes it in Dispose.
        /// </summary>
        public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color internalColor)
        {
            // Color equality also compares the name state of the Color structs, so a named color
            // and the same ARGB value built from numbers are treated as different keys.
            ColoredGlyph coloredGlyph = _glyphs.FirstOrDefault(x => x.Glyph == glyph && x.BackColor == backColor &&
                                                                 x.BorderColor == borderColor &&
                                                                 x.InternalColor == internalColor);
            if (coloredGlyph != null) return coloredGlyph.Image;

            coloredGlyph = new ColoredGlyph
                           {
                               Glyph = glyph,
                               BackColor = backColor,
                               BorderColor = borderColor,
                               InternalColor = internalColor
                           };

            switch (glyph)
            {
                case Glyphs.CheckBoxCheckedHot:
                case Glyphs.CheckBoxCheckedPressed:
                case Glyphs.CheckBoxCheckedDisabled:
                case Glyphs.CheckBoxChecked: RenderCheckBoxChecked(coloredGlyph);
                    break;
                case Glyphs.CheckBoxIndeterminateHot:
                case Glyphs.CheckBoxIndeterminatePressed:
                case Glyphs.CheckBoxIndeterminateDisabled:
                case Glyphs.CheckBoxIndeterminate: RenderCheckBoxIndeterminate(coloredGlyph);
                    break;
                case Glyphs.CheckBoxUncheckedHot:
                case Glyphs.CheckBoxUncheckedPressed:
                case Glyphs.CheckBoxUncheckedDisabled:
                case Glyphs.CheckBoxUnchecked: RenderCheckBoxUnchecked(coloredGlyph);
                    break;
                case Glyphs.CollapsedHot:
                case Glyphs.CollapsedPressed:
                case Glyphs.Collapsed: RenderCollapsed(coloredGlyph);
                    break;
                case Glyphs.ExpandedHot:
                case Glyphs.ExpandedPressed:
                case Glyphs.Expanded: RenderExpanded(coloredGlyph);
                    break;
                case Glyphs.RadioCheckedHot:
                case Glyphs.RadioCheckedPressed:
                case Glyphs.RadioCheckedDisabled:
                case Glyphs.RadioChecked: RenderRadioChecked(coloredGlyph);
                    break;
                case Glyphs.RadioUncheckedHot:
                case Glyphs.RadioUncheckedPressed:
                case Glyphs.RadioUncheckedDisabled:
                case Glyphs.RadioUnchecked: RenderRadioUnchecked(coloredGlyph);
                    break;
                case Glyphs.SpinArrowUp: RenderSpinArrowUp(coloredGlyph);
                    break;
                case Glyphs.SpinArrowDown: RenderSpinArrowDown(coloredGlyph);
                    break;
                case Glyphs.ClearFilter: RenderClearFilter(coloredGlyph);
                    break;
                case Glyphs.RemoveExpression: RenderRemoveExpression(coloredGlyph);
                    break;
                case Glyphs.DragExpression: RenderDragExpression(coloredGlyph);
                    break;
                case Glyphs.AddExpression: RenderAddExpression(coloredGlyph);
                    break;
                case Glyphs.Equal:
                case Glyphs.NotEqual:
                case Glyphs.GreaterThan:
                case Glyphs.GreaterThanOrEqual:
                case Glyphs.LessThan:
                case Glyphs.LessThanOrEqual:
                case Glyphs.EqualText:
                case Glyphs.NotEqualText:
                case Glyphs.Contains:
                case Glyphs.StartsWith:
                case Glyphs.EndsWith:
				// Operator glyphs come from embedded PNG files named after the enum member, for
				// example Contains.png for Glyphs.Contains, and are then tinted with the internal
				// color.
				case Glyphs.IsOneOf: GetImageFromFile(glyph.ToString(), coloredGlyph);
                    break;
            }

            if (coloredGlyph != null) _glyphs.Add(coloredGlyph);

            return coloredGlyph?.Image;
        }

        /// <summary>
        /// Draws a plain box: a back color fill and a one-unit border. DrawRectangle covers width +
        /// 1 pixels, so subtracting the pen width keeps the right and bottom edges inside the
        /// bitmap; when Scale(n) returns n, the 13-pixel bitmap gets a rectangle from 0 to 12.
        /// </summary>
        private static void RenderCheckBoxUnchecked(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(13);
            Bitmap bmp = new Bitmap(size, size, PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                }

                int borderScaled = HDPIService.Scale(1);

                using (Pen pen = new Pen(coloredGlyph.BorderColor, borderScaled))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - borderScaled, bmp.Height - borderScaled);
                }
            }

            coloredGlyph.Image = bmp;
        }

        private static void RenderCheckBoxIndeterminate(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(13);
            Bitmap bmp = new Bitmap(size, size, PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                }

                int borderScaled = HDPIService.Scale(1);

                using (Pen pen = new Pen(coloredGlyph.BorderColor, borderScaled))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - borderScaled, bmp.Height - borderScaled);
                }

                using (SolidBrush brush = new SolidBrush(coloredGlyph.InternalColor))
                {
                    // Centers a filled square of Scale(5). In a 13-pixel box, location is 13/2 -
                    // 5/2 = 6 - 2 = 4, so the square spans pixels 4 to 8 around the center pixel
                    // 6.
                    int internalSize = HDPIService.Scale(5);
                    int location = (size / 2) - (internalSize / 2);
                    g.FillRectangle(brush, location, location, internalSize, internalSize);
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws the same box as the unchecked glyph, with a tick over it.
        /// </summary>
        private static void RenderCheckBoxChecked(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(13);
            Bitmap bmp = new Bitmap(size, size, PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                }

                int borderScaled = HDPIService.Scale(1);

                using (Pen pen = new Pen(coloredGlyph.BorderColor, borderScaled))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - borderScaled, bmp.Height - borderScaled);
                }

                // Smoothing is switched on only after the box is drawn, so the border stays
                // pixel-aligned while the tick is anti-aliased.
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                // The tick pen is one pixel wide at every scale and only its points scale; at unit
                // scale the tick runs from (2,6) down to (5,9) and then up to (10,3).
                using (Pen pen = new Pen(coloredGlyph.InternalColor, 1f))
                {
                    Point p1 = new Point(HDPIService.Scale(2), HDPIService.Scale(6));
                    Point p2 = new Point(HDPIService.Scale(5), HDPIService.Scale(9));
                    Point p3 = new Point(HDPIService.Scale(10), HDPIService.Scale(3));

                    g.DrawLines(pen, new[] { p1, p2, p3 });
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Fills and outlines a circle in a 12-unit square. Both calls use width and height minus
        /// the border, so the outline's right and bottom edges stay inside the bitmap.
        /// </summary>
        private static void RenderRadioUnchecked(ColoredGlyph coloredGlyph)
        {
            int scaledSize = HDPIService.Scale(12);
            Bitmap bmp = new Bitmap(scaledSize, scaledSize, PixelFormat.Format32bppPArgb);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                int borderScaled = HDPIService.Scale(1);

                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillEllipse(brush, 0, 0, bmp.Width - borderScaled, bmp.Height - borderScaled);
                }

                using (Pen pen = new Pen(coloredGlyph.BorderColor, borderScaled))
                {
                    g.DrawEllipse(pen, 0, 0, bmp.Width - borderScaled, bmp.Height - borderScaled);
                }
            }

            coloredGlyph.Image = bmp;
        }

        private static void RenderRadioChecked(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(12);
            Bitmap bmp = new Bitmap(size, size, PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                int borderScaled = HDPIService.Scale(1);

                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillEllipse(brush, 0, 0, bmp.Width - borderScaled, bmp.Height - borderScaled);
                }

                using (Pen pen = new Pen(coloredGlyph.BorderColor, borderScaled))
                {
                    g.DrawEllipse(pen, 0, 0, bmp.Width - borderScaled, bmp.Height - borderScaled);
                }

                using (SolidBrush brush = new SolidBrush(coloredGlyph.InternalColor))
                {
                    int internalSize = HDPIService.Scale(5);
					// Centers the dot inside the circle, whose drawn bounds run from 0 to size -
					// 1. With size 12 and a dot of 5, location is 6 - 2 - 1 = 3, giving a dot from
					// 3 to 8 around the circle's center at 5.5.
					int location = (size / 2) - (internalSize / 2) - HDPIService.Scale(1);
					g.FillEllipse(brush, location, location, internalSize, internalSize);
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws a 9-unit box with a minus bar from (2,4) to (6,4), centered on row 4 of rows 0 to
        /// 8.
        /// </summary>
        private static void RenderExpanded(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(9);
            Bitmap bmp = new Bitmap(size, size, PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                }

                int borderScaled = HDPIService.Scale(1);

                using (Pen pen = new Pen(coloredGlyph.BorderColor, borderScaled))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - borderScaled, bmp.Height - borderScaled);
                }

                using (Pen pen = new Pen(coloredGlyph.InternalColor, borderScaled))
                {
                    g.DrawLine(pen, HDPIService.Scale(2), HDPIService.Scale(4), HDPIService.Scale(6), HDPIService.Scale(4));
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws the same box as the expanded glyph, with the minus bar plus a vertical bar from
        /// (4,2) to (4,6), which together form a plus.
        /// </summary>
        private static void RenderCollapsed(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(9);
            Bitmap bmp = new Bitmap(size, size, PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                }

                int borderScaled = HDPIService.Scale(1);

                using (Pen pen = new Pen(coloredGlyph.BorderColor, borderScaled))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - borderScaled, bmp.Height - borderScaled);
                }

                using (Pen pen = new Pen(coloredGlyph.InternalColor, borderScaled))
                {
                    int s1 = HDPIService.Scale(2);
                    int s2 = HDPIService.Scale(4);
                    int s3 = HDPIService.Scale(6);

                    g.DrawLine(pen, s1, s2, s3, s2);
                    g.DrawLine(pen, s2, s1, s2, s3);
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws the up arrow and then flips it vertically in place, so both arrows always match in
        /// size and shape.
        /// </summary>
        private static void RenderSpinArrowDown(ColoredGlyph coloredGlyph)
        {
            RenderSpinArrowUp(coloredGlyph);
            coloredGlyph.Image.RotateFlip(RotateFlipType.RotateNoneFlipY);
        }
        /// <summary>
        /// Fills a triangle over the whole 8 by 4 unit bitmap, with its base along the bottom edge
        /// and its apex at the top middle: (0,4), (8,4) and (4,0) at unit scale. Only InternalColor
        /// is used and no background is filled.
        /// </summary>
        private static void RenderSpinArrowUp(ColoredGlyph coloredGlyph)
        {
            Size size = HDPIService.ScaleSize(new Size(8, 4));
            Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                
                using (SolidBrush brush = new SolidBrush(coloredGlyph.InternalColor))
                {
                    Point p1 = new Point(0, bmp.Height);
                    Point p2 = new Point(bmp.Width, bmp.Height);
                    Point p3 = new Point(bmp.Width / 2, 0);

                    g.FillPolygon(brush, new[] { p1, p2, p3 });
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws a tapering outline in the border color and an X in the internal color over its
        /// lower right part. Neither pen width is scaled: the outline pen uses the default width
        /// and the X pen is 1.55.
        /// </summary>
        private static void RenderClearFilter(ColoredGlyph coloredGlyph)
        {
            Size size = HDPIService.ScaleSize(new Size(13, 13));
            Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppPArgb);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                using (Pen pen = new Pen(coloredGlyph.BorderColor))
                {                    
                    // Outline path: the top edge runs from (0,0) to (10,0), the right side goes
                    // down to (10,1) and in to (7,4), and the left side runs from (0,0) to (0,1),
                    // slants to (4,5), drops to (4,10) and ends with a short base to (5,10).
                    Point first = new Point(0 ,0);
                    Point second = new Point(HDPIService.Scale(10), 0);
                    Point third = new Point(HDPIService.Scale(10), HDPIService.Scale(1));
                    Point forth = new Point(HDPIService.Scale(7), HDPIService.Scale(4));

                    g.DrawLine(pen, first, second);
                    g.DrawLine(pen, second, third);
                    g.DrawLine(pen, third, forth);

                    Point five = new Point(HDPIService.Scale(4), HDPIService.Scale(10));
                    Point six = new Point(HDPIService.Scale(5), HDPIService.Scale(10));
                    g.DrawLine(pen,five,six);

                    Point seven = new Point(HDPIService.Scale(4), HDPIService.Scale(5));
                    Point eight = new Point(0, HDPIService.Scale(1));

                    g.DrawLine(pen, seven, five);
                    g.DrawLine(pen, eight, seven);
                    g.DrawLine(pen,first, eight);
                }

                using (Pen pen = new Pen(coloredGlyph.InternalColor, 1.55f))
                {
                    // At unit scale the X spans (6,6) to (12,12), which reaches the last pixel of
                    // the 13-unit bitmap.
                    int f1 = HDPIService.Scale(6);
                    int f2 = HDPIService.Scale(12);

                    g.DrawLine(pen, f1, f1, f2, f2);
                    g.DrawLine(pen, f1, f2, f2, f1);
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws a 15-unit box with an X running from 3 to 11 on both axes, using a pen two units
        /// wide.
        /// </summary>
        private static void RenderRemoveExpression(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(15);
            Bitmap bmp = new Bitmap(size, size, PixelFormat.Format32bppPArgb);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                }

                int borderThickness = HDPIService.Scale(1);

                using (Pen pen = new Pen(coloredGlyph.BorderColor, borderThickness))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - borderThickness, bmp.Height - borderThickness);
                }

                int penThickness = HDPIService.Scale(2);

                using (Pen pen = new Pen(coloredGlyph.InternalColor, penThickness))
                {
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    int p1 = HDPIService.Scale(3);
                    int p2 = HDPIService.Scale(11);

                    g.DrawLine(pen, p1, p1, p2, p2);
                    g.DrawLine(pen, p2, p1, p1, p2);
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws a 16-unit box with a plus centered on 8, each bar running from 3 to 13 with a
        /// two-unit pen.
        /// </summary>
        private static void RenderAddExpression(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(16);
            Bitmap bmp = new Bitmap(size, size, PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                }

                int borderThickness = HDPIService.Scale(1);

                using (Pen pen = new Pen(coloredGlyph.BorderColor, borderThickness))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - borderThickness, bmp.Height - borderThickness);
                }

                int penThickness = HDPIService.Scale(2);

                using (Pen pen = new Pen(coloredGlyph.InternalColor, penThickness))
                {
                    int s1 = HDPIService.Scale(3);
                    int s2 = HDPIService.Scale(8);
                    int s3 = HDPIService.Scale(13);

                    g.DrawLine(pen, s1, s2, s3, s2);
                    g.DrawLine(pen, s2, s1, s2, s3);
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws an 11 by 18 box with three filled dots stacked at its quarter heights.
        /// </summary>
        private static void RenderDragExpression(ColoredGlyph coloredGlyph)
        {
            int scaledHeight = HDPIService.Scale(18);
            int scaledWidth = HDPIService.Scale(11);

            Bitmap bmp = new Bitmap(scaledWidth, scaledHeight, PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                }

                int borderThickness = HDPIService.Scale(1);

                using (Pen pen = new Pen(coloredGlyph.BorderColor, borderThickness))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - borderThickness, bmp.Height - borderThickness);
                }

                // From here on, borderThickness holds the dot diameter, Scale(3).
                borderThickness = HDPIService.Scale(3);
                using (SolidBrush brush = new SolidBrush(coloredGlyph.InternalColor))
                {
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    // Each dot is offset by half its diameter so its center lands near the target
                    // point. At unit scale: penThickness = 3/2 = 1, quater = 18/4 = 4 and dotX =
                    // 11/2 - 1 = 4, so the dots start at y 3, 7 and 11 and are each 3 pixels wide.
                    int penThickness = borderThickness / 2;
                    int quater = scaledHeight / 4;
                    int dotX = scaledWidth / 2 - penThickness;
                    int dotY1 = quater - penThickness;
                    int dotY2 = 2 * quater - penThickness;
                    int dotY3 = 3 * quater - penThickness;

                    g.FillEllipse(brush, dotX, dotY1, borderThickness, borderThickness);
                    g.FillEllipse(brush, dotX, dotY2, borderThickness, borderThickness);
                    g.FillEllipse(brush, dotX, dotY3, borderThickness, borderThickness);
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Fills coloredGlyph.Image for an operator glyph and reads _glyphs, so unlike the
        /// renderers it is an instance method. If any cached entry already has the same glyph,
        /// whatever its colors, that entry's image is recolored instead of reading the resource
        /// again; that image stays owned by its entry and is not disposed here. Otherwise the PNG
        /// is loaded, recolored into a new bitmap, and the loaded copy is disposed.
        /// </summary>
        private void GetImageFromFile(string resourceName, ColoredGlyph coloredGlyph)
        {
            ColoredGlyph glyph = _glyphs.FirstOrDefault(x => x.Glyph == coloredGlyph.Glyph);
            if (glyph != null)
            {
                coloredGlyph.Image = GetColoredImage(glyph.Image, coloredGlyph.InternalColor);
            }
            else
            {
                using (Image image = GetImageFromResource($"{resourceName}.png"))
                {
                    coloredGlyph.Image = GetColoredImage(image, coloredGlyph.InternalColor);
                }
            }
        }
        /// <summary>
        /// Returns a new 32-bit ARGB bitmap that keeps the source's alpha but sets every pixel's
        /// color to newColor, so a one-color icon can be tinted. The source is first redrawn onto a
        /// 32bpp ARGB bitmap to get a known byte layout; its bytes are copied out, edited, and
        /// copied into a fresh bitmap. The source image is not disposed and stays with the caller.
        /// </summary>
        private static Image GetColoredImage(Image srcImage, Color newColor)
        {
            int width = srcImage.Width;
            int height = srcImage.Height;

            // The byte count comes from the source's bits per pixel; for a 16 by 16 source at 32
            // bits this is 16 * 16 * 32 / 8 = 1024 bytes, 4 per pixel.
            int dataSize = width * height * Image.GetPixelFormatSize(srcImage.PixelFormat) / 8;

            byte[] bytes = new byte[dataSize];

            Bitmap dstBitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(dstBitmap))
                g.DrawImage(srcImage, 0, 0, width, height);

            BitmapData data = dstBitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            // The copy reads from Scan0 as one block, which lines up with the pixel rows because a
            // 32-bit row's stride is width * 4.
            System.Runtime.InteropServices.Marshal.Copy(data.Scan0, bytes, 0, dataSize);

            dstBitmap.UnlockBits(data);
            // This first bitmap serves only as a decoding buffer; the result is built in a new
            // bitmap below.
            dstBitmap.Dispose();

            // Format32bppArgb stores each pixel in memory as B, G, R, A, so the loop overwrites
            // the first three bytes and keeps the fourth, the alpha, which carries the icon's
            // shape.
            for (int index = 0; index < dataSize; index += 4)
            {
                bytes[index] = newColor.B;
                bytes[index + 1] = newColor.G;
                bytes[index + 2] = newColor.R;
            }

            dstBitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            data = dstBitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            System.Runtime.InteropServices.Marshal.Copy(bytes, 0, data.Scan0, dataSize);
            dstBitmap.UnlockBits(data);

            return dstBitmap;
        }

        /// <summary>
        /// Loads an embedded image by file name. Image.FromStream needs its stream to stay open for
        /// the image's lifetime, so the decoded image is copied into a new Bitmap before both the
        /// stream and the decoded image are disposed; the caller owns the returned copy.
        /// </summary>
        private static Image GetImageFromResource(string resourceName)
        {
            string fullName = GetFullResourceName(resourceName);
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fullName))
            using (Image loaded = Image.FromStream(stream))
            {
                return new Bitmap(loaded);
            }
        }
        /// <summary>
        /// Finds the full manifest resource name that ends with the given file name, ignoring case.
        /// It returns the first match in manifest order, or an empty string if nothing matches.
        /// </summary>
        private static string GetFullResourceName(string resourceName)
        {
            Assembly a = Assembly.GetExecutingAssembly();
            // The leading dot anchors the match at a name segment: ".Equal.png" does not match a
            // resource ending in "NotEqual.png", while a plain suffix test on "Equal.png" would.
            resourceName = "." + resourceName;
            string[] resources = a.GetManifestResourceNames();
            string suffix = string.Empty;
            for (int i = 0; i < resources.Length; i++)
            {
                suffix = resources[i];
                if (suffix.EndsWith(resourceName, System.StringComparison.OrdinalIgnoreCase))
                    return suffix;
            }

            return string.Empty;
        }

        #region ColoredGlyph
        /// <summary>
        /// Cache entry: the glyph and the three colors form the lookup key, and the entry owns
        /// Image, which its Dispose releases and sets to null.
        /// </summary>
        private class ColoredGlyph : IDisposable
        {
            public Glyphs Glyph { get; set; }
            public Image Image { get; set; }
            public Color BackColor { get; set; }
            public Color BorderColor { get; set; }
            public Color InternalColor { get; set; }

            // dispose
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    Image?.Dispose();
                    Image = null;
                }
            }
        }
        #endregion  
    }
}
