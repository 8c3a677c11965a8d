#if !FXLEVEL3
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.Win.C1Themes;

namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Helper class for image drawing.
	/// </summary>
	static class DrawHelper
	{
		private static Rectangle AlignRectangle(Rectangle bounds, Rectangle r, ImageAlignment align)
		{
			int dx = bounds.Width - r.Width;
			int dy = bounds.Height - r.Height;
			switch (align)
			{
				case ImageAlignment.TopRight:
					r.Offset(dx, 0);
					break;
				case ImageAlignment.TopCenter:
					r.Offset(dx / 2, 0);
					break;
				case ImageAlignment.MiddleLeft:
					r.Offset(0, dy / 2);
					break;
				case ImageAlignment.MiddleRight:
					r.Offset(dx, dy / 2);
					break;
				case ImageAlignment.MiddleCenter:
					r.Offset(dx / 2, dy / 2);
					break;
				case ImageAlignment.BottomLeft:
					r.Offset(0, dy);
					break;
				case ImageAlignment.BottomRight:
					r.Offset(dx, dy);
					break;
				case ImageAlignment.BottomCenter:
					r.Offset(dx / 2, dy);
					break;
			}
			return r;
		}

		private static void TileStretchImage(Graphics g, Image img, Rectangle r, ImageScaling scale)
		{
			Size tileSize = new Size(
				Math.Max(1, Math.Min(img.Width / 3, r.Width / 3)),
				Math.Max(1, Math.Min(img.Height / 3, r.Height / 3)));

			switch (scale)
			{
				case ImageScaling.ScaleFixedHeight:
					tileSize.Height = 0;
					break;

				case ImageScaling.ScaleFixedWidth:
					tileSize.Width = 0;
					break;
			}

			Rectangle dest, source;
			if (tileSize.Height > 0 && tileSize.Width > 0)
			{
				// draw corners
				dest = new Rectangle(r.Location, tileSize);
				source = new Rectangle(Point.Empty, tileSize);
				g.DrawImage(img, dest, source, GraphicsUnit.Pixel);

				dest.X = r.Right - tileSize.Width;
				source.X = img.Width - tileSize.Width;
				g.DrawImage(img, dest, source, GraphicsUnit.Pixel);

				dest = new Rectangle(new Point(r.X, r.Bottom - tileSize.Height), tileSize);
				source = new Rectangle(new Point(0, img.Height - tileSize.Height), tileSize);
				g.DrawImage(img, dest, source, GraphicsUnit.Pixel);

				dest.X = r.Right - tileSize.Width;
				source.X = img.Width - tileSize.Width;
				g.DrawImage(img, dest, source, GraphicsUnit.Pixel);
			}

			if (tileSize.Height > 0)
			{
				// draw top and bottom sides
				dest = new Rectangle(r.X + tileSize.Width, r.Y,
					r.Width - 2 * tileSize.Width, tileSize.Height);
				source = new Rectangle(tileSize.Width, 0,
					img.Width - 2 * tileSize.Width, tileSize.Height);
				g.DrawImage(img, dest, source, GraphicsUnit.Pixel);

				dest.Y = r.Bottom - tileSize.Height;
				source.Y = img.Height - tileSize.Height;
				g.DrawImage(img, dest, source, GraphicsUnit.Pixel);
			}

			if (tileSize.Width > 0)
			{
				// draw left and right sides
				dest = new Rectangle(r.X, r.Y + tileSize.Height,
					tileSize.Width, r.Height - 2 * tileSize.Height);
				source = new Rectangle(0, tileSize.Height,
					tileSize.Width, img.Height - 2 * tileSize.Height);
				g.DrawImage(img, dest, source, GraphicsUnit.Pixel);
				dest.X = r.Right - tileSize.Width;
				source.X = img.Width - tileSize.Width;
				g.DrawImage(img, dest, source, GraphicsUnit.Pixel);
			}

			// draw center
			dest = new Rectangle(r.X + tileSize.Width, r.Y + tileSize.Height,
				r.Width - 2 * tileSize.Width, r.Height - 2 * tileSize.Height);
			source = new Rectangle(tileSize.Width, tileSize.Height,
				img.Width - 2 * tileSize.Width, img.Height - 2 * tileSize.Height);
			g.DrawImage(img, dest, source, GraphicsUnit.Pixel);
		}

		internal static void RenderImage(Graphics g, Image img, Rectangle rc, ImageScaling scale, ImageAlignment align)
		{
			float xScale = 1.0f;
			float yScale = 1.0f;
			switch (scale)
			{
				case ImageScaling.None:
					break;

				case ImageScaling.UserDefined:
					return;

				case ImageScaling.StretchImage:
					g.DrawImage(img, rc);
					return;

				case ImageScaling.ScaleFixedWidth:
				case ImageScaling.ScaleFixedHeight:
				case ImageScaling.ScaleImage:
					TileStretchImage(g, img, rc, scale);
					return;

				case ImageScaling.TileX:
					using (TextureBrush brush = new TextureBrush(img, WrapMode.Tile))
					{
						brush.TranslateTransform(rc.X, rc.Y);
						g.FillRectangle(brush, rc);
					}
					return;

				case ImageScaling.SizeToFit:
					Size sz = img.Size;
					if (sz.Width > 0 && sz.Height > 0)
					{
						xScale = yScale = Math.Min((float)rc.Width / (float)(sz.Width), (float)rc.Height / (float)(sz.Height));
					}
					break;

				default:
					return;
			}

			Rectangle rect = rc;
			rect.Width = (int)(img.Width * xScale + 0.5f);
			rect.Height = (int)(img.Height * yScale + 0.5f);

			rect = AlignRectangle(rc, rect, align);
			if (rc.Contains(rect))
			{
				g.DrawImage(img, rect);
				return;
			}

			Bitmap clipBmp = null;
			if (img is Metafile)
				img = clipBmp = new Bitmap(img);

			using (Region old = g.Clip)
			{
				g.IntersectClip(rc);
				g.DrawImage(img, rect);
				g.Clip = old;
			}
			if (clipBmp != null)
				clipBmp.Dispose();
		}
	}
}
#endif
