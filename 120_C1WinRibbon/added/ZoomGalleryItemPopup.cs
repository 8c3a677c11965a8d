// The popup of the newer edition's gallery that shows one gallery item enlarged, in no part; written from its callers:
// the newer gallery (src/XRibbonGallery.cs, left out) creates one for itself and restyles its InnerItem, and the
// enlarged item (src/XRibbonGalleryZoomItem.cs, hosted in this popup) passes its clicks on to the popup's CurrentItem.
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
    internal class ZoomGalleryItemPopup : Form
    {
        private XRibbonGallery _gallery;
        private XView _view;
        private XRibbonGalleryItem _currentItem;
        private XRibbonGalleryZoomItem _innerItem;

        internal ZoomGalleryItemPopup(XRibbonGallery gallery)
        {
            _gallery = gallery;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            _view = new XView();
            _view.Dock = DockStyle.Fill;
            Controls.Add(_view);
        }

        /// <summary>The gallery whose items the popup shows.</summary>
        internal XRibbonGallery Gallery
        {
            get { return _gallery; }
        }

        /// <summary>The enlarged view of the current item, or null when no item is shown.</summary>
        internal XRibbonGalleryZoomItem InnerItem
        {
            get { return _innerItem; }
        }

        /// <summary>
        /// The gallery item shown enlarged; clicks on the enlarged view go to it. Setting it builds the enlarged view of
        /// that item in the gallery's style.
        /// </summary>
        internal XRibbonGalleryItem CurrentItem
        {
            get { return _currentItem; }
            set
            {
                if (_currentItem == value)
                    return;
                _currentItem = value;
                _innerItem = value == null ? null : new XRibbonGalleryZoomItem(value.RibbonItem);
                IRibbonControl ctrl = _gallery.RibbonItem.RibbonControl;
                if (_innerItem != null && ctrl != null && ctrl.CustomStyle)
                    _innerItem.ApplyStyleSet(ctrl.XStyleSet);
                // The popup takes the size of the enlarged item, measured before the view would fit it to the popup.
                if (_innerItem != null)
                {
                    _innerItem.Layout();
                    ClientSize = new Size(_innerItem.Width, _innerItem.Height);
                }
                _view.Element = _innerItem;
            }
        }
    }
}
