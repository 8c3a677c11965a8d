// The simplified view of the newer edition (C1Ribbon.ViewMode = ViewMode.Simplified), written onto 202's views (read
// under this edition's names): the newer XRibbon (src/XRibbon.cs, left out) swaps its content area for a one-row one.
// Here the same content area is brought to the view mode before each layout: in the simplified view the tab pages
// take the height of their content, and each group of a tab shows its items at the medium sizing (small image beside
// the text) in one row, without its caption (an inline gallery keeps its rows: 202's collapsed gallery loses its text
// and image when the item leaves its TextImageRelation automatic); back in the full view the pages take their fixed
// height again and the groups their captions (their heights and sizings are set again by the ribbon's own layout of
// the tab).
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
    internal partial class XRibbon
    {
        // The height of the tab pages in the full view while the simplified view shows them at their content's height.
        private int _fullTabPagesHeight = -1;

        /// <summary>True when the ribbon shows the simplified (one-row) view.</summary>
        internal bool IsSimplified
        {
            get { return _ribbon.ViewMode == ViewMode.Simplified; }
        }

        /// <summary>
        /// Brings the tab pages and the groups on them to the ribbon's view mode; called before the content area is laid out.
        /// </summary>
        internal void UpdateViewModeLayout()
        {
            // The arrow switch and the more button (added/XRibbon.MoreButton.cs); the items the more button held go
            // back to their groups before the row is laid out again.
            UpdateArrowAndMoreButton();
            RestoreMoreItems();
            bool simplified = IsSimplified;
            if (simplified)
            {
                // A theme or style set applied meanwhile gives the pages their full height again (none when the tabs
                // are hidden).
                if (!_tabPagesArea.AutoHeight)
                {
                    _fullTabPagesHeight = -1;
                    if (_tabPagesArea.Height > 0)
                    {
                        _fullTabPagesHeight = _tabPagesArea.Height;
                        _tabPagesArea.Height = -1;
                    }
                }
            }
            else if (_fullTabPagesHeight >= 0)
            {
                _tabPagesArea.Height = _fullTabPagesHeight;
                _fullTabPagesHeight = -1;
            }
            foreach (Element content in _tabPagesArea.Children)
            {
                foreach (Element el in content.Children)
                {
                    XRibbonGroup group = el as XRibbonGroup;
                    if (group != null)
                        group.UpdateViewMode(simplified);
                }
            }
        }

        internal partial class RibbonContentArea
        {
            public override void Layout(Graphics g)
            {
                // A change of the ribbon's width fits the simplified row's items again (added/XRibbon.MoreButton.cs).
                bool dirty = IsDirty || _xRibbon.RibbonWidthChanged();
                if (dirty && !IsDirty)
                    SetDirty(true, false);
                if (dirty)
                    _xRibbon.UpdateViewModeLayout();
                base.Layout(g);
                // The simplified row's items that do not fit go to the more button (added/XRibbon.MoreButton.cs).
                if (dirty)
                    _xRibbon.FitSimplifiedRow(g);
            }

            /// <summary>Lays the content area out again as it stands (the simplified row's fitting).</summary>
            internal void LayoutArea(Graphics g)
            {
                base.Layout(g);
            }
        }
    }

    internal partial class XRibbonGroup
    {
        // True while the group is shown in the simplified view.
        private bool _simplified;

        /// <summary>
        /// Shows the group in one row of medium items without its caption (simplified view), or with its caption again.
        /// </summary>
        internal void UpdateViewMode(bool simplified)
        {
            if (simplified)
            {
                // The ribbon's layout of the tab starts every group at the full sizing.
                if (Sizing != GroupSizing.Medium)
                    Sizing = GroupSizing.Medium;
                if (_captionArea.Visible)
                    _captionArea.Visible = false;
                if (!AutoHeight)
                    Height = -1;
                if (!_contentArea.AutoHeight)
                    _contentArea.Height = -1;
                if (_contentArea.Orientation != Orientation.Horizontal)
                    _contentArea.Orientation = Orientation.Horizontal;
                foreach (Element el in _contentArea.Children)
                {
                    XRibbonButton button = el as XRibbonButton;
                    if (button != null)
                        button.UseSimplifiedLayout();
                }
            }
            else if (_simplified)
            {
                _captionArea.Visible = true;
            }
            _simplified = simplified;
        }
    }

    internal partial class XRibbonButton
    {
        /// <summary>
        /// Puts the text beside the image of a button at the medium sizing (which stacks them when the item leaves its
        /// TextImageRelation automatic), as the simplified view shows its items.
        /// </summary>
        internal void UseSimplifiedLayout()
        {
            if (!VerticalLayout && _button.Orientation != Orientation.Horizontal)
            {
                _button.Orientation = Orientation.Horizontal;
                IRibbonControl ctrl = RibbonItem.RibbonControl;
                if (ctrl != null && ctrl.CustomStyle)
                    _button.Style = ctrl.XStyleSet[XElementStyles.SmallButton];
                SetDirty(true);
            }
        }
    }
}
