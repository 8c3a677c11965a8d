/*
 * Implements an abstract Windows Forms control base that keeps a virtual scroll extent and a
 * scroll offset, and pushes them either to native window scroll bars or to a theme scroll-bar
 * object, depending on that object's Use flag. Size changes go through ScrollSize, which resizes
 * the bars repeatedly until the client area stops changing and then reapplies the position through
 * SetScrollPosition. Scroll-bar messages and wheel input in WndProc become new positions via
 * OnChangeScrollBarPosition and SetScrollPosition. SetScrollPosition either shifts existing pixels
 * with ScrollWindow and repaints only the uncovered strip, or invalidates everything. Invalidated
 * rectangles are recorded as dirty while ScrollWindow is in use and cleared after each WM_PAINT,
 * so IsDirty can report which areas still need drawing. BeginUpdate/EndUpdate (or DeferUpdate)
 * nest a counter that defers size and position until it returns to zero, and values set before the
 * handle exists are replayed in OnHandleCreated.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using C1.Util.Win;

namespace C1.Win.FlexGrid.Util.BaseControls
{
  /// <summary>
  /// Acts as a base class for an object with scrolling functionality.
  /// </summary>
  public abstract partial class ScrollableControl : Control
  {
    /// <summary>
    /// Pairs BeginUpdate in the constructor with EndUpdate in Dispose, so a using block over
    /// DeferUpdate suspends updates for its scope; disposing the same handler twice calls EndUpdate
    /// twice.
    /// </summary>
    private class DeferUpdateHandler : IDisposable
    {
      private ScrollableControl _parent;
      public DeferUpdateHandler(ScrollableControl parent)
      {
        _parent = parent;
        _parent.BeginUpdate();
      }

      public void Dispose()
      {
        _parent.EndUpdate();
      }
    }

    /// <summary>
    /// Besides capping the dirty-rectangle list in CheckDirtyRegions, this value also serves as the
    /// default small change (10 pixels per line), the size given to forced empty bars in
    /// UpdateScrollSize, and the minimum tip movement in UpdateScrollTip.
    /// </summary>
    private const int c_maxRcInvalidCapacity = 10;
    private BorderStyleEnum _borderStyle;
    private ScrollBars _scrollBars;
    private bool _sbHorz;
    private bool _sbVert;
    /// <summary>
    /// Rectangles invalidated while OnScroll runs inside SetScrollPosition; after ScrollWindow they
    /// are shifted by the scroll delta and added to the dirty list so they match the moved pixels.
    /// </summary>
    private List<Rectangle> _invalidRectangles = new List<Rectangle>();
    /// <summary>
    /// Rectangles invalidated since the last WM_PAINT while UseScrollWindow is on; IsDirty tests
    /// against them and ClearDirtyRegions empties them once painting is done.
    /// </summary>
    private List<Rectangle> _dirtyRectangles = new List<Rectangle>();
    /// <summary>
    /// Holds the negated scroll-bar positions: scrolling 50 pixels down gives Y = -50, so content
    /// is offset by this point.
    /// </summary>
    private Point _scrollPos;
    private Size _scrollSize;
    /// <summary>
    /// Client size seen by the last ScrollSize run; resetting it to Empty makes the next ScrollSize
    /// assignment recompute the bars even when the extent is unchanged.
    /// </summary>
    private Size _clientSize;
    private Size _smallChange;
    private bool _thumbTrack;
    /// <summary>
    /// Re-entry guard for ScrollSize, since changing bar ranges resizes the client area and raises
    /// size events that would call back into it.
    /// </summary>
    private bool _settingScrollSize;
    /// <summary>
    /// True only while OnScroll runs inside SetScrollPosition; IsScrolling, OnInvalidated and the
    /// WM_HSCROLL/WM_VSCROLL handler all read it.
    /// </summary>
    private bool _settingScrollPos;
    private PopUpControl _scrollTip;
    private string _scrollTipText;
    private Point _lastTipPosition;
    /// <summary>
    /// Set after a ScrollWindow call and cleared on WM_PAINT; while set, IsDirty answers from the
    /// dirty list instead of treating everything as dirty.
    /// </summary>
    private bool _scrollingPerformed;
    /// <summary>
    /// Cached result of GetVisibleRectangle for the scroll in progress; reset to null at the end of
    /// each SetScrollPosition that reaches the scroll stage.
    /// </summary>
    private Rectangle? _lastScrollVisibleRectangle;
    private bool _forceScrollBars;
    private int _updateCount;
    /// <summary>
    /// Set while the user drags a native thumb (SB_THUMBTRACK) and cleared on SB_THUMBPOSITION;
    /// ScrollSize skips resetting a held bar so the drag is not interrupted.
    /// </summary>
    private bool _vScrollBarHeldByMouse;
    private bool _hScrollBarHeldByMouse;
    /// <summary>
    /// The position last requested through SetScrollPosition before the bars clamp it, so it can
    /// differ from ScrollPosition.
    /// </summary>
    private Point _supposedScrollPosition = Point.Empty;
    /// <summary>
    /// Set when ScrollSize or ScrollPosition is assigned before the handle exists; OnHandleCreated
    /// replays the stored value and clears the flag.
    /// </summary>
    private bool _updateScrollSizeAfterHandleCreation;
    private bool _updateScrollPositionAfterHandleCreation;

    private Themes.Shared.ThemeScrollBars _themeScrollBars;
    /// <summary>
    /// Gets or sets object that provides additional scroll bars.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public virtual Themes.Shared.ThemeScrollBars ThemeScrollBars
    {
      get
      {
        return _themeScrollBars;
      }
      set
      {
        _themeScrollBars = value;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ScrollableControl"/> class.
    /// </summary>
    protected ScrollableControl()
    {
      // All painting happens in the control's own buffered paint handlers, and ResizeRedraw
      // repaints the whole control on every resize.
      SetStyle(ControlStyles.OptimizedDoubleBuffer
        | ControlStyles.AllPaintingInWmPaint
        | ControlStyles.SupportsTransparentBackColor
        | ControlStyles.Selectable
        | ControlStyles.ResizeRedraw
        | ControlStyles.UserPaint, true);
      _thumbTrack = true;
      _scrollPos = Point.Empty;
      _scrollSize = Size.Empty;
      // One line of scrolling moves 10 pixels in each direction until SmallChange is changed.
      _smallChange = new Size(c_maxRcInvalidCapacity, c_maxRcInvalidCapacity);
      UseScrollWindow = true;
      _scrollBars = ScrollBars.Both;
      _sbHorz = _sbVert = true;
      _borderStyle = BorderStyleEnum.FixedSingle;
      // The theme bars object is created here, so _themeScrollBars is non-null after construction
      // unless the ThemeScrollBars setter later assigns null.
      _themeScrollBars = new Themes.Shared.ThemeScrollBars(this, true);
      _themeScrollBars.ScrollBars = _scrollBars;
    }

    /// <summary>
    /// Gets or sets which scroll bars should appear on the control.
    /// Value can be combined Flags from the <see cref="T:System.Windows.Forms.ScrollBars"/> enumeration.
    /// </summary>
    /// <value>System.Windows.Forms.ScrollBars. Default is Both.</value>
    [C1Description("ScrollBars", "Gets or sets which scroll bars should appear on the control."), DefaultValue(ScrollBars.Both), C1Category("Layout")]
    public ScrollBars ScrollBars
    {
      get
      {
        return _scrollBars;
      }
      set
      {
        _scrollBars = value;
        if (_themeScrollBars != null)
        {
          _themeScrollBars.ScrollBars = value;
          // When bars are not forced, any forced state left in the theme bars is cleared so they
          // appear only when content requires.
          if (!ForceScrollBars)
          {
            _themeScrollBars.ForceVerticalScrollBar = false;
            _themeScrollBars.ForceHorizontalScrollBar = false;
          }
        }
        // Only exact values are matched: Both sets both flags, Horizontal or Vertical sets one,
        // None sets neither.
        _sbHorz = (_scrollBars == ScrollBars.Horizontal) || (_scrollBars == ScrollBars.Both);
        _sbVert = (_scrollBars == ScrollBars.Vertical) || (_scrollBars == ScrollBars.Both);
        // Clearing the cached client size defeats the unchanged-size shortcut in ScrollSize, so
        // reassigning the same extent re-evaluates both bars under the new setting.
        _clientSize = Size.Empty;
        ScrollSize = _scrollSize;
        Invalidate();
        // Turning forcing off and on again reapplies it with the new _sbHorz/_sbVert flags; the
        // setter acts only on a change, so assigning true alone would do nothing.
        if (ForceScrollBars)
        {
          ForceScrollBars = false;
          ForceScrollBars = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets the location of the control's scrolling position.
    /// </summary>
    /// <value></value>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Point ScrollPosition
    {
      get
      {
        return _scrollPos;
      }
      set
      {
        SetScrollPosition(value);
      }
    }

    /// <summary>
    /// Set to ScrollPosition at the end of each SetScrollPosition that reaches the scroll stage; a
    /// cancel, suspended updates or an unchanged position leave it as it was.
    /// </summary>
    internal Point LastScrollPosition
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets or sets the type of border around the control.
    /// </summary>
    /// <value></value>
    [C1Description("BorderStyle", "Gets or sets the type of border around the control."), DefaultValue(BorderStyleEnum.FixedSingle), C1Category("Appearance")]
    public virtual BorderStyleEnum BorderStyle
    {
      get
      {
        return _borderStyle;
      }
      set
      {
        // UpdateStyles reapplies CreateParams so the border style bits change, and FrameChanged
        // makes the window recompute and repaint its non-client frame.
        if (_borderStyle != value)
        {
          _borderStyle = value;
          UpdateStyles();
          Win32.FrameChanged(Handle);
        }
      }
    }
    /// <summary>
    /// Gets which scroll bars are visible on the control at given moment.
    /// </summary>
    /// <value>System.Windows.Forms.ScrollBars. Default is None. Can not be combined with other values.</value>
    [Browsable(false)]
    public ScrollBars ScrollBarsVisible
    {
      get
      {
        // While forcing, reports the configured bars rather than actual visibility, since forced
        // bars are shown regardless of content.
        if (ForceScrollBars)
        {
          return ThemeScrollBars.Use ? ThemeScrollBars.ScrollBars : ScrollBars;
        }
        else
        {
          bool vertical;
          bool horizontal;
          if (ThemeScrollBars.Use)
          {
            horizontal = ThemeScrollBars.HorizontalScrollBarIsVisible;
            vertical = ThemeScrollBars.VerticalScrollBarIsVisible;
          }
          else
          {
            // In Win32, bar id 0 is the horizontal bar and 1 the vertical one, the same ids
            // HandleScrollMessage passes as SB_HORZ and SB_VERT.
            horizontal = Win32.GetScrollVisible(Handle, 0);
            vertical = Win32.GetScrollVisible(Handle, 1);
          }
          if (vertical && horizontal) return System.Windows.Forms.ScrollBars.Both;
          if (horizontal) return System.Windows.Forms.ScrollBars.Horizontal;
          if (vertical) return System.Windows.Forms.ScrollBars.Vertical;
          return System.Windows.Forms.ScrollBars.None;
        }
      }
    }

    /// <summary>
    /// Suspends updating the visual representation of the grid until the <see cref="EndUpdate"/> method is called.
    /// </summary>
    public virtual void BeginUpdate()
    {
      // Calls nest: each BeginUpdate needs a matching EndUpdate before deferred size and position
      // are applied.
      _updateCount++;
    }

    /// <summary>
    /// Resumes updating the visual representation of the grid, after it has been suspended by calling the <see cref="BeginUpdate"/> method.
    /// </summary>
    public virtual void EndUpdate()
    {
      // Clamped at zero, so an extra EndUpdate never leaves the counter negative; when it reaches
      // zero the stored size and position are pushed to the bars and the control repaints.
      _updateCount--;
      if (_updateCount <= 0)
      {
        _updateCount = 0;
        // Size comes before position because ScrollSize sets the bar ranges that SetScrollPosition
        // then clamps against.
        ScrollSize = _scrollSize;
        ScrollPosition = _scrollPos;
        Invalidate();
      }
    }
    /// <summary>
    /// Create temporary variable to suspends updating the visual representation of the grid, until that variable won't be destroyed.
    /// </summary>
    /// <returns></returns>
    public IDisposable DeferUpdate()
    {
      return new DeferUpdateHandler(this);
    }
    /// <summary>
    /// Called after each WM_PAINT, since by then every dirty area has been repainted.
    /// </summary>
    private void ClearDirtyRegions()
    {
      if (UseScrollWindow)
      {
        _scrollingPerformed = false;
        if (_dirtyRectangles.Count > 0)
          _dirtyRectangles.Clear();
      }
    }
    /// <summary>
    /// Decides whether ScrollWindow may still be used: false when more than 10 dirty rectangles
    /// have piled up or any one spans the full width or height of the scroll area. Example: a
    /// 400×300 area with a dirty 400×20 strip gives false, so SetScrollPosition repaints
    /// everything.
    /// </summary>
    private bool CheckDirtyRegions(Rectangle scrollableRect)
    {
      if (_dirtyRectangles.Count > c_maxRcInvalidCapacity)
        return false;
      foreach (Rectangle rc in _dirtyRectangles)
      {
        if (rc.Width >= scrollableRect.Width || rc.Height >= scrollableRect.Height)
          return false;
      }
      return true;
    }
    /// <summary>
    /// Every rectangle counts as dirty unless a ScrollWindow scroll has happened since the last
    /// paint; after one, only rectangles overlapping a recorded dirty area do.
    /// </summary>
    internal bool IsDirty(Rectangle rect)
    {
      if (!UseScrollWindow || !_scrollingPerformed)
        return true;
      foreach (Rectangle rc in _dirtyRectangles)
      {
        if (rc.IntersectsWith(rect))
          return true;
      }
      return false;
    }
    internal void SetDirty(Rectangle rect)
    {
      _dirtyRectangles.Add(rect);
    }
    internal void SetInvalid(Rectangle rect)
    {
      _invalidRectangles.Add(rect);
    }
    /// <summary>
    /// Uses exact Rectangle equality, not intersection.
    /// </summary>
    internal bool IsInvalid(Rectangle rect)
    {
      return _invalidRectangles.Contains(rect);
    }
    /// <summary>
    /// True only during the OnScroll call from SetScrollPosition, and only when that scroll chose
    /// ScrollWindow, because SetScrollPosition sets UseScrollWindow to its choice for that span.
    /// </summary>
    internal bool IsScrolling
    {
      get
      {
        return UseScrollWindow && _settingScrollPos;
      }
    }
    /// <summary>
    /// With no scroll in progress and no ScrollWindow since the last paint, returns the plain
    /// scrollable rectangle; otherwise returns its visible part, computed once and cached until the
    /// scroll ends.
    /// </summary>
    internal Rectangle ScrollableVisibleRectangle
    {
      get
      {
        if (!_settingScrollPos && !_scrollingPerformed)
          return ScrollableRectangle;
        if (_lastScrollVisibleRectangle == null)
          _lastScrollVisibleRectangle = GetVisibleRectangle(this, ScrollableRectangle);
        return _lastScrollVisibleRectangle.Value;
      }
      private set 
      { 
        _lastScrollVisibleRectangle = value;
      }
    }
    internal bool Rtl
    {
      get
      {
        return RightToLeft == RightToLeft.Yes;
      }
    }
    internal int UpdateCount
    { 
      get
      {
        return _updateCount;
      }
      set
      {
        _updateCount = value;
      }
    }
    internal bool ScrollTrackInternal
    {
      get
      {
        return _thumbTrack;
      }
      set
      {
        _thumbTrack = value;
      }
    }
    /// <summary>
    /// Enabling creates the popup on first use, and disabling also hides it; if creation fails,
    /// _scrollTip can stay null and the getter then keeps returning false.
    /// </summary>
    internal bool ScrollTipsInternal
    {
      get
      {
        return _scrollTip != null && _scrollTip.Enabled;
      }
      set
      {
        if (value != ScrollTipsInternal)
        {
          if (_scrollTip == null && value)
            CreateScrollTip();
          if (_scrollTip != null)
          {
            _scrollTip.Enabled = value;
            if (!value)
              _scrollTip.Visible = false;
          }
        }
      }
    }
    internal string ScrollTipTextInternal
    {
      get
      {
        return _scrollTipText;
      }
      set
      {
        _scrollTipText = value;
      }
    }
    /// <summary>
    /// Forcing shows the configured bars even when content fits: theme bars get force flags, and
    /// without them the native bars get a fixed range and page first. Either way the cached client
    /// size is cleared, ScrollSize is reapplied and the frame is recomputed.
    /// </summary>
    internal bool ForceScrollBars
    {
      get
      {
        return _forceScrollBars;
      }
      set
      {
        if (value != _forceScrollBars)
        {
          _forceScrollBars = value;
          if (value)
          {
            if (_themeScrollBars != null)
            {
              _themeScrollBars.ForceVerticalScrollBar = _sbVert;
              _themeScrollBars.ForceHorizontalScrollBar = _sbHorz;
            }
            else
            {
              UpdateScrollSize(Win32.SB_HORZ, 32767, c_maxRcInvalidCapacity);
              UpdateScrollSize(Win32.SB_VERT, 32767, c_maxRcInvalidCapacity);
            }
          }
          else
          {
            if (_themeScrollBars != null)
            {
              _themeScrollBars.ForceVerticalScrollBar = false;
              _themeScrollBars.ForceHorizontalScrollBar = false;
            }
          }
          _clientSize = Size.Empty;
          ScrollSize = _scrollSize;
          Win32.FrameChanged(Handle);
        }
      }
    }
    internal Size ScrollSize
    {
      get
      {
        return _scrollSize;
      }
      set
      {
        // Theme bars take the extent directly; native bars go through the handle, update-count,
        // unchanged-size and re-entry checks below.
        if (_themeScrollBars == null || !_themeScrollBars.Use)
        {
          if (IsHandleCreated)
          {
            // While updates are suspended, only the value is stored; EndUpdate reassigns it later.
            if (_updateCount > 0)
            {
              _scrollSize = value;
              return;
            }
            // Skips the work when neither the extent nor the client size has changed, unless a
            // size stored before handle creation still needs applying.
            if (!_updateScrollSizeAfterHandleCreation &&
              value == _scrollSize && ClientSize == _clientSize)
              return;
            if (_settingScrollSize)
              return;
            _settingScrollSize = true;
            // Each bar is first reset to an empty range so it is re-evaluated from scratch, except
            // during a mouse-captured drag or while that bar's thumb is held, where a reset would
            // make the thumb jump.
            if (!_settingScrollPos || !Capture || Control.MouseButtons == MouseButtons.None)
            {
              if (!_vScrollBarHeldByMouse)
                UpdateScrollSize(Win32.SB_VERT, 0, 0);
              if (!_hScrollBarHeldByMouse)
                UpdateScrollSize(Win32.SB_HORZ, 0, 0);
            }
            Size clientSize = ClientSize;
            // Showing or hiding one bar changes the client area, which can change whether the
            // other bar is needed, so up to 5 passes repeat until ClientSize settles. Example:
            // content 500×290 in a 400×300 client; pass one adds only the horizontal bar, the
            // client height drops below 290, and pass two adds the vertical bar.
            for (int i = 0; i < 5; i++)
            {
              UpdateScrollSize(Win32.SB_VERT, value.Height, clientSize.Height + 1);
              UpdateScrollSize(Win32.SB_HORZ, value.Width, clientSize.Width + 1);
              if (clientSize == ClientSize)
                break;
              clientSize = ClientSize;
            }
            if (_vScrollBarHeldByMouse)
              Win32.RedrawWindowNonClientArea(Handle);
            if (_hScrollBarHeldByMouse)
              Win32.RedrawWindowNonClientArea(Handle);
            _scrollSize = value;
            // A changed client size is reported once through base.OnClientSizeChanged, bypassing
            // this class's override, which suppresses the event while _settingScrollSize is true.
            if (_clientSize != ClientSize)
            {
              _clientSize = ClientSize;
              base.OnClientSizeChanged(EventArgs.Empty);
            }
            // Reapplies the current offset so it is clamped to the new ranges; shrinking the
            // content can pull the offset back toward zero.
            SetScrollPosition(_scrollPos);
            _settingScrollSize = false;
          }
          else
          {
            // Without a handle the value is only stored; OnHandleCreated replays it.
            _updateScrollSizeAfterHandleCreation = true;
            _scrollSize = value;
          }
        }
        else
        {
          _scrollSize = value;
          _themeScrollBars.SetScrollSize(_scrollSize);
        }
      }
    }
    internal Size SmallChange
    {
      get
      {
        return _smallChange;
      }
      set
      {
        _smallChange = value;
      }
    }

    /// <summary>When overridden with True, scroll using scroll window functionality;
    /// with False - using just Invalidate. Default is True.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected internal bool UseScrollWindow
    {  get; set; } 

    internal Point SupposedScrollPosition
    {
      get
      {
        return _supposedScrollPosition;
      }
    }
    /// <summary>
    /// Gets a value indicating whether vertical scroll bar visible.
    /// </summary>
    /// <value><c>true</c> if vertical scroll bar visible; otherwise, <c>false</c>.</value>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected internal bool VerticalScrollBarIsVisible
    {
      get
      {
        // Native visibility is read from the WS_VSCROLL window style bit, and is false before the
        // handle exists.
        if (_themeScrollBars.Use)
          return _themeScrollBars.VerticalScrollBarIsVisible;
        return IsHandleCreated && ((Win32.GetWindowLong(Handle, Win32.GWL_STYLE) & Win32.WS_VSCROLL) != 0);
      }
    }
    /// <summary>
    /// Gets the width of the vertical scroll bar.
    /// </summary>
    /// <value>The width of the vertical scroll bar.</value>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected internal int VerticalScrollBarWidth
    {
      get
      {
        if (_themeScrollBars.Use)
          return _themeScrollBars.VerticalScrollBarWidth;
        return SystemInformation.VerticalScrollBarWidth;
      }
    }
    internal void DrawComboButton(Graphics g, Rectangle rc, ButtonState bs)
    {
      XpTheme.DrawComboButton(g, rc, bs);
    }
    internal void DrawButton(Graphics g, Rectangle rc, ButtonState bs)
    {
      XpTheme.DrawButton(g, rc, bs);
    }
    internal void DrawHeader(Graphics g, Rectangle rc, int state, bool drawTopEdge = false)
    {
      XpTheme.DrawHeader(g, rc, SystemBrushes.Control, Border3DStyle.Flat, state, Rtl, drawTopEdge);
    }
    /// <summary>
    /// Occurs when system theme changes.
    /// </summary>
    protected virtual void OnThemeChanged()
    {
    }
    /// <summary>
    ///  Occurs just before the user starts an IME composition. 
    /// </summary>
    protected virtual void OnImeStartComposition()
    {
    }
    /// <summary>
    /// Raises an OnScroll event.
    /// </summary>
    /// <param name="sb">A enumeration constant that indicates what type of scroll bar caused the scroll to.</param>
    protected virtual void OnScroll(ScrollBars sb)
    {
      // Invalidates the whole control; with the default ScrollableRectangle that full-size dirty
      // rectangle makes SetScrollPosition's second CheckDirtyRegions fail, so the scroll falls
      // back to a full repaint.
      Invalidate();
    }
    /// <summary>
    /// Raises the OnScrollTip event.
    /// </summary>
    protected virtual void OnScrollTip(int newValue)
    {
    }
    /// <summary>
    /// Gets rectangle inside control,
    /// in which scrolling is performed. 
    /// By default returns ClientRectangle property.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Rectangle ScrollableRectangle
    {
      get
      {
        return ClientRectangle;
      }
    }
    /// <summary>
    /// Gets rectangle inside control,
    /// in which scrolling will be performed at the moment.
    /// </summary>
    /// <param name="dx">Delta x to scroll.</param>
    /// <param name="dy">Delta y to scroll.</param>
    /// <returns>Scrolling rectangle.</returns>
    protected virtual Rectangle BuildScrollableRectangle(int dx, int dy)
    {
      // Derived types may narrow the area based on the pending deltas; the default ignores them.
      return ScrollableRectangle;
    }
    /// <summary>
    /// Performs the work of setting the specified bounds of this control. 
    /// </summary>
    /// <param name="x">The new left property of the control. </param>
    /// <param name="y">The new top property of the control. </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetClientSizeCore(int x, int y)
    {
      // Grows the requested size by a bar's thickness when the content overflows, so the bar fits
      // without shrinking the client area. The horizontal check uses the original x, and the
      // vertical check uses the already enlarged y. Example: scroll width 800 with x = 600 adds
      // the horizontal bar height to y.
      if (_scrollSize.Width > x)
        y += SystemInformation.HorizontalScrollBarHeight;
      if (_scrollSize.Height > y)
        x += SystemInformation.VerticalScrollBarWidth;
      base.SetClientSizeCore(x, y);
    }
    /// <summary>
    /// Invalidates the specified region of the control (adding it to the control's update region, which is the area that will be repainted at the next paint operation), 
    /// and causes a paint message to be sent to the control. 
    /// </summary>
    /// <param name="e">An <see cref="T:System.Windows.Forms.InvalidateEventArgs"/> that contains the event data. </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void OnInvalidated(InvalidateEventArgs e)
    {
      // While ScrollWindow is in use, every invalidation is recorded as dirty; those made during
      // OnScroll are also kept in _invalidRectangles so they can be moved along with the scrolled
      // pixels.
      if (UseScrollWindow)
      {
        if (_settingScrollPos)
          SetInvalid(e.InvalidRect);
        SetDirty(e.InvalidRect);
      }
      base.OnInvalidated(e);
    }
    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.SizeChanged"></see> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data. </param>
    protected override void OnSizeChanged(EventArgs e)
    {
      // Ignored entirely, including the SizeChanged event, while ScrollSize adjusts the bars;
      // otherwise the extent is reapplied for the new size before the event is raised.
      if (!_settingScrollSize)
      {
        ScrollSize = _scrollSize;
        base.OnSizeChanged(e);
      }
    }
    /// <summary>
    /// Raises the HandleCreated event.
    /// </summary>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      // Only one pending item is replayed: a pending size wins, and a native ScrollSize run ends
      // by calling SetScrollPosition anyway.
      if (_updateScrollSizeAfterHandleCreation)
      {
        ScrollSize = _scrollSize;
        _updateScrollSizeAfterHandleCreation = false;
      }
      else 
      if (_updateScrollPositionAfterHandleCreation)
      {
        SetScrollPosition(_scrollPos);
        _updateScrollPositionAfterHandleCreation = false;
      }
    }
    /// <summary>
    /// Raises the MouseWheel event.
    /// </summary>
    /// <param name="e">A MouseEventArgs that contains the event data.</param>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      // Example: Delta 120 with 3 wheel lines gives 3; a finer Delta of 30 gives 0 and falls back
      // to ±1, so every wheel event moves at least one step. Shift then multiplies the step by 10.
      int delta = e.Delta * SystemInformation.MouseWheelScrollLines / 120;
      if (delta == 0)
        delta = Math.Sign(e.Delta);
      if ((ModifierKeys & Keys.Shift) != 0)
        delta *= 10;
      Point oldpos = ScrollPosition;
      bool horz = false;
      Point newpos = ScrollPosition;
      // Ctrl scrolls horizontally. A positive wheel delta adds to the negative offset and moves
      // toward the start: Y = -100, delta 3 and small change 10 give -70 before clamping.
      if ((ModifierKeys & Keys.Control) != 0)
      {
        oldpos.X += delta * _smallChange.Width;
        horz = true;
      }
      else
        oldpos.Y += delta * _smallChange.Height;
      ScrollPosition = oldpos;
      // Handled is set only when the position actually changed after clamping, so at the end of
      // the range the event stays unhandled.
      if ((!horz && newpos.Y != ScrollPosition.Y) || (horz && newpos.X != ScrollPosition.X))
      {
        HandledMouseEventArgs handledArgs = e as HandledMouseEventArgs;
        if (handledArgs != null)
          handledArgs.Handled = true;
      }
      base.OnMouseWheel(e);
    }
    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.ClientSizeChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnClientSizeChanged(EventArgs e)
    {
      // Suppressed while ScrollSize adjusts bars, because ScrollSize raises it once itself after
      // the bars settle.
      if (!_settingScrollSize)
        base.OnClientSizeChanged(e);
    }
    /// <summary>
    /// See MSDN documentation.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        cp.Style |= Win32.WS_CLIPSIBLINGS | Win32.WS_CLIPCHILDREN;

        // FixedSingle and XpThemes use a one-pixel window border, and for XpThemes NcPaint also
        // draws a flat border; Light3D and Fixed3D map to static and client edges, and other
        // values add no border.
        switch (_borderStyle)
        {
          case BorderStyleEnum.FixedSingle:
          case BorderStyleEnum.XpThemes:
            cp.Style |= Win32.WS_BORDER;
            break;
          case BorderStyleEnum.Light3D:
            cp.ExStyle |= Win32.WS_EX_STATICEDGE;
            break;
          case BorderStyleEnum.Fixed3D:
            cp.ExStyle |= Win32.WS_EX_CLIENTEDGE;
            break;
        }
        return cp;
      }
    }
    /// <summary>
    /// See MSDN documentation.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void WndProc(ref Message m)
    {
      // Most non-client and mouse messages go to default processing first and then to the theme
      // bars, which may adjust the result (client size, hit test) for their own bars.
      switch (m.Msg)
      {
        case Win32.WM_NCCALCSIZE:
          {
            base.WndProc(ref m);
            if (_themeScrollBars != null)
              _themeScrollBars.NcCalcSize(ref m);
          }
          return;

        case Win32.WM_NCHITTEST:
          {
            base.WndProc(ref m);
            if (_themeScrollBars != null)
              _themeScrollBars.NcHitTest(ref m);
          }
          return;
        case Win32.WM_NCPAINT:
          {
            NcPaint(ref m);
            return;
          }
        case Win32.WM_NCMOUSEHOVER:
          {
            base.WndProc(ref m);
            if (_themeScrollBars != null)
              _themeScrollBars.NcMouseHover(ref m);
            return;
          }
        case Win32.WM_MOUSEMOVE:
          {
            base.WndProc(ref m);
            if (_themeScrollBars != null)
              _themeScrollBars.MouseMove(ref m);
            return;
          }
        case Win32.WM_NCMOUSEMOVE:
          {
            base.WndProc(ref m);
            if (_themeScrollBars != null)
              _themeScrollBars.NcMouseMove(ref m);
            return;
          }
        case Win32.WM_NCMOUSELEAVE:
          {
            base.WndProc(ref m);
            if (_themeScrollBars != null)
              _themeScrollBars.NcMouseLeave(ref m);
            return;
          }
        // With theme bars in use, a non-client left click is handled entirely by them; otherwise
        // it falls through to default processing.
        case Win32.WM_NCLBUTTONDOWN:
          {
            if (_themeScrollBars != null && _themeScrollBars.Use)
            {
              _themeScrollBars.NcLButtonDown(ref m);
              return;
            }
          }
          break;
        case Win32.WM_LBUTTONUP:
          {
            base.WndProc(ref m);
            _themeScrollBars.LButtonUp(ref m);
          }
          return;

        case Win32.WM_THEMECHANGED:
          OnThemeChanged();
          break;
        case Win32.WM_IME_STARTCOMPOSITION:
          OnImeStartComposition();
          break;
        case Win32.WM_HSCROLL:
        case Win32.WM_VSCROLL:
          // Scroll messages arriving while a position is being applied are dropped, since
          // SetScrollPosition is itself moving the bars; none of them reach default processing.
          if (!_settingScrollPos)
            HandleScrollMessage(m);
          return;
        case Win32.WM_MOUSEWHEEL:
          // Ctrl+wheel scrolls horizontally; the wheel is handled here only when the bar for that
          // direction is enabled, otherwise default processing runs.
          bool hWheel = (ModifierKeys & Keys.Control) != 0;
          if ((!hWheel && _sbVert) || (hWheel && _sbHorz))
          {
            int xPos = Win32.GET_X_LPARAM(m.LParam);
            int yPos = Win32.GET_Y_LPARAM(m.LParam);
            int pos = Win32.GET_WHEEL_DELTA_WPARAM(m.WParam);
            OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0,
              xPos, yPos, pos));
            return;
          }
          break;
        case Win32.WM_GETDLGCODE:
          m.Result = new IntPtr(0x81);
          return;
      }
      base.WndProc(ref m);
      // Once default WM_PAINT processing has run, the dirty areas count as repainted.
      if (m.Msg == Win32.WM_PAINT)
      {
        ClearDirtyRegions();
      }
    }
    /// <summary>
    /// For XpThemes borders the bars are painted first and the flat frame drawn over them; for
    /// other styles default painting runs first and the theme bars paint on top. Result 1 marks the
    /// message handled.
    /// </summary>
    private void NcPaint(ref Message m)
    {
      IntPtr hdc = IntPtr.Zero;
      if (BorderStyle == BorderStyleEnum.XpThemes)
      {
        if (_themeScrollBars != null && _themeScrollBars.Use)
        {
          hdc = GetHdcFromMessage(ref m);
          _themeScrollBars.NcPaint(hdc);
        }
        else
        {
          // Native bars are painted by default processing only when at least one bar is enabled.
          if ((_sbHorz || _sbVert))
            base.WndProc(ref m);

          hdc = GetHdcFromMessage(ref m);
        }
        DrawFlatNCBorder(hdc);
        ReleaseHdc(ref m, hdc);
      }
      else
      {
        base.WndProc(ref m);
        hdc = GetHdcFromMessage(ref m);
        if (_themeScrollBars != null)
          _themeScrollBars.NcPaint(hdc);
        ReleaseHdc(ref m, hdc);
      }
      m.Result = (IntPtr)1;
    }
    /// <summary>
    /// WParam carries the frame's update region; per WM_NCPAINT a value of 1 means the whole frame,
    /// and then the plain window DC is used instead.
    /// </summary>
    private IntPtr GetHdcFromMessage(ref Message m)
    {
      IntPtr hrgn = m.WParam;
      IntPtr hdc = Win32.GetDCEx(m.HWnd, hrgn, Win32.DCX_WINDOW | Win32.DCX_CLIPSIBLINGS | Win32.DCX_PARENTCLIP | Win32.DCX_INTERSECTRGN);
      if (m.WParam == (IntPtr)1)
        hdc = Win32.GetWindowDC(m.HWnd);
      return hdc;
    }
    /// <summary>
    /// Reads the current and track positions, asks OnChangeScrollBarPosition for the new one,
    /// records thumb-drag state, and if the position changed writes the bar and converts both bar
    /// positions into the negated ScrollPosition.
    /// </summary>
    private void HandleScrollMessage(Message m)
    {
      uint idBar = (uint)((m.Msg == Win32.WM_VSCROLL) ? 1u : 0);
      int pos = GetScrollPos(idBar);
      int trackPos = GetTrackPos(idBar);
      // The low word of wParam holds the scroll code.
      int scrollCode = Convert.ToInt32((long)m.WParam & 0xFFFF);
      int newpos = OnChangeScrollBarPosition(scrollCode, idBar == Win32.SB_VERT, pos, trackPos);
      switch ((uint)scrollCode)
      {
        case Win32.SB_THUMBPOSITION:
          if (idBar == Win32.SB_VERT)
            _vScrollBarHeldByMouse = false;
          else if (idBar == Win32.SB_HORZ)
            _hScrollBarHeldByMouse = false;
          else if (idBar == Win32.SB_BOTH)
          {
            _vScrollBarHeldByMouse = false;
            _hScrollBarHeldByMouse = false;
          }
          break;
        case Win32.SB_THUMBTRACK:
          if (idBar == Win32.SB_VERT)
          {
            // Scroll tips are shown only while dragging the vertical bar.
            _vScrollBarHeldByMouse = true;
            if (ScrollTipsInternal)
              UpdateScrollTip(trackPos);
          }
          else if (idBar == Win32.SB_HORZ)
            _hScrollBarHeldByMouse = true;
          else if (idBar == Win32.SB_BOTH)
          {
            _vScrollBarHeldByMouse = true;
            _hScrollBarHeldByMouse = true;
          }
          break;
        case Win32.SB_ENDSCROLL:
          if (_scrollTip != null && _scrollTip.Visible)
            _scrollTip.Visible = false;
          break;
      }
      // Example: vertical bar at 40, line down with small change 10 gives 50, the bar is set to 50
      // and ScrollPosition.Y becomes -50. The position is reread from the bar, so any clamping
      // there wins over newpos.
      if (newpos != pos)
      {
        SetScrollPos(idBar, newpos);
        Point p = _scrollPos;
        if (_sbHorz)
          p.X = -GetScrollPos(Win32.SB_HORZ);
        if (_sbVert)
          p.Y = -GetScrollPos(Win32.SB_VERT);
        ScrollPosition = p;
      }
    }
    /// <summary>
    /// Called when scroll bar position changed.
    /// </summary>
    /// <param name="cmd">A command that requests a scroll bar update.</param>
    /// <param name="verticalBar">if set to <c>true</c> vertical bar handled; <c>false</c> if horizontal one.</param>
    /// <param name="curPos">The current pos.</param>
    /// <param name="trackPos">The position that the scroll box has been dragged to.</param>
    protected virtual int OnChangeScrollBarPosition(int cmd, bool verticalBar, int curPos, int trackPos)
    {
      // Bottom returns int.MaxValue and relies on the bar clamping it to its maximum. With thumb
      // tracking off, dragging keeps the current position and only the release (SB_THUMBPOSITION)
      // moves. Right-to-left reverses horizontal line and page steps; a page is one scrollable
      // rectangle height or width.
      switch ((uint)cmd)
      {
        case Win32.SB_TOP:
          return 0;
        case Win32.SB_BOTTOM:
          return int.MaxValue;
        case Win32.SB_THUMBPOSITION:
          return trackPos;
        case Win32.SB_THUMBTRACK:
          if (!_thumbTrack)
            return curPos;
          return trackPos;
        case Win32.SB_LINEUP:
          return verticalBar ? curPos - _smallChange.Height : curPos - (Rtl ? -_smallChange.Width : _smallChange.Width);
        case Win32.SB_LINEDOWN:
          return verticalBar ? curPos + _smallChange.Height : curPos + (Rtl ? -_smallChange.Width : _smallChange.Width);
        case Win32.SB_PAGEUP:
          return verticalBar ? curPos - ScrollableRectangle.Height : curPos - (Rtl ? -ScrollableRectangle.Width : ScrollableRectangle.Width);
        case Win32.SB_PAGEDOWN:
          return verticalBar ? curPos + ScrollableRectangle.Height : curPos + (Rtl ? -ScrollableRectangle.Width : ScrollableRectangle.Width);
        case Win32.SB_ENDSCROLL:
          return curPos;
      }
      return curPos;
    }
    private Rectangle GetVisibleRectangle(Control control, Rectangle rect)
    {
      // Clips to the control's client area, then to every ancestor's client area, then to the
      // screen's working area. With several monitors, a rectangle not wholly inside this control's
      // screen yields Empty, whose zero width makes SetScrollPosition fall back to Invalidate.
      Screen screen = Screen.FromControl(this);
      if (screen == null)
        return Rectangle.Empty;
      Rectangle rc = Rectangle.Intersect(control.ClientRectangle, rect);
      rc = GetParentVisibleRectangle(control, rc);
      Rectangle rcScreen = RectangleToScreen(rc);
      if (!screen.WorkingArea.Contains(rcScreen))
      {
        if (Screen.AllScreens.Length > 1)
          return Rectangle.Empty;
        rcScreen = Rectangle.Intersect(screen.WorkingArea, rcScreen);
        return RectangleToClient(rcScreen);
      }
      return rc;
    }
    private Rectangle GetParentVisibleRectangle(Control control, Rectangle rect)
    {
      // Recursively shifts the rectangle into the parent's coordinates, intersects it with the
      // parent's client area, and shifts it back; for a maximized MDI child, negative offsets are
      // treated as zero.
      Control parent = control.Parent;
      if (parent != null)
      {
        int x = control.Bounds.X;
        int y = control.Bounds.Y;
        if (parent is MdiClient)
        {
          Form form = control as Form;
          if (form != null && form.WindowState == FormWindowState.Maximized)
          {
            x = Math.Max(0, x);
            y = Math.Max(0, y);
          }
        }
        rect.Offset(x, y);
        rect = GetParentVisibleRectangle(parent, Rectangle.Intersect(parent.ClientRectangle, rect));
        rect.Offset(-x, -y);
      }
      return rect;
    }
    private void SetScrollPosition(Point value)
    {
      if (IsHandleCreated)
      {
        // Recorded before the cancel check, so it keeps the requested value even when the scroll
        // is cancelled.
        _supposedScrollPosition = value;
        CancelEventArgs ce = new CancelEventArgs();
        // BeforeScroll and AfterScroll hooks run only when the requested value differs from the
        // stored one; a cancel returns before anything else changes.
        bool raiseEvent = (_scrollPos != value);
        if (raiseEvent)
          OnBeforeScroll(ce);
        if (ce.Cancel)
          return;
        if (_updateCount > 0)
        {
          _scrollPos = value;
          return;
        }
        // Bars take positive offsets, so the point is negated; reading the bars back gives the
        // clamped effective position, so a request of Y = -5000 comes back as the bar's maximum.
        SetScrollPos(Win32.SB_HORZ, -value.X);
        SetScrollPos(Win32.SB_VERT, -value.Y);
        int posX = GetScrollPos(Win32.SB_HORZ);
        int posY = GetScrollPos(Win32.SB_VERT);
        // A disabled bar cannot clamp, so its offset is clamped here to between 0 and scroll size
        // minus client size. Example: width 1000, client 400, X = -700 gives posX 600 and X =
        // -600.
        if (!_sbHorz)
        {
          posX = Math.Min(-value.X, _scrollSize.Width - ClientSize.Width);
          if (posX < 0)
            posX = 0;
        }
        if (!_sbVert)
        {
          posY = Math.Min(-value.Y, _scrollSize.Height - ClientSize.Height);
          if (posY < 0)
            posY = 0;
        }
        Point newPos = new Point(-posX, -posY);
        if (newPos == _scrollPos)
          return;
        int deltaX = newPos.X - _scrollPos.X;
        int deltaY = newPos.Y - _scrollPos.Y;
        Win32.RECT r = (Win32.RECT)Rectangle.Empty;
        // ScrollWindow is skipped with a background image or right-to-left layout, and below also
        // when the visible area is empty, when the delta is at least the visible size so no pixels
        // could be reused, or when dirty regions are too many or too large.
        bool useScrollWindow = UseScrollWindow && BackgroundImage == null && !Rtl;
        if (useScrollWindow)
        {
          r = (Win32.RECT)(ScrollableVisibleRectangle = GetVisibleRectangle(this, BuildScrollableRectangle(deltaX, deltaY)));
          if (r.Width <= 0)
            useScrollWindow = false;
        }
        if (useScrollWindow)
        {
          if (Math.Abs(deltaX) >= r.Width || Math.Abs(deltaY) >= r.Height)
            useScrollWindow = false;
          else
            useScrollWindow = CheckDirtyRegions((Rectangle)r);
        }
        // With child controls present, pending paints are flushed before the pixels are shifted.
        if (useScrollWindow && Controls.Count > 0)
          Update();
        // During OnScroll, invalidations are also kept as invalid rectangles, and UseScrollWindow
        // reflects this scroll's choice.
        _settingScrollPos = true;
        _scrollPos = newPos;
        _invalidRectangles.Clear();
        bool oldUseScrollWindow = UseScrollWindow;
        UseScrollWindow = useScrollWindow;
        if (deltaX != 0 && deltaY != 0)
          OnScroll(System.Windows.Forms.ScrollBars.Both);
        else if (deltaX != 0)
          OnScroll(System.Windows.Forms.ScrollBars.Horizontal);
        else if (deltaY != 0)
          OnScroll(System.Windows.Forms.ScrollBars.Vertical);
        _settingScrollPos = false;
        // If OnScroll left UseScrollWindow unchanged, the original setting is restored; if
        // OnScroll changed it, the new value is kept.
        if (useScrollWindow == UseScrollWindow)
          UseScrollWindow = oldUseScrollWindow;
        // Rechecked because invalidations made inside OnScroll may have added too many or too
        // large dirty areas.
        if (useScrollWindow)
          useScrollWindow = CheckDirtyRegions((Rectangle)r);
        if (Visible)
        {
          if (useScrollWindow)
          {
            if (Rtl)
              deltaX = -deltaX;
            Win32.ScrollWindow(Handle, ref r, deltaX, deltaY);
            // Rectangles invalidated during OnScroll are moved by the same delta as the pixels, so
            // the dirty list matches where they now are.
            for (int i = 0; i < _invalidRectangles.Count; i++)
            {
              Rectangle rc = _invalidRectangles[i];
              rc.Offset(deltaX, deltaY);
              SetDirty(rc);
            }
            _scrollingPerformed = true;
            // Narrows r to the strip the shift uncovered. Example with r at 0,0,400,300: deltaY =
            // 20 gives the strip from top 0 to 20, and deltaY = -20 sets top to 280, giving 280 to
            // 300; horizontal deltas work the same way.
            if (deltaX > 0)
              r.right = r.left + deltaX;
            if (deltaY > 0)
              r.bottom = r.top + deltaY;
            if (deltaX < 0)
              r.left = r.Width + deltaX;
            if (deltaY < 0)
              r.top = r.Height + deltaY;
            // Calls OnInvalidated directly, so the uncovered strip is recorded as dirty and
            // Invalidated is raised without issuing another invalidation here.
            OnInvalidated(new InvalidateEventArgs((Rectangle)r));
          }
          else
          {
            Invalidate();
          }
        }
        if (raiseEvent)
          OnAfterScroll(ce);
        // Clearing the cache makes ScrollableVisibleRectangle recompute on the next scroll.
        _lastScrollVisibleRectangle = null;
        LastScrollPosition = ScrollPosition;
      }
      else
      {
        _updateScrollPositionAfterHandleCreation = true;
        _scrollPos = value;
      }
    }
    internal virtual void OnBeforeScroll(CancelEventArgs e)
    {
    }
    internal virtual void OnAfterScroll(CancelEventArgs e)
    {
    }
    private void CreateScrollTip()
    {
      // Styled like a system tooltip with info colors and the menu font; any exception during
      // creation is swallowed.
      try
      {
        _scrollTip = new PopUpControl();
        _scrollTip.Enabled = false;
        _scrollTip.Visible = false;
        _scrollTip.BackColor = SystemColors.Info;
        _scrollTip.ForeColor = SystemColors.InfoText;
        _scrollTip.Font = SystemInformation.MenuFont;
      }
      catch
      {
        //just ignore exception
      }
    }
    private void UpdateScrollTip(int trackPos)
    {
      if (_scrollTip == null)
        return;
      // OnScrollTip gives derived types a chance to set the tip text for the track position; null
      // or empty text hides the tip.
      OnScrollTip(trackPos);
      if (_scrollTipText == null || _scrollTipText.Length == 0)
      {
        _scrollTip.Visible = false;
        return;
      }
      // Only when the text changes are tabs turned into four spaces and the popup resized to its
      // label.
      if (_scrollTip.Label.Text != _scrollTipText)
      {
        _scrollTip.Visible = false;
        _scrollTip.Label.Text = _scrollTipText.Replace("\t", new String(' ', 4));
        _scrollTip.Label.AutoSize = true;
        _scrollTip.ClientSize = _scrollTip.Label.Size;
      }
      Point pt = MousePosition;
      // Placed at pointer height beside the client area's right edge: left of it when the pointer
      // is past that edge, otherwise one bar width plus 5 pixels to the right; right-to-left
      // mirrors this against the left edge.
      Point pos = PointToScreen(new Point(ClientSize.Width, 0));
      pos.Y = pt.Y - _scrollTip.Height / 2;
      int width = SystemInformation.VerticalScrollBarWidth;
      if (pt.X > pos.X)
        pos.X -= _scrollTip.Width + 5;
      else
        pos.X += width + 5;
      if (Rtl)
      {
        int x = PointToScreen(Point.Empty).X;
        pos.X = pt.X > x ? x - _scrollTip.Width - 5 - width : x + 5;
      }
      // Moves only when the summed x and y distance exceeds 10 pixels; a shift of (4,5) sums to 9
      // and leaves the tip where it is.
      if (Math.Abs(pos.X - _lastTipPosition.X) + Math.Abs(pos.Y - _lastTipPosition.Y) > c_maxRcInvalidCapacity)
      {
        _scrollTip.Location = pos;
        _lastTipPosition = pos;
      }
      Form form = TopLevelControl as Form;
      if (form != null && form.IsHandleCreated)
      {
        // Sets the popup's owner to the top-level form, then shows it without activation so focus
        // stays in the form.
        Win32.SetWindowLong(_scrollTip.Handle, Win32.GWL_HWNDPARENT, form.Handle);
      }
      _scrollTip.ShowNoActivate();
    }
    private int GetScrollSize(uint nBar)
    {
      return Win32.GetScrollRange(Handle, nBar);
    }
    private int GetScrollPos(uint nBar)
    {
      int pos = 0;
      // Native horizontal positions are mirrored in right-to-left layout as range minus position,
      // so callers see the same logical offset; range 1000 with native 300 gives 700. Negative
      // results become 0.
      if (_themeScrollBars == null || !_themeScrollBars.Use)
      {
        pos = Win32.GetScrollPos(Handle, nBar);
        if (nBar == Win32.SB_HORZ && Rtl)
          pos = Win32.GetScrollRange(Handle, nBar) - pos;
      }
      else
      {
        if (nBar == Win32.SB_VERT)
          pos = _themeScrollBars.VerticalPosition;
        else if (nBar == Win32.SB_HORZ)
          pos = _themeScrollBars.HorizontalPosition;
      }
      if (pos < 0)
        pos = 0;
      return pos;
    }
    private int SetScrollPos(uint nBar, int pos)
    {
      // Mirrors horizontal positions in right-to-left layout the same way GetScrollPos does; the
      // theme path returns the previous position.
      if (_themeScrollBars == null || !_themeScrollBars.Use)
      {
        if (nBar == Win32.SB_HORZ && Rtl)
          pos = Win32.GetScrollRange(Handle, nBar) - pos;
        return Win32.SetScrollPos(Handle, nBar, pos);
      }
      int oldVal = 0;
      if (nBar == Win32.SB_VERT)
      {
        oldVal = _themeScrollBars.VerticalPosition;
        _themeScrollBars.VerticalPosition = pos;
      }
      else if (nBar == Win32.SB_HORZ)
      {
        oldVal = _themeScrollBars.HorizontalPosition;
        _themeScrollBars.HorizontalPosition = pos;
      }
      return oldVal;
    }
    private int GetTrackPos(uint nBar)
    {
      int pos = 0;
      if (_themeScrollBars == null || !_themeScrollBars.Use)
      {
        pos = Win32.GetTrackPos(Handle, nBar);
        if (nBar == Win32.SB_HORZ && Rtl)
          pos = Win32.GetScrollRange(Handle, nBar) - pos;
      }
      else
      {
        if (nBar == Win32.SB_VERT)
          pos = _themeScrollBars.VerticalTrackPosition;
        else if (nBar == Win32.SB_HORZ)
          pos = _themeScrollBars.HorizontalTrackPosition;
      }
      return pos;
    }
    private int UpdateScrollSize(uint nBar, int size, int pageSize)
    {
      // A disabled bar always gets size 0 and is never forced; a forced bar reset with zero size
      // and page, as in ScrollSize's first pass, gets 10 and 10 so it has a nonzero range.
      bool forceScrollBars = ForceScrollBars;
      if (!_sbHorz && nBar == Win32.SB_HORZ || !_sbVert && nBar == Win32.SB_VERT)
      {
        size = 0;
        forceScrollBars = false;
      }
      if (forceScrollBars && size == 0 && pageSize == 0)
        size = pageSize = c_maxRcInvalidCapacity;
      return Win32.UpdateScrollSize(Handle, nBar, size, pageSize, forceScrollBars);
    }
    /// <summary>
    /// Gets or sets whether the control should scroll as the user drags the scrollbar thumb.
    /// </summary>
    /// <value>Boolean value. Default is <c>True</c>.</value>
    [C1Description("ScrollTrack", "Gets or sets whether the control should scroll as the user drags the scrollbar thumb."), DefaultValue(true), C1Category("Behavior")]
    [Browsable(false), Obsolete("Use the ScrollOptions property instead."), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ScrollTrack
    {
      get
      {
        // With false, SB_THUMBTRACK keeps the current position and only the thumb release moves
        // the content.
        return ScrollTrackInternal;
      }
      set
      {
        ScrollTrackInternal = value;
      }
    }
    /// <summary>
    /// Gets or sets whether the control should display tooltips as the user scrolls vertically.
    /// </summary>
    /// <value>Boolean value. Default is <c>False</c>.</value>
    [C1Description("ScrollTips", "Gets or sets whether the control should display tooltips as the user scrolls vertically."), DefaultValue(false), C1Category("Behavior")]
    [Browsable(false), Obsolete("Use the ScrollOptions property instead."), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ScrollTips
    {
      get
      {
        // Setting true creates the tip popup on first use.
        return ScrollTipsInternal;
      }
      set
      {
        ScrollTipsInternal = value;
      }
    }
    /// <summary>
    /// Gets or sets the text for tooltips as the user scrolls vertically.
    /// </summary>
    [Browsable(false), Obsolete("Use the ShowScrollTip event instead."), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ScrollTipText
    {
      get
      {
        // The same field UpdateScrollTip reads after calling OnScrollTip.
        return _scrollTipText;
      }
      set
      {
        _scrollTipText = value;
      }
    }
  }
}
