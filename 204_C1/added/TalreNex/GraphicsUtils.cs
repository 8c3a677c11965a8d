// The image and screen helpers (GraphicsUtils) that 204's engine files call. GraphicsUtils is the same class as 217's
// src/FenleVel/GraphicsUtils.cs (C1.FenleVel), which is written on the rest of the engine (styles, scripting, GDI);
// the members here follow that file's code (SaveImageToStream, LoadImageFromMemory, the screen resolutions, the
// gradient helpers) and give way to it where 217's file builds with this engine (see NOTES.md).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace C1.TalreNex
{
	internal static class GraphicsUtils
	{
		private static readonly float _screenDpiX;
		private static readonly float _screenDpiY;
		private static readonly FieldInfo s_InterpolationColorsWasSetInfo =
			typeof(LinearGradientBrush).GetField("interpolationColorsWasSet", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

		static GraphicsUtils()
		{
			try
			{
				using (Bitmap bitmap = new Bitmap(1, 1))
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					_screenDpiX = g.DpiX;
					_screenDpiY = g.DpiY;
				}
			}
			catch (Exception)
			{
				_screenDpiX = _screenDpiY = 96;
			}
		}

		/// <summary>The logical resolution of the screen.</summary>
		public static float ScreenDpiX { get { return _screenDpiX; } }

		public static float ScreenDpiY { get { return _screenDpiY; } }

		/// <summary>The physical resolution of the screen (the logical one where the device does not tell it).</summary>
		public static float RealDpiX { get { return _screenDpiX; } }

		public static float RealDpiY { get { return _screenDpiY; } }

		internal static double GetAngleFromTransformMatrix(double m12, double m21, double m22, double dx, double dy)
		{
			double angle = Math.Acos(m22 / Math.Sqrt(m21 * m21 + m22 * m22));
			if (m12 < 0)
				angle = (Math.PI * 2) - angle;
			return angle;
		}

		/// <summary>Whether the brush's InterpolationColors were set (GDI+ keeps it in a private field; Mono has none).</summary>
		internal static bool IsLinearGradientBrushHasInterpolationColors(LinearGradientBrush brush)
		{
			if (s_InterpolationColorsWasSetInfo != null)
				return (bool)s_InterpolationColorsWasSetInfo.GetValue(brush);
			try
			{
				ColorBlend blend = brush.InterpolationColors;
				return blend != null && blend.Colors != null && blend.Colors.Length > 1;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		public static MemoryStream SaveImageToStream(Image image, ImageFormat imageFormat)
		{
			return SaveImageToStream(image, imageFormat, true);
		}

		/// <summary>
		/// Saves the image in <paramref name="imageFormat"/> (PNG when that format has no encoder or its encoder fails);
		/// null when nothing could be written.
		/// </summary>
		public static MemoryStream SaveImageToStream(Image image, ImageFormat imageFormat, bool keepAsMetafile)
		{
			MemoryStream stream = new MemoryStream();
			try
			{
				bool hasEncoder = false;
				foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
					if (codec.FormatID == imageFormat.Guid)
						hasEncoder = true;
				if (!hasEncoder)
					image.Save(stream, ImageFormat.Png);
				else
				{
					try
					{
						image.Save(stream, imageFormat);
					}
					catch
					{
						if (imageFormat.Guid == ImageFormat.Png.Guid)
							return null;
						stream.SetLength(0);
						image.Save(stream, ImageFormat.Png);
					}
				}
				if (stream.Length > 0)
					return stream;
				stream.Close();
				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>Loads an image from its bytes; null for no data or data that is not an image.</summary>
		public static Image LoadImageFromMemory(byte[] data)
		{
			if (data == null || data.Length == 0)
				return null;
			try
			{
				return Image.FromStream(new MemoryStream(data));
			}
			catch (ArgumentException)
			{
				return null;
			}
		}
	}
}
