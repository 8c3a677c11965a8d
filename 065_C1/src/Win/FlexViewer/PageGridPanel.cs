/*
 * Hosts a viewer pane's page frames in a grid and turns keyboard and pointer input into actions on
 * the SelbeVexPane it holds: history navigation, outline and thumbnail toggles, text selection,
 * hyperlink clicks, drag-scrolling and context menus. Pointer handlers hit-test the page frames,
 * build a PressedPointInfo from the page under the pointer, and pass it to the pane for selection
 * or link handling. On touch, a tap that selects a word stores page holders for two
 * TouchGripElement children. RenderTopLayer then places those grips from the pane's SelectedRange
 * through UpdateGripBounds, and OnGripMoved rebuilds the range when a grip is dragged. The grip
 * methods share the _pos1/_pos2 text positions and the grip page holders, and UpdateGripBounds
 * swaps these when the range's ends reverse.
 */
using System;
using System.Drawing;
using C1.Util.DX;
using C1.Win.Document;
using C1.Win.Document.Util;
using C1.Win.DxShared;
using C1.Win.DxToolkit;
using C1.Win.Touch;

namespace C1.Win.FlexViewer
{
  internal class PageGridPanel : DxGridPanel
  {
    #region ** fields
    /// <summary>
    /// Multiplied by DxConst.DpiK, this gives each grip box's half-width and half its height, so at
    /// a factor of 1 a grip box is 25 by 25 pixels.
    /// </summary>
    private const float GripOuterRadius = 12.5f;

    /// <summary>
    /// Every input handler reads modes from this pane and forwards actions to it.
    /// </summary>
    private SelbeVexPane _fvp;

    /// <summary>
    /// Returned by ToolTipText and refreshed from hit-test info when the pointer hovers or a touch
    /// updates link mode.
    /// </summary>
    private string _tooltip = string.Empty;

    /// <summary>
    /// These four fields hold the viewer scroll offsets and the client point captured at a left
    /// press; drag-scrolling computes new offsets from them.
    /// </summary>
    private float _baseScrollX;
    private float _baseScrollY;
    private int _clickedX;
    private int _clickedY;
    /// <summary>
    /// Non-null only between the press and the release of a drag-scroll, and while set it changes
    /// the value Cursor returns.
    /// </summary>
    private DxScrollViewer _sv;

    /// <summary>
    /// Holds ActualZoom from the moment press-and-hold was allowed; a touch right-click opens the
    /// context menu only if the zoom still matches.
    /// </summary>
    private float _lastZoom;

    /// <summary>
    /// Average of one third of each selection end's position box size, in pixels after conversion;
    /// OnGripMoved subtracts it from the dragged point before hit testing.
    /// </summary>
    private double _touchOffsetX;
    private double _touchOffsetY;
    /// <summary>
    /// _grip1 is created with false and _grip2 with true, matching the IsGrip2 values
    /// UpdateGripBounds reassigns when it swaps them.
    /// </summary>
    private TouchGripElement _grip1;
    private TouchGripElement _grip2;
    /// <summary>
    /// Text positions last tied to each grip; OnGripMoved keeps the other end fixed with these when
    /// it builds a new range.
    /// </summary>
    private C1DocumentTextPosition _pos1;
    private C1DocumentTextPosition _pos2;
    /// <summary>
    /// Page holders the grips sit on, meaningful only while _gripPHSet is true.
    /// </summary>
    private C1PageHolder _phGrip1;
    private C1PageHolder _phGrip2;
    private bool _gripPHSet;
    /// <summary>
    /// While a flag is set, UpdateGripBounds leaves that grip's bounds and position as they are.
    /// </summary>
    private bool _movingGrip1;
    private bool _movingGrip2;
    #endregion

    #region ** ctor
    /// <summary>
    /// Both grips are created and parented here so they share this panel as parent; HitTest and
    /// RenderTopLayer use them directly.
    /// </summary>
    internal PageGridPanel(SelbeVexPane fvp)  
    {
      _fvp = fvp;
      _grip1 = new TouchGripElement(false);
      _grip2 = new TouchGripElement(true);
      _grip1.SetParent(this);
      _grip2.SetParent(this);
    }
    #endregion

    #region ** object model
    /// <summary>
    /// Fields are nulled before the grips are detached and disposed, so a repeated call finds
    /// _grip1 null and only runs the base dispose and the holder reset.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      ClearSelPageHolders();

      var g = _grip1;
      if (g != null)
      {
        _grip1 = null;
        g.SetParent(null);
        g.Dispose();

        g = _grip2;
        _grip2 = null;
        g.SetParent(null);
        g.Dispose();
      }
    }

    /// <summary>
    /// Turns grip display off, because HasTopLayer, HitTest and RenderTopLayer all check _gripPHSet
    /// first.
    /// </summary>
    internal void ClearSelPageHolders()
    {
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
    #endregion

    #region ** appearance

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

    /// <summary>
    /// Checked in order: select mode, link cursor mode, an active drag-scroll, then the default
    /// value.
    /// </summary>
    internal override int Cursor
    {
      get
      {
        if (_fvp.SelectMouseMode)
          return 4;
        if (_fvp.LinkCursorMode)
          return 1;
        if (_sv != null)
          return 3;

        return 2;
      }
    }

    /// <summary>
    /// True only when grip holders are set and at least one of them is on a page that currently has
    /// an element to draw on.
    /// </summary>
    internal override bool HasTopLayer
    {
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
    #endregion

    #region ** events

    /// <summary>
    /// Claims keys before OnKeyDown, under the same conditions OnKeyDown acts on. Ctrl+A is claimed
    /// only when the document is not paginated or supports selection in paginated mode.
    /// </summary>
    internal override void OnIsInputKey(DxKeyEventArgs e)
    {
      switch (e.CombinedKey)
      {
        case DxKeys.Tab:
        case DxKeys.Escape:
          e.Handled = _fvp.OutlinePanelVisible;
          break;

        case DxKeys.A | DxKeys.Control:
          if (_fvp.HasPages && _fvp.SelectMouseMode)
          {
            var ds = _fvp.DocumentSource;
            if (!ds.Paginated || ds.Features.SupportsTextSelectionInPaginatedMode)
              e.Handled = true;
          }
          break;

        case DxKeys.E | DxKeys.Control:
          if (_fvp.CanShowOutlines)
            e.Handled = true;
          break;

        case DxKeys.T | DxKeys.Control:
          if (_fvp.CanShowThumbnails)
            e.Handled = true;
          break;

        case DxKeys.Apps:
        case DxKeys.GoBack:
        case DxKeys.GoForward:
        case DxKeys.LeftButton | DxKeys.MiddleButton | DxKeys.Space | DxKeys.Alt:
        case DxKeys.LeftButton | DxKeys.RightButton | DxKeys.MiddleButton | DxKeys.Space | DxKeys.Alt:
          e.Handled = true;
          break;
      }
      base.OnIsInputKey(e);
    }

    /// <summary>
    /// Tab moves focus to the outline panel and Escape hides it, each only when that panel is
    /// visible. Ctrl+E and Ctrl+T are marked handled whenever the feature can be shown, even when
    /// there are no outlines or pages to toggle.
    /// </summary>
    internal override void OnKeyDown(DxKeyEventArgs e)
    {
      switch (e.CombinedKey)
      {
        case DxKeys.Tab:
          if (_fvp.OutlinePanelVisible)
          {
            _fvp.OutlinePanel.Focus();
            e.Handled = true;
          }
          break;
        case DxKeys.Escape:
          if (_fvp.OutlinePanelVisible)
          {
            _fvp.ShowOutlines = false;
            e.Handled = true;
          }
          break;
        case DxKeys.A | DxKeys.Control:
          if (_fvp.SelectMouseMode)
          {
            _fvp.SelectAll();
            e.Handled = true;
          }
          break;
        case DxKeys.E | DxKeys.Control:
          if (_fvp.CanShowOutlines)
          {
            if (_fvp.HasOutlines)
              _fvp.ShowOutlines = !_fvp.ShowOutlines;

            e.Handled = true;
          }
          break;
        case DxKeys.T | DxKeys.Control:
          if (_fvp.CanShowThumbnails)
          {
            if (_fvp.HasPages && _fvp.Paginated)
              _fvp.ShowThumbnails = !_fvp.ShowThumbnails;

            e.Handled = true;
          }
          break;

        case DxKeys.Apps:
        case DxKeys.F10 | DxKeys.Shift:
          _fvp.OnContextMenuPopup(true, 0, 0);
          e.Handled = true;
          break;

        case DxKeys.GoBack:
          GoBack(e);
          break;

        // In right-to-left layout, these two combined-key values swap direction between back and
        // forward.
        case DxKeys.LeftButton | DxKeys.MiddleButton | DxKeys.Space | DxKeys.Alt:
          if (!RightToLeft) GoBack(e); else GoForward(e);
          break;

        case DxKeys.GoForward:
          GoForward(e);
          break;
        case DxKeys.LeftButton | DxKeys.RightButton | DxKeys.MiddleButton | DxKeys.Space | DxKeys.Alt:
          if (!RightToLeft) GoForward(e); else GoBack(e);
          break;
      }
      base.OnKeyDown(e);
    }

    /// <summary>
    /// The key is marked handled even when there is no history to move through.
    /// </summary>
    private void GoBack(DxKeyEventArgs e)
    {
      if (_fvp.HasBackwardHistory)
        _fvp.NavigateBackward();
      e.Handled = true;
    }

    private void GoForward(DxKeyEventArgs e)
    {
      if (_fvp.HasForwardHistory)
        _fvp.NavigateForward();
      e.Handled = true;
    }

    /// <summary>
    /// The grips get the same host control as the panel; the null check covers calls after Dispose.
    /// </summary>
    internal override void SetHostControl(IDxHostControl hostControl)
    {
      if (_grip1 != null)
      {
        _grip1.SetHostControl(hostControl);
        _grip2.SetHostControl(hostControl);
      }
      base.SetHostControl(hostControl);
    }

    /// <summary>
    /// Grips are tested before the base so they win over the page beneath them, and grip1 wins
    /// where the two overlap. An invisible or empty panel returns null.
    /// </summary>
    internal override DxElement HitTest(float x, float y)
    {
      if (IsVisible && !EmptyBounds)
      {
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

    /// <summary>
    /// Hit tests page elements only (without z-order)
    /// </summary>
    /// <param name="pgpX">X in page grid panel coordinates</param>
    /// <param name="pgpY">Y in page grid panel coordinates</param>
    internal PageElement GetPageElement(float pgpX, float pgpY)
    {
      // Walks the frames from last to first. Each child is cast to PageFrameElement with a
      // PageElement as content. The point is made frame-local by subtracting the frame's pixel
      // offset, so (300,120) against a frame at (250,100) tests (50,20).
      var content = Elements.InnerList;
      for (int i = content.Count - 1; i >= 0; i--)
      {
        var pel = (PageFrameElement)content[i];
        var pageEl = (PageElement)pel.Content;
        if (pageEl.IsVisible && !pageEl.EmptyBounds)
        {
          float x = pgpX - pel.PixelLeft;
          float y = pgpY - pel.PixelTop;
          if (pageEl.Bounds.Contains(x, y))
            return pageEl;
        }
      }
      return null;
    }

    internal override void OnPointerEvent(DxPointerEventArgs e)
    {
      SelbeVexPane fvp = _fvp;
      // One hit test up front serves every event type; Clicked repeats it after handling a link.
      PageElement pageElement = GetPageElement(e.X, e.Y);

      switch (e.EventType)
      {
        // Moved, Pressed, Released etc...
        case DxPointerEventType.Moved:

          // Hovering with no button down only refreshes the tooltip and link cursor.
          if (!e.AnyButton)
          {
            UpdateLinkMode(fvp, pageElement, e);
            break;
          }

          if ((e.LeftButton))
          {
            if (fvp.SelectMouseMode)
            {
              // automotive scroll
              RectF rc;
              // During a selection drag outside the panel's bounds, each move scrolls 10 pixels on
              // each axis that is outside. A point left of rc.Left and below rc.Bottom gives
              // (-10,+10), and dx is negated in right-to-left layout.
              if (fvp.GetElementBounds(this, true, out rc))
              {
                float dx = 0f;
                float dy = 0f;
                bool scrolling = false;
                if (e.ClientX < rc.Left)
                {
                  dx = -10f;
                  scrolling = true;
                }
                else if (e.ClientX > rc.Right)
                {
                  dx = 10f;
                  scrolling = true;
                }
                if (e.ClientY < rc.Top)
                {
                  dy = -10f;
                  scrolling = true;
                }
                else if (e.ClientY > rc.Bottom)
                {
                  dy = 10f;
                  scrolling = true;
                }
                if (scrolling)
                {
                  if (RightToLeft)
                    dx = -dx;

                  var psv = fvp.PageViewer;
                  psv.SetPixelScrollOffset(psv.PixelHorizontalOffset + dx, psv.PixelVerticalOffset + dy);
                }
              }

              // The selection is extended to the pointer even on moves that also scroll.
              var pi = PressedPointInfo.Prepare(this, pageElement, e);
              if (pi != null)
                fvp.UpdateSelection(pi);
              e.Handled = true;
            }
            else if (fvp.LinkCursorMode)
            {
              // A drag beyond Const.MaxClickOffsetX/Y from the press point ends link cursor mode.
              var pi = fvp.PressedInfo;
              if (Math.Abs(e.ClientX - pi.ClientX) > Const.MaxClickOffsetX
                || Math.Abs(e.ClientY - pi.ClientY) > Const.MaxClickOffsetY)
              {
                fvp.StopLinkCursorMode();
              }
            }
            else if (_sv != null)
            {
              // New offset = base + pressed - current, so dragging 30 pixels right from offset 100
              // gives 70. In right-to-left layout the horizontal sign flips and gives 130, and
              // vertical works the same in both.
              if (!RightToLeft)
                _sv.SetPixelScrollOffset(_baseScrollX + _clickedX - e.ClientX, _baseScrollY + _clickedY - e.ClientY);
              else
                _sv.SetPixelScrollOffset(_baseScrollX + e.ClientX - _clickedX, _baseScrollY + _clickedY - e.ClientY);
              e.Handled = true;
            }
          }
          break;

        case DxPointerEventType.Pressed:
          // Any press takes focus so the panel's keyboard shortcuts reach OnKeyDown.
          Focus();
          if (e.LeftButton)
          {
            // Mouse selection: a press off any page clears the selection, a double click selects a
            // word, and a single press clears it and stores the press point in PressedInfo.
            if (fvp.SelectMouseMode && !e.FromTouch)
            {
              var pi = PressedPointInfo.Prepare(this, pageElement, e);
              if (pi == null)
                fvp.ClearSelection();
              else if (e.Clicks == 2)
                fvp.SelectWord(pi);
              else
              {
                fvp.ClearSelection();
                fvp.PressedInfo = pi;
              }
              e.Handled = true;
            }
            else
            {
              // On Windows 8, touch refreshes link mode at press time; other touch systems do it
              // in QueryStatus.
              if (e.FromTouch && TouchProcessor.IsWindows8)
              {
                UpdateLinkMode(fvp, pageElement, e);
              }

              if (fvp.LinkCursorMode)
              {
                var pi = PressedPointInfo.Prepare(this, pageElement, e);
                if (pi != null)
                {
                  fvp.PressedInfo = pi;
                }
                e.Handled = true;
              }
              else if (!e.FromTouch && e.NoKeyModifiers)
              {
                _sv = fvp.PageViewer;
                _clickedX = e.ClientX;
                _clickedY = e.ClientY;
                _baseScrollX = _sv.PixelHorizontalOffset;
                _baseScrollY = _sv.PixelVerticalOffset;
                e.Handled = true;
              }
            }
          }
          break;

        // Release ends either the mouse selection or the drag-scroll; clearing _sv also changes
        // the value Cursor returns.
        case DxPointerEventType.Released:
          if (e.LeftButton)
          {
            if (fvp.SelectMouseMode && !e.FromTouch)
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


        // Press-and-hold is allowed for pen, or for touch with an existing selection, but only
        // outside link cursor mode and when a context menu handler exists.
        case DxPointerEventType.QueryStatus:
          {
            if (e.FromTouch && !TouchProcessor.IsWindows8)
            {
              UpdateLinkMode(fvp, pageElement, e);
            }

            if (!fvp.LinkCursorMode)
            {
              if (e.FromPen || (e.FromTouch && fvp.HasSelection))
              {
                if (fvp.HasContextMenuHandler())
                {
                  _lastZoom = ActualZoom;
                  e.AllowPressAndHold = true;
                }
              }
            }

            e.Handled = true;
          }
          break;

        case DxPointerEventType.Clicked:
          if (e.RightButton)
          {
            // A mouse right-click always opens the menu at the screen point; a touch right-click
            // does so only if the zoom has not changed since QueryStatus.
            if (!e.FromTouch || _lastZoom == ActualZoom)
            {
              var p = new Point(e.ClientX, e.ClientY);
              p = fvp.PointToScreen(p);
              fvp.OnContextMenuPopup(false, p.X, p.Y);
            }
            e.Handled = true;
          }
          else if (e.LeftButton)
          {
            if (fvp.LinkCursorMode)
            {
              var pi = PressedPointInfo.Prepare(this, pageElement, e);
              if (pi != null)
              {
                // The link opens only if press and click hit the same area, and the
                // HyperlinkClicked handler can stop it through args.Cancel.
                if (fvp.PressedInfo != null && pi.Hti.IsSameArea(fvp.PressedInfo.Hti))
                {
                  var hyperlink = pi.Hti.Hyperlink;
                  if (hyperlink != null)
                  {
                    var args = new HyperlinkClickedEventArgs(hyperlink);
                    fvp.OnHyperlinkClicked(args);
                    if (!args.Cancel)
                      fvp.OpenLinkTarget(hyperlink.LinkTarget);
                  }
                }

                // update cursor to match mouse position
                pageElement = GetPageElement(e.X, e.Y);
                pi = PressedPointInfo.Prepare(this, pageElement, e);
                if (pi != null)
                  fvp.UpdateCursorMode(pi.Hti);
                else
                  fvp.StopLinkCursorMode();

                e.Handled = true;
              }
            }
            else if (e.FromTouch)
            {
              // A touch tap clears an existing selection; otherwise it selects the word, and if
              // that yields a range, both grips are anchored to the tapped page's holder, turning
              // on the top layer.
              if (fvp.HasSelection)
              {
                fvp.ClearSelection();
              }
              else if (fvp.HasPages)
              {
                var pi = PressedPointInfo.Prepare(this, pageElement, e);
                if (pi != null)
                {
                  fvp.SelectWord(pi);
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

    /// <summary>
    /// Does nothing while there is no document or it is busy. A failed hit test, a busy pane or no
    /// pages ends link cursor mode; otherwise the tooltip and cursor follow the hit info.
    /// </summary>
    private void UpdateLinkMode(SelbeVexPane fvp, PageElement pageElement, DxPointerEventArgs e)
    {
      // avoid loading document at start time
      if (fvp.DocumentSource != null && !fvp.DocumentSource.IsBusy)
      {
        var pi = PressedPointInfo.Prepare(this, pageElement, e);
        if (pi == null || fvp.BusyInternal || !fvp.HasPages)
        {
          fvp.StopLinkCursorMode();
        }
        else
        {
          UpdateToolTip(pi.Hti.ToolTip);
          fvp.UpdateCursorMode(pi.Hti);
        }
      }
    }
    #endregion

    #region ** render
    /// <summary>
    /// UpdateGripBounds clears _gripPHSet when the selection has gone, hence the second check
    /// before drawing.
    /// </summary>
    internal override void RenderTopLayer(float offsetX, float offsetY, RectF clipRect)
    {
      if (_gripPHSet)
      {
        UpdateGripBounds();
        if (!_gripPHSet)
          return;
        if (_phGrip1.PageElement != null)
        {
          _grip1.Render(offsetX, offsetY, clipRect);
        }
        if (_phGrip2.PageElement != null)
        {
          _grip2.Render(offsetX, offsetY, clipRect);
        }
      }
    }
    #endregion

    #region ** internals

    internal void UpdateToolTip(string tt)
    {
      _tooltip = tt;
    }

    /// <summary>
    /// The point is moved into panel coordinates, then into page units: x = (x - page left) / zoom
    /// - touch offset, so 250 with page left 50, zoom 2 and offset 4 gives 96. The new range runs
    /// from the hit position to _pos2 for grip1, or from _pos1 to it for grip2, and the fields
    /// change only if a range results.
    /// </summary>
    internal void OnGripMoved(bool isGrip2, float x, float y)
    {
      x -= PixelLeft;
      y -= PixelTop;
      RectF rc;
      var pageElement = GetPageElement(x, y);
      if (pageElement != null && GetChildBounds(pageElement, false, out rc))
      {
        C1PageHolder ph = pageElement.PageHolder;
        x = (x - rc.Left) / ActualZoom - (float)_touchOffsetX;
        y = (y - rc.Top) / ActualZoom - (float)_touchOffsetY;
        var tp = ph.HitTest(x, y).TextPosition;
        if (tp != null)
        {
          var viewPane = ((SelbeVexPane)HostControl);
          var range = viewPane.DocumentSource.GetDocumentRange(!isGrip2 ? tp : _pos1, !isGrip2 ? _pos2 : tp, viewPane.Graphics);
          if (range != null)
          {
            if (!isGrip2)
            {
              _phGrip1 = ph;
              _pos1 = tp;
            }
            else
            {
              _phGrip2 = ph;
              _pos2 = tp;
            }
            viewPane.SelectedRange = range;
          }
        }
      }
    }

    /// <summary>
    /// Reads the current selection's ends and clears the grips when either is missing.
    /// </summary>
    void UpdateGripBounds()
    {
      var viewPane = ((SelbeVexPane)HostControl);
      var range = viewPane.SelectedRange;
      C1DocumentTextPosition p1 = null;
      C1DocumentTextPosition p2 = null;
      if (range != null)
        range.GetPositions(out p1, out p2);

      if (p1 == null || p2 == null)
      {
        ClearSelPageHolders();
        return;
      }

      // switch grips if user reversed selection (selecting from right to left)
      if (ReferenceEquals(_pos1, p2) || ReferenceEquals(_pos2, p1))
      {
        var tmp = _grip1;
        _grip1 = _grip2;
        _grip2 = tmp;
        _grip1.IsGrip2 = false;
        _grip2.IsGrip2 = true;

        bool b = _movingGrip1;
        _movingGrip1 = _movingGrip2;
        _movingGrip2 = b;

        var bp = _pos1;
        _pos1 = _pos2;
        _pos2 = bp;

        var php = _phGrip1;
        _phGrip1 = _phGrip2;
        _phGrip2 = php;
      }

      // Each grip anchors at the Max corner of its end's position box. Boxes 9 and 12 wide give a
      // touch offset of (3 + 4) / 2 = 3.5.
      var coords = p1.PageCoords;
      double x1 = coords.Max.X, y1 = coords.Max.Y;
      _touchOffsetX = (coords.Max.X - coords.Min.X) / 3.0;
      _touchOffsetY = (coords.Max.Y - coords.Min.Y) / 3.0;

      coords = p2.PageCoords;
      double x2 = coords.Max.X, y2 = coords.Max.Y;
      _touchOffsetX += (coords.Max.X - coords.Min.X) / 3.0;
      _touchOffsetY += (coords.Max.Y - coords.Min.Y) / 3.0;
      _touchOffsetX *= 0.5;
      _touchOffsetY *= 0.5;

      // Units come from grip1's document and are converted to pixels before the zoom is applied.
      var unit = _phGrip1.Page.Document.MeasurementUnits;
      if (unit != UnitTypeEnum.Pixel)
      {
        _touchOffsetX = Unit.Convert(_touchOffsetX, unit, UnitTypeEnum.Pixel);
        _touchOffsetY = Unit.Convert(_touchOffsetY, unit, UnitTypeEnum.Pixel);
        x1 = Unit.Convert(x1, unit, UnitTypeEnum.Pixel);
        y1 = Unit.Convert(y1, unit, UnitTypeEnum.Pixel);
        x2 = Unit.Convert(x2, unit, UnitTypeEnum.Pixel);
        y2 = Unit.Convert(y2, unit, UnitTypeEnum.Pixel);
      }

      var zoom = ActualZoom;
      var r = GripOuterRadius*DxConst.DpiK;

      RectF rcSel;
      if (!_movingGrip1 && _phGrip1.PageElement != null && GetChildBounds(_phGrip1.PageElement, false, out rcSel))
      {
        rcSel.Offset(PixelLeft, PixelTop);
        // Maps the page point into the rotated view: clockwise gives (height - y, x),
        // counterclockwise gives (y, width - x), and 180 gives (width - x, height - y). With
        // height 800, (100,50) rotated clockwise becomes (750,100).
        switch (viewPane.EffectiveRotateView)
        {
          case FlexViewerRotateView.Rotation90Clockwise:
            double t = _phGrip1.PageHeight - y1;
            y1 = x1;
            x1 = t;
            break;
          case FlexViewerRotateView.Rotation90CounterClockwise:
            t = _phGrip1.PageWidth - x1;
            x1 = y1;
            y1 = t;
            break;
          case FlexViewerRotateView.Rotation180:
            x1 = _phGrip1.PageWidth - x1;
            y1 = _phGrip1.PageHeight - y1;
            break;
        }

        float x = (float)(x1*zoom + rcSel.Left);
        float y = (float)(y1*zoom + rcSel.Top);

        // The box is centred horizontally on the anchor and extends 2r below it, so r = 12.5 at
        // (200,300) gives left 187.5, right 212.5, top 300 and bottom 325.
        _grip1.Bounds = new RectF
        {
          Left = x - r,
          Top = y,
          Right = x + r,
          Bottom = y + r + r
        };
        // _pos1 is refreshed only when the bounds are recomputed; while the grip is moving,
        // OnGripMoved sets it instead.
        _pos1 = p1;
      }

      // The second end follows the same steps with grip2's page holder, flag and rotation.
      if (!_movingGrip2 && _phGrip2.PageElement != null && GetChildBounds(_phGrip2.PageElement, false, out rcSel))
      {
        rcSel.Offset(PixelLeft, PixelTop);
        switch (viewPane.EffectiveRotateView)
        {
          case FlexViewerRotateView.Rotation90Clockwise:
            double t = _phGrip2.PageHeight - y2;
            y2 = x2;
            x2 = t;
            break;
          case FlexViewerRotateView.Rotation90CounterClockwise:
            t = _phGrip2.PageWidth - x2;
            x2 = y2;
            y2 = t;
            break;
          case FlexViewerRotateView.Rotation180:
            x2 = _phGrip2.PageWidth - x2;
            y2 = _phGrip2.PageHeight - y2;
            break;
        }

        float x = (float)(x2*zoom + rcSel.Left);
        float y = (float)(y2*zoom + rcSel.Top);

        _grip2.Bounds = new RectF
        {
          Left = x - r,
          Top = y,
          Right = x + r,
          Bottom = y + r + r
        };
        _pos2 = p2;
      }
    }
    #endregion
  }
}
