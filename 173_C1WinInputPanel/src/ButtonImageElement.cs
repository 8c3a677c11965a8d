/*
 * Styles and sizes an image element from an image holder. ApplyStyleSet clones either the flipping
 * or the plain image style, copies alignment and scaling from the holder, then sets Size to the
 * zoomed result of GetImageSize.
 */
using System.Drawing;
using C1.Framework;

namespace C1.Win.InputPanel
{
	internal class ButtonImageElement : ImageElement
	{
		private IImageHolder _imageHolder;
		private bool _allowRtlFlip;

		internal ButtonImageElement(IImageHolder imageHolder, bool allowRtlFlip)
		{
			_imageHolder = imageHolder;
			_allowRtlFlip = allowRtlFlip;
		}
		internal void ApplyStyleSet(XStyleSet xss)
		{
			this.Style = xss[_allowRtlFlip ? XCoreStyles.ImageElementFlip : XCoreStyles.ImageElement].Clone();
			this.Style.ImageAlignment = (ImageAlignment)(byte)_imageHolder.ImageAlign;
			this.Style.ImageScaling = (ImageScaling)(byte)_imageHolder.ImageScaling;
			Size = xss.ZoomSize(GetImageSize());
		}

		private Size GetImageSize()
		{
			Size sz = _imageHolder.ImageSize;
			Image img = this.Image;
			if (img != null)
			{
				// A negative dimension is replaced by the image's own dimension; with no image it
				// stays negative, e.g. (-1, 16) is returned as is.
				if (sz.Width < 0)
					sz.Width = img.Width;
				if (sz.Height < 0)
					sz.Height = img.Height;
			}
			return sz;
		}
	}
}
