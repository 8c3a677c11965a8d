/*
 * Paints designer adornments over the ribbon or status bar view: frames around the selected items,
 * plus a hover highlight with eight small handles around the item under the pointer. GetHitTest
 * runs as the pointer moves. It maps the point into view coordinates, finds the ribbon element
 * under it and classifies which part is hovered (a label, text, check box, status bar pane or
 * container glyph). It stores the result in the shared ServiceHolder as Hovering and
 * SelectionHoverInfo. Paint reads that state, together with AdornedSelection and JustSelected, to
 * decide what to draw. When the hover state changes, GetHitTest notifies the other glyphs and
 * invalidates the old and new items so they repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;
using C1.Util;

namespace C1.Win.C1Ribbon.Design
{
    internal class SelectionGlyph : Glyph
    {
        /// <summary>
        /// Shared designer state: the view, the behavior service, the adorned selection, the
        /// current hover state and the sibling glyphs that GetHitTest notifies.
        /// </summary>
        private ServiceHolder _sh;
        /// <summary>
        /// An item equal to this one is never offered an editing region on hover; Paint and
        /// GetHitTest both compare against it by reference.
        /// </summary>
        private IRibbonItem _justSelected;

        /// <summary>
        /// The SelectionBehavior is built from the same holder, so the behavior and the glyph share
        /// one hover state.
        /// </summary>
        public SelectionGlyph(ServiceHolder sh)
            : base(new SelectionBehavior(sh))
        {
            _sh = sh;
            // Registers this glyph on the holder so other designer code can reach it through the
            // shared state.
            _sh.SelectionGlyph = this;
        }

        public override System.Drawing.Rectangle Bounds
        {
            get
            {
                // The view's display rectangle is shifted into adorner-window coordinates, so the
                // reported bounds lie over the control's visible area.
                Rectangle rr = _sh.XView.DisplayRectangle;
                rr.Offset(_sh.ControlToAdornerOffset);
                return rr;
            }
        }

        internal IRibbonItem JustSelected
        {
            get { return _justSelected; }
            set { _justSelected = value; }
        }

        private void DrawSelectionRectangle(
            Graphics g, IRibbonItem ribbonItem, int offsetX, int offsetY)
        {
            // Frames the element returned by TestForGroupButton rather than ThisElement directly;
            // Paint uses the same lookup for the hover frame, so both frames fall on the same
            // element.
            Element element = _sh.TestForGroupButton(ribbonItem.ThisElement);

            // When the control is a C1Ribbon whose Qat is hidden, Qat elements get no frame.
            if (element is XRibbonQat && (_sh.RibbonControl is C1Ribbon))
            {
                if (!(_sh.RibbonControl as C1Ribbon).Qat.Visible)
                {
                    return;
                }
            }

            // Hidden elements and elements under an XRibbonDropDownPane are not framed.
            if (element.IsVisible && element.GetParentOfType(typeof(XRibbonDropDownPane)) == null)
            {
                Rectangle rr = _sh.XView.GetBounds(element);
                // Width - 1 and Height - 1 keep the outline inside the element, because
                // DrawRectangle includes the right and bottom edge pixels: a 20x10 element at
                // (5,5) with offset (100,50) is framed from (105,55) to (124,64).
                g.DrawRectangle(SystemPens.WindowFrame,
                    rr.X + offsetX, rr.Y + offsetY, rr.Width - 1, rr.Height - 1);
            }
        }

        /// <summary>
        /// Draws eight handles at the four corners and four edge midpoints, each a 3x3
        /// window-coloured fill inside a 5x5 outline. For r = (10,10,40,20), cx = 20 and cy = 10;
        /// after the first shift the fills start at x 9, 29 and 49 and at y 9, 19 and 29.
        /// </summary>
        private void DrawHoveringAdornment(Graphics g, Rectangle r)
        {
            // Moves the 3-pixel fills back one pixel so each one straddles the rectangle's edge
            // line.
            r.X -= 1;
            r.Y -= 1;
            int cx = r.Width / 2;
            int cy = r.Height / 2;

            Brush brush = SystemBrushes.Window;
            g.FillRectangle(brush, r.X, r.Y, 3, 3);
            g.FillRectangle(brush, r.X + cx, r.Y, 3, 3);
            g.FillRectangle(brush, r.X + r.Width, r.Y, 3, 3);
            g.FillRectangle(brush, r.X + r.Width, r.Y + cy, 3, 3);
            g.FillRectangle(brush, r.X + r.Width, r.Y + r.Height, 3, 3);
            g.FillRectangle(brush, r.X + cx, r.Y + r.Height, 3, 3);
            g.FillRectangle(brush, r.X, r.Y + r.Height, 3, 3);
            g.FillRectangle(brush, r.X, r.Y + cy, 3, 3);

            // The second shift makes each 4x4 outline cover pixels 8 to 12 around a fill at 9 to
            // 11, leaving one pixel of frame on every side.
            r.X -= 1;
            r.Y -= 1;
            Pen pen = SystemPens.WindowFrame;
            g.DrawRectangle(pen, r.X, r.Y, 4, 4);
            g.DrawRectangle(pen, r.X + cx, r.Y, 4, 4);
            g.DrawRectangle(pen, r.X + r.Width, r.Y, 4, 4);
            g.DrawRectangle(pen, r.X + r.Width, r.Y + cy, 4, 4);
            g.DrawRectangle(pen, r.X + r.Width, r.Y + r.Height, 4, 4);
            g.DrawRectangle(pen, r.X + cx, r.Y + r.Height, 4, 4);
            g.DrawRectangle(pen, r.X, r.Y + r.Height, 4, 4);
            g.DrawRectangle(pen, r.X, r.Y + cy, 4, 4);
        }


        public override void Paint(System.Windows.Forms.PaintEventArgs pe)
        {
            XView xView = _sh.XView;
            // Offset of the view inside the adorner window; every view-relative bound below is
            // shifted by it.
            Point point = _sh.BehaviorService.ControlToAdornerWindow(xView);
            Pen pen = SystemPens.WindowFrame;
            Graphics g = pe.Graphics;

            IRibbonItem hovering = _sh.Hovering;
            // Only plain selection frames are drawn when nothing is hovered, when the smart
            // designer is disabled, or while the in-place editing form is shown.
            if (hovering == null || !ServiceHolder.EnableSmartDesigner || _sh.RibbonDesigner.InplaceFormVisible)
            {
                for (int i = 0; i < _sh.AdornedSelection.Count; i++)
                    DrawSelectionRectangle(g, _sh.AdornedSelection[i], point.X, point.Y);
                return;
            }

            // find the hovering item among the selection
            bool hoveringFound = false;
            // A selected item that is hovered is not framed here; the hover code below frames it,
            // or draws only its handles when an editing region is highlighted.
            for (int i = 0; i < _sh.AdornedSelection.Count; i++)
            {
                IRibbonItem item = _sh.AdornedSelection[i];
                if (item != hovering)
                    DrawSelectionRectangle(g, item, point.X, point.Y);
                else
                    hoveringFound = true;
            }
            // Set when a label, text or check box region is highlighted, so that the item's full
            // frame is left out further down.
            bool relateToEditMode = false;

            // A region is highlighted only for a hovered item that is selected and is not
            // JustSelected. This is the same condition GetHitTest uses to show the IBeam cursor,
            // so the highlight matches the cursor.
            if (hoveringFound && hovering != _justSelected)
            {
                if (hovering is RibbonTab)
                {
                    XRibbonTab xTab = ((RibbonTab)hovering).XRibbonTab;
                    if (_sh.IsCursorInTabLabel(xTab) && xTab.TextElement.Visible)
                    {
                        Rectangle rr = xView.GetBounds(xTab.TextElement);
                        // The -1 and +1 adjustments grow the frame by one pixel on each side, so
                        // it sits just outside the text element.
                        g.DrawRectangle(pen, rr.X + point.X - 1, rr.Y + point.Y - 1, rr.Width + 1, rr.Height + 1);
                        relateToEditMode = true;
                    }
                }
                else if (hovering is RibbonGroup)
                {
                    XRibbonGroup xGroup = ((RibbonGroup)hovering).XRibbonGroup;
                    if (_sh.IsCursorInGroupLabel(xGroup))
                    {
                        Rectangle rr = xView.GetBounds(xGroup.LabelElement);
                        g.DrawRectangle(pen, rr.X + point.X - 1, rr.Y + point.Y - 1, rr.Width + 1, rr.Height + 1);
                        relateToEditMode = true;
                    }
                }
                else if (hovering is RibbonContextualTabGroup)
                {
                    XRibbonContextualTabGroup xTabGroup = ((RibbonContextualTabGroup)hovering).XTabGroup;
                    if (_sh.IsCursorInTabGroupLabel(xTabGroup) && xTabGroup.TextElement.Visible)
                    {
                        Rectangle rr = xView.GetBounds(xTabGroup.TextElement);
                        g.DrawRectangle(pen, rr.X + point.X - 1, rr.Y + point.Y - 1, rr.Width + 1, rr.Height + 1);
                        relateToEditMode = true;
                    }
                }
                else if (hovering is RibbonItem)
                {
                    XRibbonElement xRibbonElement = ((RibbonItem)hovering).XRibbonElement;
                    if (_sh.IsCursorInLabelRect(xRibbonElement))
                    {
                        // Label and text rectangles come from the element itself (GetLabelRect and
                        // GetTextRect with the view), not from a child element's bounds.
                        Rectangle rr = xRibbonElement.GetLabelRect(xView);
                        g.DrawRectangle(pen, rr.X + point.X - 1, rr.Y + point.Y - 1, rr.Width + 1, rr.Height + 1);
                        relateToEditMode = true;
                    }
                    else if (_sh.IsCursorInTextRect(xRibbonElement))
                    {
                        Rectangle rr = xRibbonElement.GetTextRect(xView);
                        g.DrawRectangle(pen, rr.X + point.X - 1, rr.Y + point.Y - 1, rr.Width + 1, rr.Height + 1);
                        relateToEditMode = true;
                    }
                    else if (_sh.IsCursorInCheckBox(xRibbonElement))
                    {
                        // IsCursorInCheckBox being true is what makes the cast to XRibbonCheckBox
                        // valid here; only the check box child at CheckBoxIndex is outlined.
                        CheckButtonElement xCheckButton = ((XRibbonCheckBox)xRibbonElement).CheckButton;
                        Rectangle rr = xView.GetBounds(xCheckButton.Children[xCheckButton.CheckBoxIndex]);
                        // A dotted focus rectangle, grown by 2 pixels on each side, marks the
                        // check mark rather than a solid frame.
                        ControlPaint.DrawFocusRectangle(g, new Rectangle(rr.X + point.X - 2, rr.Y + point.Y - 2, rr.Width + 4, rr.Height + 4));
                        relateToEditMode = true;
                    }
                }
            }

            // draw hovering for child items
            Element childItem = null;
            // For a status bar, the hovered child is the left or right pane area, chosen by
            // SelectionHoverInfo. If neither pane is set, childItem stays null and nothing more is
            // drawn.
            C1StatusBar sb = hovering as C1StatusBar;
            if (sb == null)
            {
                // Hovering cannot be null here, because the null case returned earlier.
                childItem = _sh.TestForGroupButton(hovering.ThisElement);
            }
            else
            {
                if (_sh.SelectionHoverInfo == SelectionHoverInfo.LeftPane)
                {
                    childItem = sb.XStatusBar.LeftPaneArea;
                }
                else if (_sh.SelectionHoverInfo == SelectionHoverInfo.RightPane)
                {
                    childItem = sb.XStatusBar.RightPaneArea;
                }
                // Clearing hoveringFound makes a hovered pane area get a dotted focus rectangle
                // instead of a solid frame.
                hoveringFound = false;
            }

            if (childItem != null && childItem.IsVisible && childItem.GetParentOfType(typeof(XRibbonDropDownPane)) == null)
            {
                Rectangle rr = xView.GetBounds(childItem);
                rr.X += point.X;
                rr.Y += point.Y;

                // There are three cases. A hovered item that is not selected gets a focus
                // rectangle; a selected one without a highlighted region gets a solid frame; a
                // selected one with a highlighted region gets no frame. The handles are drawn in
                // every case.
                if (!hoveringFound) // draw focus rect if possible
                {
                    ControlPaint.DrawFocusRectangle(g, rr);
                }
                else if (!relateToEditMode)
                {
                    g.DrawRectangle(pen, rr.X, rr.Y, rr.Width - 1, rr.Height - 1);
                }
                DrawHoveringAdornment(g, rr);
                return;
            }
        }

        public override System.Windows.Forms.Cursor GetHitTest(System.Drawing.Point p)
        {
            // While a drag check is active, the hover state and the status text are left untouched
            // and only the cursor is chosen.
            if (_sh.CheckForDragDrop)
            {
                return _sh.DragMode ? ImageUtil.DragMoveCursor : Cursors.Arrow;
            }

            IRibbonItem hovering = null;
            SelectionHoverInfo hi = SelectionHoverInfo.None;
            IRibbonItem oldHovering = _sh.Hovering;
            SelectionHoverInfo oldHI = _sh.SelectionHoverInfo;
            string text = null;
            Cursor cursor = null;

            XView xView = _sh.XView;

            // If the view or any of its ancestors is hidden, no hit test runs, hovering stays null
            // and the hover state is cleared below.
            bool visible = true;
            Control c = xView;
            while (c != null)
            {
                if (!c.Visible)
                {
                    visible = false;
                    break;
                }
                c = c.Parent;
            }

            if (visible)
            {
                Point point = _sh.BehaviorService.ControlToAdornerWindow(xView);
                // Converts p from adorner-window coordinates to view coordinates; the pane-area
                // tests below rely on p already being converted.
                p.X -= point.X;
                p.Y -= point.Y;

                Element element = xView.HitTest(p);
                // Climbs from the hit element to its nearest IRibbonElement ancestor, so clicks on
                // inner parts resolve to their ribbon item.
                while (element != null && !(element is IRibbonElement))
                {
                    element = element.Parent;
                }

                // A hit on a group button counts as its group. ribbonGroupButton is kept so that
                // label editing is not offered while the pointer is over the button.
                XRibbonGroupButton ribbonGroupButton = element as XRibbonGroupButton;
                if (ribbonGroupButton != null)
                    element = ribbonGroupButton.Group;

                if (element != null)
                {
                    hovering = ((IRibbonElement)element).RibbonItem;
                    // Only RibbonItem, RibbonGroup, RibbonTab and RibbonContextualTabGroup can be
                    // hovered; any other item type gives null.
                    if (!(hovering is RibbonItem))
                    {
                        if (!(hovering is RibbonGroup) &&
                            !(hovering is RibbonTab) && !(hovering is RibbonContextualTabGroup))
                        {
                            hovering = null;
                        }
                    }
                }

                if (hovering != null)
                {
                    bool relateToEditMode = false;
                    // Editing regions are offered only for items in AdornedSelection, and never
                    // for JustSelected.
                    if (hovering != _justSelected)
                    {
                        for (int i = 0; i < _sh.AdornedSelection.Count; i++)
                        {
                            if (_sh.AdornedSelection[i] == hovering)
                            {
                                relateToEditMode = true;
                                break;
                            }
                        }
                    }

                    if (hovering is RibbonContextualTabGroup)
                    {
                        RibbonContextualTabGroup tabGroup = (RibbonContextualTabGroup)hovering;
                        XRibbonContextualTabGroup xTabGroup = tabGroup.XTabGroup;
                        if (relateToEditMode && _sh.IsCursorInTabGroupLabel(xTabGroup))
                        {
                            hi = SelectionHoverInfo.TabGroupLabel;
                            text = DesignStrings.MiscStrings.EditContextTabCaption;
                            cursor = Cursors.IBeam;
                        }
                        else
                        {
                            text = tabGroup.ToString();
                            cursor = Cursors.Arrow;
                        }
                    }
                    else if (hovering is RibbonTab)
                    {
                        // Casts the view to C1Ribbon. Only the selected tab can be hovered; any
                        // other tab leaves hovering null, shows SwitchTabPage in the status text
                        // and returns no cursor.
                        RibbonTab tab = ((C1Ribbon)xView).SelectedTab;
                        if (tab == null || hovering != tab)
                        {
                            hovering = null;
                            text = DesignStrings.MiscStrings.SwitchTabPage;
                        }
                        else if (relateToEditMode && _sh.IsCursorInTabLabel(((RibbonTab)hovering).XRibbonTab))
                        {
                            hi = SelectionHoverInfo.TabLabel;
                            text = DesignStrings.MiscStrings.EditTabCaption;
                            cursor = Cursors.IBeam;
                        }
                        else
                        {
                            text = tab.ToString();
                            cursor = Cursors.Arrow;
                        }
                    }
                    else if (hovering is RibbonGroup)
                    {
                        RibbonGroup group = (RibbonGroup)hovering;
                        if (relateToEditMode && ribbonGroupButton == null && _sh.IsCursorInGroupLabel(group.XRibbonGroup))
                        {
                            hi = SelectionHoverInfo.GroupLabel;
                            text = DesignStrings.MiscStrings.EditGroupCaption;
                            cursor = Cursors.IBeam;
                        }
                        else
                        {
                            text = group.ToString();
                            cursor = Cursors.Arrow;
                        }
                    }
                    else if (hovering is RibbonItem)
                    {
                        RibbonItem ribbonItem = (RibbonItem)hovering;
                        if (relateToEditMode && _sh.IsCursorInLabelRect(ribbonItem.XRibbonElement))
                        {
                            hi = SelectionHoverInfo.ItemLabel;
                            text = DesignStrings.MiscStrings.EditItemLabel;
                            cursor = Cursors.IBeam;
                        }
                        else if (relateToEditMode && _sh.IsCursorInTextRect(ribbonItem.XRibbonElement))
                        {
                            hi = SelectionHoverInfo.ItemText;
                            text = DesignStrings.MiscStrings.EditItemText;
                            cursor = Cursors.IBeam;
                        }
                        else if (relateToEditMode && _sh.IsCursorInCheckBox(ribbonItem.XRibbonElement))
                        {
                            hi = SelectionHoverInfo.CheckMark;
                            text = DesignStrings.MiscStrings.ModifyStateOfCheckBox;
                            cursor = Cursors.Arrow;
                        }
                        else if (ribbonItem is RibbonQatGroupButton) // define text for Qat group button only
                        {
                            // A Qat group button reports its inner group's name in the status text
                            // rather than its own.
                            text = ((RibbonQatGroupButton)ribbonItem).InnerGroup.ToString();
                            cursor = Cursors.Arrow;
                        }
                        else
                        {
                            text = ribbonItem.ToString();
                            cursor = Cursors.Arrow;
                        }
                    }
                }

                // hovering status bar
                if ((_sh.RibbonControl is C1StatusBar) && (hi == SelectionHoverInfo.None))
                {
                    bool found = false;
                    bool isRightPane = false;
                    bool useGroup = false;
                    if (_sh.IsCursorInGlyph(_sh.StatusBarPaneGlyph))
                    {
                        isRightPane = _sh.StatusBarPaneGlyph.CurrentIsRightPane;
                        found = true;
                    }
                    else if (hovering == null)
                    {
                        C1StatusBar sb = (C1StatusBar)xView;
                        XStatusBar xSb = sb.XStatusBar;
                        if (sb.GetBounds(xSb.LeftPaneArea).Contains(p))
                        {
                            useGroup = true;
                            isRightPane = false;
                            found = true;
                        }
                        else if (sb.GetBounds(xSb.RightPaneArea).Contains(p))
                        {
                            useGroup = true;
                            isRightPane = true;
                            found = true;
                        }
                    }

                    if (found)
                    {
                        // A pane hit makes the status bar itself the hovered item, and hi tells
                        // Paint which pane area to outline.
                        hovering = _sh.RibbonControl as IRibbonItem;
                        if (!isRightPane)
                        {
                            hi = SelectionHoverInfo.LeftPane;
                            text = DesignStrings.MiscStrings.SbLeftPaneItems;
                        }
                        else
                        {
                            hi = SelectionHoverInfo.RightPane;
                            text = DesignStrings.MiscStrings.SbRightPaneItems;
                        }
                        _sh.GroupChanged = useGroup;
                        cursor = Cursors.Arrow;
                    }
                }

                // hovering glyph
                if (hi == SelectionHoverInfo.None)
                {
                    RibbonItemContainer container = null;
                    if (_sh.IsCursorInGlyph(_sh.ToggleGroupGlyph))
                    {
                        container = _sh.ToggleGroupGlyph.Current;
                    }
                    else if (_sh.IsCursorInGlyph(_sh.ToolBarGlyph))
                    {
                        container = _sh.ToolBarGlyph.Current;
                    }
                    else if (_sh.IsCursorInGlyph(_sh.QatGlyph))
                    {
                        container = _sh.QatGlyph.Current;
                    }
                    else if (_sh.IsCursorInGlyph(_sh.TopToolBarGlyph))
                    {
                        container = _sh.TopToolBarGlyph.Current;
                    }
                    else if (_sh.IsCursorInGlyph(_sh.BottomToolBarGlyph))
                    {
                        container = _sh.BottomToolBarGlyph.Current;
                    }
                    else if (_sh.IsCursorInGlyph(_sh.ConfigToolBarGlyph))
                    {
                        container = _sh.ConfigToolBarGlyph.Current;
                    }

                    if (container != null)
                    {
                        hovering = container;
                        _sh.GroupChanged = false;
                        text = container.ToString();
                        cursor = Cursors.Arrow;
                    }
                }
            }

            // Shared state, glyph notifications and invalidation all change only on a real change.
            // For example, moving from an item's label to its text changes hi alone: the item is
            // invalidated once, because oldHovering equals hovering.
            if (hovering != oldHovering || hi != oldHI)
            {
                _sh.Hovering = hovering;
                _sh.SelectionHoverInfo = hi;
                if (_sh.ToggleGroupGlyph != null)
                    _sh.ToggleGroupGlyph.SelectionUpdated();
                if (_sh.ToolBarGlyph != null)
                    _sh.ToolBarGlyph.SelectionUpdated();
                if (_sh.QatGlyph != null)
                    _sh.QatGlyph.SelectionUpdated();
                if (_sh.ConfigToolBarGlyph != null)
                    _sh.ConfigToolBarGlyph.SelectionUpdated();
                if (_sh.TopToolBarGlyph != null)
                    _sh.TopToolBarGlyph.SelectionUpdated();
                if (_sh.BottomToolBarGlyph != null)
                    _sh.BottomToolBarGlyph.SelectionUpdated();
                if (_sh.StatusBarPaneGlyph != null)
                    _sh.StatusBarPaneGlyph.SelectionUpdated();

                if (oldHovering != null && hovering != oldHovering)
                    _sh.InvalidateRibbonItem(oldHovering);
                if (hovering != null)
                    _sh.InvalidateRibbonItem(hovering);
            }

            // The status text is refreshed on every call, with null when nothing was classified. A
            // null cursor reports no hit on this glyph.
            _sh.UpdateStatus(text);
            return cursor;
        }
    }
}
