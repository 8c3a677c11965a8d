/*
 * Adds extension methods that translate between the Style model and Windows Forms layout types,
 * plus small helpers for thickness, numeric type checks and border sizing. Background image
 * settings map between ImageLayout and the Style's scaling and alignment pair, and
 * SetBackgroundImage writes the same values to the base style and its hot, pressed, hot-pressed
 * and disabled states, so every visual state shows the same image. Content alignment is split into
 * separate horizontal and vertical Near, Center and Far values. Border sizing adds twice the
 * system border size, and only for single-line borders.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Input
{
	internal static class StyleEx
	{
		/// <summary>
		/// Returns ImageLayout for style's background image.
		/// </summary>
		internal static ImageLayout GetBackgroundImageLayout(this Style style)
		{
			// A null style reports no layout instead of throwing.
			if (style == null)
				return ImageLayout.None;

			switch (style.BackImageScaling)
			{
				case ImageScaling.None:
					// Unscaled images read as Center only when aligned CenterCenter, which is how
					// SetBackgroundImage stores Center; any other alignment reads as None.
					return style.BackImageAlignment == ImageAlignment.CenterCenter
						? ImageLayout.Center
						: ImageLayout.None;
				case ImageScaling.Hide:
					return ImageLayout.None;
				case ImageScaling.Scale:
					return ImageLayout.Zoom;
				case ImageScaling.Stretch:
					return ImageLayout.Stretch;
				// All four tiling modes collapse to Tile, so flip and stretch variants are lost if
				// the result is written back through SetBackgroundImage.
				case ImageScaling.Tile:
				case ImageScaling.TileStretch:
				case ImageScaling.TileFlipX:
				case ImageScaling.TileFlipY:
					return ImageLayout.Tile;
				default:
					return ImageLayout.None;
			}
		}

		/// <summary>
		/// Applyes background image and layout to style.
		/// </summary>
		internal static void SetBackgroundImage(this Style style, Image image, ImageLayout layout)
		{
			if (style == null)
				return;
			// ImageLayout.None and any unlisted value keep these defaults of no scaling and
			// top-left alignment. Center changes only the alignment, so it reads back as Center
			// through GetBackgroundImageLayout.
			ImageScaling scaling = ImageScaling.None;
			ImageAlignment align = ImageAlignment.LeftTop;
			switch (layout)
			{
				case ImageLayout.Stretch:
					scaling = ImageScaling.Stretch;
					break;
				case ImageLayout.Center:
					align = ImageAlignment.CenterCenter;
					break;
				case ImageLayout.Tile:
					scaling = ImageScaling.Tile;
					break;
				case ImageLayout.Zoom:
					scaling = ImageScaling.Scale;
					break;
			}
			var setImage = new Action<Style, Image, ImageScaling, ImageAlignment>((s, img, iS, iA) =>
			{
				// State sub-styles may be null; those are skipped rather than created.
				if (s == null) return;
				s.BackImage = img;
				s.BackImageScaling = scaling;
				s.BackImageAlignment = align;
			});
			setImage(style, image, scaling, align);
			setImage(style.Hot, image, scaling, align);
			setImage(style.Pressed, image, scaling, align);
			setImage(style.HotPressed, image, scaling, align);
			setImage(style.Disabled, image, scaling, align);
		}

		/// <summary>
		/// Applies content alignemnt to style.
		/// </summary>
		internal static void SetContentAlignment(this Style style, ContentAlignment alignment)
		{
			// Near means left or top and Far means right or bottom. Values outside the nine named
			// alignments leave the style unchanged, and unlike the background methods there is no
			// null check on the style.
			switch (alignment)
			{
				case ContentAlignment.BottomCenter:
					style.HorizontalAlignment = Alignment.Center;
					style.VerticalAlignment = Alignment.Far;
					break;
				case ContentAlignment.BottomLeft:
					style.HorizontalAlignment = Alignment.Near;
					style.VerticalAlignment = Alignment.Far;
					break;
				case ContentAlignment.BottomRight:
					style.HorizontalAlignment = Alignment.Far;
					style.VerticalAlignment = Alignment.Far;
					break;
				case ContentAlignment.MiddleCenter:
					style.HorizontalAlignment = Alignment.Center;
					style.VerticalAlignment = Alignment.Center;
					break;
				case ContentAlignment.MiddleLeft:
					style.HorizontalAlignment = Alignment.Near;
					style.VerticalAlignment = Alignment.Center;
					break;
				case ContentAlignment.MiddleRight:
					style.HorizontalAlignment = Alignment.Far;
					style.VerticalAlignment = Alignment.Center;
					break;
				case ContentAlignment.TopCenter:
					style.HorizontalAlignment = Alignment.Center;
					style.VerticalAlignment = Alignment.Near;
					break;
				case ContentAlignment.TopLeft:
					style.HorizontalAlignment = Alignment.Near;
					style.VerticalAlignment = Alignment.Near;
					break;
				case ContentAlignment.TopRight:
					style.HorizontalAlignment = Alignment.Far;
					style.VerticalAlignment = Alignment.Near;
					break;
			}
		}
	}

	internal static class ThicknessEx
	{
		/// <summary>
		/// Converts Thickness to Padding
		/// </summary>
		public static Padding AsPadding(this Thickness thickness)
		{
			// Arguments follow the Padding constructor's left, top, right, bottom order.
			return new Padding(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
		}
	}

	internal static class TypeEx
	{
		/// <summary>
		/// Returns true if the current Type is a numeric type, otherwise false.
		/// </summary>
		internal static bool IsNumericType(this Type type)
		{
			// Type.GetTypeCode yields the underlying type's code for enums, so enum types count as
			// numeric. Null yields Empty and nullable wrappers yield Object, so both return false.
			// Char and Boolean are excluded.
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Byte:
				case TypeCode.Decimal:
				case TypeCode.Double:
				case TypeCode.Int16:
				case TypeCode.Int32:
				case TypeCode.Int64:
				case TypeCode.SByte:
				case TypeCode.Single:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
					return true;
				default:
					return false;
			}
		}
	}

	internal static class XViewEx
	{
		/// <summary>
		/// Inflates control size with borders.
		/// </summary>
		internal static Size InflateBorder(this XView control, Size size)
		{
			// With a 1-pixel system border, width 100 becomes 102.
			if (control.BorderStyle == BorderStyle.FixedSingle)
			{
				// Height goes through InflateBorderHeight so both dimensions share one border
				// rule. Other border styles, such as Fixed3D, return the size unchanged.
				return new Size(size.Width + SystemInformation.BorderSize.Width * 2, InflateBorderHeight(control, size.Height));
			}
			return size;
		}

		/// <summary>
		/// Inflates control height with borders.
		/// </summary>
		internal static int InflateBorderHeight(this XView control, int height)
		{
			if (control.BorderStyle == BorderStyle.FixedSingle)
			{
				// With a 1-pixel system border, height 20 becomes 22.
				return height + SystemInformation.BorderSize.Height * 2;
			}
			return height;
		}
	}
}
