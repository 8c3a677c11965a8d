// The newer edition's gallery filter (src/XRibbonGalleryFilter.cs: a drop-down listing "All" and the group names of the
// gallery's items) reads members that 202's gallery model lacks, written here onto 202's classes (read under this
// edition's names): an item's group name, the group the gallery shows, the popup keeping its width when the filter
// changes its height, the "All" entry's text, and the name the newer views give the button's image element.
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon
{
    public partial class RibbonGalleryItem
    {
        private string _groupName = string.Empty;

        /// <summary>
        /// Gets or sets the name of the group the item belongs to; a gallery filtered by group shows only the items of that
        /// group.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("RibbonGalleryItem.GroupName", "The name of the group the item belongs to in the gallery filter."),
        DefaultValue("")
        ]
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value ?? string.Empty; }
        }
    }

    internal partial class XRibbonGallery
    {
        private string _selectedGroupName = string.Empty;

        /// <summary>
        /// The group name whose items the gallery shows; empty shows the items of all groups.
        /// </summary>
        internal string SelectedGroupName
        {
            get { return _selectedGroupName; }
            set
            {
                _selectedGroupName = value ?? string.Empty;
                RibbonGallery gallery = RibbonItem as RibbonGallery;
                if (gallery == null)
                    return;
                foreach (RibbonItem item in gallery.Items)
                {
                    RibbonGalleryItem galleryItem = item as RibbonGalleryItem;
                    XRibbonElement xe = item.XRibbonElement;
                    if (galleryItem == null || xe == null)
                        continue;
                    xe.ElementVisible = galleryItem.Visible &&
                        (_selectedGroupName.Length == 0 || galleryItem.GroupName == _selectedGroupName);
                }
                UpdateControlLayout();
            }
        }
    }

    internal partial class GalleryPopupForm
    {
        /// <summary>
        /// When true the next placement of the popup keeps its width and takes only the new height (the gallery filter
        /// changes how many rows show); the flag is cleared by that placement.
        /// </summary>
        internal bool IgnoreWidth { get; set; }

        protected override void SetBoundsCore(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
        {
            if (IgnoreWidth && Visible)
            {
                IgnoreWidth = false;
                width = Width;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }
    }

    internal partial class XRibbonButton
    {
        /// <summary>The element that draws the button's image (the newer views name it so).</summary>
        protected ImageElement _iconElement
        {
            get { return _imageElement; }
        }
    }
}

namespace C1.Win.Ribbon.Localization
{
    public static partial class Strings
    {
        public static partial class MiscStrings
        {
            /// <summary>The gallery filter's entry that shows the items of all groups.</summary>
            public static string GalleryFilterAll
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "All"); }
            }
        }
    }
}
