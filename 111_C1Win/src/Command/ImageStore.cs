/*
 * Holds built-in images and a per-thread cache of recoloured copies. The static constructor loads
 * every embedded image once through Utils.GetImageFromResource, which throws when a name is
 * missing, so one absent resource makes the whole type fail to initialize. GetImage is the only
 * public transform. On a cache miss it clones the source, makes its background transparent,
 * optionally paints every remaining pixel in one fore colour, and stores the result. On every call
 * it shrinks and centres the caller's rectangle to the image size and never scales the image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace C1.Win.Command
{
	internal static class ImageStore
	{
		public readonly static Image ArrowUp;
		public readonly static Image ArrowDown;
		public readonly static Image Blank;
		public readonly static Image BlankSmall;
		public readonly static Image NewPage;
		public readonly static Image EditPages;
		public readonly static Image TabArea;
		public readonly static Image AppearanceProp;
		public readonly static Image BehaviorProp;
		public readonly static Image ColorProp;
		public readonly static Image Props;
		public readonly static Image NewToolBar;
		public readonly static Image LinkProp;
		public readonly static Image CommandProp;
		public readonly static Image Delete;
		public readonly static Image Layout;
		public readonly static Image NewLink;
		public readonly static Image LinkCommand;
		public readonly static Image EditLinks;
		public readonly static Image DelLink;
		public readonly static Image MenuAppearance;
		public readonly static Image MenuProps;
		public readonly static Image MenuSideBarProps;
		public readonly static Image NewNavSectionHdr;
		public readonly static Image NewNavHorzRule;
		public readonly static Image NewNavPanel;
		public readonly static Image TransparentGrip;
		public readonly static Image TransparentGripHorz;
		public readonly static Image TransparentMoreSmall;
		public readonly static Image CollapseLeft;
		public readonly static Image CollapseRight;
		public readonly static Image CollapseTop;
		public readonly static Image CollapseBottom;
		public readonly static Image CollapseLeft2010;
		public readonly static Image CollapseRight2010;
		public readonly static Image CollapseTop2010;
		public readonly static Image CollapseBottom2010;
		public readonly static Image Close;

		/// <summary>
		/// ThreadStatic gives each thread its own dictionary, so cached images are not shared
		/// across threads. The field starts null on every thread and is created by
		/// ImageDisctionary.
		/// </summary>
		[ThreadStatic]
		private static Dictionary<string, Image> s_imageDisctionary;


		static ImageStore()
		{
			ArrowUp = Utils.GetImageFromResource("ArrowUp.bmp");
			ArrowDown = Utils.GetImageFromResource("ArrowDown.bmp");
			Blank = Utils.GetImageFromResource("Blank.bmp");
			BlankSmall = Utils.GetImageFromResource("BlankSmall.bmp");
			NewPage = Utils.GetImageFromResource("NewPage.png");
			EditPages = Utils.GetImageFromResource("EditPages.png");
			TabArea = Utils.GetImageFromResource("TabArea.png");
			AppearanceProp = Utils.GetImageFromResource("AppearanceProp.png");
			BehaviorProp = Utils.GetImageFromResource("BehaviorProp.png");
			ColorProp = Utils.GetImageFromResource("ColorProp.png");
			Props = Utils.GetImageFromResource("Props.png");
			NewToolBar = Utils.GetImageFromResource("NewToolBar.png");
			LinkProp = Utils.GetImageFromResource("LinkProp.png");
			CommandProp = Utils.GetImageFromResource("CommandProp.png");
			Delete = Utils.GetImageFromResource("Delete.png");
			Layout = Utils.GetImageFromResource("Layout.png");
			NewLink = Utils.GetImageFromResource("NewLink.png");
			LinkCommand = Utils.GetImageFromResource("LinkCommand.png");
			EditLinks = Utils.GetImageFromResource("EditLinks.png");
			DelLink = Utils.GetImageFromResource("DelLink.png");
			MenuAppearance = Utils.GetImageFromResource("MenuAppearance.png");
			MenuProps = Utils.GetImageFromResource("MenuProps.png");
			MenuSideBarProps = Utils.GetImageFromResource("MenuSideBarProps.png");
			NewNavSectionHdr = Utils.GetImageFromResource("NewNavSectionHdr.png");
			NewNavHorzRule = Utils.GetImageFromResource("NewNavHorzRule.png");
			NewNavPanel = Utils.GetImageFromResource("NewNavPanel.png");
			TransparentGrip = Utils.GetImageFromResource("Grip.bmp");
			// Loaded separately from TransparentGrip, so the rotation below changes only this
			// bitmap.
			TransparentGripHorz = Utils.GetImageFromResource("Grip.bmp");
			TransparentMoreSmall = Utils.GetImageFromResource("MoreSmall.png");
			CollapseLeft = Utils.GetImageFromResource("CollapseLeft.bmp");
			CollapseRight = Utils.GetImageFromResource("CollapseRight.bmp");
			CollapseTop = Utils.GetImageFromResource("CollapseTop.bmp");
			CollapseBottom = Utils.GetImageFromResource("CollapseBottom.bmp");
			// Load rounded 2010 arrow images
			CollapseLeft2010 = Utils.GetImageFromResource("CollapseLeft2010.bmp");
			CollapseRight2010 = Utils.GetImageFromResource("CollapseRight2010.bmp");
			CollapseTop2010 = Utils.GetImageFromResource("CollapseTop2010.bmp");
			CollapseBottom2010 = Utils.GetImageFromResource("CollapseBottom2010.bmp");

			Close = Utils.GetImageFromResource("Close.bmp");
			// make horizontal grip
			((Bitmap)TransparentGripHorz).RotateFlip(RotateFlipType.Rotate90FlipXY);
		}

		/// <summary>
		/// Returns a clone of img with a transparent background and adjusts r. It returns null when
		/// r is empty or the clone is not an Image, and img itself is not modified.
		/// </summary>
		private static Image PrepareImageNoScale(Image img, Color transpColor, ref Rectangle r)
		{
			if (r == Rectangle.Empty)
			{
				return null;
			}
			Image image = img.Clone() as Image;
			if (image == null)
			{
				return null;
			}

			// Without an explicit colour, the bottom-left pixel of a bitmap is taken as the
			// background.
			Color c = Color.Empty;
			if (!transpColor.IsEmpty)
				c = transpColor;
			else if (image is Bitmap)
				c = ((Bitmap)image).GetPixel(0, image.Height - 1);

			// Icons are not keyed out, and neither are empty, zero-ARGB or transparent colours.
			if (image != null && image is Bitmap &&
				!(image.RawFormat.Equals(ImageFormat.Icon)) &&
				c != Color.Empty && c != Color.FromArgb(0) && c != Color.Transparent)
			{
				((Bitmap)image).MakeTransparent(c);
			}

			// The image is not scaled; r shrinks to at most the image size and is centred in its
			// old area. Example: r (0,0,20,20) with a 16x16 image becomes (2,2,16,16), while with
			// a 32x32 image r stays as it was.
			int newWidth = Math.Min(r.Width, image.Width);
			int newHeight = Math.Min(r.Height, image.Height);

			r.Offset((r.Width - newWidth) / 2, (r.Height - newHeight) / 2);
			r.Width = newWidth;
			r.Height = newHeight;

			return image;
		}

		/// <summary>
		/// Adds recolouring to the overload above. Every pixel that differs from the bottom-left
		/// pixel, read after transparency was applied, is set to foreColor, which gives a
		/// single-colour glyph. An empty or transparent foreColor, or a non-bitmap image, skips
		/// this step.
		/// </summary>
		private static Image PrepareImageNoScale(Image img, Color transpColor, Color foreColor, ref Rectangle r)
		{
			if (r == Rectangle.Empty)
			{
				return null;
			}
			Image image;
			if ((image = PrepareImageNoScale(img, transpColor, ref r)) == null
				|| foreColor == Color.Empty || foreColor == Color.Transparent
				|| !(image is Bitmap))
			{
				return image;
			}
			Bitmap bmp = (Bitmap)image;
			Color back = bmp.GetPixel(0, bmp.Height - 1);
			for (int i = 0; i < bmp.Width; i++)
			{
				for (int j = 0; j < bmp.Height; j++)
				{
					if (bmp.GetPixel(i, j) != back)
					{
						bmp.SetPixel(i, j, foreColor);
					}
				}
			}
			return image;
		}

		/// <summary>
		/// Returns a prepared image for the given colours from the per-thread cache and adjusts
		/// rect in place as PrepareImageNoScale does. An empty rect yields null on both the miss
		/// and the hit path.
		/// </summary>
		public static Image GetImage(Image image, Color transparentColor, Color foreColor, ref Rectangle rect)
		{
			// The key uses the source image hash and both colours but not the rectangle, so rect
			// is shrunk and centred to the cached image size on a hit.
			string key = string.Format("{0}:{1}:{2}", image.GetHashCode(), transparentColor.ToString(), foreColor.ToString());

			Image ret = null;
			if (!ImageDisctionary.ContainsKey(key))
			{
				ret = PrepareImageNoScale(image, transparentColor, foreColor, ref rect);
				// A null result for an empty rectangle is not cached.
				if (ret != null)
					ImageDisctionary.Add(key, ret);
			}
			else
			{
				if (rect == Rectangle.Empty)
				{
					return null;
				}
				ret = ImageDisctionary[key];
				// Repeats the shrink-and-centre step, because the cached entry was prepared for
				// whichever rectangle first asked for it.
				int newWidth = Math.Min(rect.Width, ret.Width);
				int newHeight = Math.Min(rect.Height, ret.Height);
				rect.Offset((rect.Width - newWidth) / 2, (rect.Height - newHeight) / 2);
				rect.Width = newWidth;
				rect.Height = newHeight;
			}

			return ret;
		}

		/// <summary>
		/// Creates the current thread's dictionary on first use. A ThreadStatic field cannot rely
		/// on an initializer, which would run only on the thread that initializes the type.
		/// </summary>
		private static Dictionary<string, Image> ImageDisctionary
		{
			get
			{
				if (s_imageDisctionary == null)
				{
					s_imageDisctionary = new Dictionary<string, Image>();
				}
			
				return s_imageDisctionary;
			}
		}
	}
}
