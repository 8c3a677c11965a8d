// Members of the newer element base (src/XRibbonElement.cs, left out of the build) that its medium
// element (XRibbonMediumElement) and the views on it call or override, written onto 202's element:
// the item's icon set, whether the element takes a medium (20 px) image and the image it draws, and
// the flag that marks an element as shown in the simplified view (the simplified view itself is not
// in this build).
using System.Drawing;

namespace C1.Win.Ribbon
{
    internal abstract partial class XRibbonElement
    {
        private bool _showInSimplified;

        /// <summary>True when the element is flagged to be shown in the simplified view.</summary>
        internal bool IsShowInSimplified
        {
            get { return _showInSimplified; }
        }

        /// <summary>
        /// Flags the element as shown in the simplified view; the layout is refreshed when update is
        /// true and the element is shown.
        /// </summary>
        internal void SetShowInSimplified(bool value, bool update = false)
        {
            if (_showInSimplified != value)
            {
                _showInSimplified = value;
                if (ElementVisible && Visible && update)
                    UpdateControlLayoutInner();
            }
        }

        /// <summary>True when the element can show a medium (20 px) image.</summary>
        internal virtual bool SupportsMediumImage()
        {
            return false;
        }

        /// <summary>The image the element draws now, or null.</summary>
        internal virtual Image GetActualImage()
        {
            return null;
        }

        /// <summary>The icons of the element's item, or null when the item has no shared item.</summary>
        internal IconSet GetIconSet()
        {
            SharedItem si = null;
            if (RibbonItem is RibbonItem)
                si = ((RibbonItem)RibbonItem).SharedItem;
            if (si != null)
                return si.IconSet;
            return null;
        }
    }
}
