// The drop-down pane of the simplified view's "more" button (src/XRibbonMoreButton.cs), in no part; written from its
// callers: the button fills Items with a label per group followed by the group's items that do not fit in the
// simplified row (XRibbonGroup.GetMoreItems, added/XRibbon.MoreButton.cs), and reads them back on opening and closing;
// the newer element base finds an item's host pane by this type (IsHostedInMoreSimplifiedPanel).
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
    /// <summary>
    /// Pane of the "more" button: the items of the simplified row's groups that do not fit in it, one under another.
    /// </summary>
    internal class XRibbonMorePopupPane : XRibbonDropDownPane
    {
        internal XRibbonMorePopupPane(XRibbonDropDownBase moreButton) : base(moreButton)
        {
            Orientation = Orientation.Vertical;
        }

        /// <summary>The group labels and items the pane lists, in their order.</summary>
        internal ElementList Items
        {
            get { return Children; }
        }

        internal override ElementList GetElements(ItemListType listType)
        {
            return listType == ItemListType.Items ? Children : null;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            Style = xss[XRibbonStyles.GroupPopup];
            base.ApplyStyleSet(xss);
        }

        internal override void ApplyTheme(RibbonTheme theme)
        {
            // Cloned so that setting the view font leaves the theme's shared menu style untouched (as the group popup).
            Style style = theme[DropDownStyles.Menu].Clone();
            XView view = HostControl as XView;
            if (view != null)
                style.Font = view.Font;
            Style = style;
            base.ApplyTheme(theme);
        }
    }

    /// <summary>
    /// Popup form of the "more" button: shows its pane below the button, sized to the pane.
    /// </summary>
    internal class MorePopupForm : BasePopupForm
    {
        public MorePopupForm(XRibbonDropDownBase moreButton)
            : base(moreButton)
        {
            Focusable = true;
            NoPostOnEnter = true;
        }
    }
}
