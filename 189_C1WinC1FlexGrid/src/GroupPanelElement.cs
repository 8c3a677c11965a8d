/*
 * Renders the drop area where grouped columns appear as chips. It listens to a GroupPanelModel:
 * when the model's groups change, the children are rebuilt as one GroupElement per grouped
 * description, or as a single WatermarkTextElement when there are none, and theme styles are
 * reapplied. During a column drag, GetNewGroupIndex turns the mouse position into an insertion
 * index, and Render draws a marker at the matching gap; both use the midpoints of the children's
 * inner boxes. Layout sizes either the host's parent or this element to fit the chips.
 * AlignChildren stacks the chips in a staircase, and CalculateSize measures them the same way.
 * Chip mouse events are raised again as GroupMouseDown, GroupMouseMove and GroupMouseUp.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    #region ** GroupPanelElement

    internal class GroupPanelElement : RowPanel, IDisposable
    {
        /// <summary>
        /// Width in pixels of the insertion marker drawn during a drag.
        /// </summary>
        private const int c_markerWidth = 2;

        private GroupPanelModel _groupPanelModel;
        /// <summary>
        /// Remembered so that UpdateStyles, which replaces Style with a fresh theme clone, can
        /// strip the borders again.
        /// </summary>
        private bool _hideBorder;
        /// <summary>
        /// Set by SetNewGroupMarkerVisibility; while true, Render draws the insertion marker at the
        /// gap under the mouse.
        /// </summary>
        private bool _newGroupMarkerVisible;
        private GroupPanelThemeProvider _themeProvider;

        public GroupPanelElement(GroupPanelModel groupPanelModel, GroupPanelThemeProvider themeProvider)
        {
            _groupPanelModel = groupPanelModel;
            _themeProvider = themeProvider;
            // These subscriptions are removed only in Dispose, and until then the model's event
            // lists hold references to this element.
            _groupPanelModel.GroupUpdated += _groupPanelModel_GroupUpdated;
            _groupPanelModel.PropertyChanged += _groupPanelModel_PropertyChanged;
            HitTestable = true;
            // Called with no descriptions, so the panel starts with just the watermark.
            // UpdateGroups already applies styles, and UpdateStyles then runs once more.
            UpdateGroups();
            UpdateStyles();
        }

        public event GroupMouseEventHandler GroupMouseDown;
        public event GroupMouseEventHandler GroupMouseMove;
        public event GroupMouseEventHandler GroupMouseUp;

        /// <summary>
        /// The group description is found by the chip's Name, which holds the property name, and is
        /// removed from the model; an unknown name (index -1) does nothing. This method does not
        /// touch Children; the chips change only in UpdateGroups, which runs on the model's
        /// GroupUpdated event.
        /// </summary>
        public void ClearGroup(GroupElement groupElement)
        {
            if(Children != null)
            {
                int index = _groupPanelModel.FindIndexOfGroupDescription(groupElement.Name);
                if(index > -1)
                {
                    _groupPanelModel.RemoveGroupAt(index);
                }
            }
        }

        /// <summary>
        /// Runs only when the element is dirty, in a fixed order. Children are laid out first so
        /// their bounds are known, then the content size is computed, then the children are aligned
        /// into the staircase and the dirty flag is cleared.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if(IsDirty)
            {
                LayoutChildren(g);

                var size = CalculateSize();
                // The host control must have a parent at this point.
                Control parent = HostControl.Parent;
                // With AutoSize, the parent control grows or shrinks to fit the chips, and this
                // element's Size is left as it is.
                if(parent.AutoSize)
                {
                    parent.Size = size;
                }
                else
                {
                    XView xv = HostControl as XView;
                    if(xv != null)
                    {
                        // The host's border is taken off both sides; e.g. with FixedSingle and a
                        // 1-pixel border, a content width of 200 becomes 198.
                        BorderStyle bs = xv.BorderStyle;
                        if(bs == BorderStyle.FixedSingle)
                        {
                            size.Width -= SystemInformation.BorderSize.Width * 2;
                            size.Height -= SystemInformation.BorderSize.Height * 2;
                        }
                        else if(bs == BorderStyle.Fixed3D)
                        {
                            size.Width -= SystemInformation.Border3DSize.Width * 2;
                            size.Height -= SystemInformation.Border3DSize.Height * 2;
                        }
                        // The element is then kept at least as large as the parent minus its own
                        // margins and padding, so it never shrinks below the parent's area even
                        // with few chips.
                        size.Width = Math.Max(size.Width, parent.Width - Style.Margins.Width - Style.Padding.Width);
                        size.Height = Math.Max(size.Height, parent.Height - Style.Margins.Height - Style.Padding.Height);
                    }
                    Size = size;
                }

                AlignChildren(g);

                SetDirty(false);
            }
        }

        public void Dispose()
        {
            if(_groupPanelModel != null)
            {
                _groupPanelModel.GroupUpdated -= _groupPanelModel_GroupUpdated;
                _groupPanelModel.PropertyChanged -= _groupPanelModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Maps the mouse to the index where a dragged column would be inserted, using the
        /// horizontal midpoint of each child's box inside its margins. In left-to-right layout, a
        /// point left of the first midpoint gives 0, a point right of the last midpoint gives the
        /// child count, and a point between two midpoints gives the index of the right-hand chip.
        /// Example: inner boxes starting at 10 and 80 with widths 60 and 40 have midpoints 40 and
        /// 100, so X = 30 gives 0, X = 70 gives 1 and X = 120 gives 2.
        /// </summary>
        public int GetNewGroupIndex()
        {
            Point mousePointToClient = PointToClient(Control.MousePosition);
            ElementList groupList = Children;
            Point scrollPos = new Point(0, 0);
            // Child bounds are shifted by the host's scroll position so they can be compared with
            // the client mouse point.
            if(HostControl is XView)
            {
                scrollPos = ((XView)HostControl).ScrollPosition;
            }
            int count = groupList.Count;
            if(count > 0)
            {
                Element first = groupList[0];
                Rectangle firstRc = first.Bounds;
                firstRc =
                    new Rectangle(firstRc.Left + scrollPos.X, firstRc.Top + scrollPos.Y, firstRc.Width, firstRc.Height);

                Thickness firstMargin = new Thickness();
                if(first.Style != null)
                {
                    firstMargin = first.Style.Margins;
                }
                int firstLeft = firstRc.X + firstMargin.Left;

                // When only the watermark is shown there are no groups, so any drop goes in at 0.
                if(first != null && (first as WatermarkTextElement) != null)
                {
                    return 0;
                }

                int firstWidthInsideMargin = firstRc.Width - firstMargin.Width;

                if(first != null)
                {
                    // Right-to-left layout mirrors the tests: the first chip sits at the right, so
                    // a point right of its midpoint gives 0.
                    if(RightToLeft)
                    {
                        if(firstLeft + firstWidthInsideMargin / 2 <= mousePointToClient.X)
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        if(mousePointToClient.X <= firstLeft + firstWidthInsideMargin / 2)
                        {
                            return 0;
                        }
                    }
                }

                Element last = groupList[count - 1];
                Rectangle lastRc = last.Bounds;
                lastRc = new Rectangle(lastRc.Left + scrollPos.X, lastRc.Top + scrollPos.Y, lastRc.Width, lastRc.Height);

                Thickness lastMargin = new Thickness();
                if(last.Style != null)
                {
                    lastMargin = last.Style.Margins;
                }
                int lastLeft = lastRc.X + lastMargin.Left;
                int lastWidthInsideMargin = lastRc.Width - lastMargin.Width;

                if(last != null)
                {
                    if(RightToLeft)
                    {
                        // In right-to-left layout, a point left of the last chip's midpoint
                        // appends at the end.
                        if(mousePointToClient.X <= lastLeft + lastWidthInsideMargin / 2)
                        {
                            return count;
                        }
                    }
                    else
                    {
                        if(lastLeft + lastWidthInsideMargin / 2 <= mousePointToClient.X)
                        {
                            return count;
                        }
                    }
                }

                // Checks each adjacent pair with inclusive bounds. A point exactly on an inner
                // chip's midpoint matches the earlier of its two pairs and gets that chip's index.
                for(int index = 0; index < count - 1; index++)
                {
                    Element prev = groupList[index];
                    Element next = groupList[index + 1];

                    Rectangle prevRc = prev.Bounds;
                    prevRc = new Rectangle(prevRc.Left + scrollPos.X, prevRc.Top + scrollPos.Y, prevRc.Width,
                        prevRc.Height);

                    Thickness prevMargin = new Thickness();
                    if(prev.Style != null)
                    {
                        prevMargin = prev.Style.Margins;
                    }
                    Rectangle nextRc = next.Bounds;
                    nextRc = new Rectangle(nextRc.Left + scrollPos.X, nextRc.Top + scrollPos.Y, nextRc.Width,
                        nextRc.Height);

                    Thickness nextMargin = new Thickness();
                    if(next.Style != null)
                    {
                        nextMargin = next.Style.Margins;
                    }

                    int prevLeft = prevRc.X + prevMargin.Left;
                    int prevWidthInsideMargin = prevRc.Width - prevMargin.Width;
                    int nextLeft = nextRc.X + nextMargin.Left;
                    int nextWidthInsideMargin = nextRc.Width - nextMargin.Width;
                    if(RightToLeft)
                    {
                        if(nextLeft + nextWidthInsideMargin / 2 <= mousePointToClient.X &&
                            mousePointToClient.X <= prevLeft + prevWidthInsideMargin / 2)
                        {
                            return index + 1;
                        }
                    }
                    else
                    {
                        if(prevLeft + prevWidthInsideMargin / 2 <= mousePointToClient.X &&
                            mousePointToClient.X <= nextLeft + nextWidthInsideMargin / 2)
                        {
                            return index + 1;
                        }
                    }
                }
            }
            // Reached when there are no children or when no test above matched.
            return 0;
        }

        /// <summary>
        /// Zeroes the border for all three states and sets the flag that makes UpdateStyles repeat
        /// this after it clones the theme again.
        /// </summary>
        public void HideBorder()
        {
            _hideBorder = true;
            this.Style.Border = (Thickness)0;
            this.Style.Hot.Border = (Thickness)0;
            this.Style.Disabled.Border = (Thickness)0;
        }

        /// <summary>
        /// Raised only if a handler is attached. The string overloads below wrap a chip's Name in
        /// GroupMouseEventArgs and come here.
        /// </summary>
        public void OnGroupMouseDown(GroupMouseEventArgs e)
        {
            if(GroupMouseDown != null)
            {
                GroupMouseDown(this, e);
            }
        }

        /// <summary>
        /// Called by GroupElement with its Name.
        /// </summary>
        public void OnGroupMouseDown(string text)
        {
            OnGroupMouseDown(new GroupMouseEventArgs(text));
        }

        public void OnGroupMouseMove(GroupMouseEventArgs e)
        {
            if(GroupMouseMove != null)
            {
                GroupMouseMove(this, e);
            }
        }

        public void OnGroupMouseMove(string text)
        {
            OnGroupMouseMove(new GroupMouseEventArgs(text));
        }

        public void OnGroupMouseUp(GroupMouseEventArgs e)
        {
            if(GroupMouseUp != null)
            {
                GroupMouseUp(this, e);
            }
        }

        public void OnGroupMouseUp(string text)
        {
            OnGroupMouseUp(new GroupMouseEventArgs(text));
        }

        /// <summary>
        /// Invalidate forces a repaint, so the marker appears or disappears at once.
        /// </summary>
        public void SetNewGroupMarkerVisibility(bool visible)
        {
            _newGroupMarkerVisible = visible;
            Invalidate();
        }

        /// <summary>
        /// Draws the chips through the base class. Then, while the marker is visible and there is
        /// at least one child, it draws a marker c_markerWidth pixels wide in the theme's drag
        /// color. The gap is picked with the same midpoint tests as GetNewGroupIndex, but bounds
        /// are offset by the render rectangle's origin instead of the scroll position, and only the
        /// first matching case draws.
        /// </summary>
        public override void Render(Graphics g, Rectangle rectangle)
        {
            base.Render(g, rectangle);

            if(_newGroupMarkerVisible)
            {
                Point mousePointToClient = PointToClient(Control.MousePosition);
                ElementList groupList = Children;
                int count = groupList.Count;
                if(count > 0)
                {
                    using(var markerColorBrush = new SolidBrush(Theme.Common.DragMarkerColor))
                    {
                        Element first = groupList[0];
                        Rectangle firstRc = first.Bounds;
                        firstRc = new Rectangle(firstRc.Left + rectangle.X, firstRc.Top + rectangle.Y, firstRc.Width,
                            firstRc.Height);

                        Thickness firstMargin = new Thickness();
                        if(first.Style != null)
                        {
                            firstMargin = first.Style.Margins;
                        }
                        int firstLeft = firstRc.X + firstMargin.Left;
                        int firstTop = firstRc.Y + firstMargin.Top;
                        int firstWidthInsideMargin = firstRc.Width - firstMargin.Width;
                        int firstHeightInsideMargin = firstRc.Height - firstMargin.Height;

                        // With only the watermark shown, the marker goes at the front slot
                        // whatever the mouse position.
                        if(first != null && (first as WatermarkTextElement) != null)
                        {
                            if(RightToLeft)
                            {
                                // In right-to-left layout the front slot is on the right. X is
                                // midway between the first chip's inner right edge and the panel
                                // width, less the marker width; e.g. an inner right of 150 and a
                                // width of 200 give (150 + 200 - 2) / 2 = 174.
                                g.FillRectangle(markerColorBrush,
                                    new Rectangle(
                                        new Point((firstLeft + firstWidthInsideMargin + Width - c_markerWidth) / 2,
                                            firstTop), new Size(c_markerWidth, firstHeightInsideMargin)));
                            }
                            else
                            {
                                // The front marker's X is half of the first chip's inner left
                                // edge, midway between the panel's left edge and the chip; e.g. an
                                // inner left of 12 puts it at 6.
                                g.FillRectangle(markerColorBrush,
                                    new Rectangle(new Point(firstLeft / 2, firstTop),
                                        new Size(c_markerWidth, firstHeightInsideMargin)));
                            }
                            return;
                        }
                        if(first != null)
                        {
                            if(RightToLeft)
                            {
                                if(firstLeft + firstWidthInsideMargin / 2 <= mousePointToClient.X)
                                {
                                    g.FillRectangle(markerColorBrush,
                                        new Rectangle(
                                            new Point((firstLeft + firstWidthInsideMargin + Width - c_markerWidth) / 2,
                                                firstTop), new Size(c_markerWidth, firstHeightInsideMargin)));
                                    return;
                                }
                            }
                            else
                            {
                                if(mousePointToClient.X <= firstLeft + firstWidthInsideMargin / 2)
                                {
                                    g.FillRectangle(markerColorBrush,
                                        new Rectangle(new Point(firstLeft / 2, firstTop),
                                            new Size(c_markerWidth, firstHeightInsideMargin)));
                                    return;
                                }
                            }
                        }

                        Element last = groupList[count - 1];
                        Rectangle lastRc = last.Bounds;
                        lastRc = new Rectangle(lastRc.Left + rectangle.X, lastRc.Top + rectangle.Y, lastRc.Width,
                            lastRc.Height);

                        Thickness lastMargin = new Thickness();
                        if(last.Style != null)
                        {
                            lastMargin = last.Style.Margins;
                        }
                        int lastLeft = lastRc.X + lastMargin.Left;
                        int lastTop = lastRc.Y + lastMargin.Top;
                        int lastWidthInsideMargin = lastRc.Width - lastMargin.Width;
                        int lastHeightInsideMargin = lastRc.Height - lastMargin.Height;

                        if(last != null)
                        {
                            if(RightToLeft)
                            {
                                if(mousePointToClient.X <= lastLeft + lastWidthInsideMargin / 2)
                                {
                                    // Right-to-left end slot: X is the larger of half the last
                                    // chip's inner left edge and the midpoint of its outer and
                                    // inner left edges less the marker width.
                                    g.FillRectangle(markerColorBrush,
                                        new Rectangle(
                                            new Point(Math.Max(lastLeft / 2, (lastRc.X + lastLeft - c_markerWidth) / 2),
                                                lastTop), new Size(c_markerWidth, lastHeightInsideMargin)));
                                    return;
                                }
                            }
                            else
                            {
                                if(lastLeft + lastWidthInsideMargin / 2 <= mousePointToClient.X)
                                {
                                    // Left-to-right end slot: X is midway between the last chip's
                                    // inner right edge and the panel width, capped at that edge
                                    // plus half the chip's total margin width so that in a wide
                                    // panel the marker stays next to the chip. E.g. inner right
                                    // 150, width 400 and margin width 6 give min(274, 153) = 153.
                                    g.FillRectangle(markerColorBrush,
                                        new Rectangle(
                                            new Point(
                                                Math.Min(
                                                    (lastLeft + lastWidthInsideMargin + Width - c_markerWidth) / 2,
                                                    lastLeft + lastWidthInsideMargin + lastMargin.Width / 2),
                                                lastTop), new Size(c_markerWidth, lastHeightInsideMargin)));
                                    return;
                                }
                            }
                        }

                        for(int index = 0; index < count - 1; index++)
                        {
                            Element prev = groupList[index];
                            Element next = groupList[index + 1];

                            Rectangle prevRc = prev.Bounds;
                            prevRc = new Rectangle(prevRc.Left + rectangle.X, prevRc.Top + rectangle.Y, prevRc.Width,
                                prevRc.Height);

                            Thickness prevMargin = new Thickness();
                            if(prev.Style != null)
                            {
                                prevMargin = prev.Style.Margins;
                            }
                            Rectangle nextRc = next.Bounds;
                            nextRc = new Rectangle(nextRc.Left + rectangle.X, nextRc.Top + rectangle.Y, nextRc.Width,
                                nextRc.Height);

                            Thickness nextMargin = new Thickness();
                            if(next.Style != null)
                            {
                                nextMargin = next.Style.Margins;
                            }

                            int prevLeft = prevRc.X + prevMargin.Left;
                            int prevTop = prevRc.Y + prevMargin.Top;
                            int prevWidthInsideMargin = prevRc.Width - prevMargin.Width;
                            int nextLeft = nextRc.X + nextMargin.Left;
                            int nextWidthInsideMargin = nextRc.Width - nextMargin.Width;
                            int nextHeightInsideMargin = nextRc.Height - nextMargin.Height;
                            if(RightToLeft)
                            {
                                if(nextLeft + nextWidthInsideMargin / 2 <= mousePointToClient.X &&
                                    mousePointToClient.X <= prevLeft + prevWidthInsideMargin / 2)
                                {
                                    // Right-to-left mirror of the case below: the gap runs from
                                    // the next chip's inner right edge to the previous chip's
                                    // inner left edge.
                                    g.FillRectangle(markerColorBrush,
                                        new Rectangle(
                                            new Point(
                                                nextLeft + nextWidthInsideMargin +
                                                (prevLeft - nextLeft - nextWidthInsideMargin) / 2,
                                                prevTop + nextHeightInsideMargin / 4),
                                            new Size(c_markerWidth, nextHeightInsideMargin)));
                                    return;
                                }
                            }
                            else
                            {
                                if(prevLeft + prevWidthInsideMargin / 2 <= mousePointToClient.X &&
                                    mousePointToClient.X <= nextLeft + nextWidthInsideMargin / 2)
                                {
                                    // Between two chips, the marker is centred in the gap from the
                                    // previous chip's inner right edge to the next chip's inner
                                    // left edge; e.g. edges at 70 and 80 give X = 75. Its top is a
                                    // quarter of the next chip's inner height below the previous
                                    // chip's top, and it spans the next chip's inner height.
                                    g.FillRectangle(markerColorBrush,
                                        new Rectangle(
                                            new Point(
                                                prevLeft + prevWidthInsideMargin +
                                                (nextLeft - prevLeft - prevWidthInsideMargin) / 2,
                                                prevTop + nextHeightInsideMargin / 4),
                                            new Size(c_markerWidth, nextHeightInsideMargin)));
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the theme's border for all three states and clears the flag, so later
        /// UpdateStyles calls keep the border.
        /// </summary>
        public void ShowBorder()
        {
            _hideBorder = false;
            this.Style.Border = Theme.Common.Border;
            this.Style.Hot.Border = Theme.Common.Hot.Border;
            this.Style.Disabled.Border = Theme.Common.Disabled.Border;
        }

        /// <summary>
        /// Replaces this element's style with a fresh clone of the theme's common style, reapplies
        /// a hidden border, and restyles the watermark and every chip, so a theme change reaches
        /// all children.
        /// </summary>
        public void UpdateStyles()
        {
            Style = Theme.Clone(Theme.Common.Style);

            if(_hideBorder)
            {
                HideBorder();
            }

            var children = Children;
            // When the watermark is present it is the first and only child, because UpdateGroups
            // adds it only to an empty list.
            if(children.Count > 0 && children[0] as WatermarkTextElement != null)
            {
                var wte = children[0] as WatermarkTextElement;
                if(wte != null)
                {
                    wte.UpdateStyle();
                }
            }

            foreach(object child in children)
            {
                var gte = child as GroupElement;
                if(gte != null)
                {
                    gte.UpdateStyle();
                }
            }
        }

        /// <summary>
        /// After the base alignment, each chip moves down by half its height times its position,
        /// which stacks the chips in a staircase. With 20-pixel chips, the first keeps its Y, the
        /// second drops 10 and the third drops 20. CalculateSize adds the same half heights, so the
        /// two must change together.
        /// </summary>
        protected override void AlignChildren(Graphics g)
        {
            base.AlignChildren(g);

            ElementList groupList = Children;
            int count = groupList.Count;
            if(count > 0)
            {
                for(int index = 0; index < count; index++)
                {
                    GroupElement group = groupList[index] as GroupElement;
                    if(group != null)
                    {
                        group.Location = new Point(group.Location.X, group.Location.Y + index * group.Height / 2);
                    }
                }
            }
        }

        private GroupPanelStyles Theme
        {
            get
            {
                return _themeProvider.CurrentTheme as GroupPanelStyles;
            }
        }

        /// <summary>
        /// Any change to the model's groups rebuilds all children from the new descriptions.
        /// </summary>
        private void _groupPanelModel_GroupUpdated(object sender, GroupUpdatedEventArgs e)
        {
            UpdateGroups(e.GroupDescriptions);
        }

        /// <summary>
        /// Only Text and ShowClearButton are handled; other property names are ignored.
        /// </summary>
        private void _groupPanelModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
            case "Text":
                UpdateText(_groupPanelModel.Text);
                break;
            case "ShowClearButton":
                UpdateShowClearButton(_groupPanelModel.ShowClearButton);
                break;
            }
        }

        /// <summary>
        /// Clears and rebuilds every child, so existing chips and their pressed state are
        /// discarded. Descriptions whose Group flag is false get no chip. Captions come from the
        /// grid's field caption for the property name, and the property name itself becomes the
        /// chip's Name. If no chip results, the watermark with the model's text is added, so
        /// Children is never empty after this call.
        /// </summary>
        private void UpdateGroups(GroupDescription[] groupDescriptions = null)
        {
            Children.Clear();

            if(groupDescriptions != null && groupDescriptions.Length != 0)
            {
                foreach(var gd in groupDescriptions)
                {
                    if(gd.Group)
                    {
                        string text = ((IFlexDataGrid)_groupPanelModel.FlexGrid).GetFieldCaption(gd.PropertyName);
                        Children.Add(new GroupElement(text, gd.PropertyName, _groupPanelModel.ShowClearButton,
                            _themeProvider));
                    }
                }
            }

            if(Children.Count == 0)
            {
                Children.Add(new WatermarkTextElement(_groupPanelModel.Text, _themeProvider));
            }
            UpdateStyles();
        }

        /// <summary>
        /// Toggles the clear button on existing chips; new chips read the model's setting when
        /// UpdateGroups creates them.
        /// </summary>
        private void UpdateShowClearButton(bool showClearButton)
        {
            foreach(object child in Children)
            {
                GroupElement groupElement = child as GroupElement;
                if(groupElement != null)
                {
                    groupElement.ShowClearButton = showClearButton;
                }
            }
        }

        /// <summary>
        /// Changes something only while the watermark is shown. With chips present, the new text
        /// appears at the next rebuild that has no groups, because UpdateGroups reads the model's
        /// Text.
        /// </summary>
        private void UpdateText(string watermarkText)
        {
            WatermarkTextElement wte = Children[0] as WatermarkTextElement;
            if(wte != null)
            {
                wte.Text = watermarkText;
            }
        }

        /// <summary>
        /// Measures the content the way AlignChildren places it. The widths of all children are
        /// summed, plus the last child's right margin. The first chip counts its full height and
        /// each later chip half of it, plus the last chip's bottom margin, while a watermark counts
        /// its height and bottom margin. Example: three chips 50 wide and 20 high with 4-pixel
        /// right and bottom margins give 154 by 44, before this element's own margins and padding
        /// are added.
        /// </summary>
        internal Size CalculateSize()
        {
            ElementList groupList = Children;
            int count = this.Children.Count;
            int width = 0;
            int height = 0;
            for(int index = 0; index < count; index++)
            {
                Element g = groupList[index];
                Rectangle gRect = g.Bounds;
                Thickness gMargin = new Thickness();
                if(g.Style != null)
                {
                    gMargin = g.Style.Margins;
                }
                width += gRect.Width;
                if(index == count - 1)
                {
                    width += gMargin.Right;
                }
                if(groupList[index] is GroupElement)
                {
                    if(index == 0)
                    {
                        height += gRect.Height;
                    }
                    else
                    {
                        height += gRect.Height / 2;
                    }
                    if(index == count - 1)
                    {
                        height += gMargin.Bottom;
                    }
                }
                else
                {
                    height += gRect.Height + gMargin.Bottom;
                }
            }
            if(Style != null)
            {
                width += Style.Margins.Width + Style.Padding.Width;
                height += Style.Margins.Height + Style.Padding.Height;
            }
            return new Size(width, height);
        }
    }

    #endregion
}
