/*
 * Turns one of several image sources into the single icon an editor draws: a C1Icon, a plain
 * Image, or an ImageList entry chosen by index or key. Each setter that changes a source leads to
 * UpdateImage. That method picks the source by priority, gives a sizeless icon DefaultSize and
 * raises IconUpdated. While an ImageList is attached, its Disposed and RecreateHandle events are
 * hooked, and RecreateHandle raises ControlInvalidated. Dispose unhooks them.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

#nullable disable

namespace C1.Win.Input.Utils
{
    internal sealed class ImageToIconService : IDisposable
    {
        #region fields

        private C1Icon _icon;

        private Image _image;

        private ImageList _imageList;

        /// <summary>
        /// -1 means no index is selected. The ImageIndex getter also reports -1 whenever no list is
        /// attached.
        /// </summary>
        private int _imageIndex = -1;

        private string _imageKey = string.Empty;

        #endregion fields

        #region public interface
        public Size DefaultSize { get; set; } = Consts.EditorIcon_DefaultSize;
        public ImageToIconService() { }

        /// <summary>
        /// Detaches the ImageList first, so its events no longer call into this service.
        /// </summary>
        public void Dispose()
        {
            SetImageList(null);
            _icon = null;
            _image = null;
        }

        public event EventHandler ControlInvalidated;
        private void OnControlInvalidated()
        {
            ControlInvalidated?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<IconChangedEventArgs> IconUpdated;
        private void OnIconUpdated(C1Icon icon)
        {
            IconUpdated?.Invoke(this, new IconChangedEventArgs(icon));
        }

        public Framework.C1Icon Icon
        {
            get { return _icon; }
            set
            {
                // Setting a different icon drops the ImageList and the Image so neither can
                // outrank it in UpdateImage. If the icon is a bitmap taken from an ImageList,
                // UpdateImage re-attaches that list.
                if (_icon != value)
                {
                    SetImageList(null);
                    _image = null;
                    UpdateImage(value);
                }
            }
        }

        public Image Image
        {
            get
            {
                // Returns the bitmap of the current icon, not the stored _image. It therefore also
                // yields an image picked from an ImageList, and null for path icons.
                if (_icon is C1BitmapIcon bitmapIcon)
                    return bitmapIcon.Source;
                return null;
            }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    if (_image != null)
                        _imageList = null;
                    UpdateImage();                    
                }
            }
        }

        public int ImageIndex
        {
            get
            {
                // With a list attached, a stored index past the end is clamped to the last entry
                // and saved. After the list shrinks to 3 images, an index of 5 reads as 2; an
                // empty list yields -1.
                if (_imageList == null)
                    return -1;
                if (_imageList != null && _imageList.Images.Count <= _imageIndex)
                    _imageIndex = _imageList.Images.Count - 1;
                return _imageIndex;
            }
            set
            {
                // Only -1 is accepted without an attached list. Any other value must be below the
                // list's image count, otherwise ArgumentOutOfRangeException is thrown.
                if (value != -1)
                {
                    if (_imageList == null)
                        throw new ArgumentOutOfRangeException("ImageIndex");
                    if (_imageList != null)
                    {
                        if (_imageList.Images.Count <= value)
                            throw new ArgumentOutOfRangeException("ImageIndex");
                    }
                }
                if (_imageIndex != value)
                {
                    _imageIndex = value;
                    UpdateImage();
                }
            }
        }

        public string ImageKey
        {
            get
            {
                return _imageKey;
            }
            set
            {
                if (_imageKey != value)
                {
                    _imageKey = value;
                    UpdateImage();
                }
            }
        }

        public ImageList ImageList
        {
            get
            {
                return _imageList;
            }
            set
            {
                if (_imageList != value)
                {
                    SetImageList(value);
                    // Clearing _image matters because UpdateImage gives a non-null _image priority
                    // over the list.
                    _image = null;
                    UpdateImage();
                }
            }
        }
        #endregion public interface

        #region private methods

        /// <summary>
        /// Unhooks the previous list before storing the new one, so a replaced list stops notifying
        /// this service.
        /// </summary>
        private void SetImageList(ImageList imageList)
        {
            if (_imageList != null)
            {
                _imageList.Disposed -= ImageList_Disposed;
                _imageList.RecreateHandle -= ImageList_RecreateHandle;
            }

            _imageList = imageList;

            if (_imageList != null)
            {
                _imageList.Disposed += ImageList_Disposed;
                _imageList.RecreateHandle += ImageList_RecreateHandle;
            }
        }

        private void ImageList_RecreateHandle(object sender, EventArgs e)
        {
            OnControlInvalidated();
        }

        /// <summary>
        /// A disposed list is only detached here; the current icon is not rebuilt.
        /// </summary>
        private void ImageList_Disposed(object sender, EventArgs e)
        {
            SetImageList(null);
        }

        /// <summary>
        /// Priority order: a set Image wins. Otherwise, with a list attached, the entry at
        /// ImageIndex is used, then replaced by the entry under ImageKey if that key exists.
        /// Otherwise the passed icon is used. With a list but no valid index or key, the result is
        /// the passed icon, which is null when called without an argument.
        /// </summary>
        private void UpdateImage(C1Icon icon = null)
        {
            if (_image != null)
            {
                icon = new C1BitmapIcon()
                {
                    Source = _image,
                };
            }
            else if (_imageList != null)
            {
                if (ImageIndex > -1) 
                {
                    icon = new C1BitmapIcon()
                    {
                        ImageList = _imageList,
                        ImageIndex = ImageIndex,
                        Source = _imageList.Images[ImageIndex],
                        Size = _imageList.ImageSize
                    };
                }
                if (_imageList.Images.ContainsKey(ImageKey))
                {
                    icon = new C1BitmapIcon()
                    {
                        ImageList = _imageList,
                        ImageKey = ImageKey,
                        Source = _imageList.Images[ImageKey],
                        Size = _imageList.ImageSize
                    };
                }
            }
            else
            {
                // A bitmap icon that came from an ImageList brings its list, index and key back
                // into this service's state, so the ImageIndex and ImageKey getters reflect it.
                if (icon is C1BitmapIcon bitmapIcon)
                {
                    if (bitmapIcon.ImageList is ImageList imageList)
                    {
                        SetImageList(imageList);
                    }
                    _imageIndex = bitmapIcon.ImageIndex;
                    _imageKey = bitmapIcon.ImageKey;
                }
            }

            if (icon != null)
            {
                // Icons with an empty size get DefaultSize. Icons taken from a list already carry
                // the list's ImageSize.
                if (icon.Size.IsEmpty)
                    icon.Size = DefaultSize;
            }

            _icon = icon;
            OnIconUpdated(_icon);
        }

        #endregion private methods
    }
}
