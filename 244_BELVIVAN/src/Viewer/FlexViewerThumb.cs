/*
 * Draws the page-thumbnail view and handles pointer and keyboard navigation in it. ThumbFlowPanel
 * holds one ThumbElement per page and owns the selected index. Each ThumbElement reads its
 * Selected state from that index. Each ThumbElement stacks a page-number cell (child 0) and a
 * page-preview cell (child 1). The preview renders a cached page bitmap; when none exists yet, it
 * asks the pane to queue the thumb. UpdateThumbImage later draws the page into an offscreen
 * Direct2D bitmap and stores it back on the page holder. Clicking or tapping a thumb, or pressing
 * Enter, leaves thumb view and sends the pane to that page.
 */
using BELVIVAN.Bitmap;
using BELVIVAN.DxToolkit;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using System;
using System.Globalization;
using Color = System.Windows.Media.Color;
using PixelFormat = C1.Util.DX.Direct2D.PixelFormat;
namespace BELVIVAN.Viewer
{
    /// <summary>
    /// One thumbnail cell in the flow panel. The typed PageNum and PagePreview accessors rely on
    /// the constructor adding the number element first and the preview second.
    /// </summary>
    internal class ThumbElement : DxStackPanel
    {
        C1PageHolder _pageHolder;
        public ThumbElement(FlexViewerPane pane, C1PageHolder pageHolder)
        {
            _pageHolder = pageHolder;
            var padding = pane.ThumbPaddingInternal;
            // Padding, spacing and both child sizes come from the pane's thumb settings, and the
            // preview size then goes through the rotation-aware setter.
            Padding.Update((float)padding.Left, (float)padding.Top, (float)padding.Right, (float)padding.Bottom);
            HorizontalSpacing = (float)pane.ThumbPageNumSpacingInternal;
            var pageNum = new PageNumElement(this);
            pageNum.TargetWidth = (float)pane.ThumbPageNumSizeInternal.Width;
            pageNum.TargetHeight = (float)pane.ThumbPageNumSizeInternal.Height;
            Elements.Add(pageNum);
            Elements.Add(new PagePreviewElement(this));
            var pageSize = pane.ThumbPagePreviewSizeInternal;
            UpdatePagePreviewSize((float)pageSize.Width, (float)pageSize.Height);
        }
        internal C1PageHolder PageHolder
        {
            get { return _pageHolder; }
        }
        internal PageNumElement PageNum
        {
            get { return (PageNumElement)Elements[0]; }
        }
        internal PagePreviewElement PagePreview
        {
            get { return (PagePreviewElement)Elements[1]; }
        }
        /// <summary>
        /// Selection is not stored here; it is true only while the parent panel's SelectedIndex
        /// equals this page's index. Assigning false does nothing, and assigning true has no effect
        /// outside a ThumbFlowPanel.
        /// </summary>
        internal bool Selected
        {
            get 
            {
                var panel = Parent as ThumbFlowPanel;
                return panel != null && panel.SelectedIndex == _pageHolder.PageIndex;
            }
            set
            {
                var panel = Parent as ThumbFlowPanel;
                if(value && panel != null)
                {
                    panel.SelectedIndex = _pageHolder.PageIndex;
                }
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
        internal override bool HotRedrawLayers
        {
            get { return true; }
        }
        internal override bool PressRedrawLayers
        {
            get { return true; }
        }
        /// <summary>
        /// Mouse input uses separate press, release and click events. Touch input uses a single
        /// TouchDown path that shows the pressed state for a while and then navigates. The base
        /// handler runs after both paths.
        /// </summary>
        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            if(e.FromMouse)
            {
                switch(e.EventType)
                {
                    case DxPointerEventType.Pressed:
                        // Any mouse button press moves focus, but only the left button enters the
                        // pressed state.
                        Focus();
                        if(e.LeftButton)
                        {
                            Pressed = true;
                            e.Handled = true;
                        }
                        break;
                    case DxPointerEventType.Released:
                        if(e.LeftButton)
                        {
                            Pressed = false;
                            e.Handled = true;
                        }
                        break;
                    case DxPointerEventType.Clicked:
                        if(e.LeftButton)
                        {
                            FlexViewerPane pane = (FlexViewerPane)HostControl;
                            // Leaving thumb view before setting the target page returns the pane
                            // to normal page display at this thumb's page.
                            pane.ThumbViewMode = false;
                            pane.SetTargetPageIndex(_pageHolder.PageIndex);
                            e.Handled = true;
                        }
                        break;
                    case DxPointerEventType.Moved:
                        e.Handled = true;
                        break;
                }
            }
            else
            {
                if(e.EventType == DxPointerEventType.TouchDown
                    && e.LeftButton)
                {
                    // On touch, the panel selection is cleared so the pressed highlight is drawn
                    // instead of the selected one.
                    var panel = Parent as ThumbFlowPanel;
                    if (panel != null)
                    {
                        panel.SelectedIndex = -1;
                    }
                    Pressed = true;
                    long ts = e.Timestamp;
                    // Pumps pending events until the touch-processor timestamp has advanced
                    // 3000000 past the event's own timestamp. This lets the pressed highlight
                    // render before navigation. The method blocks until then.
                    do
                    {
                        DxTool.DoEvents();
                    } while (TouchProcessor.GetTimestamp() - ts < 3000000L);
                    Pressed = false;
                    FlexViewerPane pane = (FlexViewerPane)HostControl;
                    pane.ThumbViewMode = false;
                    pane.SetTargetPageIndex(_pageHolder.PageIndex);
                    e.Handled = true;
                }
            }
            base.OnPointerEvent(e);
        }
        internal void UpdatePageNumSize(float width, float height)
        {
            var pageNum = PageNum;
            pageNum.TargetWidth = width;
            pageNum.TargetHeight = height;
        }
        internal void ResetPageNumFont()
        {
            PageNum.ClearTextLayout();
        }
        /// <summary>
        /// In a 90-degree view the width and height are swapped, so the preview keeps the page's
        /// rotated shape. For example, 100x140 becomes 140 wide and 100 tall. Invalidate makes the
        /// new size take effect.
        /// </summary>
        internal void UpdatePagePreviewSize(float width, float height)
        {
            var pagePreview = PagePreview;
            switch (_pageHolder.Pane.RotateViewInternal)
            {
                case FlexViewerRotateView.NoRotation:
                case FlexViewerRotateView.Rotation180:
                    pagePreview.TargetWidth = width;
                    pagePreview.TargetHeight = height;
                    break;
                case FlexViewerRotateView.Rotation90Clockwise:
                case FlexViewerRotateView.Rotation90CounterClockwise:
                    pagePreview.TargetWidth = height;
                    pagePreview.TargetHeight = width;
                    break;
            }
            pagePreview.Invalidate();
        }
        /// <summary>
        /// Draws the highlight behind the thumb. Hot or pressed state takes priority over
        /// selection. A selected thumb is highlighted only when it is neither hot nor pressed.
        /// </summary>
        internal override void RenderBottomLayer(float offsetX, float offsetY, RectF clipRect)
        {
            bool pressed = AnyFlags((DxElementFlags._Hot | DxElementFlags._TreePressed));
            // Nothing to draw for a thumb that is idle and not selected.
            if (!pressed && !Selected)
                return;
            var elements = Elements.InnerList;
            RectF rect = Bounds;
            rect.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref rect);
            if (clipRect.HasSpace)
            {
                var host = HostControl;
                var pane = (FlexViewerPane)host;
                var context = host.DeviceContext;
                var solidBrush = host.SolidBrush;
                if (pressed)
                {
                    // The pressed color fills the whole cell. If the pressed color is fully
                    // transparent, the hot color is skipped as well.
                    Color color = pane.ThumbBackColorPressed;
                    if (color.A != 0)
                    {
                        solidBrush.SetColor(new ColorF(color));
                        context.FillRectangle(clipRect, solidBrush);
                        // When hovered but not pressed, the hot color is drawn over an inset of 5
                        // DPI-scaled units per side. This leaves a band of the pressed color
                        // around the edge.
                        if (!Pressed)
                        {
                            color = pane.ThumbBackColorHot;
                            if (color.A != 0)
                            {
                                float sp = DxConst.DpiK * -5;
                                rect.Inflate(sp, sp);
                                clipRect.IntersectFast(ref rect);
                                if (clipRect.HasSpace)
                                {
                                    solidBrush.SetColor(new ColorF(color));
                                    context.FillRectangle(clipRect, solidBrush);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Color color = pane.ThumbBackColorSelected;
                    if (color.A != 0)
                    {
                        solidBrush.SetColor(new ColorF(color));
                        context.FillRectangle(clipRect, solidBrush);
                    }
                }
            }
        }
        /// <summary>
        /// Draws the one-based page number centered in its cell. The DirectWrite text layout is
        /// cached until it is cleared.
        /// </summary>
        internal class PageNumElement : DxElement
        {
            ThumbElement _thumb;
            TextLayout1 _textLayout;
            internal PageNumElement(ThumbElement thumb)
            {
                _thumb = thumb;
            }
            public override void Dispose()
            {
                base.Dispose();
                // The cached layout is released both on dispose and when device-independent
                // resources are discarded. The next Render then rebuilds it.
                ClearTextLayout();
            }
            internal override void DiscardDeviceIndependentResources()
            {
                base.DiscardDeviceIndependentResources();
                ClearTextLayout();
            }
            internal void ClearTextLayout()
            {
                // The field is nulled before disposing, so nothing can reach a layout that is
                // already disposed.
                var textLayout = _textLayout;
                if (textLayout != null)
                {
                    _textLayout = null;
                    textLayout.Dispose();
                }
            }
            internal override void Render(float offsetX, float offsetY, RectF clipRect)
            {
                RectF rect = Bounds;
                rect.Offset(offsetX, offsetY);
                clipRect.IntersectFast(ref rect);
                if (clipRect.HasSpace)
                {
                    var host = HostControl;
                    var context = host.DeviceContext;
                    var pane = (FlexViewerPane)host;
                    // Builds the layout lazily at the element's current Width and Height. A later
                    // size change does not rebuild it unless ClearTextLayout is called.
                    if (_textLayout == null)
                    {
                        var factory = host.DWFactory;
                        CultureInfo info = CultureInfo.CurrentUICulture;
                        // The font size setting is converted from points to DIPs by 96/72, so 9
                        // points becomes 12. The culture name sets the locale for shaping and
                        // number formatting.
                        var textFormat = factory.CreateTextFormat("Segoe UI", null, FontWeight.Bold, FontStyle.Normal, FontStretch.Normal, (float)pane.ThumbPageNumFontSizeInternal * 96f / 72f, info.Name);
                        _textLayout = TextLayout1.Create(factory,
                                                        (_thumb.PageHolder.PageIndex + 1).ToString(info),
                                                        textFormat,
                                                        Width, Height);
                        _textLayout.SetTextAlignment(TextAlignment.Center);
                        _textLayout.SetParagraphAlignment(ParagraphAlignment.Center);
                        // The layout is created from the format, and the format is disposed once
                        // the layout exists.
                        textFormat.Dispose();
                    }
                    var brush = host.SolidBrush;
                    // The clip keeps the background fill and the text inside the visible part of
                    // the cell.
                    context.PushAxisAlignedClip(clipRect, AntialiasMode.Aliased);
                    Color color = pane.ThumbPageNumBackColor;
                    if (color.A != 0)
                    {
                        brush.SetColor(new ColorF(color));
                        context.FillRectangle(clipRect, brush);
                    }
                    color = pane.ThumbPageNumForeColor;
                    if (color.A != 0)
                    {
                        // The layout is measured in unzoomed units, so the context is scaled by
                        // the zoom and the origin is divided by it. The transform goes back to
                        // identity for later drawing.
                        float zoom = ActualZoom;
                        context.Transform = Matrix3x2.Scale(zoom);
                        rect.Scale(1f / zoom);
                        brush.SetColor(new ColorF(color));
                        // Reading direction is set on every draw so it follows the element's
                        // current RightToLeft value.
                        _textLayout.SetReadingDirection(RightToLeft ? ReadingDirection.RightToLeft : ReadingDirection.LeftToRight);
                        context.DrawTextLayout(new Point2F(rect.X, rect.Y), _textLayout, brush, DrawTextOptions.None);
                        context.Transform = Matrix3x2.Identity;
                    }
                    context.PopAxisAlignedClip();
                }
            }
        }
        /// <summary>
        /// Shows the page thumbnail, rendering it offscreen when needed and drawing the cached
        /// bitmap with the view rotation applied.
        /// </summary>
        internal class PagePreviewElement : DxElement
        {
            ThumbElement _thumb;
            internal PagePreviewElement(ThumbElement thumb)
            {
                _thumb = thumb;
            }
            /// <summary>
            /// Renders the page into a new bitmap in page orientation and stores it on the page
            /// holder. Bounds are rounded to whole pixels. Zero-sized bounds or a page without size
            /// make it return without doing anything.
            /// </summary>
            internal void UpdateThumbImage()
            {
                var pageHolder = _thumb.PageHolder;
                float height = pageHolder.PageHeight;
                float width = pageHolder.PageWidth;
                RectF rect = Bounds;
                int bw = (int)(rect.Width + 0.5f);
                int bh = (int)(rect.Height + 0.5f);
                if (bw == 0 || bh == 0 || height == 0f || width == 0f)
                    return;
                var host = HostControl;
                var pane = (FlexViewerPane)host;
                float s = 0f;
                // The scale fits the page inside the bounds. Rotated bounds are already swapped,
                // so their height is matched against the page width. For example, bounds 140x100
                // and a 612x792 page give min(100/612, 140/792) ≈ 0.163, and the bitmap size is
                // swapped to 100x140.
                switch (pane.RotateViewInternal)
                {
                    case FlexViewerRotateView.NoRotation:
                    case FlexViewerRotateView.Rotation180:
                        s = Math.Min(rect.Width / width, rect.Height / height);
                        break;
                    case FlexViewerRotateView.Rotation90Clockwise:
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        s = Math.Min(rect.Height / width, rect.Width / height);
                        int z = bw;
                        bw = bh;
                        bh = z;
                        break;
                }
                // Drawing goes to the host's extra device context, not the one used for on-screen
                // rendering. The bitmap is a render target in premultiplied BGRA at 96 DPI.
                DeviceContext context = host.D2DExtraContext;
                BitmapProperties1 bitmapProperties = new BitmapProperties1(
                    new PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied),
                    96f, 96f, BitmapOptions.Target);
                Bitmap1 bitmap = Bitmap1.Create(context, new Size2L(bw, bh), null, 0, bitmapProperties);
                context.SetTarget(bitmap);
                context.BeginDraw();
                // The page fill color is cleared in first, so any area the scaled page does not
                // cover keeps that color.
                context.Clear(new ColorF(pane.PageFillColor));
                context.Transform = Matrix3x2.Scale(s);
                pageHolder.DrawThumb(context);
                context.Transform = Matrix3x2.Identity;
                // If EndDraw reports failure, the bitmap is dropped and the old thumb image stays
                // in place.
                if (!context.EndDraw(true))
                {
                    bitmap.Dispose();
                    bitmap = null;
                }
                // The target is detached before the bitmap is read back and disposed.
                context.SetTarget(null);
                if (bitmap != null)
                {
                    C1Bitmap cb = new C1Bitmap(host.WICFactory);
                    // The content is copied into a WIC-backed C1Bitmap. The Direct2D bitmap is
                    // disposed right after, and only the copy is kept by the page holder.
                    cb.Import(bitmap, context, new RectL(bw, bh));
                    bitmap.Dispose();
                    _thumb.PageHolder.SetThumbImage(cb);
                }
            }

            /// <summary>
            /// Fills the page background, then draws the cached image through a
            /// rotate-then-translate transform. If no image is ready, the background is all that
            /// shows for now.
            /// </summary>
            internal override void Render(float offsetX, float offsetY, RectF clipRect)
            {
                RectF rect = Bounds;
                rect.Offset(offsetX, offsetY);
                clipRect.IntersectFast(ref rect);
                if (clipRect.HasSpace)
                {
                    var host = HostControl;
                    var pane = (FlexViewerPane)host;
                    var dc = host.DeviceContext;
                    var solidBrush = host.SolidBrush;
                    dc.PushAxisAlignedClip(clipRect, AntialiasMode.Aliased);
                    var color = pane.ThumbPageBackColor;
                    if (color.A != 0)
                    {
                        solidBrush.SetColor(new ColorF(color));
                        dc.FillRectangle(clipRect, solidBrush);
                    }
                    var pageHolder = _thumb.PageHolder;
                    // The returned bitmap is disposed at the end of this method, so it is obtained
                    // again on every render.
                    var pageImage = _thumb.PageHolder.GetD2DBitmap(dc);
                    if (pageImage == null)
                    {
                        // The clip must be popped on this early return as well, to keep the
                        // context's clip stack balanced.
                        dc.PopAxisAlignedClip();
                        // Only a thumb whose page is loaded is queued to have its image drawn.
                        if (pageHolder.Page != null)
                            pane.EnqueueThumbToDraw(_thumb);
                        return;
                    }

                    Matrix3x2 t1 = Matrix3x2.Identity;
                    Matrix3x2 t2 = Matrix3x2.Identity;
                    // The names height and width hold the element's width and height swapped. They
                    // are the page frame's size in the 90-degree cases. pageWidth is scaled below
                    // into the page's displayed width along its own horizontal axis.
                    float pageWidth = pageHolder.PageWidth;
                    float height = rect.Width;
                    float width = rect.Height;
                    clipRect.Offset(-rect.Left, -rect.Top);
                    switch (pane.RotateViewInternal)
                    {
                        case FlexViewerRotateView.NoRotation:
                            // No rotation: the page origin sits at the element's top-left corner.
                            // For 100x140 bounds and a 612x792 page, pageWidth becomes 612 × 0.163
                            // = 100.
                            pageWidth *= Math.Min(rect.Width / pageWidth, rect.Height / pageHolder.PageHeight);
                            t1 = Matrix3x2.Translation(rect.Left, rect.Top);
                            rect = new RectF(0, 0, height, width);
                            break;
                        case FlexViewerRotateView.Rotation90Clockwise:
                            pageWidth *= Math.Min(rect.Height / pageWidth, rect.Width / pageHolder.PageHeight);
                            // Clockwise: the page origin sits at the element's top-right corner,
                            // and its x axis points down after the 90-degree rotation. The page
                            // frame is the element's height wide and its width tall.
                            t1 = Matrix3x2.Translation(rect.Right, rect.Top);
                            t2 = Matrix3x2.Rotation(90f);
                            clipRect = new RectF(clipRect.Top, height - clipRect.Right,
                                                 clipRect.Height, clipRect.Width);
                            rect = new RectF(0, 0, width, height);
                            break;
                        case FlexViewerRotateView.Rotation90CounterClockwise:
                            pageWidth *= Math.Min(rect.Height / pageWidth, rect.Width / pageHolder.PageHeight);
                            // Counter-clockwise: the page origin sits at the bottom-left corner,
                            // and its x axis points up.
                            t1 = Matrix3x2.Translation(rect.Left, rect.Bottom);
                            t2 = Matrix3x2.Rotation(-90f);
                            clipRect = new RectF(width - clipRect.Bottom, clipRect.Left,
                                                 clipRect.Height, clipRect.Width);
                            rect = new RectF(0, 0, width, height);
                            break;
                        case FlexViewerRotateView.Rotation180:
                            pageWidth *= Math.Min(rect.Width / pageWidth, rect.Height / pageHolder.PageHeight);
                            // Upside down: the origin sits at the bottom-right corner, and the
                            // frame keeps the element's width and height.
                            t1 = Matrix3x2.Translation(rect.Right, rect.Bottom);
                            t2 = Matrix3x2.Rotation(180f);
                            clipRect = new RectF(height - clipRect.Right, width - clipRect.Bottom, height, width);
                            rect = new RectF(0, 0, height, width);
                            break;
                    }
                    // Multiplying t2 by t1 applies the rotation first and the translation to the
                    // chosen corner second.
                    dc.Transform = Matrix3x2.Multiply(ref t2, ref t1);
                    float x = rect.Left;
                    // The image was rendered fitted from its left edge, so a frame wider than the
                    // page is split evenly. For example, bounds 120x140 and a 612x792 page give a
                    // scale of 140/792 ≈ 0.177. The page is then about 108.2 wide, so it shifts by
                    // about 5.9.
                    if (rect.Width > pageWidth)
                    {
                        x += (rect.Width - pageWidth) * 0.5f;
                    }
                    dc.DrawBitmap(pageImage, new RectF(x, rect.Top, rect.Width, rect.Height),
                                  1f, BitmapInterpolationMode.Linear);
                    pageImage.Dispose();
                    dc.Transform = Matrix3x2.Identity;
                    dc.PopAxisAlignedClip();
                }
            }
        }
    }
    /// <summary>
    /// Flow container for the thumb elements. It holds the selected index and maps keyboard
    /// navigation to index changes using the children's laid-out pixel positions.
    /// </summary>
    internal class ThumbFlowPanel : DxFlowPanel
    {
        FlexViewerPane _fvp;
        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        int _selectedIndex = -1;

        public ThumbFlowPanel(FlexViewerPane fvp) { _fvp = fvp; }

        internal int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Values above the last index are clamped to it, so with no elements any value
                // becomes -1. Negative values are not clamped.
                value = Math.Min(value, Elements.Count - 1);
                if(_selectedIndex != value)
                {
                    _selectedIndex = value;
                    // A real change scrolls the new thumb into view with the pane's overpan
                    // margin. It also clears any hot element so the hover highlight does not
                    // compete with selection, then repaints.
                    if (value >= 0)
                    {
                        _fvp.ThumbViewer.ScrollIntoView(Elements[value],
                            (float)_fvp.LinkOverpanInternal.Width, (float)_fvp.LinkOverpanInternal.Height);
                    }
                    if (_fvp.HotElement != null)
                        _fvp.HotElement.Hot = false;
                    InvalidateLayers();
                }
            }
        }
        internal override bool HasBottomLayer
        {
            get { return true; }
        }
        internal override bool Focusable
        {
            get { return true; }
        }
        internal override bool HitTestable
        {
            get { return true; }
        }
        internal override bool CanCapture
        {
            get { return true; }
        }
        internal override bool SupportsPanning
        {
            get { return true; }
        }

        /// <summary>
        /// With vertical scrolling, thumbs wrap into rows: Up and Down move by row, and Left and
        /// Right move by one index. With horizontal scrolling they fill columns: Up and Down step
        /// by one index, and Left and Right move by column. Right-to-left layout mirrors Left and
        /// Right. When nothing is selected, most keys select the first thumb.
        /// </summary>
        internal override void OnKeyDown(DxKeyEventArgs e)
        {
            var idx = SelectedIndex;
            var vertScroll = _fvp.ThumbScrollDirectionInternal == FlexViewerThumbScrollDirection.Vertical;
            switch (e.CombinedKey)
            {
                case DxKeys.Escape:
                case DxKeys.T | DxKeys.Control:
                    _fvp.ThumbViewMode = false;
                    e.Handled = true;
                    break;
                case DxKeys.Enter:
                    // Enter navigates only when a thumb is selected, but it is handled either way.
                    if(idx >= 0)
                    {
                        _fvp.ThumbViewMode = false;
                        _fvp.SetTargetPageIndex(idx);
                    }
                    e.Handled = true;
                    break;
                case DxKeys.Home:
                    SelectedIndex = 0;
                    e.Handled = true;
                    break;
                case DxKeys.End:
                    SelectedIndex = Elements.Count - 1;
                    e.Handled = true;
                    break;
                case DxKeys.Up:
                    if (idx <= 0)
                        SelectedIndex = 0;
                    else if (vertScroll == false)
                        SelectedIndex = idx - 1;
                    else
                        PrevRow(idx);
                    e.Handled = true;
                    break;
                case DxKeys.Down:
                    if (idx < 0)
                        SelectedIndex = 0;
                    else if (vertScroll == false)
                        SelectedIndex = idx + 1;
                    else
                        NextRow(idx);
                    e.Handled = true;
                    break;
                case DxKeys.Left:
                    if (idx < 0)
                        SelectedIndex = 0;
                    else if (!RightToLeft)
                    {
                        if(vertScroll == false)
                            PrevColumn(idx);
                        else if (idx > 0)
                            SelectedIndex = idx - 1;
                    }
                    else
                    {
                        if (vertScroll == false)
                            NextColumn(idx);
                        else
                            SelectedIndex = idx + 1;
                    }
                    e.Handled = true;
                    break;
                case DxKeys.Right:
                    if (idx < 0)
                        SelectedIndex = 0;
                    else if (!RightToLeft)
                    {
                        if (vertScroll == false)
                            NextColumn(idx);
                        else
                            SelectedIndex = idx + 1;
                    }
                    else
                    {
                        if (vertScroll == false)
                            PrevColumn(idx);
                        else if (idx > 0)
                            SelectedIndex = idx - 1;
                    }
                    e.Handled = true;
                    break;
                case DxKeys.PageUp:
                    if (idx < 0)
                        SelectedIndex = 0;
                    else if (vertScroll == false)
                        PrevPageH(idx);
                    else
                        PrevPageV(idx);
                    e.Handled = true;
                    break;
                case DxKeys.PageDown:
                    if (idx < 0)
                        SelectedIndex = 0;
                    else if (vertScroll == false)
                        NextPageH(idx);
                    else
                        NextPageV(idx);
                    e.Handled = true;
                    break;
            }
        }
        /// <summary>
        /// Moves to the nearest thumb in the previous column. Elements in one column are contiguous
        /// and share a PixelLeft. The walk goes back past the current column, then picks the
        /// element of the next column whose center is closest. If there is no earlier column, the
        /// selection does not change.
        /// </summary>
        void PrevColumn(int n)
        {
            var elements = Elements;
            float left = elements[n].PixelLeft;
            var center = elements[n].Bounds.Center;
            for (--n; n >= 0; --n)
            {
                if (elements[n].PixelLeft != left)
                    break;
            }
            if(n >= 0)
            {
                // Comparison uses squared distance. A strict greater-than keeps the first
                // candidate found on ties, which is the highest index in that column.
                float min = center.DistanceSquared(elements[n].Bounds.Center);
                left = elements[n].PixelLeft;
                for(int i = n - 1; i >= 0; --i)
                {
                    if (elements[i].PixelLeft != left)
                        break;
                    var dist = center.DistanceSquared(elements[i].Bounds.Center);
                    if(min > dist)
                    {
                        min = dist;
                        n = i;
                    }
                }
                SelectedIndex = n;
            }
        }
        /// <summary>
        /// Mirror of PrevColumn that walks forward. It keeps the selection when the current column
        /// is the last one.
        /// </summary>
        void NextColumn(int n)
        {
            var elements = Elements;
            float left = elements[n].PixelLeft;
            var center = elements[n].Bounds.Center;
            for (++n; n < elements.Count; ++n)
            {
                if (elements[n].PixelLeft != left)
                    break;
            }
            if (n < elements.Count)
            {
                float min = center.DistanceSquared(elements[n].Bounds.Center);
                left = elements[n].PixelLeft;
                for (int i = n + 1; i < elements.Count; ++i)
                {
                    if (elements[i].PixelLeft != left)
                        break;
                    var dist = center.DistanceSquared(elements[i].Bounds.Center);
                    if (min > dist)
                    {
                        min = dist;
                        n = i;
                    }
                }
                SelectedIndex = n;
            }
        }
        /// <summary>
        /// Same as PrevColumn, but groups elements into rows by a shared PixelTop.
        /// </summary>
        void PrevRow(int n)
        {
            var elements = Elements;
            float top = elements[n].PixelTop;
            var center = elements[n].Bounds.Center;
            for (--n; n >= 0; --n)
            {
                if (elements[n].PixelTop != top)
                    break;
            }
            if (n >= 0)
            {
                float min = center.DistanceSquared(elements[n].Bounds.Center);
                top = elements[n].PixelTop;
                for (int i = n - 1; i >= 0; --i)
                {
                    if (elements[i].PixelTop != top)
                        break;
                    var dist = center.DistanceSquared(elements[i].Bounds.Center);
                    if (min > dist)
                    {
                        min = dist;
                        n = i;
                    }
                }
                SelectedIndex = n;
            }
        }
        /// <summary>
        /// Same as NextColumn, but groups elements into rows by a shared PixelTop.
        /// </summary>
        void NextRow(int n)
        {
            var elements = Elements;
            float top = elements[n].PixelTop;
            var center = elements[n].Bounds.Center;
            for (++n; n < elements.Count; ++n)
            {
                if (elements[n].PixelTop != top)
                    break;
            }
            if (n < elements.Count)
            {
                float min = center.DistanceSquared(elements[n].Bounds.Center);
                top = elements[n].PixelTop;
                for (int i = n + 1; i < elements.Count; ++i)
                {
                    if (elements[i].PixelTop != top)
                        break;
                    var dist = center.DistanceSquared(elements[i].Bounds.Center);
                    if (min > dist)
                    {
                        min = dist;
                        n = i;
                    }
                }
                SelectedIndex = n;
            }
        }
        /// <summary>
        /// Moves back one screen width. The usable width is the viewer's pixel width minus the
        /// scaled horizontal overpan. The walk goes back until an element lies more than that far
        /// from the current thumb's outer edge. The selection then snaps to the first thumb of that
        /// element's column. For example, with a width of 500 and a current right edge of 900, an
        /// element whose left is at 380 stops the walk (520 &gt; 500).
        /// </summary>
        void PrevPageH(int n)
        {
            var elements = Elements;
            float width = _fvp.ThumbViewer.PixelWidth
                - (float)_fvp.LinkOverpanInternal.Width * _fvp.ThumbViewer.ActualZoom;
            if (!RightToLeft)
            {
                float right = elements[n].PixelRight;
                for (--n; n >= 0; --n)
                {
                    if (right - elements[n].PixelLeft > width)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Right-to-left layouts measure from the current left edge to each candidate's
                // right edge.
                float left = elements[n].PixelLeft;
                for (--n; n >= 0; --n)
                {
                    if (elements[n].PixelRight - left > width)
                    {
                        break;
                    }
                }
            }
            // Running past the start selects the first thumb.
            if (n < 0)
            {
                n = 0;
            }
            else
            {
                float left = elements[n].PixelLeft;
                for (--n; n >= 0; --n)
                {
                    if (elements[n].PixelLeft != left)
                        break;
                }
                // The walk stops one before the column's first element, so the index is
                // incremented back onto that element.
                ++n;
            }
            SelectedIndex = n;
        }
        /// <summary>
        /// Moves forward one screen width and selects the first element whose far edge is more than
        /// a usable width away. It does not snap to a column start. Running off the end gives
        /// Count, which SelectedIndex clamps to the last thumb.
        /// </summary>
        void NextPageH(int n)
        {
            var elements = Elements;
            float width = _fvp.ThumbViewer.PixelWidth
                - (float)_fvp.LinkOverpanInternal.Width * _fvp.ThumbViewer.ActualZoom;
            if (!RightToLeft)
            {
                float left = elements[n].PixelLeft;
                for (++n; n < elements.Count; ++n)
                {
                    if (elements[n].PixelRight - left > width)
                    {
                        break;
                    }
                }
            }
            else
            {
                float right = elements[n].PixelRight;
                for (++n; n < elements.Count; ++n)
                {
                    if (right - elements[n].PixelLeft > width)
                    {
                        break;
                    }
                }
            }
            SelectedIndex = n;
        }
        /// <summary>
        /// Vertical version of PrevPageV's horizontal counterpart: it uses the viewer height minus
        /// the scaled vertical overpan. It steps back until an element's top is more than that far
        /// above the current bottom, then snaps to the first thumb of that row.
        /// </summary>
        void PrevPageV(int n)
        {
            var elements = Elements;
            float height = _fvp.ThumbViewer.PixelHeight
                - (float)_fvp.LinkOverpanInternal.Height * _fvp.ThumbViewer.ActualZoom;
            float bottom = elements[n].PixelBottom;
            for (--n; n >= 0; --n)
            {
                if (bottom - elements[n].PixelTop > height)
                {
                    break;
                }
            }
            if (n < 0)
            {
                n = 0;
            }
            else
            {
                float top = elements[n].PixelTop;
                for (--n; n >= 0; --n)
                {
                    if (elements[n].PixelTop != top)
                        break;
                }
                ++n;
            }
            SelectedIndex = n;
        }
        /// <summary>
        /// Moves down one screen height to the first element whose bottom is more than a usable
        /// height below the current top. An overrun is clamped by SelectedIndex.
        /// </summary>
        void NextPageV(int n)
        {
            var elements = Elements;
            float height = _fvp.ThumbViewer.PixelHeight
                - (float)_fvp.LinkOverpanInternal.Height * _fvp.ThumbViewer.ActualZoom;
            float top = elements[n].PixelTop;
            for (++n; n < elements.Count; ++n)
            {
                if (elements[n].PixelBottom - top > height)
                {
                    break;
                }
            }
            SelectedIndex = n;
        }
        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            // Pressing anywhere in the panel, including empty space, gives it focus so that
            // OnKeyDown receives the navigation keys.
            if (e.EventType == DxPointerEventType.Pressed)
                Focus();
            base.OnPointerEvent(e);
        }
    }
}
