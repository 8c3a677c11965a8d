/*
 * Hosts the grid of page frames in the document viewer and turns keyboard and pointer input on it
 * into commands on the owning FlexViewerPane. These cover shortcuts, mouse text selection with
 * edge auto-scroll, hyperlink clicks, drag-to-scroll and context menus. A touch tap selects a word
 * and switches on two TouchGripElement children, which the panel moves to the selection ends each
 * time it renders its top layer. While a grip is dragged, that grip sets MovingGrip1 or
 * MovingGrip2 so the panel leaves its bounds alone, and it reports its position to OnGripMoved.
 * OnGripMoved rebuilds the selected range from the new text position and the other grip's stored
 * one.
 */
using System;
using BELVIVAN.DxToolkit;
using BELVIVAN.Document;
using BELVIVAN.Document.Util;
using C1.Util.DX;

namespace BELVIVAN.Viewer
{
    class PageGridPanel : DxGridPanel
    {
        FlexViewerPane _fvp;
        /// <summary>
        /// Scroll offsets and pointer position captured on a plain left mouse press; while
        /// dragging, the scroll offset becomes this base plus the pointer's travel since the press.
        /// </summary>
        float _baseScrollX;
        float _baseScrollY;
        int _clickedX;
        int _clickedY;
        /// <summary>
        /// Scroll viewer being drag-scrolled. It is non-null only between a plain left press and
        /// its release, and the cursor shows a grabbing hand while it is set.
        /// </summary>
        DxScrollViewer _sv;

        // touch selection
        const float GripOuterRadius = 12.5f;
        /// <summary>
        /// Zoom recorded when press-and-hold is offered; a touch right-click opens the context menu
        /// only if the zoom is still the same.
        /// </summary>
        float _lastZoom;
        string _tooltip = string.Empty;
        /// <summary>
        /// Half the sum of one third of each selection end's text box size, in pixels once
        /// UpdateGripBounds has run. OnGripMoved subtracts it so a grip's hit test lands inside the
        /// text rather than on the box corner.
        /// </summary>
        double _touchOffsetX;
        double _touchOffsetY;
        TouchGripElement _grip1;
        TouchGripElement _grip2;
        /// <summary>
        /// Text positions the grips stand for; UpdateGripBounds keeps grip 1 on the range start and
        /// grip 2 on the range end.
        /// </summary>
        C1DocumentTextPosition _pos1;
        C1DocumentTextPosition _pos2;
        /// <summary>
        /// Page holders of the pages each grip sits on; read only while _gripPHSet is true.
        /// </summary>
        C1PageHolder _phGrip1;
        C1PageHolder _phGrip2;
        bool _gripPHSet;
        /// <summary>
        /// Set by a grip while it is being dragged, so UpdateGripBounds does not snap that grip
        /// back to its text position.
        /// </summary>
        bool _movingGrip1;
        bool _movingGrip2;

        internal PageGridPanel(FlexViewerPane fvp)
        {
            _fvp = fvp;
            // The grips are created once and parented here so HitTest and the top layer can reach
            // them; they only show after a tap sets _gripPHSet.
            _grip1 = new TouchGripElement(false);
            _grip2 = new TouchGripElement(true);
            _grip1.SetParent(this);
            _grip2.SetParent(this);
        }

        public override void Dispose()
        {
            base.Dispose();

            ClearSelPageHolders();
            // Each field is nulled before its grip is detached and disposed, so SetHostControl,
            // which tests _grip1, skips grips of a disposed panel. Grip 2 is released inside the
            // grip 1 check because the constructor creates both together.
            var grip = _grip1;
            if (grip != null)
            {
                _grip1 = null;
                grip.SetParent(null);
                grip.Dispose();

                grip = _grip2;
                _grip2 = null;
                grip.SetParent(null);
                grip.Dispose();
            }
        }

        internal void ClearSelPageHolders()
        {
            // Turns the grips off; HasTopLayer, HitTest and RenderTopLayer all test _gripPHSet
            // before touching the page holders.
            _gripPHSet = false;
            _phGrip1 = null;
            _phGrip2 = null;
        }

        internal bool MovingGrip1
        {
            get { return _movingGrip1; }
            set { _movingGrip1 = value; }
        }

        internal bool MovingGrip2
        {
            get { return _movingGrip2; }
            set { _movingGrip2 = value; }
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

        internal override DxCursor Cursor
        {
            get
            {
                // Checked in priority order: selection mode shows an I-beam, then link mode a
                // hand, then an active drag-scroll a grabbing hand, otherwise an open hand.
                if (_fvp.SelectMouseModeInternal)
                    return DxCursor.IBeam;
                if (_fvp.LinkCursorMode)
                    return DxCursor.Hand;
                if (_sv != null)
                    return DxCursor.HandGrab;
                return DxCursor.HandHover;
            }
        }

        internal override bool HasTopLayer
        {
            // A top layer is needed only while the grips are on and at least one of their page
            // holders still has a page element.
            get { return _gripPHSet && (_phGrip1.PageElement != null || _phGrip2.PageElement != null); }
        }

        internal override bool SupportsPanning
        {
            get { return true; }
        }

        internal override string ToolTipText
        {
            get { return _tooltip; }
        }

        internal override void OnKeyDown(DxKeyEventArgs e)
        {
            // Each matched case sets e.Handled as it sees fit; base.OnKeyDown still runs afterward
            // for every key.
            switch (e.CombinedKey)
            {
                case DxKeys.Escape:
                    {
                        var args = new SearchActionEventArgs(FlexViewerSearchAction.CancelSearch);
                        _fvp.OnSearchAction(args);
                        // Escape is consumed only when a search handler reports it handled;
                        // otherwise it stays unhandled.
                        if (args.Handled)
                            e.Handled = true;
                        break;
                    }

                case DxKeys.A | DxKeys.Control:
                    if (_fvp.HasPagesInternal && _fvp.SelectMouseModeInternal)
                    {
                        // no text selection in non-memory-
                        // intensive paginated document.
                        var src = _fvp.DocumentSourceInternal;
                        if (!src.Paginated || src.Features.SupportsTextSelectionInPaginatedMode)
                        {
                            _fvp.SelectAll();
                            e.Handled = true;
                        }
                    }
                    break;

                case DxKeys.O | DxKeys.Control:
                    if (_fvp.OpenActionEnabledInternal)
                    {
                        _fvp.OpenCommand.Execute(null);
                        e.Handled = true;
                    }
                    break;

                case DxKeys.F4 | DxKeys.Control:
                    if (_fvp.CloseActionEnabledInternal)
                    {
                        _fvp.CloseCommand.Execute(null);
                        e.Handled = true;
                    }
                    break;

                case DxKeys.P | DxKeys.Control:
                    if (_fvp.PrintCommand.CanExecute(null))
                    {
                        _fvp.PrintCommand.Execute(null);
                        e.Handled = true;
                    }
                    break;

                case DxKeys.F | DxKeys.Control:
                    _fvp.OnSearchAction(new SearchActionEventArgs(FlexViewerSearchAction.ActivateSearch));
                    e.Handled = true;
                    break;

                case DxKeys.F3:
                    _fvp.OnSearchAction(new SearchActionEventArgs(FlexViewerSearchAction.SearchNext));
                    e.Handled = true;
                    break;

                case DxKeys.F3 | DxKeys.Shift:
                    _fvp.OnSearchAction(new SearchActionEventArgs(FlexViewerSearchAction.SearchPrevious));
                    e.Handled = true;
                    break;

                case DxKeys.Insert | DxKeys.Control:
                case DxKeys.C | DxKeys.Control:
                    if (_fvp.HasSelectionInternal)
                    {
                        _fvp.CopySelectionToClipboard();
                        e.Handled = true;
                    }
                    break;

                case DxKeys.T | DxKeys.Control:
                    if (_fvp.AllowThumbViewInternal)
                    {
                        // Toggling needs pages and a paginated document, but Ctrl+T is consumed
                        // whenever thumb view is allowed.
                        if (_fvp.HasPagesInternal && _fvp.PaginatedInternal)
                            _fvp.ThumbViewMode = !_fvp.ThumbViewModeInternal;
                        e.Handled = true;
                    }
                    break;

                case DxKeys.GoBack:
                    GoBack(e);
                    break;

                case DxKeys.Left | DxKeys.Alt:
                    // Alt+arrow navigation is mirrored in right-to-left layout, where Alt+Left
                    // goes forward and Alt+Right goes back.
                    if (!RightToLeft)
                        GoBack(e);
                    else
                        GoForward(e);
                    break;

                case DxKeys.GoForward:
                    GoForward(e);
                    break;

                case DxKeys.Right | DxKeys.Alt:
                    if (!RightToLeft)
                        GoForward(e);
                    else
                        GoBack(e);
                    break;
            }

            base.OnKeyDown(e);
        }

        private void GoBack(DxKeyEventArgs e)
        {
            if (_fvp.HasBackwardHistoryInternal)
                _fvp.NavigateBackward();
            // The key is consumed even when there is no history in that direction.
            e.Handled = true;
        }

        private void GoForward(DxKeyEventArgs e)
        {
            if (_fvp.HasForwardHistoryInternal)
                _fvp.NavigateForward();
            e.Handled = true;
        }

        internal override void SetHostControl(IDxHostControl hostControl)
        {
            if (_grip1 != null)
            {
                _grip1.SetHostControl(hostControl); // need to set host control to make it has Direct2D resource available
                _grip2.SetHostControl(hostControl);
            }
            base.SetHostControl(hostControl);
        }

        internal override DxElement HitTest(float x, float y)
        {
            if (IsVisible && !EmptyBounds)
            {
                // Grips are tested before the pages so a grip over text takes the hit; each grip
                // counts only while its page holder has a page element.
                if (_gripPHSet)
                {
                    if (_phGrip1.PageElement != null)
                    {
                        if (_grip1.Bounds.Contains(x, y))
                            return _grip1;
                    }

                    if (_phGrip2.PageElement != null)
                    {
                        if (_grip2.Bounds.Contains(x, y))
                            return _grip2;
                    }
                }

                return base.HitTest(x, y);
            }

            return null;
        }

        private PageElement GetPageElement(float pgpX, float pgpY)
        {
            // Walks children from last to first, so the last-added frame wins where frames
            // overlap. The point is panel-relative and is shifted into each frame by its pixel
            // offset. Every child is cast to PageFrameElement, so all elements of this panel must
            // be page frames. Returns null when the point misses every visible page.
            var items = Elements.InnerList;
            for (var i = items.Count - 1; i >= 0; i--)
            {
                var pageFrame = (PageFrameElement)items[i];
                var pe = (PageElement)pageFrame.Content;
                if (pe.IsVisible && !pe.EmptyBounds)
                {
                    var x = pgpX - pageFrame.PixelLeft;
                    var y = pgpY - pageFrame.PixelTop;
                    if (pe.Bounds.Contains(x, y))
                        return pe;
                }
            }

            return null;
        }

        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            var fvp = _fvp;
            // The page under the pointer is found once up front and may be null;
            // PressedPointInfo.Prepare takes it as is.
            var pageElement = GetPageElement(e.X, e.Y);

            switch (e.EventType)
            {
                case DxPointerEventType.Moved:
                    // With no button down, hovering only refreshes link cursor mode and tooltip.
                    if (!e.AnyButton)
                        UpdateLinkMode(fvp, pageElement, e);

                    else if (e.LeftButton)
                    {
                        if (fvp.SelectMouseModeInternal)
                        {
                            // update the selection as soon as the mouse is moved.
                            RectF rect;
                            if (fvp.GetElementBounds(this, true, out rect))
                            {
                                // it is outside this control, we should scroll
                                float deltaX = 0;
                                float deltaY = 0;
                                bool needScroll = false;
                                // Each axis scrolls a fixed 10 pixels per move event toward the
                                // side the pointer has left. For example, a pointer above and to
                                // the right of the control gives (10, -10), and right-to-left
                                // layout negates the horizontal step.
                                if (e.ClientX < rect.Left)
                                {
                                    deltaX = -10;
                                    needScroll = true;
                                }
                                else if (e.ClientX > rect.Right)
                                {
                                    deltaX = 10;
                                    needScroll = true;
                                }
                                if (e.ClientY < rect.Top)
                                {
                                    deltaY = -10;
                                    needScroll = true;
                                }
                                else if (e.ClientY > rect.Bottom)
                                {
                                    deltaY = 10;
                                    needScroll = true;
                                }

                                if (needScroll)
                                {
                                    if (RightToLeft)
                                        deltaX = -deltaX;
                                    var sv = fvp.PageViewer;
                                    sv.SetPixelScrollOffset(sv.PixelHorizontalOffset + deltaX, sv.PixelVerticalOffset + deltaY);
                                }
                            }
                            // After any scroll, the selection is extended to the point under the
                            // pointer; Prepare gives null off the pages, and the selection is then
                            // left as it is.
                            var pressedInfo = PressedPointInfo.Prepare(this, pageElement, e);
                            if (pressedInfo != null)
                                fvp.UpdateSelection(pressedInfo);
                            e.Handled = true;
                        }
                        else if (fvp.LinkCursorMode)
                        {
                            var info = fvp.PressedInfo;
                            // Moving farther than the click tolerance on either axis turns a link
                            // press into a drag and leaves link mode.
                            if (Math.Abs(e.ClientX - info.ClientX) > Const.MaxClickOffsetX || Math.Abs(e.ClientY - info.ClientY) > Const.MaxClickOffsetY)
                                fvp.StopLinkCursorMode();
                        }
                        else if (_sv != null)
                        {
                            // The content follows the pointer. With a base offset of 200, a press
                            // at 300 and the pointer now at 280, the offset becomes 220;
                            // right-to-left layout reverses the horizontal sign.
                            if (!RightToLeft)
                                _sv.SetPixelScrollOffset(_baseScrollX + _clickedX - e.ClientX, _baseScrollY + _clickedY - e.ClientY);
                            else
                                _sv.SetPixelScrollOffset(_baseScrollX + e.ClientX - _clickedX, _baseScrollY + _clickedY - e.ClientY);
                            e.Handled = true;
                        }
                    }
                    break;

                case DxPointerEventType.Pressed:
                    Focus();

                    if (e.LeftButton)
                    {
                        // Mouse press in selection mode: off the pages it clears the selection, a
                        // double click selects the word, and a single click clears and stores the
                        // anchor for later moves. Touch input takes the other branch, so taps and
                        // grips drive touch selection.
                        if (fvp.SelectMouseModeInternal && !e.FromTouch)
                        {
                            var info = PressedPointInfo.Prepare(this, pageElement, e);
                            if (info == null)
                                fvp.ClearSelection();
                            else if (e.Clicks == 2)
                                fvp.SelectWord(info);
                            else
                            {
                                fvp.ClearSelection();
                                fvp.PressedInfo = info;
                            }
                            e.Handled = true;
                        }
                        else
                        {
                            // On Windows 8, touch link mode is decided at the press; elsewhere it
                            // is decided in QueryStatus.
                            if (e.FromTouch && TouchProcessor.IsWindows8)
                                UpdateLinkMode(fvp, pageElement, e);
                            if (fvp.LinkCursorMode)
                            {
                                var info = PressedPointInfo.Prepare(this, pageElement, e);
                                if (info != null)
                                    fvp.PressedInfo = info;
                                e.Handled = true;
                            }
                            else if (!e.FromTouch && e.NoKeyModifiers)
                            {
                                // A plain mouse press with no modifier keys starts drag-scrolling
                                // from the current offsets.
                                _sv = fvp.PageViewer;
                                _clickedX = e.ClientX; _clickedY = e.ClientY;
                                _baseScrollX = _sv.PixelHorizontalOffset; _baseScrollY = _sv.PixelVerticalOffset;
                                e.Handled = true;
                            }
                        }
                    }
                    break;

                case DxPointerEventType.Released:
                    if (e.LeftButton)
                    {
                        // Ends a mouse selection; touch releases never stop the selection here.
                        if (fvp.SelectMouseModeInternal && !e.FromTouch)
                        {
                            fvp.StopSelection();
                            e.Handled = true;
                        }
                        else if (_sv != null)
                        {
                            _sv = null;
                            e.Handled = true;
                        }
                    }
                    break;

                case DxPointerEventType.QueryStatus:
                    if (e.FromTouch && !TouchProcessor.IsWindows8)
                        UpdateLinkMode(fvp, pageElement, e);
                    // Press-and-hold is offered only off links and when a context menu handler
                    // exists; the zoom is recorded so a later touch right-click can tell whether
                    // the zoom changed in between.
                    if (!fvp.LinkCursorMode && fvp.HasContextMenuHandler())
                    {
                        e.AllowPressAndHold = true;
                        _lastZoom = ActualZoom;
                    }
                    e.Handled = true;
                    break;

                case DxPointerEventType.Clicked:
                    if (e.RightButton)
                    {
                        // Mouse right-clicks always open the menu, touch ones only if the zoom is
                        // unchanged; client coordinates are turned into screen coordinates for the
                        // popup.
                        if (!e.FromTouch || _lastZoom == ActualZoom)
                        {
                            var screenPt = new Point2L(e.ClientX, e.ClientY);
                            DxWin32.PointToScreen(fvp.Handle, ref screenPt);
                            fvp.OnContextMenuPopup(false, screenPt.X, screenPt.Y);
                        }
                        e.Handled = true;
                    }
                    else if (e.LeftButton)
                    {
                        if (fvp.LinkCursorMode)
                        {
                            var info = PressedPointInfo.Prepare(this, pageElement, e);
                            if (info != null)
                            {
                                // A link opens only when the press and the click hit the same
                                // area, and a HyperlinkClicked handler can stop it by setting
                                // Cancel.
                                if (fvp.PressedInfo != null && info.Hti.IsSameArea(fvp.PressedInfo.Hti))
                                {
                                    // okay, we see a click to hyperlink...
                                    var lnk = info.Hti.Hyperlink;
                                    if (lnk != null)
                                    {
                                        var clickEvtArgs = new HyperlinkClickedEventArgs(lnk);
                                        fvp.OnHyperlinkClicked(clickEvtArgs);
                                        if (!clickEvtArgs.Cancel)
                                            fvp.OpenLinkTarget(lnk.LinkTarget);
                                    }
                                }

                                pageElement = GetPageElement(e.X, e.Y); // page may change because of history navigation
                                info = PressedPointInfo.Prepare(this, pageElement, e);
                                // The cursor mode is then refreshed from the new hit, or link mode
                                // ends if the pointer is now off the pages.
                                if (info != null)
                                    fvp.UpdateCursorMode(info.Hti);
                                else
                                    fvp.StopLinkCursorMode();

                                e.Handled = true;
                            }
                        }
                        else if (e.FromTouch)
                        {
                            // A tap first clears an existing selection. Only a tap with nothing
                            // selected selects a word, and if that yields a range, both grips are
                            // placed on the tapped page.
                            if (fvp.HasSelectionInternal)
                                fvp.ClearSelection();
                            else if (fvp.HasPagesInternal)
                            {
                                var info = PressedPointInfo.Prepare(this, pageElement, e);
                                if (info != null)
                                {
                                    fvp.SelectWord(info);
                                    if (fvp.SelectedRange != null)
                                    {
                                        _phGrip1 = pageElement.PageHolder;
                                        _phGrip2 = pageElement.PageHolder;
                                        _gripPHSet = true;
                                    }
                                }
                            }
                            e.Handled = true;
                        }
                    }
                    break;
            }

            base.OnPointerEvent(e);
        }

        internal override void RenderTopLayer(float offsetX, float offsetY, RectF clipRect)
        {
            if (_gripPHSet)
            {
                UpdateGripBounds();
                // UpdateGripBounds clears _gripPHSet when the selection is gone, so the flag is
                // checked again before drawing.
                if (!_gripPHSet)
                    return;
                if (_phGrip1.PageElement != null)
                    _grip1.Render(offsetX, offsetY, clipRect); 
                if (_phGrip2.PageElement != null)
                    _grip2.Render(offsetX, offsetY, clipRect); 
            }
        }

        internal void UpdateToolTip(string tt)
        {
            _tooltip = tt;
        }

        internal void OnGripMoved(bool isGrip2, float x, float y)
        {
            // The point arrives in the same frame as the grip bounds and is made panel-relative.
            // Inside the page it is divided by the zoom and pulled back by the touch offset before
            // the page holder hit test.
            x -= PixelLeft;
            y -= PixelTop;
            RectF pgBounds;
            var pgEle = GetPageElement(x, y);
            if (pgEle != null && GetChildBounds(pgEle, false, out pgBounds))
            {
                var pgh = pgEle.PageHolder;
                x = (x - pgBounds.Left) / ActualZoom - (float)_touchOffsetX;
                y = (y - pgBounds.Top) / ActualZoom - (float)_touchOffsetY;
                var newPos = pgh.HitTest(x, y).TextPosition;
                if (newPos != (C1DocumentTextPosition)null)
                {
                    var fvp = (FlexViewerPane)HostControl;
                    // Grip 1 pairs the new position with the stored end, grip 2 with the stored
                    // start. Nothing changes if no position or no range results, so the grip can
                    // pass over empty space without losing the selection.
                    var newRg = fvp.DocumentSourceInternal.GetDocumentRange(!isGrip2 ? newPos : _pos1, !isGrip2 ? _pos2 : newPos, (IC1TextMeasurementContext)fvp.Graphics);
                    if (newRg != null)
                    {
                        if (!isGrip2)
                        {
                            _phGrip1 = pgh;
                            _pos1 = newPos;
                        }
                        else
                        {
                            _phGrip2 = pgh;
                            _pos2 = newPos;
                        }
                        fvp.SelectedRange = newRg;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the current selection ends and drops the grips if either is missing. Each idle
        /// grip is placed just below the bottom-right corner of its end's text box, allowing for
        /// units, rotation, zoom and page offset.
        /// </summary>
        private void UpdateGripBounds()
        {
            var fvp = (FlexViewerPane)HostControl;
            var range = fvp.SelectedRange;
            C1DocumentTextPosition pos1 = null, pos2 = null;
            if (range != null)
                range.GetPositions(ref pos1, ref pos2);
            if (pos1 == (C1DocumentTextPosition)null || pos2 == (C1DocumentTextPosition)null)
            {
                ClearSelPageHolders();
                return;
            }

            // A stored grip position that now equals the opposite end means the ends crossed
            // during a drag. The grips, their drag flags, positions and pages are then swapped, so
            // grip 1 stays on the range start.
            if (_pos1 == pos2 || _pos2 == pos1)
            {
                var tmpg = _grip2;
                _grip2 = _grip1;
                _grip1 = tmpg;
                _grip1.IsGrip2 = false;
                _grip2.IsGrip2 = true;
                var tmpb = _movingGrip2;
                _movingGrip2 = _movingGrip1;
                _movingGrip1 = tmpb;
                var tmpp = _pos2;
                _pos2 = _pos1;
                _pos1 = tmpp;
                var tmppg = _phGrip2;
                _phGrip2 = _phGrip1;
                _phGrip1 = tmppg;
            }

            double p1X, p1Y;
            var cd = pos1.PageCoords;
            p1X = cd.Max.X; p1Y = cd.Max.Y;
            // Example: boxes of 9 by 12 and 6 by 15 give offsets of (3 + 2) / 2 = 2.5 and (4 + 5)
            // / 2 = 4.5.
            _touchOffsetX = (p1X - cd.Min.X) / 3;
            _touchOffsetY = (p1Y - cd.Min.Y) / 3;

            double p2X, p2Y;
            var cd2 = pos2.PageCoords;
            p2X = cd2.Max.X; p2Y = cd2.Max.Y;
            _touchOffsetX += (p2X - cd2.Min.X) / 3;
            _touchOffsetY += (p2Y - cd2.Min.Y) / 3;
            _touchOffsetX *= 0.5;
            _touchOffsetY *= 0.5;

            // Units are taken from grip 1's document and apply to both ends.
            var docUnit = _phGrip1.Page.Document.MeasurementUnits;
            if (docUnit != UnitTypeEnum.Pixel)
            {
                _touchOffsetX = Unit.Convert(_touchOffsetX, docUnit, UnitTypeEnum.Pixel);
                _touchOffsetY = Unit.Convert(_touchOffsetY, docUnit, UnitTypeEnum.Pixel);
                p1X = Unit.Convert(p1X, docUnit, UnitTypeEnum.Pixel);
                p1Y = Unit.Convert(p1Y, docUnit, UnitTypeEnum.Pixel);
                p2X = Unit.Convert(p2X, docUnit, UnitTypeEnum.Pixel);
                p2Y = Unit.Convert(p2Y, docUnit, UnitTypeEnum.Pixel);
            }

            var scale = ActualZoom;
            var grip2DpOuterR = GripOuterRadius * DxConst.DpiK;
            RectF rect;

            // A grip being dragged keeps the bounds its drag set, and a grip is placed only while
            // its page holder has a page element.
            if (!_movingGrip1 && _phGrip1.PageElement != null && GetChildBounds(_phGrip1.PageElement, false, out rect))
            {
                double x, y;
                rect.Offset(PixelLeft, PixelTop);

                // The corner point is rotated with the view; for example, under 180 degrees on a
                // 100 by 200 page, (10, 20) becomes (90, 180).
                switch (fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.Rotation90Clockwise:
                        y = _phGrip1.PageHeight - p1X;
                        x = p1Y;
                        break;

                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        x = _phGrip1.PageWidth - p1Y;
                        y = p1X;
                        break;

                    case FlexViewerRotateView.Rotation180:
                        x = _phGrip1.PageWidth - p1X;
                        y = _phGrip1.PageHeight - p1Y;
                        break;

                    default:
                        x = p1X;
                        y = p1Y;
                        break;
                }

                // The point is scaled by the zoom and then shifted by the page rectangle, which
                // was offset by the panel's own position, giving the same frame OnGripMoved
                // receives.
                x = x * scale + rect.Left;
                y = y * scale + rect.Top;

                // The grip is 2R wide, centred on the point, and 2R tall, hanging below it. With R
                // = 12.5 at DpiK 1, the point (100, 50) gives left 87.5, right 112.5, top 50 and
                // bottom 75.
                _grip1.Bounds = (new RectF { Left = (float)x - grip2DpOuterR, Top = (float)y, Right = (float)x + grip2DpOuterR, Bottom = (float)y + grip2DpOuterR + grip2DpOuterR }); 
                _pos1 = pos1;
             }

            // Same placement for grip 2, using the range end.
            if (!_movingGrip2 && _phGrip2.PageElement != null && GetChildBounds(_phGrip2.PageElement, false, out rect))
            {
                double x, y;

                rect.Offset(PixelLeft, PixelTop);

                switch (fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.Rotation90Clockwise:
                        y = _phGrip2.PageHeight - p2X;
                        x = p2Y;
                        break;

                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        x = _phGrip2.PageWidth - p2Y;
                        y = p2X;
                        break;

                    case FlexViewerRotateView.Rotation180:
                        x = _phGrip2.PageWidth - p2X;
                        y = _phGrip2.PageHeight - p2Y;
                        break;

                    default:
                        x = p2X;
                        y = p2Y;
                        break;
                }

                x = x * scale + rect.Left;
                y = y * scale + rect.Top;

                _grip2.Bounds = (new RectF { Left = (float)x - grip2DpOuterR, Top = (float)y, Right = (float)x + grip2DpOuterR, Bottom = (float)y + grip2DpOuterR + grip2DpOuterR });
                _pos2 = pos2;
            }
        }

        private void UpdateLinkMode(FlexViewerPane fvp, PageElement pageElement, DxPointerEventArgs e)
        {
            // Nothing changes while the source is missing or busy. Otherwise link mode stops when
            // the point misses the pages, the viewer is busy or it has no pages; in the remaining
            // cases tooltip and cursor follow the hit.
            if (fvp.DocumentSourceInternal != null && !fvp.DocumentSourceInternal.IsBusy)
            {
                var pressedInfo = PressedPointInfo.Prepare(this, pageElement, e);
                if (pressedInfo == null || fvp.BusyOrSettingBusy || !fvp.HasPagesInternal)
                    fvp.StopLinkCursorMode();
                else
                {
                    UpdateToolTip(pressedInfo.Hti.ToolTip ?? string.Empty);
                    fvp.UpdateCursorMode(pressedInfo.Hti);
                }
            }
        }
    }
}
