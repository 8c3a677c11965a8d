using System;
using System.Net.Http;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Storage.Streams;
using System.IO;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a column that displays images.
    /// </summary>
    public class GridImageColumn : GridColumn
    {

        /// <summary>
        /// Loaded images are kept for the life of the column and keyed by address; entries are
        /// never removed, and failed downloads are not stored, so they are retried on every bind.
        /// </summary>
        private Dictionary<Uri, ImageSource> _cache = new Dictionary<Uri, ImageSource>();

        #region Public Interface

        /// <summary>
        /// Initializes a new instance of the <see cref="GridImageColumn"/> class.
        /// </summary>
        public GridImageColumn()
        {
            IsReadOnly = true;
        }

        /// <summary>
        /// Gets or sets an image source to display until the specific image is loaded or if the Uri value is null.
        /// </summary>
        public ImageSource Placeholder { get; set; }

        ///<inheritdoc/>
        protected internal override object GetCellContentType(GridCellType cellType, GridRow row)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    return typeof(Image);
                default:
                    return base.GetCellContentType(cellType, row);
            }
        }

        /// <summary>
        /// Creates an element for the cell based on a given content type.
        /// </summary>
        /// <param name="cellType">
        /// The type of cell.
        /// </param>
        /// <param name="cellContentType">
        /// An object kind or type that must be handled when creating the element.
        /// </param>
        /// <param name="row">
        /// The <see cref="GridRow"/> that owns the cell.
        /// </param>
        /// <returns>
        /// The element to use.
        /// </returns>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    return new Image();
                default:
                    return base.CreateCellContent(cellType, cellContentType, row);
            }
        }

        /// <summary>
        /// Prepares the content element based on the specified cell type and associated data.
        /// </summary>
        /// <param name="cellContent">
        /// The content element to bind to.
        /// </param>
        /// <param name="cellType">
        /// The <see cref="GridCellType"/> that owns the element.
        /// </param>
        /// <param name="row">
        /// The <see cref="GridRow"/> that owns the cell.
        /// </param>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    var item = row.DataItem;
                    var imageView = cellContent as Image;
                    if (imageView != null && item != null)
                    {
                        var value = GetCellValue(cellType, row);
                        // Strings must be well-formed URIs; other values, including null, show the
                        // placeholder instead of whatever Source the recycled Image already had.
                        if (value is string && Uri.IsWellFormedUriString(value as string, UriKind.RelativeOrAbsolute))
                        {
                            LoadImageInBackground(imageView, new Uri(value as string, UriKind.RelativeOrAbsolute));
                        }
                        else
                        {
                            LoadImageInBackground(imageView, value as Uri);
                        }
                    }
                    break;
                default:
                    base.BindCellContent(cellContent, cellType, row);
                    break;
            }
        }

        /// <summary>
        /// Determines whether the column allows editing.
        /// </summary>
        /// <param name="row">
        /// The <see cref="GridRow"/> that owns the cell(s) in the column.
        /// </param>
        /// <returns>
        /// Returns true if the column allows editing; otherwise, returns false.
        /// </returns>
        protected internal override bool AllowEditing(GridRow row)
        {
            return false;
        }

        private async void LoadImageInBackground(Image imageView, Uri url)
        {
            // An absent or relative address shows the placeholder immediately without touching the cache.
            if (url == null || !url.IsAbsoluteUri || string.IsNullOrWhiteSpace(url.AbsoluteUri))
            {
                imageView.Tag = null;
                imageView.Source = Placeholder;
                return;
            }
            // The address hash is stored on the element so a late download can tell whether this
            // Image has since been bound to another address.
            imageView.Tag = url.GetHashCode();
            ImageSource imageSource;
            if (!_cache.TryGetValue(url, out imageSource))
            {
                // The placeholder shows while the download is pending; on a cache hit this is
                // skipped and the cached image is assigned without waiting.
                imageView.Source = Placeholder;

                try
                {
                    // Any network or decoding failure is swallowed, leaving imageSource null so
                    // the placeholder stays visible.
                    using (var httpClient = new HttpClient())
                    {
                        // Send HTTP requests
                        var response = await httpClient.GetAsync(url);
                        var imageBitmap = new BitmapImage();
                        var bytes = await response.Content.ReadAsByteArrayAsync();
                        await imageBitmap.SetSourceAsync(new MemoryStream(bytes).AsRandomAccessStream());
                        imageSource = imageBitmap;
                        // Two cells requesting the same uncached address at once both download it,
                        // and the later result overwrites the first in the cache.
                        _cache[url] = imageSource;
                    }
                }
                catch { }
            }
            // The image view may have been rebound to another url meanwhile.
            if (!(imageView.Tag is int) || ((int)(imageView.Tag)) != url.GetHashCode())
                return;

            // Setting Source only on success keeps the placeholder in place after a failed load.
            if (imageSource != null)
            {
                imageView.Source = imageSource;
            }
        }
        #endregion Implementation
    }
}
