// Whether a metafile keeps what is drawn into it, found once: libgdiplus (Mono) records nothing, so where it
// doesn't, the preview's pages (026) are drawn as bitmaps and the PDF and RTF exporters write the pages from the layout.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.FenleVel
{
	internal static class MetafileRecording
	{
		private static bool? s_metafilesKeepDrawing;

		/// <summary>
		/// Whether a metafile keeps what is drawn into it (a black square recorded and played back into a bitmap comes
		/// out black); libgdiplus records nothing.
		/// </summary>
		internal static bool KeepsDrawing
		{
			get
			{
				if (s_metafilesKeepDrawing == null)
				{
					bool keeps = false;
					try
					{
						using (Bitmap reference = new Bitmap(1, 1))
						using (Graphics referenceGraphics = Graphics.FromImage(reference))
						{
							IntPtr hdc = referenceGraphics.GetHdc();
							Metafile metafile;
							try
							{
								metafile = new Metafile(hdc, new RectangleF(0, 0, 8, 8), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
							}
							finally
							{
								referenceGraphics.ReleaseHdc(hdc);
							}
							using (metafile)
							{
								using (Graphics g = Graphics.FromImage(metafile))
									g.FillRectangle(Brushes.Black, 0, 0, 8, 8);
								using (Bitmap played = new Bitmap(8, 8))
								{
									using (Graphics g = Graphics.FromImage(played))
									{
										g.Clear(Color.White);
										g.DrawImage(metafile, new Rectangle(0, 0, 8, 8));
									}
									keeps = played.GetPixel(4, 4).ToArgb() == Color.Black.ToArgb();
								}
							}
						}
					}
					catch (Exception)
					{
						keeps = false;
					}
					s_metafilesKeepDrawing = keeps;
				}
				return s_metafilesKeepDrawing.Value;
			}
		}
	}
}
