using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid.Util
{
    /// <summary>
    /// Rendering utility methods.
    /// </summary>
    internal static class RenderUtils
    {
        /// <summary>
        /// Characters that require the text renderer.
        /// </summary>
        static private char[] _unsupportedChars = { '\u200D', '\uE0D0', '\uF154' };

        /// <summary>
        /// Paints an image in a rectangle, keeping the corners and stretching the edges and the center.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="img">The image.</param>
        /// <param name="r">The rectangle.</param>
        public static void TileStretchImage(Graphics g, Image img, Rectangle r)
        {
            // When the rectangle is smaller than the image on both axes, the whole image is scaled
            // into it without splitting it into corners and edges.
            if (r.Width < img.Width && r.Height < img.Height)
            {
                g.DrawImage(img, r);
                return;
            }

            // Each corner is a third of the smaller of the image and the rectangle on that axis,
            // so opposite corners never overlap. For example, a 30x30 image in a 100x20 rectangle
            // gives 10x6 corners and a 10x18 image centre stretched to 80x8.
            Size d = new Size(Math.Min(img.Width / 3, r.Width / 3), Math.Min(img.Height / 3, r.Height / 3));
            Rectangle dr, sr;
            // Integer division gives zero on any axis under 3 pixels, so the corners are skipped
            // and only the edges or centre that still have size are drawn.
            if (d.Height > 0 && d.Width > 0)
            {
                //top left corner
                dr = new Rectangle(r.Location, d);
                // The source corner has the same size as the destination, so corners are copied
                // pixel for pixel and never scaled.
                sr = new Rectangle(System.Drawing.Point.Empty, d); ;
                g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
                //top right corner
                dr.X = r.Right - d.Width;
                sr.X = img.Width - d.Width;
                g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
                //bottom left corner
                dr = new Rectangle(new System.Drawing.Point(r.X, r.Bottom - d.Height), d);
                sr = new Rectangle(new System.Drawing.Point(0, img.Height - d.Height), d);
                g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
                //bottom right corner
                dr.X = r.Right - d.Width;
                sr.X = img.Width - d.Width;
                g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
            }
            // The top and bottom edges keep their height and are stretched only horizontally.
            if (d.Height > 0)
            {
                //top edge
                dr = new Rectangle(r.X + d.Width, r.Y, r.Width - 2 * d.Width, d.Height);
                sr = new Rectangle(d.Width, 0, img.Width - 2 * d.Width, d.Height);
                g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
                //bottom edge
                dr.Y = r.Bottom - d.Height;
                sr.Y = img.Height - d.Height;
                g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
            }
            // The left and right edges keep their width and are stretched only vertically.
            if (d.Width > 0)
            {
                //left edge
                dr = new Rectangle(r.X, r.Y + d.Height, d.Width, r.Height - 2 * d.Height);
                sr = new Rectangle(0, d.Height, d.Width, img.Height - 2 * d.Height);
                g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
                //right edge
                dr.X = r.Right - d.Width;
                sr.X = img.Width - d.Width;
                g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
            }
            //center
            dr = new Rectangle(r.X + d.Width, r.Y + d.Height, r.Width - 2 * d.Width, r.Height - 2 * d.Height);
            // The centre is what remains after removing the corners, and it is stretched on both
            // axes. When d is zero on an axis, it spans the whole image on that axis.
            sr = new Rectangle(d.Width, d.Height, img.Width - 2 * d.Width, img.Height - 2 * d.Height);
            g.DrawImage(img, dr, sr, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Gets the image position based on an area, a style, and a given image.
        /// </summary>
        /// <param name="s">The style with alignment information.</param>
        /// <param name="r">The area rectangle.</param>
        /// <param name="img">The image to find the position for.</param>
        /// <param name="ai">The aligning option.</param>
        /// <param name="rightToLeft">True if new position should reflect the horizontal image position.</param>
        /// <returns>The image position.</returns>
        public static Rectangle GetImageRectangle(Style s, Rectangle r, Image img, AlignImageEnum ai, bool rightToLeft)
        {
            // These modes cover the whole area, so no position is computed.
            if (ai == AlignImageEnum.Hide || ai == AlignImageEnum.Stretch || ai == AlignImageEnum.Tile || ai == AlignImageEnum.TileStretch)
                return r;

            Rectangle rDst = r;
            Size sz = img.Size;
            // Images are only ever shrunk to the area, never enlarged, except in Scale, which
            // recomputes the size below.
            if (sz.Width < rDst.Width)
                rDst.Width = sz.Width;
            if (sz.Height < rDst.Height)
                rDst.Height = sz.Height;

            // reflect the horizontal image position
            if (rightToLeft)
            {
                // Only the left and right variants are mirrored. Centre variants and Scale sit in
                // the same place in either direction.
                switch (ai)
                {
                    case AlignImageEnum.LeftTop:
                        ai = AlignImageEnum.RightTop;
                        break;
                    case AlignImageEnum.LeftCenter:
                        ai = AlignImageEnum.RightCenter;
                        break;
                    case AlignImageEnum.LeftBottom:
                        ai = AlignImageEnum.RightBottom;
                        break;
                    case AlignImageEnum.RightTop:
                        ai = AlignImageEnum.LeftTop;
                        break;
                    case AlignImageEnum.RightCenter:
                        ai = AlignImageEnum.LeftCenter;
                        break;
                    case AlignImageEnum.RightBottom:
                        ai = AlignImageEnum.LeftBottom;
                        break;
                }
            }

	        // calculate image position
	        int dy = r.Height - rDst.Height;
	        // dx and dy are the free space around the clipped image. Centre modes use half of it,
	        // rounded down, so an odd remainder leaves the extra pixel on the far side. For
	        // example, a 25-wide area with a 10-wide image offsets by 7.
	        int dx = r.Width - rDst.Width;
	        switch (ai)
	        {
		        case AlignImageEnum.LeftTop:	
			        break;	// already
		        case AlignImageEnum.LeftCenter:
			        rDst.Offset(0, dy / 2);
			        break;
		        case AlignImageEnum.LeftBottom:
			        rDst.Offset(0, dy);
			        break;
		        case AlignImageEnum.RightTop:
			        rDst.Offset(dx, 0);
			        break;
		        case AlignImageEnum.RightCenter:
			        rDst.Offset(dx, dy / 2);
			        break;
		        case AlignImageEnum.RightBottom:
			        rDst.Offset(dx, dy);
			        break;
		        case AlignImageEnum.CenterTop:
			        rDst.Offset(dx / 2, 0);
			        break;
		        case AlignImageEnum.CenterCenter:
			        rDst.Offset(dx / 2, dy / 2);
			        break;
		        case AlignImageEnum.CenterBottom:
			        rDst.Offset(dx / 2, dy);
			        break;
		        case AlignImageEnum.Scale:
			        rDst = r;
			        // Comparing cross products keeps the aspect test in integers. If the area is
			        // relatively wider than the image, height limits the size. For example, a
			        // 100x50 area with a 40x40 image gives 50x50, which is then offset 25 pixels
			        // to centre it.
			        if (rDst.Width * sz.Height > rDst.Height * sz.Width)
				        rDst.Width = rDst.Height * sz.Width / sz.Height;
			        else
				        rDst.Height = rDst.Width * sz.Height / sz.Width;
			        // center
			        dy = r.Height - rDst.Height;
			        dx = r.Width - rDst.Width;
			        rDst.Offset(dx / 2, dy / 2);
			        break;
	        }

            // ensure within area
	        rDst.Intersect(r);

            // done
	        return rDst;
        }

        /// <summary>
        /// Gets the text position based on an area, a style, and a given image.
        /// </summary>
        /// <param name="s">The style with alignment information.</param>
        /// <param name="r">The area rectangle.</param>
        /// <param name="img">The image to calculate the space for.</param>
        /// <param name="rightToLeft">True if new position should reflect the horizontal image position.</param>
        /// <returns>The new text position.</returns>
        public static Rectangle GetTextRectangle(Style s, Rectangle r, Image img, bool rightToLeft)
        {
            //-------------------------------------------------------
            // special case handling for overlay display
            if ((DisplayEnum)s.GetAttribute("Display") == DisplayEnum.Overlay)
                return r;

            // start off by assuming we put the image where it wants to be and display text only
            AlignImageEnum ai = (AlignImageEnum)s.GetAttribute("AlignImage");
            // Stretched and tiled images fill the area, and a null image needs no room, so the
            // text keeps the whole rectangle.
            if (ai == AlignImageEnum.Stretch || ai == AlignImageEnum.Tile || img == null)
                return r;
            Rectangle rText = r;

            // and make room for it
            int spacing = (int)s.GetAttribute("Spacing");
            // The reserved space uses the image's full size plus spacing, not the clipped size.
            // For example, a 16-pixel-wide image with spacing 2 moves the text 18 pixels and
            // narrows it by 18.
            int hTotal = img.Width + spacing;
            int vTotal = img.Height + spacing;
            // Only left, right, CenterTop and CenterBottom reserve space. CenterCenter, Scale and
            // TileStretch leave the text over the image.
            if (RenderUtils.ImageOnLeft(ai, rightToLeft))
            {
                rText.X += hTotal;
                rText.Width -= hTotal;
            }
            else if (RenderUtils.ImageOnRight(ai, rightToLeft))
            {
                // An image on the right keeps the text's X and only narrows it.
                rText.Width -= hTotal;
            }
            else if (RenderUtils.ImageOnTop(ai))
            {
                rText.Y += vTotal;
                rText.Height -= vTotal;
            }
            else if (RenderUtils.ImageOnBottom(ai))
            {
                rText.Height -= vTotal;
            }

            // ensure we fit within parent rectangle
            rText.Intersect(r);

            // done
            return rText;
        }
        /// <summary>
        /// Left alignments are on the left only in left-to-right layout. Right alignments move to
        /// the left when mirrored. Any other value is neither.
        /// </summary>
        public static bool ImageOnLeft(AlignImageEnum ai, bool rightToLeft)
        {
            switch (ai)
            {
                case AlignImageEnum.LeftTop:
                case AlignImageEnum.LeftCenter:
                case AlignImageEnum.LeftBottom:
                    return !rightToLeft;
                case AlignImageEnum.RightTop:
                case AlignImageEnum.RightCenter:
                case AlignImageEnum.RightBottom:
                    return rightToLeft;
            }
            return false;
        }
        /// <summary>
        /// This mirrors ImageOnLeft, so at most one of the two is true for a given value.
        /// </summary>
        public static bool ImageOnRight(AlignImageEnum ai, bool rightToLeft)
        {
            switch (ai)
            {
                case AlignImageEnum.LeftTop:
                case AlignImageEnum.LeftCenter:
                case AlignImageEnum.LeftBottom:
                    return rightToLeft;
                case AlignImageEnum.RightTop:
                case AlignImageEnum.RightCenter:
                case AlignImageEnum.RightBottom:
                    return !rightToLeft;
            }
            return false;
        }
        public static bool ImageOnTop(AlignImageEnum ai)
        {
            return ai == AlignImageEnum.CenterTop;
        }
        public static bool ImageOnBottom(AlignImageEnum ai)
        {
            return ai == AlignImageEnum.CenterBottom;
        }

        /// <summary>
        /// Gets a TextFormatFlags corresponnding to a given Style's alignment and trimming mode.
        /// </summary>
        /// <param name="styleDisplay">The Display style to get the alignments and the trimming mode from.</param>
        /// <param name="itemStyle">The style of the item from cond formatting.</param>
        /// <param name="str">The text to render.</param>
        /// <param name="rightToLeft">True for right-to-left layout.</param>
        /// <returns>A TextFormatFlags.</returns>
        public static TextFormatFlags GetTextFormatFlags(Style styleDisplay, C1.Win.CoditionalFormatting.IItemStyle itemStyle, string str, bool rightToLeft)
        {
            // use text box formatting, and disable prefixes
            TextFormatFlags flags = TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPrefix;

            // trimming
            StringTrimming st = (StringTrimming)styleDisplay.GetAttribute("Trimming");
            // Both ellipsis trimmings map to WordEllipsis. Other trimming modes add no ellipsis
            // flag.
            switch (st)
            {
                case StringTrimming.EllipsisCharacter:
                case StringTrimming.EllipsisWord:
                    flags |= TextFormatFlags.WordEllipsis;
                    break;
                case StringTrimming.EllipsisPath:
                    flags |= TextFormatFlags.PathEllipsis;
                    break;
            }

            bool wrap = (bool)styleDisplay.GetAttribute("Wrap");
            if (wrap)
                flags |= TextFormatFlags.WordBreak;

            // RTL
            if (rightToLeft && !Types.IsNumeric(str))
                flags |= TextFormatFlags.RightToLeft;

            // horz alignment
            if (itemStyle != null && itemStyle.TextAlignment != 0)
            {
                // An alignment from the conditional-formatting item style replaces AlignHorz and
                // AlignVert entirely. Zero means it sets none.
                switch (itemStyle.TextAlignment)
                {
                    case ContentAlignment.TopLeft:
                        flags |= TextFormatFlags.Left | TextFormatFlags.Top;
                        break;
                    case ContentAlignment.TopCenter:
                        flags |= TextFormatFlags.Left | TextFormatFlags.HorizontalCenter;
                        break;
                    case ContentAlignment.TopRight:
                        flags |= TextFormatFlags.Left | TextFormatFlags.Right;
                        break;
                    case ContentAlignment.MiddleLeft:
                        flags |= TextFormatFlags.Left | TextFormatFlags.VerticalCenter;
                        break;
                    case ContentAlignment.MiddleCenter:
                        flags |= TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                        break;
                    case ContentAlignment.MiddleRight:
                        flags |= TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                        break;
                    case ContentAlignment.BottomLeft:
                        flags |= TextFormatFlags.Left | TextFormatFlags.Bottom;
                        break;
                    case ContentAlignment.BottomCenter:
                        flags |= TextFormatFlags.Left | TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                        break;
                    case ContentAlignment.BottomRight:
                        flags |= TextFormatFlags.Left | TextFormatFlags.Bottom | TextFormatFlags.Right;
                        break;
                }
                // This returns early, so the style's alignment attributes are not read, though the
                // trimming, wrap and RightToLeft flags above still apply.
                return flags;
            }

            // horz alignment
            AlignHorzEnum ah = (AlignHorzEnum)styleDisplay.GetAttribute("AlignHorz");
            // Near and Far swap sides in right-to-left layout. Justify is laid out as Near.
            switch (ah)
            {
                case AlignHorzEnum.Near:
                case AlignHorzEnum.Justify: // not supported
                    flags |= rightToLeft ? TextFormatFlags.Right : TextFormatFlags.Left;
                    break;
                case AlignHorzEnum.Far:
                    flags |= rightToLeft ? TextFormatFlags.Left : TextFormatFlags.Right;
                    break;
                case AlignHorzEnum.Center:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                // Numeric text is right aligned in both directions and never gets the RightToLeft
                // flag. Other text follows the reading direction.
                case AlignHorzEnum.General:
                    flags |= Types.IsNumeric(str)
                        ? TextFormatFlags.Right
                        : (rightToLeft ? TextFormatFlags.Right : TextFormatFlags.Left);
                    break;
            }

            // vert alignment
            AlignVertEnum av = (AlignVertEnum)styleDisplay.GetAttribute("AlignVert");
            switch (av)
            {
                case AlignVertEnum.Top:
                    flags |= TextFormatFlags.Top;
                    break;
                case AlignVertEnum.Center:
                    flags |= TextFormatFlags.VerticalCenter;
                    break;
                case AlignVertEnum.Bottom:
                    flags |= TextFormatFlags.Bottom;
                    break;
            }

            // done
            return flags;
        }

        /// <summary>
        /// The order of the checks matters: any character from _unsupportedChars forces the text
        /// renderer even for vertical text or when the caller turned it off. Otherwise vertical
        /// text never uses it, and horizontal text follows useTextRenderer.
        /// </summary>
        public static bool GetUseTextRenderer(string str, TextDirEnum td, bool useTextRenderer)
        {
            if (useTextRenderer && td == TextDirEnum.Horizontal)
                return true;

            // A null string skips the scan and falls through to the direction and flag checks.
            if (str != null && str.IndexOfAny(_unsupportedChars) > -1)
            {
                return true;
            }

            if (td != TextDirEnum.Horizontal)
                return false;

            return useTextRenderer;
        }

        /// <summary>
        /// Renders an image in a rectangle using the given aligning option.
        /// </summary>
        /// <param name="s">The style with alignment information.</param>
        /// <param name="g">The graphics to paint on.</param>
        /// <param name="r">The area rectangle.</param>
        /// <param name="img">The image to render.</param>
        /// <param name="ai">The aligning option.</param>
        /// <param name="rightToLeft">True if the horizontal image position should be reflected.</param>
        public static void RenderImage(Style s, Graphics g, Rectangle r, Image img, AlignImageEnum ai, bool rightToLeft)
        {
            // render image
            switch (ai)
            {
                case AlignImageEnum.Stretch:
                    g.DrawImage(img, r);
                    break;
                // The image is copied to a Bitmap for the TextureBrush. Both are disposed once the
                // area is filled.
                case AlignImageEnum.Tile:
                    // use a bitmap if original is a metafile
                    using (var bmp = new Bitmap(img))
                    // paint tiles
                    using (TextureBrush br = new TextureBrush(bmp))
                    {
                        // Translating the brush anchors the tiles at the area's top-left corner
                        // instead of the graphics origin, so the pattern does not shift with the
                        // cell's position.
                        br.TranslateTransform(r.X, r.Y);
                        g.FillRectangle(br, r);
                    }
                    break;
                case AlignImageEnum.TileStretch:
                    TileStretchImage(g, img, r);
                    break;
                case AlignImageEnum.Hide:
                    break;
                default:
                    // draw the image
                    Rectangle rImg = GetImageRectangle(s, r, img, ai, rightToLeft);
                    // An empty rectangle from GetImageRectangle paints nothing.
                    if (rImg.Width > 0 && rImg.Height > 0)
                    {
                        // paint the image
                        if (ai == AlignImageEnum.Scale)
                            g.DrawImage(img, rImg);
                        else
                        {
                            // need special care for metafiles
                            Bitmap clipBmp = null;
                            if (img is Metafile)
                            {
                                // use a bitmap if original can be clipped
                                if (img.Width > rImg.Width || img.Height > rImg.Height)
                                    img = clipBmp = new Bitmap(img);
                            }
                            // draw clip of source image
                            Rectangle rSrc = new Rectangle(0, 0, rImg.Width, rImg.Height);
                            // The source rectangle starts at the image's top-left corner at the
                            // clipped size, so an image larger than the area is cropped from its
                            // top-left, not scaled. An oversized metafile has already been turned
                            // into a bitmap so this pixel crop applies.
                            g.DrawImage(img, rImg, rSrc, GraphicsUnit.Pixel);
                            if (clipBmp != null)
                                clipBmp.Dispose();
                        }
                    }
                    break;
            }
        }
    }
}
