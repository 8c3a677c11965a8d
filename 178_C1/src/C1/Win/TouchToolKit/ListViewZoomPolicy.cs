/*
 * Zooms a ListView by its view mode: column widths in Details and List views, image lists and icon
 * spacing in the icon views, and item fonts. ZoomColumnWidth gates all bounds work, ZoomIcon the
 * image-list replacement and ZoomItemFont the item fonts. Icon spacing and the width of a
 * column-less List view go through window messages on the handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	public class ListViewZoomPolicy : ZoomPolicy
	{
		private const int LVM_GETCOLUMNWIDTH = 0x101D;
		private const int LVM_SETCOLUMNWIDTH = 0x101E;
		private const int LVM_SETICONSPACING = 0x1035;

		private bool zoomColumnWidth = true;
		private bool zoomItemFont = true;
		private bool zoomIcon = true;

		public ListViewZoomPolicy() { }

		public override Type TargetType
		{
			get { return typeof(ListView); }
		}

		[DefaultValue(true)]
		public bool ZoomColumnWidth {
			get {
				return zoomColumnWidth;
			}
			set
			{
				zoomColumnWidth = value;
			}
		}

		[DefaultValue(true)]
		public bool ZoomItemFont {
			get {
				return zoomItemFont;
			}
			set {
				zoomItemFont = value;
			}
		}

		[DefaultValue(true)]
		public bool ZoomIcon 
		{
			get
			{
				return zoomIcon;
			}
			set
			{
				this.zoomIcon = value;
			}
		}

		public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
		{
			if (ZoomColumnWidth)
			{
				ListView lv = control as ListView;
				// Layout is suspended across the column and image-list changes and resumed with a
				// forced layout at the end.
				lv.SuspendLayout();
				if (lv.View == View.Details)
				{
					if (lv.Columns.Count > 0)
					{
						foreach (ColumnHeader ch in lv.Columns)
							ch.Width = infos.Zoom(ch.Width);
					}
				}
				else if (lv.View == View.LargeIcon)
				{
					if (ZoomIcon)
						lv.LargeImageList = GetImageList(lv.LargeImageList, infos);
					ZoomListView(lv, infos);
				}
				else if (lv.View == View.SmallIcon)
				{
					if (ZoomIcon)
						lv.SmallImageList = GetImageList(lv.SmallImageList, infos);
					ZoomListView(lv, infos);
				}
				else if (lv.View == View.List)
				{
					if (ZoomIcon)
						lv.SmallImageList = GetImageList(lv.SmallImageList, infos);
					// Column widths change only when there is no small image list after
					// replacement or ZoomIcon is off.
					if (lv.SmallImageList == null || !ZoomIcon)
					{
						if (lv.Columns.Count <= 0)
						{
							// ListView Without Columns
							int iSize = (int)NativeMethods.SendMessage(lv.Handle, LVM_GETCOLUMNWIDTH, IntPtr.Zero, IntPtr.Zero);
							int iNewSize = infos.Zoom(iSize);
							// The zoomed width is truncated to 16 bits before being sent.
							short iZoomSize = (short)iNewSize;
							NativeMethods.SendMessage(lv.Handle, LVM_SETCOLUMNWIDTH, new IntPtr(0), new IntPtr(iZoomSize));
						}
						else
						{
							foreach (ColumnHeader ch in lv.Columns)
								ch.Width = infos.Zoom(ch.Width);
						}
					}
				}
				else if (lv.View == View.Tile)
				{
					if (ZoomIcon)
						lv.LargeImageList = GetImageList(lv.LargeImageList, infos);
				}
				lv.ResumeLayout(true);
			}
			base.ZoomBounds(control, infos);
		}

		public override void ZoomFont(Control control, ZoomFontInfo infos)
		{
			base.ZoomFont(control, infos);
			if (ZoomItemFont)
			{
				ListView lv = control as ListView;
				if (lv.Items != null && lv.Items.Count > 0)
				{
					foreach (ListViewItem lvi in lv.Items)
					{
						// Base ran first, so items that only report the list's new font are
						// skipped.
						if (lvi.Font != lv.Font)
						{
							lvi.Font = infos.Zoom(lvi.Font);
							// Clearing and restoring the text repeats the tree view policy's step
							// for making a new font change the item's visual size.
							string text = lvi.Text;
							lvi.Text = string.Empty;
							lvi.Text = text;
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds a new image list at the zoomed size with the same images and key names; null in
		/// gives null out.
		/// </summary>
		private ImageList GetImageList(ImageList imageList, ZoomBoundsInfo infos)
		{
			if (imageList == null)
				return null;
			int width = infos.Zoom(imageList.ImageSize.Width);
			int height = infos.Zoom(imageList.ImageSize.Height);
			ImageList il = new ImageList() { ImageSize = new Size(width, height) };
			for (int i = 0; i < imageList.Images.Count; i++)
			{
				il.Images.Add(imageList.Images[i]);
				il.Images.SetKeyName(i, imageList.Images.Keys[i]);
			}
			return il;
		}

		private void ZoomListView(ListView lv, ZoomBoundsInfo infos)
		{
			// The result is read as a packed pair, the low word as horizontal and the high word as
			// vertical spacing, each taken as signed.
			int iSize = (int)NativeMethods.SendMessage(lv.Handle, LVM_SETICONSPACING, IntPtr.Zero, new System.IntPtr(-1));

			int unsignedByteSize = infos.Zoom(NativeMethods.GetSignedLOWORD(iSize));
			int heightByteSize = infos.Zoom(NativeMethods.GetSignedHIWORD(iSize));

			// Repacks the zoomed pair: spacings 90 and 60 give 60*65536+90 = 3932250.
			NativeMethods.SendMessage(lv.Handle, LVM_SETICONSPACING, IntPtr.Zero, new IntPtr(heightByteSize * 65536 + unsignedByteSize));
		}
	}
}
