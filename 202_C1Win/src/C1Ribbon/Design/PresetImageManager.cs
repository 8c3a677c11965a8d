/*
 * Builds the preset image choices shown in a designer combo box and draws each one as a small
 * picture next to its name. GetImageItems turns the names of the LargePresetImage or
 * SmallPresetImage enum into PresetImageItem entries, keeping each name's position as its image
 * index. An item only fetches its picture, through GetLargeImage or GetSmallImage, the first time
 * its Image property is read. Those methods load a resource image sheet once, keep it in static
 * fields and copy out the cell for the index. DrawComboItem is the owner-draw handler that paints
 * one item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Ribbon.Localization;
using System.Resources;

namespace C1.Win.C1Ribbon.Design
{
	internal static class PresetImageManager
	{
		/// <summary>
		/// Shared by every DrawComboItem call; the static constructor sets it to centre text
		/// vertically so names line up with the picture.
		/// </summary>
		private static StringFormat _sf;
		static PresetImageManager()
		{
			_sf = new StringFormat();
			_sf.LineAlignment = StringAlignment.Center;
		}

		/// <summary>
		/// Destination rectangles for one copied cell: 32 by 32 for the large sheet, 16 by 16 for
		/// the small one.
		/// </summary>
		readonly static Rectangle LargeRect = new Rectangle(0, 0, 32, 32);
		readonly static Rectangle SmallRect = new Rectangle(0, 0, 16, 16);

		/// <summary>
		/// Image sheets and their column counts, loaded on the first request and reused after that.
		/// </summary>
		private static Image _largeImageSet;
		private static Image _smallImageSet;
		private static int _largeColumnCount;
		private static int _smallColumnCount;

		/// <summary>
		/// Returns null when the enum has no names. A non-null currentImage comes first as the
		/// "Current" item with index -1. It is followed by a "None" item that reuses index 0
		/// whatever the first name is.
		/// </summary>
		internal static List<PresetImageItem> GetImageItems(bool large, Image currentImage)
		{
			string[] names = large ? GetLargeImageNames() : GetSmallImageNames();
			if (names == null || names.Length == 0)
				return null;
			List<PresetImageItem> list = new List<PresetImageItem>(names.Length + 1);
			if (currentImage != null)
				list.Add(new PresetImageItem(large, currentImage, DesignStrings.MiscStrings.Current));
			list.Add(new PresetImageItem(large, 0, DesignStrings.MiscStrings.None));
			// Starts at 1 because slot 0 is already used by "None". Names beginning with "Dummy"
			// are skipped, but i is not renumbered, so each later item still points at its own
			// cell in the sheet.
			for (int i = 1; i < names.Length; ++i)
			{
				string name = names[i];
				if (name.StartsWith("Dummy"))
					continue;
				list.Add(new PresetImageItem(large, i, name));
			}
			return list;
		}

		internal static void DrawComboItem(ComboBox comboBox, System.Windows.Forms.DrawItemEventArgs e)
		{
			// A negative index means there is no item to paint.
			if (e.Index < 0)
				return;
			PresetImageItem pii = (PresetImageItem)comboBox.Items[e.Index];
			Image thisImage = pii.Image;
			string thisText = pii.ToString();
			Rectangle bounds = e.Bounds;
			// The picture is a square inset 3 pixels from the row. For a 22-pixel row that gives a
			// 16 by 16 picture at X+3, Y+3, and the text then starts 5 pixels to its right.
			Rectangle rcImage = new Rectangle(
				bounds.X + 3,
				bounds.Y + 3,
				bounds.Height - 6,
				bounds.Height - 6);
			Rectangle rcText = new Rectangle(
				rcImage.Right + 5,
				bounds.Y,
				bounds.Width - rcImage.Width - 8,
				bounds.Height);
			SolidBrush textBrush = null;
			SolidBrush bgBrush = null;
			Pen borderPen = null;
			try
			{
				textBrush = new SolidBrush(e.ForeColor);
				borderPen = new Pen(e.ForeColor);
				bgBrush = new SolidBrush(e.BackColor);
				Graphics g = e.Graphics;
				g.FillRectangle(bgBrush, bounds);
				if (thisImage != null)
					g.DrawImage(thisImage, rcImage);
				// The frame sits 2 pixels outside the picture. It is drawn even when there is no
				// image, so "None" rows still show an empty box.
				g.DrawRectangle(borderPen, rcImage.X - 2, rcImage.Y - 2, rcImage.Width + 3, rcImage.Height + 3);
				g.DrawString(thisText, comboBox.Font, textBrush, rcText, _sf);
			}
			finally
			{
				if (textBrush != null)
					textBrush.Dispose();
				if (bgBrush != null)
					bgBrush.Dispose();
				if (borderPen != null)
					borderPen.Dispose();
			}
		}

		/// <summary>
		/// Each call returns a new 32 by 32 bitmap. The cell is found row by row: with a
		/// 320-pixel-wide sheet there are 10 columns, so index 23 gives column 3, row 2, and the
		/// source area starts at (96, 64).
		/// </summary>
		internal static Image GetLargeImage(int index)
		{
			if (_largeImageSet == null)
			{
				_largeImageSet = Properties.Resources.LargeImages;
				_largeColumnCount = _largeImageSet.Width / 32;
			}
			int x = index % _largeColumnCount;
			int y = index / _largeColumnCount;

			Bitmap bmp = new Bitmap(32, 32, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.DrawImage(_largeImageSet, LargeRect, x * 32, y * 32, 32, 32, GraphicsUnit.Pixel);
			}
			return bmp;
		}

		/// <summary>
		/// Works the same way as GetLargeImage but with 16-pixel cells. With a 160-pixel-wide
		/// sheet, index 12 gives column 2, row 1, and the source area starts at (32, 16).
		/// </summary>
		internal static Image GetSmallImage(int index)
		{
			if (_smallImageSet == null)
			{
				_smallImageSet = Properties.Resources.SmallImages;
				_smallColumnCount = _smallImageSet.Width / 16;
			}
			int x = index % _smallColumnCount;
			int y = index / _smallColumnCount;

			Bitmap bmp = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.DrawImage(_smallImageSet, SmallRect, x * 16, y * 16, 16, 16, GraphicsUnit.Pixel);
			}
			return bmp;
		}

		private static string[] GetLargeImageNames()
		{
			return Enum.GetNames(typeof(LargePresetImage));
		}

		private static string[] GetSmallImageNames()
		{
			return Enum.GetNames(typeof(SmallPresetImage));
		}
	}

	/// <summary>
	/// A combo box entry that holds either a sheet index or a ready-made image, plus the text shown
	/// for it.
	/// </summary>
	internal class PresetImageItem
	{
		private int _imageIndex;
		private string _imageName;
		private bool _large;
		private Image _image;

		internal PresetImageItem(bool large, int imageIndex, string imageName)
		{
			_large = large;
			_imageIndex = imageIndex;
			_imageName = imageName;
		}
		/// <summary>
		/// Sets the index to -1 so the Image getter never tries to load a cell from the sheet for
		/// this item.
		/// </summary>
		internal PresetImageItem(bool large, Image image, string imageName)
		{
			_large = large;
			_imageIndex = -1;
			_imageName = imageName;
			_image = image;
		}

		internal int ImageIndex { get { return _imageIndex; } }

		internal Image Image
		{
			get
			{
				// Loads the cell only once, for index 0 or higher, and keeps it. The "None" item
				// therefore shows cell 0.
				if (_image == null && _imageIndex >= 0)
				{
					_image = _large
						? PresetImageManager.GetLargeImage(_imageIndex)
						: PresetImageManager.GetSmallImage(_imageIndex);
				}
				return _image;
			}
		}

		/// <summary>
		/// The hash comes from the display name alone, so the large and small items with the same
		/// name hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return _imageName.GetHashCode();
		}

		public override string ToString()
		{
			return _imageName;
		}
	}
}
