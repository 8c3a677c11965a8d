/*
 * Zoom policy for ListView that scales its parts according to the current View. In Details it
 * scales column widths. In LargeIcon, SmallIcon and Tile it swaps in resized image lists, and in
 * both icon views it also rescales icon spacing through window messages. In List it scales the
 * list's column width. Three flags switch column, icon and item-font zooming on or off. ZoomBounds
 * does its own work before calling the base, while ZoomFont calls the base first and then rescales
 * item fonts that differ from the control's font.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class ListViewZoomPolicy : ZoomPolicy
    {
        public override Type TargetType
        {
            get
            {
                return typeof(ListView);
            }
        }

        /// <summary>
        /// When zoon is true, the ColumWidth of ListView will be resized.
        /// Default is true.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ZoomColumnWidth
        {
            get
            {
                return _resizeColumn;
            }
            set
            {
                _resizeColumn = value;
            }
        }


        /// <summary>
        /// When zoon is true, the Font of ListViewItem will be resized.
        /// Default is true.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ZoomItemFont
        {
            get
            {
                return _resizeItemFont;
            }
            set
            {
                _resizeItemFont = value;
            }
        }

        /// <summary>
        /// When zoon is true, the Icon image of ListView will be resized.
        /// Default is true.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ZoomIcon
        {
            get
            {
                return _resizeItemIcon;
            }
            set
            {
                _resizeItemIcon = value;
            }
        }

        /// <summary>
        /// The backing fields start as true, which matches the DefaultValue attributes on the
        /// properties.
        /// </summary>
        private bool _resizeColumn = true;
        private bool _resizeItemFont = true;
        private bool _resizeItemIcon = true;

        /// <summary>
        /// Method of zoom bounds.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="infos"></param>
        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            // ZoomColumnWidth gates all view-specific work in this method, including the icon and
            // spacing changes. With it off, only the base bounds zoom runs.
            if (ZoomColumnWidth)
            {
                // The cast is used without a null check, so this policy expects to receive only
                // ListView controls.
                ListView listView = (control as ListView);
                listView.SuspendLayout();
                if (listView.View == View.Details)
                {
                    #region [详情模式]
                    if (listView.Columns.Count > 0)
                    {
                        foreach (ColumnHeader column in listView.Columns)
                        {
                            column.Width = infos.Zoom(column.Width);
                        }
                    }
                    #endregion
                }
                else if (listView.View == View.LargeIcon)
                {
                    #region [大图标]
                    if (this.ZoomIcon)
                    {
                        // The image list is replaced, not resized in place, because ZoomImage
                        // returns a new ImageList.
                        listView.LargeImageList = ZoomImage(listView.LargeImageList, infos);
                    }
                    // The spacing is rescaled even when ZoomIcon is false.
                    Setitemspacing(listView, infos);
                    #endregion
                }
                else if (listView.View == View.SmallIcon)
                {
                    #region [小图标]
                    if (this.ZoomIcon)
                    {
                        listView.SmallImageList = ZoomImage(listView.SmallImageList, infos);
                    }
                    Setitemspacing(listView, infos);
                    #endregion
                }
                else if (listView.View == View.List)
                {
                    #region [简单列表]
                    if (this.ZoomIcon)
                    {
                        listView.SmallImageList = ZoomImage(listView.SmallImageList, infos);
                    }
                    // Columns are scaled only when there are no small icons to scale, or when icon
                    // zooming is off.
                    if (listView.SmallImageList == null || this.ZoomIcon == false)
                    {
                        if (listView.Columns.Count > 0)
                        {
                            foreach (ColumnHeader column in listView.Columns)
                            {
                                column.Width = infos.Zoom(column.Width);
                            }
                        }
                        else
                        {
                            // With no ColumnHeader objects, the list-mode column width is read
                            // straight from the native control with wParam zero.
                            Int32 width = (User32.SendMessage(listView.Handle, User32.LVM_GETCOLUMNWIDTH, IntPtr.Zero, IntPtr.Zero)).ToInt32();
                            // The zoomed width is narrowed to Int16 before it is passed as lParam,
                            // so values above 32767 wrap.
                            Int16 widthNew = (Int16)infos.Zoom(width);
                            (User32.SendMessage(listView.Handle, User32.LVM_SETCOLUMNWIDTH, new IntPtr(0), new IntPtr(widthNew))).ToInt32();
                        }
                    }
                    #endregion
                }
                else if (listView.View == View.Tile)
                {
                    #region [平铺]
                    if (this.ZoomIcon)
                    {
                        listView.LargeImageList = ZoomImage(listView.LargeImageList, infos);
                    }
                    #endregion
                }
                // Layout is resumed with a pending layout performed, so the new widths and spacing
                // take effect before the base zoom runs.
                listView.ResumeLayout(true);
            }
            base.ZoomBounds(control, infos);
        }


        /// <summary>
        /// Method of zoom font.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="infos"></param>
        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            // The control font is zoomed first, then items that carry a font of their own.
            base.ZoomFont(control, infos);
            if (this.ZoomItemFont)
            {
                ListView listView = (control as ListView);
                if (listView.Items != null && listView.Items.Count > 0)
                {
                    foreach (ListViewItem item in listView.Items)
                    {
                        // Items whose Font is the list view's own font are skipped and left to
                        // what the base does with the control font. Only items with a separate
                        // font are scaled here.
                        if (item.Font != listView.Font)
                        {
                            item.Font = infos.Zoom(item.Font);
                            // The text is cleared and then restored, so the item is set again
                            // under its new font. The text value itself ends up unchanged.
                            String temp = item.Text;
                            item.Text = String.Empty;
                            item.Text = temp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new ImageList whose ImageSize is the zoomed width and height, then copies every
        /// image and its key by index. The new list renders the images at the new size. A null list
        /// returns null, so views without images keep none.
        /// </summary>
        private ImageList ZoomImage(ImageList imageList, ZoomBoundsInfo infos)
        {
            if (imageList == null)
            {
                return null;
            }
            Int32 width = infos.Zoom(imageList.ImageSize.Width);
            Int32 height = infos.Zoom(imageList.ImageSize.Height);
            ImageList imageListNew = new ImageList();
            imageListNew.ImageSize = new Size(width, height);
            for (int i = 0; i < imageList.Images.Count; i++)
            {
                imageListNew.Images.Add(imageList.Images[i]);
                imageListNew.Images.SetKeyName(i, imageList.Images.Keys[i]);
            }
            return imageListNew;
        }

        /// <summary>
        /// Sending LVM_SETICONSPACING with lParam -1 resets the spacing to the default and returns
        /// the previous spacing packed as low word X and high word Y. Each part is zoomed and then
        /// packed back. For example, X=96 and Y=80 are sent as 80*65536+96 = 5243040.
        /// </summary>
        private void Setitemspacing(ListView listView, ZoomBoundsInfo infos)
        {
            Int32 spacing = (User32.SendMessage(listView.Handle, User32.LVM_SETICONSPACING, IntPtr.Zero, new IntPtr(-1))).ToInt32();
            Int32 X = infos.Zoom(User32.LoWord(spacing));
            Int32 Y = infos.Zoom(User32.HiWord(spacing));
            User32.SendMessage(listView.Handle, User32.LVM_SETICONSPACING, IntPtr.Zero,
                 new IntPtr(Y * 65536 + X));
        }


    }
}
