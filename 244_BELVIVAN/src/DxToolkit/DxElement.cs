/*
 * Keeps the state and pixel geometry of one node in a tree of drawable elements, packing all
 * boolean state into one flag word. Setters change a local flag and, only when it really flipped,
 * derive the effective state (IsEnabled, IsVisible, IsHot) from the parent or children and tell
 * the host control, which holds the single hot, pressed, captured and focused element. Size
 * changes go through SetDirty, which climbs to the first ancestor whose size cannot absorb them
 * and asks the host for root layout; Layout then uses CheckLayout to skip unchanged elements.
 * Unhandled key and pointer events bubble to the parent.
 */
namespace BELVIVAN.DxToolkit
{
  using System;

  internal partial class DxElement : IDisposable
  {
    #region Flags

    /// <summary>
    /// Bits of _flags. Visible/IsVisible and Enabled/IsEnabled split the value set on this element
    /// from the effective one, which also needs the parent; IsHot spreads from the hot element to
    /// its ancestors until an isolated element stops it.
    /// </summary>
    internal const uint FLAG_EmptyBounds      = 0x00000001;
    internal const uint FLAG_DirtyLayout      = 0x00000002;
    internal const uint FLAG_LayoutUpdated    = 0x00000004;
    internal const uint FLAG_AutoWidth        = 0x00000008;
    internal const uint FLAG_AutoHeight       = 0x00000010;
    internal const uint FLAG_AutoSized        = 0x00000020;
    internal const uint FLAG_Vertical         = 0x00000040;
    internal const uint FLAG_InverseFlow      = 0x00000080;
    internal const uint FLAG_JustifyToSpread  = 0x00000100;
    internal const uint FLAG_UniformItemWidth = 0x00000200;
    internal const uint FLAG_UniformItemHeight= 0x00000400;
    internal const uint FLAG_TopMost          = 0x00000800;
    internal const uint FLAG_Visible          = 0x00001000;
    internal const uint FLAG_IsVisible        = 0x00002000;
    internal const uint FLAG_OrphanedKeys     = 0x00004000;
    internal const uint FLAG_Enabled          = 0x00008000;
    internal const uint FLAG_IsEnabled        = 0x00010000;
    internal const uint FLAG_Isolated         = 0x00020000;
    internal const uint FLAG_Hot              = 0x00040000;
    internal const uint FLAG_IsHot            = 0x00080000;
    internal const uint FLAG_Capture          = 0x00100000;
    internal const uint FLAG_Pressed          = 0x00200000;
    internal const uint FLAG_Focused          = 0x00400000;
    internal const uint FLAG_InheritedRtl     = 0x00800000;
    internal const uint FLAG_RightToLeft      = 0x01000000;

    #endregion

    private uint _flags;
    private IDxHostControl _hostControl;
    private DxElement _parent;
    private float _targetWidth;
    private float _targetHeight;
    private float _minWidth;
    private float _minHeight;
    /// <summary>
    /// Scale factor of the last layout; children divide their pixel bounds by their parent's value
    /// to report unscaled Left, Top, Width and Height.
    /// </summary>
    private float _lastK;
    private float _width, _height;
    /// <summary>
    /// Pixel rectangle in the parent's space, offset from the parent's top-left corner, as
    /// GetChildBounds and OnPointerEvent show.
    /// </summary>
    private C1.Util.DX.RectF _bounds;

    public DxElement()
    {
      // A new element is visible, enabled, auto-sized, isolated and inheriting direction, with
      // empty bounds; IsVisible and IsEnabled stay off until SetParent attaches it under a parent
      // that has them.
      _flags =
        FLAG_AutoWidth |
        FLAG_InheritedRtl |
        FLAG_AutoHeight |
        FLAG_Enabled |
        FLAG_Visible |
        FLAG_EmptyBounds |
        FLAG_Isolated;
    }

    protected virtual void RemoveChild(DxElement element)
    {
    }

    /// <summary>
    /// Detaches through the parent's RemoveChild override; the base RemoveChild does nothing.
    /// </summary>
    public virtual void Dispose()
    {
      var p = _parent;
      if (p != null)
      {
        p.RemoveChild(this);
      }
    }

    #region Object model

    #region Read-only properties

    public IDxHostControl HostControl
    {
      get { return _hostControl; }
    }

    public DxElement Parent
    {
      get { return _parent; }
    }

    #endregion

    #region State objects

    /// <summary>
    /// Effects go further only on a real change under an effectively enabled parent; under a
    /// disabled parent just the local flag moves, and SetParent later combines both.
    /// </summary>
    public virtual bool Enabled
    {
      get { return GetFlags(FLAG_Enabled); }
      set
      {
        if (SetFlags(FLAG_Enabled, value))
        {
          var p = _parent;
          if (p != null && p.IsEnabled)
          {
            UpdateIsEnabled(value);
            if (IsVisible)
            {
              InvalidateChildren();
              Invalidate();
            }
          }
        }
      }
    }

    public bool IsEnabled
    {
      get { return GetFlags(FLAG_IsEnabled); }
    }

    /// <summary>
    /// An isolated element does not pass IsHot upward. Toggling it while hot pushes the opposite of
    /// the new value into the parent chain, and the returned level (2 full, 1 layers) picks the
    /// redraw.
    /// </summary>
    public bool Isolated
    {
      get { return GetFlags(FLAG_Isolated); }
      set
      {
        if (SetFlags(FLAG_Isolated, value))
        {
          var p = _parent;
          if (p != null)
          {
            if (IsHot)
            {
              switch (p.UpdateIsHot(!value))
              {
                case 1: p.InvalidateLayers();
                  break;
                case 2: p.Invalidate();
                  break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Ignored without a host or while not effectively visible. Becoming hot first clears the
    /// host's previous hot element and its ancestors' IsHot, so one element is hot at a time; an
    /// UpdateIsHot result of 2 means Invalidate and 1 means InvalidateLayers.
    /// </summary>
    public bool Hot
    {
      get { return GetFlags(FLAG_Hot); }
      set
      {
        var host = HostControl;
        if (host != null && IsVisible && SetFlags(FLAG_Hot, value))
        {
          if (value)
          {
            var hot = host.HotElement;
            if (hot != null)
            {
              hot.ClearFlags(FLAG_Hot);
              switch (hot.UpdateIsHot(false))
              {
                case 1: hot.InvalidateLayers();
                  break;
                case 2: hot.Invalidate();
                  break;
              }
            }
            switch (UpdateIsHot(true))
            {
              case 1: InvalidateLayers();
                break;
              case 2: Invalidate();
                break;
            }
            host.HotElement = this;
          }
          else
          {
            switch (UpdateIsHot(false))
            {
              case 1: InvalidateLayers();
                break;
              case 2: Invalidate();
                break;
            }
            host.HotElement = null;
          }
        }
      }
    }

    public bool IsHot
    {
      get { return GetFlags(FLAG_IsHot); }
    }

    /// <summary>
    /// Can be taken only while the host has no capture element, and released at any time; the host
    /// changes only when the flag flips.
    /// </summary>
    public bool Capture
    {
      get { return GetFlags(FLAG_Capture); }
      set
      {
        var host = HostControl;
        if (host != null && IsVisible && (!value || host.CaptureElement == null))
        {
          if (SetFlags(FLAG_Capture, value))
          {
            host.CaptureElement = value ? this : null;
          }
        }
      }
    }

    /// <summary>
    /// Same single-owner rule as Capture; PressRedraw wins over PressRedrawLayers.
    /// </summary>
    public bool Pressed
    {
      get { return GetFlags(FLAG_Pressed); }
      set
      {
        var host = HostControl;
        if (host != null && IsVisible && (!value || host.PressedElement == null))
        {
          if (SetFlags(FLAG_Pressed, value))
          {
            host.PressedElement = value ? this : null;
            if (PressRedraw) Invalidate();
            else if (PressRedrawLayers) InvalidateLayers();
          }
        }
      }
    }

    /// <summary>
    /// Only clears focus; focus is granted by Focus, which may pick an ancestor instead.
    /// </summary>
    public bool Focused
    {
      get { return GetFlags(FLAG_Focused); }
      set
      {
        var host = HostControl;
        if (value == false && host != null)
        {
          if (SetFlags(FLAG_Focused, value))
          {
            host.FocusedElement = null;
            if (FocusRedraw) Invalidate();
            else if (FocusRedrawLayers) InvalidateLayers();
          }
        }
      }
    }

    public float ActualZoom
    {
      get { return _lastK; }
    }

    public bool TopMost
    {
      get { return GetFlags(FLAG_TopMost); }
      set
      {
        if (SetFlags(FLAG_TopMost, value))
        {
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Turning inheritance on copies the parent's current direction at once; turning it off keeps
    /// the present value.
    /// </summary>
    public bool InheritedRtl
    {
      get { return GetFlags(FLAG_InheritedRtl); }
      set
      {
        if (SetFlags(FLAG_InheritedRtl, value) && value)
        {
          var p = _parent;
          if (p != null) InnerSetRtl(p.RightToLeft);
        }
      }
    }

    /// <summary>
    /// An explicit value stops inheritance, so SetParent no longer overrides it.
    /// </summary>
    public bool RightToLeft
    {
      get { return GetFlags(FLAG_RightToLeft); }
      set
      {
        ClearFlags(FLAG_InheritedRtl);
        InnerSetRtl(value);
      }
    }

    private void InnerSetRtl(bool value)
    {
      if (GetFlags(FLAG_RightToLeft) != value)
      {
        UpdateRightToLeft(value);
      }
    }

    /// <summary>
    /// Acts further only under an effectively visible parent: hiding frees device resources before
    /// UpdateIsVisible drops press, capture, focus and hot, and the parent re-lays out because it
    /// gains or loses an item.
    /// </summary>
    public virtual bool Visible
    {
      get { return GetFlags(FLAG_Visible); }
      set
      {
        if (SetFlags(FLAG_Visible, value))
        {
          var p = _parent;
          if (p != null && p.IsVisible)
          {
            if (!value) DiscardDeviceResources();
            UpdateIsVisible(value);
            p.SetDirty();
          }
        }
      }
    }

    public bool IsVisible
    {
      get { return GetFlags(FLAG_IsVisible); }
    }

    /// <summary>
    /// Assigning turns AutoWidth off; the parent is marked dirty if that flag was cleared or the
    /// value differs, so assigning the current value to an auto element still triggers layout.
    /// </summary>
    public float TargetWidth
    {
      get { return _targetWidth; }
      set
      {
        if (SetFlags(FLAG_AutoWidth, false) || _targetWidth != value)
        {
          _targetWidth = value;
          var p = _parent;
          if (p != null) p.SetDirty();
        }
      }
    }

    public float TargetHeight
    {
      get { return _targetHeight; }
      set
      {
        if (SetFlags(FLAG_AutoHeight, false) || _targetHeight != value)
        {
          _targetHeight = value;
          var p = _parent;
          if (p != null) p.SetDirty();
        }
      }
    }

    /// <summary>
    /// Only true acts: the target resets to 0 and the parent re-lays out if auto was off. Setting
    /// false does nothing; assigning TargetWidth turns auto off.
    /// </summary>
    public bool AutoWidth
    {
      get { return GetFlags(FLAG_AutoWidth); }
      set
      {
        if (value)
        {
          _targetWidth = 0;
          var p = _parent;
          if (SetFlags(FLAG_AutoWidth, true) && p != null)
          {
            p.SetDirty();
          }
        }
      }
    }

    public bool AutoHeight
    {
      get { return GetFlags(FLAG_AutoHeight); }
      set
      {
        if (value)
        {
          _targetHeight = 0;
          var p = _parent;
          if (SetFlags(FLAG_AutoHeight, true) && p != null)
          {
            p.SetDirty();
          }
        }
      }
    }

    public float MinWidth
    {
      get { return _minWidth; }
      set
      {
        if (_minWidth != value)
        {
          _minWidth = value;
          var p = _parent;
          if (p != null) p.SetDirty();
        }
      }
    }

    public float MinHeight
    {
      get { return _minHeight; }
      set
      {
        if (_minHeight != value)
        {
          _minHeight = value;
          var p = _parent;
          if (p != null) p.SetDirty();
        }
      }
    }

    #endregion

    #region Layout

    /// <summary>
    /// Pixel bounds are scaled back by the parent's last k, or DxConst.DpiK for a root; e.g. a
    /// pixel left of 30 under a parent laid out at k = 1.5 gives 20.
    /// </summary>
    public float Left { get { return _bounds.Left / ((_parent != null) ? _parent._lastK : DxConst.DpiK); } }
    public float Top { get { return _bounds.Top / ((_parent != null) ? _parent._lastK : DxConst.DpiK); } }
    public float Right { get { return _bounds.Right / ((_parent != null) ? _parent._lastK : DxConst.DpiK); } }
    public float Bottom { get { return _bounds.Bottom / ((_parent != null) ? _parent._lastK : DxConst.DpiK); } }
    public float Width { get { return _width; } }
    public float Height { get { return _height; } }

    public bool EmptyBounds { get { return GetFlags(FLAG_EmptyBounds); } }

    public float PixelLeft { get { return _bounds.Left; } }
    public float PixelTop { get { return _bounds.Top; } }
    public float PixelRight { get { return _bounds.Right; } }
    public float PixelBottom { get { return _bounds.Bottom; } }
    public float PixelWidth { get { return _bounds.Width; } }
    public float PixelHeight { get { return _bounds.Height; } }

    #endregion

    /// <summary>
    /// Hidden elements request nothing; ancestors hear of it through ContentInvalidated and the
    /// host repaints.
    /// </summary>
    public void Invalidate()
    {
      if (GetFlags(FLAG_IsVisible))
      {
        var p = _parent;
        if (p != null)
        {
          p.ContentInvalidated();
        }
        var host = _hostControl;
        if (host != null)
        {
          host.Invalidate();
        }
      }
    }

    /// <summary>
    /// Only the parent of the nearest DxScrollViewer ancestor gets ContentInvalidated; with no such
    /// ancestor, or nothing above it, just the host repaints.
    /// </summary>
    public void InvalidateLayers()
    {
      if (GetFlags(FLAG_IsVisible))
      {
        DxElement p = _parent;
        while (p != null)
        {
          if (p is DxScrollViewer)
          {
            p = p.Parent;
            if (p == null) break;
            p.ContentInvalidated();
            break;
          }
          p = p.Parent;
        }
        var host = _hostControl;
        if (host != null)
        {
          host.Invalidate();
        }
      }
    }

    /// <summary>
    /// Walks from this element upward to the first Focusable one. If it already has focus only host
    /// focus is ensured; otherwise the old element loses its flag and redraws, and the new one
    /// takes the flag, the host slot and a redraw. Returns false with no host, when hidden, or when
    /// no element in the chain is focusable.
    /// </summary>
    public bool Focus()
    {
      var host = HostControl;
      if (host != null && IsVisible)
      {
        var c = this;
        do
        {
          if (c.Focusable)
          {
            var old = host.FocusedElement;
            if (old == c)
            {
              host.EnsureHasFocus();
              return true;
            }
            if (old != null)
            {
              old.ClearFlags(FLAG_Focused);
              if (old.FocusRedraw) old.Invalidate();
              else if (old.FocusRedrawLayers) old.InvalidateLayers();
            }
            c.SetFlags(FLAG_Focused);
            host.FocusedElement = c;
            if (c.FocusRedraw) c.Invalidate();
            else if (c.FocusRedrawLayers) c.InvalidateLayers();
            host.EnsureHasFocus();
            return true;
          }
          c = c.Parent;
        }
        while (c != null);
      }
      return false;
    }

    /// <summary>
    /// True for any ancestor, not only the direct parent.
    /// </summary>
    public bool IsParent(DxElement e)
    {
      var p = _parent;
      while (p != null)
      {
        if (p == e) return true;
        p = p.Parent;
      }
      return false;
    }

    /// <summary>
    /// True when this is any ancestor of e; e must be non-null.
    /// </summary>
    public bool IsChild(DxElement e)
    {
      var p = e._parent;
      while (p != null)
      {
        if (p == this) return true;
        p = p.Parent;
      }
      return false;
    }

    /// <summary>
    /// Adds each intermediate ancestor's top-left to move element's bounds into this element's
    /// space; returns false if this is not an ancestor, if the bounds are empty, or, with cropped,
    /// if an ancestor clips the rectangle away. E.g. a child at (5,5) in a panel at (10,20) that
    /// sits under this gives (15,25).
    /// </summary>
    internal bool GetChildBounds(DxElement element, bool cropped, out C1.Util.DX.RectF bounds)
    {
      bounds = C1.Util.DX.RectF.Empty;
      if (element.EmptyBounds) return false;
      var r = element.Bounds;
      var p = element.Parent;
      while (p != this)
      {
        if (p == null) return false;
        var pr = p.Bounds;
        r.Offset(pr.Left, pr.Top);
        if (cropped)
        {
          r.IntersectFast(ref pr);
          if (!r.HasSpace)
          {
            return false;
          }
        }
        p = p.Parent;
      }
      bounds = r;
      return true;
    }

    #endregion

    #region Internals

    /// <summary>
    /// Set by a panel when the child was asked for an auto size; SetDirty climbs past such elements
    /// because their size follows their content.
    /// </summary>
    internal bool AutoSized
    {
      get { return GetFlags(FLAG_AutoSized); }
      set { SetFlags(FLAG_AutoSized, value); }
    }

    /// <summary>
    /// Also clears the dirty flag, so an element given no space is not laid out again until
    /// something marks it dirty.
    /// </summary>
    internal void SetBoundsEmpty()
    {
      _bounds = C1.Util.DX.RectF.Empty;
      _width = 0;
      _height = 0;
      ClearFlags(FLAG_AutoSized | FLAG_DirtyLayout);
      SetFlags(FLAG_EmptyBounds);
    }

    /// <summary>
    /// A rectangle without positive width and height becomes empty; a valid one also fills the
    /// unscaled Width and Height and clears the dirty flag, marking the layout as done.
    /// </summary>
    internal C1.Util.DX.RectF Bounds
    {
      get { return _bounds; }
      set
      {
        if (value.Right <= value.Left || value.Bottom <= value.Top)
        {
          SetBoundsEmpty();
        }
        else
        {
          _bounds = value;
          float k = (_parent != null) ? _parent._lastK : DxConst.DpiK;
          _width = value.Width / k;
          _height = value.Height / k;
          ClearFlags(FLAG_EmptyBounds | FLAG_DirtyLayout);
        }
      }
    }

    /// <summary>
    /// Moves without resizing or touching flags; panels place children this way after setting
    /// Bounds at the origin.
    /// </summary>
    internal void SetPixelX(float value)
    {
      _bounds.X = value;
    }

    internal void SetPixelY(float value)
    {
      _bounds.Y = value;
    }

    #endregion

    /// <summary>
    /// Detaching first releases every host role held, drops effective enabled and visible, then
    /// forgets the host; attaching takes the parent's host and inherited direction, and turns
    /// IsEnabled or IsVisible on only when the parent's effective state and the local flag are both
    /// on.
    /// </summary>
    internal void SetParent(DxElement parent)
    {
      if (parent == null)
      {
        if (Pressed)
        {
          ClearFlags(FLAG_Pressed);
          _hostControl.PressedElement = null;
        }
        if (Capture)
        {
          ClearFlags(FLAG_Capture);
          _hostControl.CaptureElement = null;
        }
        if (Focused)
        {
          ClearFlags(FLAG_Focused);
          _hostControl.FocusedElement = null;
        }
        if (IsHot)
        {
          var host = _hostControl;
          var hot = host.HotElement;
          hot.ClearFlags(FLAG_Hot);
          hot.UpdateIsHot(false);
          host.HotElement = null;
        }
        if (IsEnabled)
        {
          UpdateIsEnabled(false);
        }
        if (IsVisible)
        {
          DiscardDeviceResources();
          UpdateIsVisible(false);
        }
        SetHostControl(null);
      }
      _parent = parent;
      if (parent != null)
      {
        SetHostControl(parent._hostControl);
        if (InheritedRtl)
        {
          InnerSetRtl(parent.RightToLeft);
        }
        if (parent.IsEnabled && Enabled)
        {
          UpdateIsEnabled(true);
        }
        if (parent.IsVisible && Visible)
        {
          UpdateIsVisible(true);
        }
      }
    }

    internal bool DirtyLayout
    {
      get { return GetFlags(FLAG_DirtyLayout); }
    }

    /// <summary>
    /// Marks this element dirty and climbs while the newly marked element is auto-sized or empty,
    /// since its size can change its parent's layout, stopping at the first fixed-size one. Meeting
    /// an element that is already dirty means a layout is pending, so it returns silently;
    /// otherwise content is invalidated and the host updates root layout. Hidden elements do
    /// nothing.
    /// </summary>
    internal void SetDirty()
    {
      if (GetFlags(FLAG_IsVisible))
      {
        var e = this;
        do
        {
          if (e.SetFlags(FLAG_DirtyLayout, true))
          {
            if (e.AnyFlags(FLAG_AutoSized | FLAG_EmptyBounds))
            {
              e = e.Parent;
              continue;
            }
          }
          else
          {
            return;
          }
          break;
        }
        while (e != null);
        ContentInvalidated();
        var host = _hostControl;
        if (host != null)
        {
          host.UpdateRootLayout(false);
        }
      }
    }

    /// <summary>
    /// Returns true, with width and height set to the current pixel size, when nothing is dirty,
    /// auto-sized or empty, k is unchanged, and each request is 0 or equals the current size;
    /// callers then skip layout. Otherwise k is recorded and false is returned. E.g. a 100x40
    /// element asked for (0, 40) gets width 100.
    /// </summary>
    internal bool CheckLayout(ref float width, ref float height, float k)
    {
      if (!AnyFlags(FLAG_AutoSized | FLAG_DirtyLayout | FLAG_EmptyBounds) && _lastK == k)
      {
        var w = _bounds.Width;
        var h = _bounds.Height;
        if ((width == 0 || width == w) &&
            (height == 0 || height == h))
        {
          width = w;
          height = h;
          return true;
        }
      }
      _lastK = k;
      return false;
    }

    /// <summary>
    /// Sets IsHot here and, unless isolated, on each ancestor, returning the strongest redraw need:
    /// 2 for Invalidate, 1 for InvalidateLayers, 0 for none. A 2 from a DxScrollViewer parent
    /// counts as 1.
    /// </summary>
    private int UpdateIsHot(bool value)
    {
      int result = HotRedraw ? 2 : (HotRedrawLayers ? 1 : 0);
      SetFlags(FLAG_IsHot, value);
      var p = _parent;
      if (p != null && !GetFlags(FLAG_Isolated))
      {
        int n = p.UpdateIsHot(value);
        if (n == 2 && p is DxScrollViewer)
        {
          n = 1;
        }
        if (result < n)
        {
          result = n;
        }
      }
      return result;
    }

    /// <summary>
    /// Inherited from ancestors unless overridden; a root gives the arrow.
    /// </summary>
    internal virtual DxCursor Cursor
    {
      get { return (_parent == null) ? DxCursor.Arrow : _parent.Cursor; }
    }

    internal virtual string ToolTipText
    {
      get { return (_parent == null) ? string.Empty : _parent.ToolTipText; }
    }

    #region Overriden by sub-classes

    internal virtual void SetHostControl(IDxHostControl hostControl)
    {
      _hostControl = hostControl;
    }

    /// <summary>
    /// Marks layout dirty because panel layout reads RightToLeft.
    /// </summary>
    internal virtual void UpdateRightToLeft(bool value)
    {
      if (value) SetFlags(FLAG_RightToLeft);
      else ClearFlags(FLAG_RightToLeft);
      SetDirty();
    }

    internal virtual void UpdateIsEnabled(bool value)
    {
      if (value)
      {
        SetFlags(FLAG_IsEnabled);
      }
      else
      {
        ClearFlags(FLAG_IsEnabled);
      }
    }

    /// <summary>
    /// Hiding releases every host role and empties the bounds, so HitTest and layout skip the
    /// element; showing only sets the flag, and the bounds stay empty until the next layout.
    /// </summary>
    internal virtual void UpdateIsVisible(bool value)
    {
      if (value)
      {
        SetFlags(FLAG_IsVisible);
      }
      else
      {
        if (Pressed)
        {
          ClearFlags(FLAG_Pressed);
          _hostControl.PressedElement = null;
        }
        if (Capture)
        {
          ClearFlags(FLAG_Capture);
          _hostControl.CaptureElement = null;
        }
        if (Focused)
        {
          ClearFlags(FLAG_Focused);
          _hostControl.FocusedElement = null;
        }
        if (IsHot)
        {
          var host = _hostControl;
          var hot = host.HotElement;
          hot.ClearFlags(FLAG_Hot);
          hot.UpdateIsHot(false);
          host.HotElement = null;
        }
        ClearFlags(FLAG_IsVisible);
        SetBoundsEmpty();
      }
    }

    internal virtual void DiscardDeviceResources()
    {
    }

    internal virtual void DiscardDeviceIndependentResources()
    {
    }

    internal virtual bool Focusable
    {
      get { return false; }
    }

    internal virtual bool FocusRedraw
    {
      get { return false; }
    }

    internal virtual bool FocusRedrawLayers
    {
      get { return false; }
    }

    /// <summary>
    /// Unhandled key events bubble up until a handler sets Handled or the root is reached.
    /// </summary>
    internal virtual void OnKeyDown(DxKeyEventArgs e)
    {
      if (!e.Handled)
      {
        var p = _parent;
        if (p != null)
        {
          p.OnKeyDown(e);
        }
      }
    }

    internal virtual void OnKeyUp(DxKeyEventArgs e)
    {
      if (!e.Handled)
      {
        var p = _parent;
        if (p != null)
        {
          p.OnKeyUp(e);
        }
      }
    }

    internal virtual void OnKeyChar(DxKeyCharEventArgs e)
    {
      if (!e.Handled)
      {
        var p = _parent;
        if (p != null)
        {
          p.OnKeyChar(e);
        }
      }
    }

    #region HitTest stuff

    internal virtual bool HitTestable
    {
      get { return false; }
    }

    internal virtual bool CanCapture
    {
      get { return false; }
    }

    internal virtual bool HotRedraw
    {
      get { return false; }
    }

    internal virtual bool HotRedrawLayers
    {
      get { return false; }
    }

    internal virtual bool PressRedraw
    {
      get { return false; }
    }

    internal virtual bool PressRedrawLayers
    {
      get { return false; }
    }

    internal virtual bool SupportsPanning
    {
      get { return false; }
    }

    /// <summary>
    /// x and y are in the parent's pixel space, like _bounds.
    /// </summary>
    internal virtual DxElement HitTest(float x, float y)
    {
      if (HitTestable && IsVisible && !EmptyBounds && _bounds.Contains(x, y))
      {
        return this;
      }
      return null;
    }

    /// <summary>
    /// Shifts the event by this element's top-left before bubbling, changing it in place, so the
    /// parent gets coordinates in its own space; e.g. (3,4) in a child at (10,20) arrives as
    /// (13,24).
    /// </summary>
    internal virtual void OnPointerEvent(DxPointerEventArgs e)
    {
      if (!e.Handled)
      {
        var p = _parent;
        if (p != null)
        {
          e.X += _bounds.Left;
          e.Y += _bounds.Top;
          p.OnPointerEvent(e);
        }
      }
    }

    #endregion

    #region Layout

    /// <summary>
    /// Re-lays out a dirty element at its current pixel size, then clears the dirty flag.
    /// </summary>
    internal virtual void Layout(float k)
    {
      if (GetFlags(FLAG_DirtyLayout))
      {
        var width = _bounds.Width;
        var height = _bounds.Height;
        Layout(ref width, ref height, k);
        ClearFlags(FLAG_DirtyLayout);
      }
    }

    /// <summary>
    /// A leaf only records k; width and height stay as requested, or become the current size when
    /// CheckLayout finds nothing changed.
    /// </summary>
    internal virtual void Layout(ref float width, ref float height, float k)
    {
      CheckLayout(ref width, ref height, k);
    }

    internal virtual bool LayoutCompleted()
    {
      return true;
    }

    #endregion

    #region Render

    internal virtual bool HasTopLayer
    {
      get { return false; }
    }

    internal virtual bool HasBottomLayer
    {
      get { return false; }
    }

    internal virtual void RenderTopLayer(float offsetX, float offsetY, C1.Util.DX.RectF clipRect)
    {
    }

    internal virtual void RenderBottomLayer(float offsetX, float offsetY, C1.Util.DX.RectF clipRect)
    {
    }

    internal virtual void Render(float offsetX, float offsetY, C1.Util.DX.RectF clipRect)
    {
    }

    #endregion

    internal virtual void ContentInvalidated()
    {
      var p = _parent;
      if (p != null)
      {
        p.ContentInvalidated();
      }
    }

    internal virtual void InvalidateChildren()
    {
    }

    #endregion

    internal bool GetFlags(uint flags)
    {
      return (_flags & flags) == flags;
    }

    internal bool AnyFlags(uint flags)
    {
      return (_flags & flags) != 0;
    }

    internal void SetFlags(uint flags)
    {
      _flags |= flags;
    }

    /// <summary>
    /// Returns whether anything changed, which setters use to skip redundant work: setting counts
    /// if any bit was clear, clearing counts if any bit was set.
    /// </summary>
    internal bool SetFlags(uint flags, bool value)
    {
      if (value) 
      {
        if ((_flags & flags) != flags)
        {
          _flags |= flags;
          return true;
        }
      }
      else
      {
        if ((_flags & flags) != 0)
        {
          _flags &= ~flags;
          return true;
        }
      }
      return false;
    }

    internal void ClearFlags(uint flags)
    {
      _flags &= ~flags;
    }
  }
}
