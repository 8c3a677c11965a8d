/*
 * Builds and lays out a status bar's element tree: the sizing grip area, right pane and separator
 * dock right, and the left pane fills the rest. Styles come from a lazily created XStyleSet that
 * is refreshed when the owning control flags it. ApplyStyleSet sizes the areas from ribbon style
 * constants and restyles the pane items. Layout first measures items with auto-hiding disabled. It
 * then hides right items from the end, and left items too if needed, or shortens label text and
 * hides left items from the end. When anything changed, it lays out again. The _inLayout flag
 * blocks the adaptive pass from re-entering itself.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Ribbon
{
    internal class XStatusBar : DockPanel
    {
        #region Fields

        private C1StatusBar _statusBar;
        private XStyleSet _xStyleSet;
        private RowPanel _leftPaneArea;
        private RowPanel _areaSeparator;
        private RowPanel _rightPaneArea;
        private RowPanel _sizingGripArea;
        private XSizingGrip _sizingGrip;

        private bool _inLayout;

        #endregion

        #region Ctors

        internal XStatusBar(C1StatusBar statusBar)
        {
            _statusBar = statusBar;
            _leftPaneArea = new RowPanel();
            _areaSeparator = new RowPanel();
            _rightPaneArea = new RowPanel();
            _sizingGripArea = new RowPanel();
            _sizingGrip = new XSizingGrip();

            _sizingGripArea.Children.Add(_sizingGrip);
            // The grip area, right pane and separator dock right, and the left pane takes the
            // remaining width.
            AddChild(_sizingGripArea, DockStyle.Right);
            AddChild(_rightPaneArea, DockStyle.Right);
            AddChild(_areaSeparator, DockStyle.Right);
            AddChild(_leftPaneArea, DockStyle.Fill);
        }

        #endregion

        #region Public Properties

        internal C1.Framework.Element LeftPaneArea => _leftPaneArea;

        internal C1.Framework.Element RightPaneArea => _rightPaneArea;

        #endregion

        #region Internal Properties

        internal XStyleSet XStyleSet
        {
            get
            {
                // The style set is built on first use. It is refreshed only when the control sets
                // StyleSetNeedsRefresh, and the flag is cleared so the refresh runs once per
                // request.
                if (_xStyleSet == null)
                    _xStyleSet = new XStyleSet(_statusBar);
                if (_statusBar.StyleSetNeedsRefresh)
                {
                    _xStyleSet.Refresh();
                    _statusBar.StyleSetNeedsRefresh = false;
                }
                return _xStyleSet;
            }
        }

        internal int MaxViewAreaWidth
        {
            get
            {
                // Example: width 800, a visible grip area of 20 and a separator of 5 give 775.
                int result = _statusBar.Width;
                if (_sizingGripArea.Visible)
                    result -= _sizingGripArea.Width;
                result -= _areaSeparator.Width;
                return result;
            }
        }

        internal bool SizingGripVisible => _sizingGripArea.Visible;

        internal XSizingGrip SizingGrip => _sizingGrip;

        #endregion

        #region Public Methods

        internal ArrayList GetAccChildren()
        {
            var arrayList = new ArrayList();
            RibbonUtil.EnumAccItems(arrayList, _leftPaneArea.Children);
            RibbonUtil.EnumAccItems(arrayList, _rightPaneArea.Children);
            // The grip joins the accessible children only while its area is visible.
            if (_sizingGripArea.Visible)
                arrayList.Add(_sizingGrip);
            return arrayList;
        }

        internal void UpdateSizingGripVisibility()
        {
            // The grip area shows only when SizingGrip is true and either no form is found, or the
            // form is not maximized and has a Sizable or SizableToolWindow border.
            var gripVisible = _statusBar.SizingGrip;
            if (!gripVisible)
            {
                _sizingGripArea.Visible = false;
                return;
            }
            var form = _statusBar.FindForm();
            _sizingGripArea.Visible = form == null
                || !Util.IsFormMaximized(form) && (form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow);
        }

        internal void ApplyTheme()
        {
            ApplyStyleSet(XStyleSet);
        }

        internal void ApplyStyleSet(XStyleSet xss)
        {
            var rs = _statusBar.RibbonStyle;

            Style = xss[XStatusBarStyles.StatusBar];
            // Both panes get the style's status bar height scaled to device units.
            _leftPaneArea.Height = _statusBar.LogicalToDeviceUnits(rs.ConstSet[StyleConst.StatusBarHeight]);
            _leftPaneArea.Style = xss[XStatusBarStyles.NotificationsArea];
            _areaSeparator.Width = _statusBar.LogicalToDeviceUnits(rs.ConstSet[StyleConst.StatusBarAreaSeparatorWidth]);
            _areaSeparator.Style = xss[XStatusBarStyles.AreaSeparator];
            _rightPaneArea.Height = _statusBar.LogicalToDeviceUnits(rs.ConstSet[StyleConst.StatusBarHeight]);
            _rightPaneArea.Style = xss[XStatusBarStyles.ViewControlsArea];
            _sizingGrip.Style = xss[XStatusBarStyles.SizingGrip];
            _sizingGrip.Size = new Size(-1, -1);
            _sizingGripArea.Width = _statusBar.LogicalToDeviceUnits(rs.ConstSet[StyleConst.SizingGripAreaWidth]);
            _sizingGripArea.Style = xss[XStatusBarStyles.SizingGripArea];

            // Only XRibbonElement children are restyled, and other children are skipped.
            foreach (var child in _leftPaneArea.Children)
            {
                if (child is XRibbonElement element)
                    element.ApplyStyleSet(xss);
            }

            foreach (var child in _rightPaneArea.Children)
            {
                if (child is XRibbonElement element)
                    element.ApplyStyleSet(xss);
            }
        }

        #endregion Overrides: public

        #region Public

        public override void Layout(Graphics g)
        {
            // A nested call made while the adaptive pass runs does only the plain dock layout, so
            // the hiding logic does not recurse.
            if (_inLayout)
            {
                base.Layout(g);
                return;
            }
            _inLayout = true;
            // rearrange ORs together the results of every DisableAutoHidden or EnableAutoHidden
            // call, and later of label shrinking.
            bool rearrange = false;
            var leftItems = LeftPaneArea.Children;
            var rightItems = RightPaneArea.Children;

            // first, disable autohiding, to determine large threshold:
            foreach (XRibbonElement child in leftItems)
                rearrange |= child.DisableAutoHidden();
            foreach (XRibbonElement child in rightItems)
                rearrange |= child.DisableAutoHidden();

            // now we can determine how much space is available
            // and which items need hiding.
            // layout without removing space first:
            base.Layout(g);

            // lc and rc sum the widths of visible items, and hidden items count as zero. The casts
            // assume every pane child is an XRibbonElement.
            int lc = 0, rc = 0;

            // left:
            var leftWidths = new int[leftItems.Count];
            for (int i = 0; i < leftItems.Count; i++)
            {
                var child = (XRibbonElement)leftItems[i];
                leftWidths[i] = child.Visible ? child.Width : 0;
                lc += leftWidths[i];
            }
            // right:
            var rightWidths = new int[rightItems.Count];
            for (int i = 0; i < rightItems.Count; i++)
            {
                var child = (XRibbonElement)rightItems[i];
                rightWidths[i] = child.Visible ? child.Width : 0;
                rc += rightWidths[i];
            }
            int rightWidth = RightPaneArea.Width;
            int leftWidth;
            // Example: a right pane of 100 with items of 60 and 50 gives rc 110. The loop hides
            // the last item, rc drops to 60, and it stops.
            if (rc > rightWidth)
            {
                // prior to hiding left items, try to hide as many right items as we can.
                // then, if the distribution still didn't work out, left items will be hidden too.
                for (int i = rightItems.Count - 1; i >= 0 && rc > rightWidth; i--)
                {
                    rearrange |= ((XRibbonElement)rightItems[i]).EnableAutoHidden();
                    rc -= rightWidths[i];
                }
                // If there are not enough stuff and no way to reduce it anymore, remove left stuff as well:
                if (RightPaneArea.AutoWidth || RightPaneArea.Width < _statusBar.RightPaneWidth)
                {
                    foreach (XRibbonElement child in leftItems)
                        rearrange |= child.EnableAutoHidden();
                }
            }
            else
            {
                // same for left filling:
                leftWidth = LeftPaneArea.Width;
                if (lc > leftWidth)
                {
                    for (int i = leftItems.Count - 1; i >= 0 && lc > leftWidth; i--)
                    {
                        var child = (XRibbonElement)leftItems[i];
                        // lc is reduced first, so it then holds the width of the items before this
                        // one.
                        lc -= leftWidths[i];
                        // but before hiding items completely, let's try cutting down
                        // the text length on the label. Full text first:
                        if (child is XRibbonLabel && lc <= leftWidth - _statusBar.LogicalToDeviceUnits(30))
                        {
                            ((XRibbonLabel)child).TextElement.SbAvailableSpace
                                = leftWidth - lc - _statusBar.LogicalToDeviceUnits(6);
                            // Example: leftWidth 300 and lc 200 before a label pass the 30-unit
                            // test, so the label gets 300 - 200 - 6 = 94 and stays visible.
                            // Because lc now fits, the loop ends.
                            rearrange = true;
                            continue;
                        }
                        // otherwise (if the label ran out of text, or this is not the label)
                        // summon the big bad hiding guns:
                        rearrange |= child.EnableAutoHidden();
                    }
                }
            }

            // Any change above restores the separator width from the style before the two passes
            // run again.
            if (rearrange)
            {
                // reset the area separator width:
                _areaSeparator.Width = _statusBar.LogicalToDeviceUnits(_statusBar.RibbonStyle.ConstSet[StyleConst.StatusBarAreaSeparatorWidth]);
                // and this requires rearranging again:
                base.Layout(g);
                base.SetDirty(true, true);
                base.Layout(g);
            }
            // The guard is cleared so the next outside call runs the adaptive pass again.
            _inLayout = false;
        }

        #endregion Public
    }
}
