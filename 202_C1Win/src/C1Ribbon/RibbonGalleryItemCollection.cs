using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Framework;
using C1.Win.C1Ribbon.Design;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents a collection of <see cref="RibbonGalleryBaseItem"/> objects.
    /// </summary>
    [Editor("C1.Win.C1Ribbon.Design.RibbonGalleryItemCollectionEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
    [ListBindable(false)]
    public class RibbonGalleryItemCollection : RibbonItemCollectionBase
    {
        internal RibbonGalleryItemCollection(IRibbonItem owner, ItemListType listType)
            : base(owner, listType)
        {
        }

        /// <summary>
        /// Gets or sets a <see cref="RibbonGalleryBaseItem"/> item from the <see cref="RibbonGalleryItemCollection"/> by its index.
        /// </summary>
        public new RibbonGalleryBaseItem this[int index]
        {
            get
            {
                return (RibbonGalleryBaseItem)this.InnerList[index];
            }
            set
            {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="RibbonGalleryItem"/> element by it name.
        /// </summary>
        public new RibbonGalleryItem this[string name]
        {
            get
            {
                // The name lookup can find any ribbon item, including ones nested in containers,
                // so anything that is not a RibbonGalleryItem is treated as not found.
                var item = GetItemByName(name) as RibbonGalleryItem;
                if (item == null)
                {
                    // A missing name throws rather than returning null, unlike GetItemByName.
                    throw new ArgumentOutOfRangeException(string.Format(Strings.MiscStrings.GalleryItemNotFound, name));
                }

                return item;
            }
        }

        /// <summary>
        /// Retrieves the index in the collection of the object that matches the specified text.
        /// </summary>
        /// <param name="text"><see cref="T:System.String"/> that represent the text of the element to retrieve.</param>
        /// <returns>The zero-based index of the element. This is a value between zero and the number of elements in the collection minus 1.
        /// <para>If the element does not occur in the collection, the value -1 is returned.</para></returns>
        public int IndexOf(string text)
        {
            // Matches only RibbonGalleryItem entries with Text equal to the argument; labels and
            // other gallery entries are skipped, and the first match wins.
            for (int i = 0; i < this.InnerList.Count; i++)
            {
                if (this.InnerList[i] is RibbonGalleryItem)
                {
                    RibbonGalleryItem item = this.InnerList[i] as RibbonGalleryItem;
                    if (item != null && item.Text == text)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Adds a <see cref="RibbonGalleryItem"/> element to the collection.
        /// </summary>
        /// <param name="text">String that is the value of the <see cref="RibbonGalleryItem.Text"/> property.</param>
        /// <returns>A <see cref="RibbonGalleryItem"/> object.</returns>
        public RibbonGalleryItem Add(string text)
        {
            var item = new RibbonGalleryItem(text);
            this.List.Add(item);
            return item;
        }

        /// <summary>
        /// Adds a <see cref="RibbonGalleryLabel"/> element to the collection.
        /// </summary>
        /// <param name="text">String that is the value of the <see cref="RibbonGalleryLabel.Text"/> property.</param>
        /// <returns>A <see cref="RibbonGalleryLabel"/> object.</returns>
        public RibbonGalleryLabel AddLabel(string text)
        {
            var item = new RibbonGalleryLabel(text);
            this.List.Add(item);
            return item;
        }

        /// <summary>
        /// Removes a <see cref="RibbonGalleryItem"/> element from the collection.
        /// </summary>
        /// <param name="text">Represents the text of the item that you want to remove.</param>
        public void Remove(String text)
        {
            // Removes only the first item whose Text matches; when nothing matches, the call does
            // nothing.
            int index = this.IndexOf(text);
            if (index >= 0)
            {
                this.RemoveAt(index);
            }
        }

        #region Internal implementation.

        /// <summary>
        /// Assumes the owner is always a RibbonGallery; the cast throws for any other owner.
        /// </summary>
        internal override void ReapplyTheme()
        {
            IRibbonControl ribbon = this.Owner.RibbonControl;
            RibbonGallery gallery = (RibbonGallery)Owner;
            SharedGallery item = gallery.SharedGallery;

            if (ribbon != null && item != null)
            {
                // Saves the selected item's position in the panel into the shared gallery, so the
                // selection can be restored after the items are rebuilt.
                XRibbonGalleryItem xSelectedItem = gallery.XRibbonGallery.SelectedItem;
                if (xSelectedItem != null)
                {
                    ElementList galleryItems = gallery.XRibbonGallery.GalleryPanel.Children;
                    item.SelectedIndex = galleryItems.IndexOf(xSelectedItem);
                }

                // Refreshes the layout once if any synchronized copy of the gallery is open and
                // visible; collapsed or hidden copies do not force an update.
                foreach (XRibbonGallery element in item.SyncElements)
                {
                    if (element.IsExpanded && element.IsVisible)
                    {
                        ribbon.Update(true);
                        return;
                    }
                }
            }
        }
        #endregion
    }
}
