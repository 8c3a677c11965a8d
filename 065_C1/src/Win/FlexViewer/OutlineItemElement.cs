/*
 * Draws and drives one row of a document outline tree, plus the expand/collapse button docked to
 * its side. Rows sit in the flat Elements collection of the parent OutlineStackPanel in tree
 * order, and each row stores its nesting level and its own index there. Expanding or collapsing
 * scans forward from that index, toggling Visible on descendants until it meets a row at the same
 * or a shallower level. The button sends left clicks to Expand/Collapse and right clicks to
 * ExpandAll/CollapseAll on its owning row. The row sets a zoom transform on the device context,
 * then renders the button inside that same transform and clip.
 */
using System;
using System.Drawing;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Win.DxToolkit;

namespace C1.Win.FlexViewer
{
    // Expander button of an outline element. Doesn't support IActionButton interface because it handles clicks itself.
    class OutlineButtonElement : DxElement
    {
        /// <summary>
        /// Owning row; the button reads its Expanded state for drawing and calls its
        /// expand/collapse methods on click.
        /// </summary>
        private OutlineElement _oe;

        public OutlineButtonElement(OutlineElement oe)
        {
            _oe = oe;
            // Isolated is turned off here; the button draws straight into the row's device
            // context.
            Isolated = false; // we don't need isolated buffer for the simple image display
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        internal override bool CanCapture
        {
            get { return true; }
        }

        internal override bool HotRedraw
        {
            get { return true; }
        }

        internal override bool PressRedraw
        {
            get { return true; }
        }

        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            switch (e.EventType)
            {
                // standard implementation of the action button; left and right
                // button for maximum compatibility because they can be switched
                case DxPointerEventType.Pressed:
                    // Focus goes to the owning row, not the button, so keyboard handling stays
                    // with the row.
                    _oe.Focus();
                    if (e.LeftButton || e.RightButton)
                    {
                        if (e.FromMouse)
                        {
                            // Pressed is tracked only for mouse input; it selects the pressed
                            // image in Render and is cleared on release.
                            Pressed = true;
                            e.Handled = true;
                        }
                    }
                    break;
                case DxPointerEventType.Released:
                    if (e.LeftButton || e.RightButton)
                    {
                        if (e.FromMouse)
                        {
                            Pressed = false;
                            e.Handled = true;
                        }
                    }
                    break;

                case DxPointerEventType.QueryStatus:
                    // Lets the pointer system treat a press-and-hold on the button as a press
                    // rather than another gesture.
                    e.AllowPressAndHold = true;
                    e.Handled = true;
                    break;

                case DxPointerEventType.Clicked:
                case DxPointerEventType.DoubleClicked:
                    if (e.LeftButton)
                    {
                        // The parent must be an OutlineStackPanel; its Elements collection is the
                        // flat list the expand/collapse scans walk.
                        var parent = (OutlineStackPanel)_oe.Parent;
                        if (_oe.Expanded)
                            _oe.Collapse(parent.Elements);
                        else
                            _oe.Expand(parent.Elements);
                        e.Handled = true;
                    }
                    else if (e.RightButton)
                    {
                        // Right click applies the action to the whole subtree, resetting the
                        // Expanded flag of every expandable descendant.
                        var parent = (OutlineStackPanel)_oe.Parent;
                        if (_oe.Expanded)
                            _oe.CollapseAll(parent.Elements);
                        else
                            _oe.ExpandAll(parent.Elements);
                        e.Handled = true;
                    }
                    break;
            }
            // The base handler still runs after the event is marked handled.
            base.OnPointerEvent(e);
        }

        internal override void Layout(ref float width, ref float height, float k)
        {
            // When CheckLayout reports true, width and height are left as they are.
            if (CheckLayout(ref width, ref height, k))
                return;
            var style = ((SelbeVexPane)HostControl).GetStyle();
            var effect = style[SelbeVexPane.StyleEffect.OutlineButtonExpandNormal];
            // A zero dimension means unsized: the normal expand image size plus 4 pixels on each
            // side, scaled by k. For example, a 16-pixel image at k = 1.5 gives (16 + 8) * 1.5 =
            // 36.
            if (width == 0)
                width = (effect.ImagePixelWidth + 8) * k;
            if (height == 0)
                height = (effect.ImagePixelHeight + 8) * k;
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            var r = Bounds;
            r.Offset(offsetX, offsetY);
            // Only the visible part of the bounds matters; if nothing survives the clip, drawing
            // is skipped.
            clipRect.IntersectFast(ref r);
            if (!clipRect.HasSpace)
                return;

            var hostControl = HostControl;
            var rt = hostControl.DeviceContext;
            var brush = hostControl.SolidBrush;
            var fv = (SelbeVexPane)hostControl;
            var style = fv.GetStyle();

            // The owning row has already set a zoom transform on the device, so pixel bounds are
            // divided back into unzoomed units.
            r.Scale(1f / ActualZoom);

            IEffect effect;
            // A collapsed row shows the expand images and an expanded row shows the collapse
            // images. Pressed takes priority over Hot.
            if (!_oe.Expanded)
            {
                if (Pressed)
                    effect = style[SelbeVexPane.StyleEffect.OutlineButtonExpandPressed];
                else if (Hot)
                    effect = style[SelbeVexPane.StyleEffect.OutlineButtonExpandHot];
                else
                    effect = style[SelbeVexPane.StyleEffect.OutlineButtonExpandNormal];
            }
            else
            {
                if (Pressed)
                    effect = style[SelbeVexPane.StyleEffect.OutlineButtonCollapsePressed];
                else if (Hot)
                    effect = style[SelbeVexPane.StyleEffect.OutlineButtonCollapseHot];
                else
                    effect = style[SelbeVexPane.StyleEffect.OutlineButtonCollapseNormal];
            }

            // The 4-unit offset matches the 8 units of padding added around the image in Layout.
            rt.DrawImage(effect.Image, new Point2F(r.Left + 4f, r.Top + 4f));
        }
    }

    /// <summary>
    /// One outline row: text from a TextLayout1 supplied from outside, optional expand button
    /// docked right, click-to-navigate to a link target.
    /// </summary>
    class OutlineElement : DxDockPanel
    {
        /// <summary>
        /// Created only when the row is expandable; Expandable is defined by this field being
        /// non-null.
        /// </summary>
        private OutlineButtonElement _obe; // expand/collapse button; null if no need
        private string _text; // text displayed in the element
        private C1.Win.Document.C1LinkTargetBase _linkTarget; // link target reference
        private bool _expanded = true; // whether expanded state
        private int _level; // 0 is root level, 1 subitem, etc.
        private TextLayout1 _textLayout;
        private float _indent; // space added to the left edge for better text align
        /// <summary>
        /// Must equal the row's position in the parent's Elements. The expand/collapse scans start
        /// at _index + 1, and Selected compares it with SelectedIndex.
        /// </summary>
        private int _index; // index in OutlineStackPanel.Elements collection

        public OutlineElement(int level, int index, bool expandable, string text, C1.Win.Document.C1LinkTargetBase linkTarget)
        {
            _text = text;
            _linkTarget = linkTarget;
            _level = level;
            _index = index;
            if (expandable)
            {
                _obe = new OutlineButtonElement(this);
                // Dock style Right; Render moves the button's area to the left side in
                // right-to-left mode.
                AddElement(_obe, DxDockStyle.Right);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // The text layout is owned by the row and released after base disposal.
            ClearTextLayout();
        }

        internal override void DiscardDeviceIndependentResources()
        {
            base.DiscardDeviceIndependentResources();
            ClearTextLayout();
        }

        internal string Text
        {
            get { return _text; }
        }

        internal int Level
        {
            get { return _level; }
        }

        internal bool Expandable
        {
            get { return _obe != null; }
        }

        internal bool Expanded
        {
            get { return _expanded; }
        }

        internal bool Selected
        {
            get
            {
                // A hidden row never reports itself as selected, even when its index matches.
                if (!Visible)
                    return false;
                var parent = Parent as OutlineStackPanel;
                return parent != null && parent.SelectedIndex == _index;
            }
            // Only true is acted on; assigning false, or any assignment while hidden, leaves the
            // panel's SelectedIndex unchanged.
            set
            {
                if (!Visible)
                    return;
                var parent = Parent as OutlineStackPanel;
                if (value && parent != null)
                    parent.SelectedIndex = _index;
            }
        }

        /// <summary>
        /// Shows direct children (level + 1) and recurses only into children still marked Expanded,
        /// so their earlier state returns. Deeper rows are skipped by the outer loop, and the scan
        /// stops at the first shallower row. With levels [0,1,2,1,0], expanding row 0 shows rows 1
        /// and 3, shows 2 only if row 1 is expanded, and stops at row 4.
        /// </summary>
        internal void Expand(DxElementCollection coll)
        {
            _expanded = true;
            var level = _level + 1;
            for (int i = _index + 1; i < coll.Count; i++)
            {
                var oe = (OutlineElement)coll[i];
                if (oe.Level == level)
                {
                    oe.Visible = true;
                    if (oe.Expandable && oe.Expanded)
                        oe.Expand(coll);
                }
                else if (oe.Level < level)
                    break;
            }
        }

        /// <summary>
        /// Like Expand, but recurses into every expandable child, so each expandable descendant
        /// becomes expanded and visible.
        /// </summary>
        internal void ExpandAll(DxElementCollection coll)
        {
            _expanded = true;
            var level = _level + 1;
            for (int i = _index + 1; i < coll.Count; i++)
            {
                var oe = (OutlineElement)coll[i];
                if (oe.Level == level)
                {
                    oe.Visible = true;
                    if (oe.Expandable)
                        oe.ExpandAll(coll);
                }
                else if (oe.Level < level)
                    break;
            }
        }

        /// <summary>
        /// Hides every descendant, whatever its depth, without touching the descendants' own
        /// Expanded flags. A later Expand can then restore the previous subtree shape.
        /// </summary>
        internal void Collapse(DxElementCollection coll)
        {
            _expanded = false;
            var level = _level + 1;
            for (int i = _index + 1; i < coll.Count; i++)
            {
                var oe = (OutlineElement)coll[i];
                if (oe.Level < level)
                    break;
                oe.Visible = false;
            }
        }

        /// <summary>
        /// Hides direct children and recurses into expandable ones, which also sets every
        /// expandable descendant's Expanded to false.
        /// </summary>
        internal void CollapseAll(DxElementCollection coll)
        {
            _expanded = false;
            var level = _level + 1;
            for (int i = _index + 1; i < coll.Count; i++)
            {
                var oe = (OutlineElement)coll[i];
                if (oe.Level == level)
                {
                    oe.Visible = false;
                    if (oe.Expandable)
                        oe.CollapseAll(coll);
                }
                else if (oe.Level < level)
                    break;
            }
        }

        internal void SetIndent(float value)
        {
            _indent = value;
        }

        internal void SetTextLayout(TextLayout1 textLayout)
        {
            _textLayout = textLayout;
        }

        internal void ClearTextLayout()
        {
            var tl = _textLayout;
            if (tl != null)
            {
                // The field is cleared before Dispose so the row never holds a disposed layout;
                // the row is then marked dirty.
                _textLayout = null;
                tl.Dispose();
                SetDirty();
            }
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        internal override bool CanCapture
        {
            get { return true; }
        }

        internal override bool HotRedraw
        {
            get { return true; }
        }

        #region Mouse support

        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            switch (e.EventType)
            {
                // A left click both selects the row and navigates to its target.
                case DxPointerEventType.Clicked:
                    if (e.LeftButton)
                    {
                        Selected = true;
                        NavigateTo();
                        e.Handled = true;
                    }
                    break;
                case DxPointerEventType.Pressed:
                    Focus();
                    // Press selects on either mouse button so the highlight appears before the
                    // click completes; touch presses only focus.
                    if ((e.LeftButton || e.RightButton) && e.FromMouse)
                    {
                        Selected = true;
                        e.Handled = true;
                    }
                    break;
            }
            base.OnPointerEvent(e);
        }

        #endregion


        /// <summary>
        /// Raises the viewer's outline-clicked notification first. If a handler sets Cancel,
        /// nothing opens; otherwise the LinkTarget read back from the args is opened, not the
        /// field.
        /// </summary>
        internal void NavigateTo()
        {
            SelbeVexPane viewer = (SelbeVexPane)HostControl;
            OutlineClickedEventArgs ea = new OutlineClickedEventArgs(_linkTarget);
            viewer.OnOutlineClicked(ea);
            if (!ea.Cancel)
                viewer.OpenLinkTarget(ea.LinkTarget);
        }

        internal override void Layout(ref float width, ref float height, float k)
        {
            // force height if only width
            bool forceHeight = height == 0 && width > 0;

            // arrange children and us
            base.Layout(ref width, ref height, k);

            // setup horizontal space left for text depending on the layout mode
            // for vertical space we have TextLayout which in ragged mode can provide block height
            SelbeVexPane fv = HostControl as SelbeVexPane;
            // Without a text layout or a SelbeVexPane host, the height from base layout is kept.
            if (_textLayout != null && fv != null)
            {
                _textLayout.SetReadingDirection(RightToLeft ? ReadingDirection.RightToLeft : ReadingDirection.LeftToRight);
                // The row's height is derived from the wrapped text only when the caller fixed the
                // width and left the height open.
                if (forceHeight)
                {
                    // width must be set
                    float ofsH = width;
                    if (_obe != null)
                    {
                        // The button width is taken off and 4 scaled pixels added back, matching
                        // the button's inner padding. Example: width 200, k = 1, button 24, indent
                        // 10, right padding 6 gives ofsH 180 and a text width of 164.
                        ofsH -= _obe.PixelWidth;
                        ofsH += k * 4;
                    }
                    // The division by k turns pixels into layout units; the text width never goes
                    // below 16 units.
                    _textLayout.SetMaxWidth(Math.Max(16, ofsH / k - _indent - fv.OutlineRightPadding));
                    _textLayout.GetMetrics(out var textLayoutMetrics);
                    // Height is padding above and below plus the wrapped text height, scaled by k.
                    // Example: text 18, padding 3, k = 1 gives 24, unless the base layout height
                    // was already larger.
                    height = Math.Max(height, (fv.OutlineVerticalPadding * 2 + textLayoutMetrics.Height) * k);
                }
            }
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            var r = Bounds;
            r.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref r);
            if (!clipRect.HasSpace)
                return;

            var hc = HostControl;
            var fv = (SelbeVexPane)hc;
            bool rtl = RightToLeft;
            // area before we subtract button area, needed to draw line
            var r0 = r;
            // colors depending on hit test and selection
            var foreColor = Color.Empty;
            var backColor = Color.Empty;
            // Hot and Selected pick one of four colour pairs from the viewer.
            if (IsHot)
            {
                if (Selected)
                {
                    foreColor = fv.OutlineForeColorHotSelected;
                    backColor = fv.OutlineBackColorHotSelected;
                }
                else
                {
                    foreColor = fv.OutlineForeColorHot;
                    backColor = fv.OutlineBackColorHot;
                }
            }
            else
            {
                if (Selected)
                {
                    foreColor = fv.OutlineForeColorSelected;
                    backColor = fv.OutlineBackColorSelected;
                }
                else
                {
                    foreColor = fv.OutlineForeColorNormal;
                    backColor = fv.OutlineBackColorNormal;
                }
            }

            var device = hc.DeviceContext;
            var brush = hc.SolidBrush;

            // Every drawing step below, including Clear, stays inside this clip; it is popped at
            // the very end, after the transform is reset.
            device.PushAxisAlignedClip(clipRect, AntialiasMode.Aliased);

            // background
            if (backColor.A != 0)
                device.Clear(new ColorF(backColor));

            // remove button area
            if (_obe != null)
            {
                // The button's area is removed from the side where it is drawn, right in
                // left-to-right mode and left in right-to-left mode.
                if (!rtl)
                    r.Right -= _obe.PixelWidth;
                else
                    r.Left += _obe.PixelWidth;
            }

            // text after reducing OutlineButtonElement area; use zoom for text layout
            // set zoom directly on the device.
            var zoom = ActualZoom;
            // Text and line are drawn in unzoomed units under this transform, so r is divided by
            // the zoom next.
            device.Transform = Matrix3x2.Scale(zoom);

            r.Scale(1f / zoom);
            // The text, and the nesting line after it, are drawn only when the foreground colour
            // is not fully transparent.
            if (foreColor.A != 0)
            {
                brush.SetColor(new ColorF(foreColor));

                float ofsx;
                if (!rtl)
                    ofsx = _indent;
                else
                {
                    // In right-to-left mode the text is offset by the right padding instead of the
                    // indent, 4 units less when a button is present.
                    ofsx = fv.OutlineRightPadding;
                    if (_obe != null) // override padding
                        ofsx -= 4;
                }
                device.DrawTextLayout(new Point2F(r.Left + ofsx, r.Top + fv.OutlineVerticalPadding), _textLayout, brush);

                // optional line between nesting levels
                foreColor = fv.OutlineLineColor;
                if (_level > 0 && foreColor.A != 0)
                {
                    if (!rtl)
                    {
                        // The line is a 1-unit-wide vertical strip spanning the row's height,
                        // placed OutlineLineGap before the text indent and mirrored in
                        // right-to-left mode.
                        r.Left += _indent - fv.OutlineLineGap;
                        r.Right = r.Left + 1;
                    }
                    else
                    {
                        r.Right -= _indent - fv.OutlineLineGap;
                        r.Left = r.Right - 1;
                    }
                    brush.SetColor(new ColorF(foreColor));
                    device.FillRectangle(r, brush);
                }
            }

            // The button is given the row's full offset from before its area was removed, and
            // renders under the same zoom transform and clip.
            if (_obe != null)
                _obe.Render(r0.Left, r0.Top, clipRect);

            // The transform is reset before popping the clip so later drawing on the shared device
            // is not zoomed.
            device.Transform = Matrix3x2.Identity;
            device.PopAxisAlignedClip();
        }
    }
}
