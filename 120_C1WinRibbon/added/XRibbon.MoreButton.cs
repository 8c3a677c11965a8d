// The simplified view's full/simplified switch (src/ArrowPanel.cs) and "more" button (src/XRibbonMoreButton.cs) placed
// on 202's ribbon view (read under this edition's names), with the members of the newer model they call that 202's
// lacks: C1Ribbon.AllowSimplifiedView and C1Ribbon.MoreButton (the more button's item, which gives its tooltip),
// XRibbon.ClickArrowButton and XRibbonGroup.GetMoreItems. As the newer XRibbon (src/XRibbon.cs, left out) does, the
// arrow panel docks at the right of the content area when the ribbon can be minimized or simplified; the more button
// docks to its left in the simplified view. Items at the end of the simplified row that do not fit beside them leave
// their groups for the more button's pane, last group's last item first, and go back to their groups before each
// layout of the row and when the view changes.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon
{
    public partial class C1Ribbon
    {
        private bool _allowSimplifiedView;
        private RibbonMoreButton _moreButton;

        /// <summary>
        /// Gets or sets whether the arrow button at the right of the ribbon switches between the full and simplified
        /// views (otherwise it minimizes and restores the ribbon).
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1Ribbon.AllowSimplifiedView", "Gets or sets whether the arrow button switches between the full and simplified views."),
        DefaultValue(false)
        ]
        public bool AllowSimplifiedView
        {
            get { return _allowSimplifiedView; }
            set
            {
                if (_allowSimplifiedView != value)
                {
                    _allowSimplifiedView = value;
                    if (_xRibbon != null)
                        UpdateState(true, true);
                }
            }
        }

        /// <summary>
        /// Gets the simplified view's "more" button, which drops down the items that do not fit in the row.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public RibbonMoreButton MoreButton
        {
            get
            {
                if (_moreButton == null)
                {
                    _moreButton = new RibbonMoreButton();
                    ((IRibbonItem)_moreButton).RibbonControl = this;
                }
                return _moreButton;
            }
        }
    }

    /// <summary>
    /// Represents the simplified view's "more" button: it drops down the items of the selected tab's groups that do not
    /// fit in the simplified row. Its <see cref="RibbonItem.ToolTip"/> is the button's tooltip.
    /// </summary>
    [ToolboxItem(false)]
    public class RibbonMoreButton : RibbonItem
    {
        internal RibbonMoreButton()
        {
        }

        internal XRibbonMoreButton XRibbonMoreButton
        {
            get { return (XRibbonMoreButton)_xElement; }
        }

        internal override void CreateElement()
        {
            _xElement = new XRibbonMoreButton(this);
        }

        internal override void CreateSharedItem()
        {
            _sharedItem = new SharedItem(_xElement);
        }
    }

    internal partial class XRibbon
    {
        private ArrowPanel _arrowPanel;
        private XRibbonMoreButton _moreButton;
        // The groups whose items the more button's pane holds.
        private readonly List<XRibbonGroup> _moreGroups = new List<XRibbonGroup>();

        /// <summary>The full/simplified switch (null until the content area is first laid out).</summary>
        internal ArrowPanel.ArrowButton ArrowButton
        {
            get { return _arrowPanel != null ? _arrowPanel.Arrow : null; }
        }

        /// <summary>The simplified view's "more" button (null until the content area is first laid out).</summary>
        internal XRibbonMoreButton MoreButton
        {
            get { return _moreButton; }
        }

        /// <summary>
        /// Switches between the full and simplified views when the simplified view is allowed; otherwise minimizes or
        /// restores the ribbon.
        /// </summary>
        internal void ClickArrowButton()
        {
            if (_ribbon.AllowSimplifiedView)
                _ribbon.ViewMode = IsSimplified ? ViewMode.Full : ViewMode.Simplified;
            else
                ToggleRibbon();
        }

        /// <summary>
        /// Docks the arrow panel and the more button in the content area (once), gives them the current styles and
        /// shows them as the view mode and the ribbon's settings ask; called before the content area is laid out.
        /// </summary>
        private void UpdateArrowAndMoreButton()
        {
            if (_arrowPanel == null)
            {
                _arrowPanel = new ArrowPanel(this);
                _ribbonContentArea.AddChild(_arrowPanel, DockStyle.Right);
                _moreButton = _ribbon.MoreButton.XRibbonMoreButton;
                _moreButton.Visible = false;
                _ribbonContentArea.AddChild(_moreButton, DockStyle.Right);
            }
            XStyleSet xss = ((IRibbonControl)_ribbon).XStyleSet;
            // A refreshed style set holds new styles: they are applied again then (not on every layout, as setting a
            // style marks the element for a new layout).
            if (_arrowPanel.Style != xss[XRibbonStyles.TabArrowPanel])
            {
                _arrowPanel.ApplyStyleSet(xss);
                _moreButton.ApplyStyleSet(xss);
            }
            // Docked at the side, the panel and the button take the content area's height, which would hold the area
            // at that height: they get the height of their content again before each layout.
            RibbonStyle rs = xss.RibbonStyle;
            int arrowHeight = xss[XRibbonStyles.TabArrowButton].Inflate(xss[XRibbonStyles.TabArrow].Inflate(rs.GlyphSet.GetSize(StyleGlyph.TabArrowDown))).Height;
            if (_arrowPanel.Height != arrowHeight)
                _arrowPanel.Height = arrowHeight;
            if (_moreButton.Height != xss.SimplifiedInnerContentAreaHeight)
                _moreButton.Height = xss.SimplifiedInnerContentAreaHeight;
            bool arrowVisible = _ribbon.AllowMinimize || _ribbon.AllowSimplifiedView;
            if (_arrowPanel.Visible != arrowVisible)
                _arrowPanel.Visible = arrowVisible;
        }

        // The ribbon's width the simplified row was last fitted to.
        private int _fittedRibbonWidth = -1;

        /// <summary>True (once) when the ribbon's width changed since the simplified row was last fitted.</summary>
        internal bool RibbonWidthChanged()
        {
            int width = _ribbon.ClientSize.Width;
            if (width == _fittedRibbonWidth)
                return false;
            _fittedRibbonWidth = width;
            return IsSimplified;
        }

        /// <summary>
        /// Gives the groups back the items the more button's pane holds, in their places, and hides the more button.
        /// </summary>
        internal void RestoreMoreItems()
        {
            // Not while the pane is open (a change of the button's state lays the content area out again).
            if (_moreButton == null || _moreButton.IsDroppedDown)
                return;
            if (_moreGroups.Count == 0 && !_moreButton.Visible)
                return;
            _moreButton.ResetItems();
            foreach (XRibbonGroup group in _moreGroups)
                group.RestoreMoreItems();
            _moreGroups.Clear();
            _moreButton.Visible = false;
        }

        /// <summary>
        /// After a layout of the simplified row: while the selected tab's groups reach past the space left beside the
        /// arrow panel and the more button, moves the row's last item into the more button's pane and lays the row
        /// out again. True when items were moved (the content area was laid out again).
        /// </summary>
        internal bool FitSimplifiedRow(Graphics g)
        {
            if (!IsSimplified || _moreButton == null || _moreButton.IsDroppedDown || _tabPagesArea.Width <= 0)
                return false;
            Element content = null;
            foreach (Element c in _tabPagesArea.Children)
            {
                if (c.Visible)
                {
                    content = c;
                    break;
                }
            }
            if (content == null)
                return false;
            List<XRibbonGroup> groups = new List<XRibbonGroup>();
            foreach (Element el in content.Children)
            {
                XRibbonGroup group = el as XRibbonGroup;
                if (group != null)
                    groups.Add(group);
            }
            // The ribbon's layout of the tab lays the row out at its own width first (and reduces the groups' sizings
            // when it is wider than the ribbon): the row takes the ribbon's width less the arrow panel's.
            int available = _ribbon.ClientSize.Width - (_arrowPanel.Visible ? _arrowPanel.Width : 0)
                - (_tabPagesArea.Width - _tabPagesArea.ContentBounds.Right);
            if (RowWidth(content, groups) <= available)
                return false;
            // The more button takes its place beside the arrow panel.
            available -= _moreButton.GetWidth();
            bool moved = false;
            for (int i = groups.Count - 1; i >= 0 && RowWidth(content, groups) > available; i--)
            {
                XRibbonGroup group = groups[i];
                while (group.MoveLastItemToMore())
                {
                    moved = true;
                    if (!_moreGroups.Contains(group))
                        _moreGroups.Add(group);
                    group.SetDirty(true);
                    ((RibbonContentArea)_ribbonContentArea).LayoutArea(g);
                    if (RowWidth(content, groups) <= available)
                        break;
                }
            }
            if (!moved)
                return false;
            _moreButton.UpdateContent(groups);
            _moreButton.SetDirty(true);
            ((RibbonContentArea)_ribbonContentArea).LayoutArea(g);
            return true;
        }

        // The right edge of the row's last shown group in the tab pages area.
        private static int RowWidth(Element content, List<XRibbonGroup> groups)
        {
            int right = 0;
            foreach (XRibbonGroup group in groups)
            {
                if (group.Visible && group.Parent == content)
                    right = System.Math.Max(right, content.X + group.X + group.Width);
            }
            return right;
        }
    }

    internal partial class XRibbonGroup
    {
        // The group's items that the more button's pane holds, each with the group it left, in the group's order.
        private List<XRibbonElement> _moreItems;
        // True when the group was hidden as all of its items went to the pane.
        private bool _hiddenForMore;

        internal bool HasMoreItems
        {
            get { return (_moreItems != null && _moreItems.Count > 0) || _hiddenForMore; }
        }

        /// <summary>
        /// Gets the group's items that do not fit in the simplified row (the more button's pane shows them), in the
        /// group's order.
        /// </summary>
        internal List<XRibbonElement> GetMoreItems()
        {
            return _moreItems != null ? new List<XRibbonElement>(_moreItems) : new List<XRibbonElement>();
        }

        /// <summary>
        /// Takes the last item of the group's row out of the group for the more button's pane; a group left without
        /// items is hidden. False when the group has no item left in the row.
        /// </summary>
        internal bool MoveLastItemToMore()
        {
            ElementList items = _contentArea.Children;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                XRibbonElement item = items[i] as XRibbonElement;
                if (item == null || !item.Visible)
                    continue;
                items.RemoveAt(i);
                if (_moreItems == null)
                    _moreItems = new List<XRibbonElement>();
                _moreItems.Insert(0, item);
                bool anyLeft = false;
                foreach (Element el in items)
                    anyLeft |= el.Visible;
                if (!anyLeft && Visible)
                {
                    Visible = false;
                    _hiddenForMore = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Puts the items the more button's pane held back into the group at their places in the group's item list,
        /// at the group's sizing, and shows the group again if it was hidden for them.
        /// </summary>
        internal void RestoreMoreItems()
        {
            if (_moreItems != null && _moreItems.Count > 0)
            {
                ElementList items = _contentArea.Children;
                RibbonItemCollection model = ((RibbonGroup)_ribbonItem).Items;
                foreach (XRibbonElement item in _moreItems)
                {
                    // The place: after the items that stand before it in the group's item list.
                    int index = 0;
                    RibbonItem ri = item.RibbonItem as RibbonItem;
                    int modelIndex = ri != null ? model.IndexOf(ri) : -1;
                    if (modelIndex < 0)
                        continue; // removed from the group meanwhile
                    for (int k = 0; k < modelIndex; k++)
                    {
                        if (items.Contains(model[k].XRibbonElement))
                            index++;
                    }
                    items.Insert(System.Math.Min(index, items.Count), item);
                    item.UpdateGroupSizing(Sizing);
                }
                _moreItems.Clear();
                _contentArea.SetDirty(true);
            }
            if (_hiddenForMore)
            {
                Visible = true;
                _hiddenForMore = false;
            }
        }
    }

    internal partial class ArrowPanel
    {
        /// <summary>
        /// The arrow panel's style names as its views compare them with a style's name (the newer style set names its
        /// styles by strings; 202's XRibbonStyles, whose names the style set gives its styles, is an enum); the style
        /// set takes them by name (below).
        /// </summary>
        internal static class XRibbonStyles
        {
            internal const string TabArrowPanel = nameof(C1.Win.Ribbon.XRibbonStyles.TabArrowPanel);
            internal const string TabArrowButton = nameof(C1.Win.Ribbon.XRibbonStyles.TabArrowButton);
            internal const string TabArrow = nameof(C1.Win.Ribbon.XRibbonStyles.TabArrow);
        }
    }

    internal partial class XStyleSet
    {
        /// <summary>
        /// Gets the ribbon style of the given <see cref="C1.Win.Ribbon.XRibbonStyles"/> name (the name the style set
        /// gives the style).
        /// </summary>
        internal Style this[string ribbonStyleName]
        {
            get { return this[(C1.Win.Ribbon.XRibbonStyles)System.Enum.Parse(typeof(C1.Win.Ribbon.XRibbonStyles), ribbonStyleName)]; }
        }
    }
}
