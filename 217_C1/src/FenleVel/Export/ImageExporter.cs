/*
 * Renders each page metafile into a bitmap and saves it in the chosen image format, either one
 * file per page or a single page into OutputStream. ProcessPage sizes the bitmap from Resolution,
 * paints it white, draws the metafile scaled to fit, and saves it. ImageFormat sets the encoder
 * format, and through ExportProvider it also selects the matching provider.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Win.C1Document;

namespace C1.FenleVel.Export
{
	public class ImageExporter : PagesExporter
	{
		private ImageFormat _imageFormat;
		/// <summary>
		/// Target dots per inch for the output bitmap; 0 keeps the metafile's own pixel size and
		/// resolution.
		/// </summary>
		private float _resoltion;

		public ImageExporter()
			: base()
		{
			// Format used until ImageFormat is set.
			_imageFormat = ImageFormat.Tiff;
		}

		protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
		{
			base.CopyPropertiesToOptionsForm(f);
			f.Text = string.Format(Localization.Strings.Export.SaveAsFmt, ExportProviders.SupportedImageFormats[_imageFormat].Provider.FormatName);
		}

		protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
		{
			string fileName = null;

			if (OutputStream != null)
			{
				// A stream holds one image, so any page after the first fails with an exception.
				if (!firstPage) throw new Exception(C1.FenleVel.Localization.Strings.ImageExporter.Errors.OnlyOnePageCanBeExportedInStream);
			}
			else
			{
				fileName = GetPageFileName(pageNo);
				// The name is recorded before saving, so it is listed even if Save later throws.
				OutputFiles.Add(fileName);
			}
			Size origSize = new Size(pageImage.Width, pageImage.Height);
			int width, height;
			if (_resoltion == 0f)
			{
				width = origSize.Width;
				height = origSize.Height;
			}
			else
			{
				// Example: a page 850 px wide recorded at 96 dpi and exported at 300 dpi gives 850
				// * 300 / 96 = 2656.25, which Utils.Round turns into about 2656 px.
				width = Utils.Round(origSize.Width * _resoltion / pageImage.HorizontalResolution);
				height = Utils.Round(origSize.Height * _resoltion / pageImage.VerticalResolution);
			}

			using (Bitmap bmp = new Bitmap(width, height))
			{
				if (_resoltion == 0f)
				{
					bmp.SetResolution(pageImage.HorizontalResolution, pageImage.VerticalResolution);
				}
				else
				{
					bmp.SetResolution(_resoltion, _resoltion);
				}
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.PageUnit = GraphicsUnit.Pixel;
					// The bitmap is filled first so that areas the metafile leaves undrawn come
					// out white rather than transparent.
					g.FillRectangle(Brushes.White, 0, 0, width, height);
					g.DrawImage(pageImage, 0, 0, width, height);
				}
				if (OutputStream == null)
				{
					bmp.Save(fileName, _imageFormat);
				}
				else
				{
					bmp.Save(OutputStream, _imageFormat);
				}
			}
		}

		public override ExportProvider ExportProvider
		{
			get
			{
				if (_imageFormat == ImageFormat.Bmp) return ExportProviders.BmpExportProvider;
				else if (_imageFormat == ImageFormat.Gif) return ExportProviders.GifExportProvider;
				else if (_imageFormat == ImageFormat.Jpeg) return ExportProviders.JpegExportProvider;
				else if (_imageFormat == ImageFormat.Png) return ExportProviders.PngExportProvider;
				else if (_imageFormat == ImageFormat.Tiff) return ExportProviders.TiffExportProvider;
				// Reached for any format that has no branch above.
				throw new Exception(C1.FenleVel.Localization.Strings.ImageExporter.Errors.UnknownImageFormat);
			}
		}

		public ImageFormat ImageFormat
		{
			get { return _imageFormat; }
			set
			{
				// Only formats keyed in SupportedImageFormats are accepted; anything else throws
				// and leaves the current format unchanged.
				if (ExportProviders.SupportedImageFormats.ContainsKey(value))
				{
					_imageFormat = value;
				}
				else
				{
					throw new Exception(C1.FenleVel.Localization.Strings.Export.ErrorUnsupportedImageFormat);
				}
			}
		}

		public float Resolution
		{
			get { return _resoltion; }
			set { _resoltion = value; }
		}
	}
}
