/*
 * Builds and caches the view objects for the combo box items, one per position, plus a map from
 * item to view for lookup by item. CreateViews is lazy: views are created, reused or replaced only
 * as the caller enumerates it, and the cached RTL flag, item mode and item height are stored when
 * enumeration starts. A view is reused and refreshed when the same item is still at its index;
 * otherwise it is replaced and the old view is disposed. IsCacheActual decides whether the whole
 * cache is dropped first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using C1.Win.Input.Resources;
using C1.Win.Input.Utils;

using C1.Framework;

namespace C1.Win.Input.Views
{
    internal class ItemViewFactory : IDisposable
    {
        /// <summary>
        /// Views by position; after a full enumeration of CreateViews, index i matches items[i].
        /// </summary>
        readonly List<IComboBoxItemView> _caсhedViews = new List<IComboBoxItemView>();
        /// <summary>
        /// Item-to-view lookup used by GetView. If an item appears more than once, the last view
        /// created for it wins.
        /// </summary>
        readonly Dictionary<ComboBoxItem, IComboBoxItemView> _cachedItems = new Dictionary<ComboBoxItem, IComboBoxItemView>();
        readonly IComboBoxItemsFactoryHolder _combobox;

        ComboBoxItemMode _cachedItemMode;
        bool _cachedRtl;
        int _cachedItemHeight;

        bool _disposed;

        #region Constructors
        public ItemViewFactory(IComboBoxItemsFactoryHolder comboBox)
        {
            _combobox = comboBox;
        }
        #endregion

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                ClearCache();
            }

            _disposed = true;
        }

        #endregion

        #region Public methods

        public IEnumerable<IComboBoxItemView> CreateViews()
        {
            List<ComboBoxItem> items = _combobox.GetItems();
            Dictionary<string, Image> images = null;
            // A failed check disposes all cached views, so every item below gets a new view.
            if (!IsCacheActual(items))
            {
                ClearCache();
            }

            _cachedRtl = _combobox.IsRtl;
            _cachedItemMode = _combobox.ItemMode;
            _cachedItemHeight = _combobox.ItemHeight;

            for (int i = 0; i < items.Count; i++)
            {
                ComboBoxItem item = items[i];
                // A view is reused only when the same item object sits at this index.
                if (_caсhedViews.Count <= i || _caсhedViews[i].GetItem() != item)
                {
                    IComboBoxItemView view = null;
                    switch (_cachedItemMode)
                    {
                        case ComboBoxItemMode.Html:
                        case ComboBoxItemMode.HtmlPattern:
                            // The image dictionary is built once per enumeration, from the
                            // ImageList of the first item that needs a new HTML view, and is
                            // shared by the other HTML views created in the same pass.
                            if (images == null)
                            {
                                images = GetImages(item.ImageList);
                            }
                            view = new ComboBoxHtmlItemView(item, _combobox, images, _combobox.IsRtl);
                            break;
                        default:
                            view = new ComboBoxItemView(item);
                            break;
                    }


                    if (_caсhedViews.Count <= i)
                    {
                        _caсhedViews.Add(view);
                    }
                    else
                    {
                        // The map entry is removed only if it still points at the view being
                        // replaced, since another index may already have remapped that item.
                        if (_cachedItems.TryGetValue(_caсhedViews[i].GetItem(), out var oldView) && oldView == _caсhedViews[i])
                            _cachedItems.Remove(_caсhedViews[i].GetItem());
                        _caсhedViews[i].Dispose();
                        _caсhedViews[i] = view;
                    }

                    _cachedItems[item] = view;
                    yield return view;
                }
                else
                {
                    IComboBoxItemView view = _caсhedViews[i];
                    view.UpdateContent();
                    yield return view;
                }
            }
        }

        /// <summary>
        /// Lists the items that have a cached view; a reused view keeps its existing entry.
        /// </summary>
        public IEnumerable<ComboBoxItem> GetItems()
        {
            return _cachedItems.Keys;
        }

        public Element GetElement(ComboBoxItem selectedItem)
        {
            return GetView(selectedItem)?.GetElement();
        }

        public IComboBoxItemView GetView(ComboBoxItem selectedItem)
        {
            if (!_cachedItems.ContainsKey(selectedItem))
            {
                return null;
            }
            return _cachedItems[selectedItem];
        }
        #endregion

        #region Private methods

        /// <summary>
        /// In HTML modes, a non-empty ItemsImageList always invalidates the cache, so views are
        /// rebuilt on each call, and so does a change of right-to-left. In other modes RTL is not
        /// compared. Otherwise the cache holds while the item count, item height and mode are
        /// unchanged.
        /// </summary>
        private bool IsCacheActual(List<ComboBoxItem> items)
        {
            bool isHtmlItemMode = _combobox.ItemMode == ComboBoxItemMode.HtmlPattern ||
                _combobox.ItemMode == ComboBoxItemMode.Html;
            if (isHtmlItemMode)
            {
                Dictionary<string, Image> imageList = GetImages(_combobox.ItemsImageList);
                if (isHtmlItemMode && imageList != null && imageList.Count > 0)
                {
                    return false;
                }

                if (_cachedRtl != _combobox.IsRtl)
                {
                    return false;
                }
            }

            return items.Count == _cachedItems.Count &&
                _cachedItemHeight == _combobox.ItemHeight &&
                _cachedItemMode == _combobox.ItemMode;
        }

        /// <summary>
        /// Disposes every cached view before clearing both collections; Dispose also calls this.
        /// </summary>
        public void ClearCache()
        {
            _caсhedViews.ForEach((view) =>
            {
                view.Dispose();
            });
            _caсhedViews.Clear();
            _cachedItems.Clear();
        }

        /// <summary>
        /// Creates new <see cref="Dictionary<string, Image> "/> out from given <see cref="ImageList"/>.
        /// </summary>
        /// <param name="imageList">Image list</param>
        /// <returns><see cref="Dictionary<string, Image> "/> or null</returns>
        private Dictionary<string, Image> GetImages(ImageList imageList)
        {
            Dictionary<string, Image> result = null;
            // A null or empty list gives null. Otherwise the keys come from the list's
            // Images.Keys.
            if (imageList != null && imageList.Images.Count > 0)
            {
                result = new Dictionary<string, Image>();
                foreach (string imageKey in imageList.Images.Keys)
                {
                    result[imageKey] = imageList.Images[imageKey];
                }
            }
            return result;
        }
        #endregion
    }
}
