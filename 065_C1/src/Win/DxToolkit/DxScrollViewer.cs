/*
 * Hosts one content element in a scrolling, zooming viewport. Layout measures the content at the
 * combined zoom, decides which axes scroll, and places the content by padding and offset. Each
 * offset is kept twice: as a logical value (pixel offset divided by ActualZoom) and as the
 * content's pixel position, and the setters keep the two in step. Keyboard, wheel and
 * middle-button input either set offsets directly or drive a ScrollAnimation or PanAnimation that
 * the host control tracks by ID. When double buffering is on, Render draws the content from a grid
 * of cached bitmap tiles, rebuilt or shifted on demand. A nested Style builds the recolored
 * pan-spot images drawn while panning.
 */
using System;
using System.Collections.Generic;
using C1.Util.DX;
using XFormat = C1.Util.DX.DXGI.Format;
using XPixelFormat = C1.Util.DX.Direct2D.PixelFormat;
using XAlphaMode = C1.Util.DX.Direct2D.AlphaMode;
using XBitmapProperties1 = C1.Util.DX.Direct2D.BitmapProperties1;
using XBitmapOptions = C1.Util.DX.Direct2D.BitmapOptions;
using XBitmap = C1.Util.DX.Direct2D.Bitmap;
using XBitmap1 = C1.Util.DX.Direct2D.Bitmap1;
using XDeviceContextOptions = C1.Util.DX.Direct2D.DeviceContextOptions;
using XDeviceContext = C1.Util.DX.Direct2D.DeviceContext;
using XRenderTarget = C1.Util.DX.Direct2D.RenderTarget;
using XImage = C1.Util.DX.Direct2D.Image;
using XInterpolationMode = C1.Util.DX.Direct2D.InterpolationMode;
using XBitmapInterpolationMode = C1.Util.DX.Direct2D.BitmapInterpolationMode;
using XCompositeMode = C1.Util.DX.Direct2D.CompositeMode;
using XBrush = C1.Util.DX.Direct2D.Brush;
using XSolidColorBrush = C1.Util.DX.Direct2D.SolidColorBrush;
using XEffect = C1.Util.DX.Direct2D.Effect;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// Scrolling works by moving the single Content element with SetPixelX/SetPixelY. The scroll
    /// state is held in the _svFlags bits and in the pixel extents that Layout computes.
    /// </summary>
    internal class DxScrollViewer : DxContentElement
    {
#region Style

        /// <summary>
        /// Each member's integer value is its slot in the style's color table. The static Style
        /// constructor sizes that table from the number of members, so adding a member grows it.
        /// </summary>
        internal enum StyleColor
        {
            PanSpotBackground,
            PanSpotForeground,
        }

        /// <summary>
        /// Three pan-spot images, each cut from its own third of the PanningSpot bitmap.
        /// RenderPanSpot picks one according to which axes can scroll.
        /// </summary>
        internal enum StyleEffect
        {
            PanSpot2D,
            PanSpotHorizontal,
            PanSpotVertical,
        }

        /// <summary>
        /// One bitmap slot, filled by the creator that Style.Initialize registers from a PNG
        /// through the host control's LoadBitmap.
        /// </summary>
        internal enum StyleBitmap
        {
            PanningSpot,
        }

        /// <summary>
        /// One Style is shared through the host's StyleSet under StyleName. Initialize registers
        /// creators that build the bitmap and effects, plus update and reset actions that discard
        /// the effects whenever an input they were built from changes.
        /// </summary>
        internal class Style : DxStyle
        {
            // D2D1_PROPERTY_CACHED
            private const int CachedProperty = unchecked((int)0x80000006);

            /// <summary>
            /// The slot counts come from the enums once per type, so each table has exactly one
            /// entry per enum member.
            /// </summary>
            static int _bitmapCount;
            static int _colorCount;
            static int _effectCount;
            DxStyle.Bitmaps _bitmaps;
            DxStyle.Colors _colors;
            DxStyle.Effects _effects;

            static Style()
            {
                _bitmapCount = Enum.GetNames(typeof(StyleBitmap)).Length;
                _colorCount = Enum.GetNames(typeof(StyleColor)).Length;
                _effectCount = Enum.GetNames(typeof(StyleEffect)).Length;
            }

            /// <summary>
            /// Each table is given this style as its owner; the creator and action lambdas in
            /// Initialize receive that owner back as their style argument.
            /// </summary>
            public Style() :
                base()
            {
                _bitmaps = new DxStyle.Bitmaps(this, _bitmapCount);
                _colors = new DxStyle.Colors(this, _colorCount);
                _effects = new DxStyle.Effects(this, _effectCount);
            }

            /// <summary>
            /// Slots are addressed by the enum's integer value; the bitmap is supplied by the
            /// DxStyle.Bitmaps table.
            /// </summary>
            public XBitmap this[StyleBitmap styleBitmap]
            {
                get { return _bitmaps[(int)styleBitmap]; }
            }

            /// <summary>
            /// Setting a color goes through the Colors table, which can run the update action that
            /// Initialize attached to that slot.
            /// </summary>
            public ColorF this[StyleColor styleColor]
            {
                get { return _colors[(int)styleColor]; }
                set { _colors[(int)styleColor] = value; }
            }

            public IEffect this[StyleEffect styleEffect]
            {
                get { return _effects[(int)styleEffect]; }
            }

            internal override DxStyle.Bitmaps GetBitmaps()
            {
                return _bitmaps;
            }

            internal override DxStyle.Colors GetColors()
            {
                return _colors;
            }

            internal override DxStyle.Effects GetEffects()
            {
                return _effects;
            }

            /// <summary>
            /// Default colors are a mid gray (128,128,128) foreground and a white background. They
            /// are written before Initialize attaches the update actions below.
            /// </summary>
            private void ResetValues()
            {
                ColorF panSpotForeground = ColorF.FromArgb(128, 128, 128);
                ColorF panSpotBackground = ColorF.White;

                this[StyleColor.PanSpotForeground] = panSpotForeground;
                this[StyleColor.PanSpotBackground] = panSpotBackground;
            }

            protected override void Initialize()
            {
                ResetValues();

                // Both colors are copied into each recoloring effect when it is created, so a
                // change to either one discards all three pan-spot effects and leaves them to be
                // rebuilt.
                _colors.SetUpdateAction((int)StyleColor.PanSpotForeground, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.PanSpot2D, (int)StyleEffect.PanSpotHorizontal, (int)StyleEffect.PanSpotVertical);
                });
                _colors.SetUpdateAction((int)StyleColor.PanSpotBackground, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.PanSpot2D, (int)StyleEffect.PanSpotHorizontal, (int)StyleEffect.PanSpotVertical);
                });

                // Resetting the bitmap also discards the three effects, because each of them uses
                // this bitmap as its input.
                _bitmaps.SetCreator((int)StyleBitmap.PanningSpot, (hc, style) => hc.LoadBitmap("Glyphs.PanningSpot.png", C1.Util.DX.WIC.ContainerFormatGuids.Png));
                _bitmaps.SetResetAction((int)StyleBitmap.PanningSpot, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.PanSpot2D, (int)StyleEffect.PanSpotHorizontal, (int)StyleEffect.PanSpotVertical);
                });

                // All three effect slots share one factory method and pass their own enum value,
                // which decides which third of the bitmap the effect shows.
                _effects.SetCreator((int)StyleEffect.PanSpot2D, (hc, style) => ((Style)style).CreatePanSpotEffect(hc, StyleEffect.PanSpot2D));
                _effects.SetCreator((int)StyleEffect.PanSpotHorizontal, (hc, style) => ((Style)style).CreatePanSpotEffect(hc, StyleEffect.PanSpotHorizontal));
                _effects.SetCreator((int)StyleEffect.PanSpotVertical, (hc, style) => ((Style)style).CreatePanSpotEffect(hc, StyleEffect.PanSpotVertical));
            }

            /// <summary>
            /// The bitmap holds three equal-width frames side by side: 2D at X 0, vertical at one
            /// frame width, horizontal at two. For example, a 96-pixel-wide bitmap gives 32-pixel
            /// frames starting at X 0, 32 and 64. Integer division drops any leftover columns.
            /// </summary>
            private IEffect CreatePanSpotEffect(IDxHostControl hc, StyleEffect styleEffect)
            {
                C1.Util.DX.Direct2D.Bitmap panSpotBitmap = this[StyleBitmap.PanningSpot];
                Size2L size = panSpotBitmap.GetPixelSize();
                int spotWidth = size.Width / 3;
                int spotHeight = size.Height;

                RectL spotRect = new RectL(0, 0, spotWidth, spotHeight);
                if (styleEffect == StyleEffect.PanSpotVertical)
                    spotRect.X += spotWidth;
                else if (styleEffect == StyleEffect.PanSpotHorizontal)
                    spotRect.X += spotWidth * 2;

                ColorF panSpotForeground = this[StyleColor.PanSpotForeground];
                ColorF panSpotBackground = this[StyleColor.PanSpotBackground];

                // The custom RecoloringEffect is registered and created on the host's device
                // context. Its input is the whole bitmap, and the InputRect set below narrows it
                // to one frame.
                XEffect recolorEffect = XEffect.RegisterAndCreateCustom<RecoloringEffect>(hc.D2DFactory, hc.DeviceContext);
                recolorEffect.SetInput(0, panSpotBitmap, true);
                recolorEffect.SetValue(CachedProperty, true);

                // The foreground color goes to ChannelBlack and the background to ChannelWhite.
                // The returned IEffect wraps the Direct2D effect; RenderPanSpot reads its Image
                // and ImagePixelWidth/ImagePixelHeight.
                IRecoloringEffect panSpotEffect = (IRecoloringEffect)recolorEffect.CustomEffect;
                panSpotEffect.InputRect = spotRect;
                panSpotEffect.ChannelBlack = panSpotForeground;
                panSpotEffect.ChannelWhite = panSpotBackground;
                panSpotEffect.SetEffect(recolorEffect);
                return panSpotEffect;
            }
        }

#endregion Style

        /// <summary>
        /// Key used in SetHostControl to fetch or create the shared Style from the host's StyleSet.
        /// </summary>
        internal const string StyleName = "DxScrollViewer";

        /// <summary>
        /// Edge length in pixels of each square tile in the double-buffer cache. The tile
        /// arithmetic in InflateToSprites, PrepareSprites, CopyToSprites and RenderBufferedContent
        /// works in multiples of it.
        /// </summary>
        private const int SpSize = 504; // Least common multiple of 1, 2, 3, 4, 6, 7, 8, 9, 12

        //
        // Animation IDs
        //
        private const int ScrollAnimationID = -501;
        /// <summary>
        /// Keys the host control uses in PullOutAnimation and AddAnimation to find this viewer's
        /// scroll and pan animations, so the two run independently.
        /// </summary>
        private const int PanAnimationID = -502;

        //
        // ScrollViewer flags
        private const uint SVFLAG_DoubleBuffered = 0x00000001;
        /// <summary>
        /// Bits in _svFlags. HScroll and VScroll are set only by Layout and ClearScrollExtent.
        /// ShowPanSpot is on from a successful StartPanning until StopPanning.
        /// </summary>
        private const uint SVFLAG_GdiCompatible = 0x00000002;
        private const uint SVFLAG_PanningFeedback = 0x00000004;
        private const uint SVFLAG_SmoothScrolling = 0x00000008;
        private const uint SVFLAG_ZoomingEnabled = 0x00000010;
        private const uint SVFLAG_VScroll = 0x00000020;
        private const uint SVFLAG_HScroll = 0x00000040;
        private const uint SVFLAG_ShowPanSpot = 0x00000080;

        //
        // Element flags
        private const uint ELFLAG_Dirty = 0x00000001;
        /// <summary>
        /// Bits for the inherited element flag word. Dirty stops offset anchoring and
        /// SetPixelScrollOffset/SetScrollOffset. Measured makes Layout(k) run a full layout.
        /// Resized marks a changed scroll extent, to be reported by LayoutCompleted or
        /// UpdateIsVisible.
        /// </summary>
        private const uint ELFLAG_Measured = 0x00000002;
        private const uint ELFLAG_Resized = 0x00000004;

        /// <summary>
        /// Intermediate properties make a render target for DrawToBitmap; sprite properties make
        /// plain tile bitmaps that are filled by copying. Both use premultiplied BGRA at 96 DPI.
        /// </summary>
        private static readonly XBitmapProperties1 _bmPropsIntermediate, _bmPropsSprite;
        /// <summary>
        /// GDI variants ignore alpha, and their intermediate target is GDI compatible. They are
        /// chosen only when GdiCompatible and Opaque are both true.
        /// </summary>
        private static readonly XBitmapProperties1 _bmGdiPropsIntermediate, _bmGdiPropsSprite;
        static DxScrollViewer()
        {
            XPixelFormat intermediatePixelFormat = new XPixelFormat(XFormat.B8G8R8A8_UNorm, XAlphaMode.Premultiplied);
            _bmPropsIntermediate = new XBitmapProperties1(intermediatePixelFormat, 96f /* DIP */, 96f /* DPI */, XBitmapOptions.Target);
            _bmPropsSprite = new XBitmapProperties1(intermediatePixelFormat, 96f /* DIP */, 96f /* DPI */, XBitmapOptions.None);

            XPixelFormat intermediatePixelFormatOpaque = new XPixelFormat(XFormat.B8G8R8A8_UNorm, XAlphaMode.Ignore);
            _bmGdiPropsIntermediate = new XBitmapProperties1(intermediatePixelFormatOpaque, 96f /* DIP */, 96f /* DPI */, XBitmapOptions.Target | XBitmapOptions.GdiCompatible);
            _bmGdiPropsSprite = new XBitmapProperties1(intermediatePixelFormatOpaque, 96f /* DIP */, 96f /* DPI */, XBitmapOptions.None);
        }

        /// <summary>
        /// Bit set of the SVFLAG_ values, read and written through GetSVFlags, SetSVFlags and
        /// ClearSVFlags.
        /// </summary>
        uint _svFlags;
        ColorF _backColor;
        /// <summary>
        /// This viewer's own zoom. Layout multiplies it into k, and SetZoomFactor and ZoomInOut
        /// clamp it to the min/max range.
        /// </summary>
        float _zoomFactor = 1.0f;
        float _minZoomFactor = 0.05f;
        float _maxZoomFactor = 10.0f;

        /// <summary>
        /// Tile cache indexed [row][col], with _spYCount rows of _spXCount tiles. Slots can stay
        /// null until CopyToSprites creates a bitmap for them.
        /// </summary>
        XBitmap1[][] _map;
        int _spXCount, _spYCount;
        /// <summary>
        /// Content-relative pixel rectangle covered by the tile grid. An empty value means the
        /// cache is stale and forces a redraw on the next buffered render.
        /// </summary>
        RectL _spRect = RectL.Empty;
        /// <summary>
        /// Padding in device pixels at the current k, read from Padding during Layout.
        /// </summary>
        float _padL, _padT, _padR, _padB;
        /// <summary>
        /// Offsets in logical units, that is pixel offset divided by ActualZoom. The scrollable
        /// sizes use the same units.
        /// </summary>
        float _verticalOffset, _horizontalOffset;
        float _scrollableHeight, _scrollableWidth;
        /// <summary>
        /// Pixel extent, equal to padding plus content size. The largest pixel offset allowed on an
        /// axis is this value minus PixelWidth or PixelHeight.
        /// </summary>
        float _maxScrollX, _maxScrollY;
        /// <summary>
        /// A negative small change is an absolute pixel count; a positive one is in logical units
        /// and is scaled by zoom. The default of -80 means 80 pixels at any zoom.
        /// </summary>
        float _smallScrollX = -80.0f, _smallScrollY = -80.0f;
        /// <summary>
        /// Element-relative pointer position recorded when panning starts; RenderPanSpot centers
        /// the spot image on it.
        /// </summary>
        float _panSpotX, _panSpotY;

        Style _style;

        /// <summary>
        /// Smooth scrolling and zooming start enabled. Every other flag starts cleared.
        /// </summary>
        public DxScrollViewer()
        {
            SetSVFlags(SVFLAG_SmoothScrolling | SVFLAG_ZoomingEnabled);
        }

        public bool AllowPanningFeedback
        {
            get { return GetSVFlags(SVFLAG_PanningFeedback); }
            set { SetSVFlags(SVFLAG_PanningFeedback, value); }
        }

        /// <summary>
        /// Turning smooth scrolling off completes any pending scroll animation, so the content
        /// jumps to that animation's target instead of stopping partway.
        /// </summary>
        public bool SmoothScrolling
        {
            get { return GetSVFlags(SVFLAG_SmoothScrolling); }
            set
            {
                if (SetSVFlags(SVFLAG_SmoothScrolling, value))
                {
                    if (!value && HostControl != null)
                    {
                        DxAnimation animation = HostControl.PullOutAnimation(this, ScrollAnimationID);
                        if (animation != null)
                            animation.CompleteAnimation();
                    }
                }
            }
        }

        /// <summary>
        /// While the host is in active zoom mode and this viewer is the one being manipulated, both
        /// the getter and the setter use the host's SVDoubleBuffered instead of the local flag.
        /// Render itself checks only the local flag.
        /// </summary>
        public bool DoubleBuffered
        {
            get
            {
                IDxHostControl hostControl = HostControl;
                if (hostControl != null && hostControl.InActiveZoomMode && this == hostControl.ManipulatedScrollViewer)
                    return hostControl.SVDoubleBuffered;

                return GetSVFlags(SVFLAG_DoubleBuffered);
            }
            set
            {
                IDxHostControl hostControl = HostControl;
                if (hostControl != null && hostControl.InActiveZoomMode && this == hostControl.ManipulatedScrollViewer)
                    hostControl.SVDoubleBuffered = value;
                else
                {
                    // Clearing the local flag frees the tile cache, since non-buffered rendering
                    // draws the content directly.
                    if (SetSVFlags(SVFLAG_DoubleBuffered, value))
                    {
                        if (!value)
                            ClearSprites();
                    }
                }
            }
        }

        /// <summary>
        /// Render fills the clipped bounds with this color unless it is transparent. In
        /// GDI-compatible mode DrawToBitmap also clears to it.
        /// </summary>
        public ColorF BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The tile bitmap properties depend on this flag, so any change discards the existing
        /// tiles.
        /// </summary>
        public bool GdiCompatible
        {
            get { return GetSVFlags(SVFLAG_GdiCompatible); }
            set
            {
                if (SetSVFlags(SVFLAG_GdiCompatible, value))
                {
                    ClearSprites();
                }
            }
        }

        /// <summary>
        /// Opaque only when alpha is exactly 1. Together with GdiCompatible, this selects the GDI
        /// bitmap properties.
        /// </summary>
        public virtual bool Opaque
        {
            get { return _backColor.A == 1f; }
        }

        public float ZoomFactor
        {
            get { return _zoomFactor; }
            set { SetZoomFactor(value); }
        }

        /// <summary>
        /// The minimum must lie in (0, 1]. Raising it above the current zoom pulls the zoom up
        /// through ZoomFactor, which also re-anchors the offsets on the viewport center.
        /// </summary>
        public float MinZoomFactor
        {
            get { return _minZoomFactor; }
            set
            {
                if (value <= 0 || value > 1)
                    throw new ArgumentOutOfRangeException("MinZoomFactor");
                if (_minZoomFactor != value)
                {
                    _minZoomFactor = value;
                    if (_zoomFactor < value)
                        ZoomFactor = value;
                    OnMinMaxZoomChanged();
                }
            }
        }

        /// <summary>
        /// The maximum must be at least 1. Lowering it below the current zoom reduces the zoom the
        /// same way.
        /// </summary>
        public float MaxZoomFactor
        {
            get { return _maxZoomFactor; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("MaxZoomFactor");
                if (_maxZoomFactor != value)
                {
                    _maxZoomFactor = value;
                    if (_zoomFactor > value)
                        ZoomFactor = value;
                    OnMinMaxZoomChanged();
                }
            }
        }

        public bool ZoomingEnabled
        {
            get { return GetSVFlags(SVFLAG_ZoomingEnabled); }
            set
            {
                SetSVFlags(SVFLAG_ZoomingEnabled, value);
            }
        }

        /// <summary>
        /// Reflects Layout's result: true only when the content, plus padding, exceeds the height
        /// by at least half a pixel.
        /// </summary>
        public bool VerticalScrollEnabled
        {
            get { return GetSVFlags(SVFLAG_VScroll); }
        }

        public bool HorizontalScrollEnabled
        {
            get { return GetSVFlags(SVFLAG_HScroll); }
        }

        /// <summary>
        /// Changing the step raises ScrollExtentChanged only while the matching axis scrolls.
        /// </summary>
        public float VerticalSmallChange
        {
            get { return _smallScrollY; }
            set
            {
                if (_smallScrollY != value)
                {
                    _smallScrollY = value;
                    if (GetSVFlags(SVFLAG_VScroll))
                        OnScrollExtentChanged();
                }
            }
        }

        public float HorizontalSmallChange
        {
            get { return _smallScrollX; }
            set
            {
                if (_smallScrollX != value)
                {
                    _smallScrollX = value;
                    if (GetSVFlags(SVFLAG_HScroll))
                        OnScrollExtentChanged();
                }
            }
        }

        /// <summary>
        /// The logical offset is clamped to [0, ScrollableHeight] and then mapped to pixels in
        /// proportion. For example, with _maxScrollY 1000, PixelHeight 400 and _scrollableHeight
        /// 300 (zoom 2), a value of 150 gives 600*150/300 = 300, so the content top becomes _padT -
        /// 300.
        /// </summary>
        public float VerticalOffset
        {
            get { return _verticalOffset; }
            set
            {
                if (GetSVFlags(SVFLAG_VScroll))
                {
                    if (value < 0.0f)
                        value = 0.0f;
                    else if (value > _scrollableHeight)
                        value = _scrollableHeight;

                    // The logical value is stored even when there is no content; the event and
                    // repaint follow only if the content actually moves.
                    if (_verticalOffset != value)
                    {
                        _verticalOffset = value;
                        float newY = _padT - ((_maxScrollY - PixelHeight) * value / _scrollableHeight);
                        DxElement content = Content;
                        if (content != null && content.PixelTop != newY)
                        {
                            content.SetPixelY(newY);
                            OnScrollOffsetChanged();
                            Invalidate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In right-to-left layout the offset is measured from the right edge. An offset of 0 puts
        /// the content's right edge at PixelWidth - _padR, and larger offsets move the content
        /// right.
        /// </summary>
        public float HorizontalOffset
        {
            get { return _horizontalOffset; }
            set
            {
                if (GetSVFlags(SVFLAG_HScroll))
                {
                    if (value < 0.0f)
                        value = 0.0f;
                    else if (value > _scrollableWidth)
                        value = _scrollableWidth;

                    if (_horizontalOffset != value)
                    {
                        _horizontalOffset = value;
                        DxElement content = Content;
                        if (content != null)
                        {
                            float offset = (_maxScrollX - PixelWidth) * value / _scrollableWidth;
                            if (!RightToLeft)
                                offset = _padL - offset;
                            else
                                offset += PixelWidth - _padR - content.PixelWidth;

                            if (content.PixelLeft != offset)
                            {
                                content.SetPixelX(offset);
                                OnScrollOffsetChanged();
                                Invalidate();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logical scroll range, computed in Layout as the pixel overflow divided by k; it is zero
        /// when the axis does not scroll.
        /// </summary>
        public float ScrollableHeight
        {
            get { return _scrollableHeight; }
        }

        public float ScrollableWidth
        {
            get { return _scrollableWidth; }
        }

        /// <summary>
        /// Total logical height: the visible viewport plus the part that can be scrolled out of
        /// view.
        /// </summary>
        public float ExtentHeight
        {
            get { return ViewportHeight + _scrollableHeight; }
        }

        public float ExtentWidth
        {
            get { return ViewportWidth + _scrollableWidth; }
        }

        /// <summary>
        /// Viewport size in logical units. For example, 600 pixels at ActualZoom 1.5 is 400.
        /// </summary>
        public float ViewportHeight
        {
            get { return PixelHeight / this.ActualZoom; }
        }

        public float ViewportWidth
        {
            get { return PixelWidth / this.ActualZoom; }
        }

        /// <summary>
        /// Converts the small change to pixels. The default -80 gives 80; a positive 20 at
        /// ActualZoom 1.5 gives 30.
        /// </summary>
        internal float PixelSmallChangeY
        {
            get
            {
                if (_smallScrollY >= 0)
                    return _smallScrollY * this.ActualZoom;
                return -_smallScrollY;
            }
        }

        internal float PixelSmallChangeX
        {
            get
            {
                if (_smallScrollX >= 0)
                    return _smallScrollX * this.ActualZoom;
                return -_smallScrollX;
            }
        }

        /// <summary>
        /// Computed from the content's current position rather than a stored field; it is 0 when
        /// the axis does not scroll or there is no content.
        /// </summary>
        internal float PixelVerticalOffset
        {
            get
            {
                if (!GetSVFlags(SVFLAG_VScroll) || Content == null)
                    return 0f;
                else
                    return _padT - Content.PixelTop;
            }
            set
            {
                SetPixelVerticalOffset(value);
            }
        }

        /// <summary>
        /// In right-to-left layout this is how far the content's right edge reaches past the right
        /// padding.
        /// </summary>
        internal float PixelHorizontalOffset
        {
            get
            {
                if (GetSVFlags(SVFLAG_HScroll) && Content != null)
                {
                    if (RightToLeft)
                        return Content.PixelRight - PixelWidth + _padR;
                    return _padL - Content.PixelLeft;
                }
                return 0f;
            }
            set
            {
                SetPixelHorizontalOffset(value);
            }
        }

        /// <summary>
        /// Both pixel extents include padding; subtract the viewport size to get the largest pixel
        /// offset.
        /// </summary>
        internal float PixelExtentHeight
        {
            get { return _maxScrollY; }
        }

        internal float PixelExtentWidth
        {
            get { return _maxScrollX; }
        }

        internal float PixelLeftPadding { get { return _padL; } }

        internal float PixelTopPadding { get { return _padT; } }

        internal float PixelRightPadding { get { return _padR; } }

        internal float PixelBottomPadding { get { return _padB; } }

        public event EventHandler ScrollOffsetChanged;

        /// <summary>
        /// Raised by the offset setters after the content moves.
        /// </summary>
        internal void OnScrollOffsetChanged()
        {
            if (ScrollOffsetChanged != null)
                ScrollOffsetChanged(this, EventArgs.Empty);
        }

        public event EventHandler ScrollExtentChanged;

        /// <summary>
        /// Raised after layout changes the scroll extent, and when a small-change setting changes
        /// on a scrolling axis.
        /// </summary>
        internal void OnScrollExtentChanged()
        {
            if (ScrollExtentChanged != null)
                ScrollExtentChanged(this, EventArgs.Empty);
        }

        public event EventHandler ZoomFactorChanged;

        internal void OnZoomFactorChanged()
        {
            if (ZoomFactorChanged != null)
                ZoomFactorChanged(this, EventArgs.Empty);
        }

        public event EventHandler MinMaxZoomChanged;

        internal void OnMinMaxZoomChanged()
        {
            if (MinMaxZoomChanged != null)
                MinMaxZoomChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Scroll the child element identified by "childElement" into this element's view.
        /// </summary>
        /// <param name="childElement">Child element to scroll to</param>
        /// <param name="marginX">Left/right margin</param>
        /// <param name="marginY">Top/bottom margin</param>
        /// <param name="desiredOffsetX">If greater than 0 the child element will be scrolled to this horizontal position.</param>
        /// <param name="desiredOffsetY">If greater than 0 the child element will be scrolled to this vertical position.</param>
        /// <returns></returns>
        internal bool ScrollIntoView(DxElement childElement,
            float marginX, float marginY, float desiredOffsetX = -1f, float desiredOffsetY = -1f)
        {
            // Returns false without scrolling when GetChildBounds fails; otherwise it scrolls the
            // child's whole rectangle into view.
            RectF childRect;
            return GetChildBounds(childElement, true, out childRect) &&
                ScrollIntoView(ref childRect, marginX, marginY, desiredOffsetX, desiredOffsetY);
        }

        /// <summary>
        /// Scroll the child element identified by "childElement" into this element's view.
        /// </summary>
        /// <param name="childElement">Child element to scroll to</param>
        /// <param name="targetRect">Child element rectangular region</param>
        /// <param name="marginX">Left/right margin</param>
        /// <param name="marginY">Top/bottom margin</param>
        /// <param name="desiredOffsetX">If greater than 0 the child element will be scrolled to this horizontal position.</param>
        /// <param name="desiredOffsetY">If greater than 0 the child element will be scrolled to this vertical position.</param>
        /// <returns></returns>
        internal bool ScrollIntoView(DxElement childElement, RectF targetRect,
            float marginX, float marginY, float desiredOffsetX = -1f, float desiredOffsetY = -1f)
        {
            // targetRect is in the child's logical units. It is scaled by ActualZoom, shifted to
            // the child's pixel position, and intersected with the child's bounds. Nothing scrolls
            // when the intersection is empty.
            RectF childRect;
            if (GetChildBounds(childElement, true, out childRect))
            {
                targetRect.Scale(ActualZoom);
                targetRect.Offset(childRect.X, childRect.Y);
                childRect.IntersectFast(ref targetRect);
                if (childRect.HasSpace)
                    return ScrollIntoView(ref childRect, marginX, marginY, desiredOffsetX, desiredOffsetY);
            }
            return false;
        }

        /// <summary>
        /// Works in viewport pixels on rc. Overflow is handled first on one edge and then on the
        /// other, so the second edge wins when the rectangle is wider than the viewport. For
        /// example, in left-to-right layout with PixelWidth 500, rc 450..600, margin 10 and offset
        /// 100, dx = 110 raises the offset to 210 and moves Left to 340; the left check then finds
        /// nothing to do.
        /// </summary>
        private bool ScrollIntoView(ref RectF rc, float marginX, float marginY, float desiredOffsetX, float desiredOffsetY)
        {
            float zoom = ActualZoom;
            marginX *= zoom;
            marginY *= zoom;
            float offsetX = PixelHorizontalOffset;
            float offsetY = PixelVerticalOffset;
            if (GetSVFlags(SVFLAG_HScroll))
            {
                // Adjust horizontal offset to bring the rectangle into the viewport's redable/visible area.
                float dx;
                if (!RightToLeft)
                {
                    if (desiredOffsetX >= 0)
                    {
                        desiredOffsetX *= zoom;
                        // Forcing a desired offset moves rc by the difference, so the edge checks
                        // below see the rectangle as it will sit after that offset. For example,
                        // offset 100 and desired 40 move rc.X right by 60.
                        rc.X += offsetX - desiredOffsetX;
                        offsetX = desiredOffsetX;
                    }
                    dx = (rc.Right + marginX) - PixelWidth;
                    if (dx > 0)
                    {
                        offsetX += dx;
                        rc.Left -= dx;
                    }

                    dx = marginX - rc.Left;
                }
                else
                {
                    if (desiredOffsetX >= 0)
                    {
                        desiredOffsetX *= zoom;
                        // In right-to-left layout a larger offset moves the content right, so rc
                        // shifts by desired minus current, the mirror of the left-to-right case.
                        rc.X += desiredOffsetX - offsetX;
                        offsetX = desiredOffsetX;
                    }
                    // The left edge is fixed first and the right overflow last, so in
                    // right-to-left layout the right edge wins for rectangles wider than the
                    // viewport.
                    dx = marginX - rc.Left;
                    if (dx > 0)
                    {
                        offsetX += dx;
                        rc.Right += dx;
                    }

                    dx = (rc.Right + marginX) - PixelWidth;
                }
                if (dx > 0)
                    offsetX -= dx;
            }
            if (GetSVFlags(SVFLAG_VScroll))
            {
                // Adjust vertical offset to bring the rectangle into the viewport's redable/visible area.
                float dy;
                // Vertical handling matches the left-to-right horizontal case: bottom overflow
                // first, then the top margin, so the top wins.
                if (desiredOffsetY >= 0)
                {
                    desiredOffsetY *= zoom;
                    rc.Y += offsetY - desiredOffsetY;
                    offsetY = desiredOffsetY;
                }
                dy = (rc.Bottom + marginY) - PixelHeight;
                if (dy > 0)
                {
                    offsetY += dy;
                    rc.Top -= dy;
                }

                dy = marginY - rc.Top;
                if (dy > 0)
                    offsetY -= dy;
            }
            // The clamping, and the no-op while a layout is pending (Dirty), happen inside
            // SetPixelScrollOffset.
            return SetPixelScrollOffset(offsetX, offsetY);
        }

        /// <summary>
        /// Without smooth scrolling the offset jumps at once. With it, the target is built on the
        /// current pixel position. A pending animation on the same axis adds its target, so
        /// repeated key presses accumulate; an animation on the other axis is completed first.
        /// Returns false when the rounded target equals the current position.
        /// </summary>
        internal bool PixelScrollBy(float delta, bool horizontal)
        {
            if (!SmoothScrolling)
            {
                if (horizontal)
                    return SetPixelHorizontalOffset(
                        PixelHorizontalOffset + delta);
                return SetPixelVerticalOffset(
                    PixelVerticalOffset + delta);
            }

            IDxHostControl hostControl = HostControl;
            if (hostControl == null || Content == null)
                return false;

            float start;
            float upperLimit;
            if (horizontal)
            {
                if (!RightToLeft)
                    start = _padL - Content.PixelLeft;
                else
                    start = Content.PixelRight - PixelWidth + _padR;
                upperLimit = _maxScrollX - PixelWidth;
            }
            else
            {
                start = _padT - Content.PixelTop;
                upperLimit = _maxScrollY - PixelHeight;
            }
            // For example, start 120.4, a pending target of 200 and a delta of 80 give 280; with
            // an upperLimit of 250 this is clamped to 250, and current rounds to 120.
            float target = start;

            ScrollAnimation animation = (ScrollAnimation)hostControl.PullOutAnimation(this, ScrollAnimationID);
            if (animation != null)
            {
                if (animation.Horizontal == horizontal)
                {
                    target = animation.Target;
                }
                else
                {
                    animation.CompleteAnimation();
                    animation = null;
                }
            }
            target += delta;
            if (target > upperLimit)
                target = upperLimit;
            // The lower clamp runs after the upper one, so when the content is smaller than the
            // viewport (negative upperLimit) the target becomes 0.
            if (target < 0f)
                target = 0f;
            int newTarget = (int)(target + 0.5f);
            int current = (int)(start + 0.5f);
            if (newTarget == current)
                return false;

            // If the reused animation already aims at the rounded target, it is added back without
            // restarting its timing; otherwise it restarts from the current position at the host's
            // LastTick.
            if (animation == null)
                animation = new ScrollAnimation(this, horizontal);
            else if (animation.Target == newTarget)
            {
                hostControl.AddAnimation(animation);
                return true;
            }

            animation.StartTick = hostControl.LastTick;
            animation.Init(newTarget, current);
            hostControl.AddAnimation(animation);
            Invalidate();
            return true;
        }

        /// <summary>
        /// Clamps the pixel value to [0, _maxScrollY - PixelHeight] and stores the logical offset
        /// as value / ActualZoom. Returns true only if the content moved. Unlike
        /// SetPixelScrollOffset, it does not check the Dirty flag.
        /// </summary>
        public bool SetPixelVerticalOffset(float value)
        {
            DxElement content = Content;
            if (GetSVFlags(SVFLAG_VScroll) && content != null)
            {
                if (value < 0.0f)
                    value = 0.0f;
                else if (value > _maxScrollY - PixelHeight)
                    value = _maxScrollY - PixelHeight;

                float offset = _padT - value;
                if (content.PixelTop != offset)
                {
                    _verticalOffset = value / this.ActualZoom;
                    content.SetPixelY(offset);
                    OnScrollOffsetChanged();
                    Invalidate();
                    return true;
                }
            }
            return false;
        }

        public bool SetPixelHorizontalOffset(float value)
        {
            DxElement content = Content;
            if (GetSVFlags(SVFLAG_HScroll) && content != null)
            {
                if (value < 0.0f)
                    value = 0.0f;
                else if (value > _maxScrollX - PixelWidth)
                    value = _maxScrollX - PixelWidth;

                // For example, in right-to-left layout with PixelWidth 500, _padR 10, content
                // width 1200 and value 0, the content left is -710, so its right edge sits at 490.
                float offset = RightToLeft ? PixelWidth - _padR + value - content.PixelWidth : _padL - value;

                if (content.PixelLeft != offset)
                {
                    _horizontalOffset = value / this.ActualZoom;
                    content.SetPixelX(offset);
                    OnScrollOffsetChanged();
                    Invalidate();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets both axes with the same clamping as the single-axis setters and raises one event
        /// for both. Nothing changes while Dirty is set; offsets adjusted by a zoom change are then
        /// applied by the next Layout, which positions the content from the stored logical offsets.
        /// </summary>
        public bool SetPixelScrollOffset(float pixelOffsetX, float pixelOffsetY)
        {
            bool updated = false;
            DxElement content = Content;
            if (content != null && !GetFlags(ELFLAG_Dirty))
            {
                if (GetSVFlags(SVFLAG_HScroll))
                {
                    if (pixelOffsetX < 0.0f)
                        pixelOffsetX = 0.0f;
                    else if (pixelOffsetX > _maxScrollX - PixelWidth)
                        pixelOffsetX = _maxScrollX - PixelWidth;

                    float offset = RightToLeft ? PixelWidth - _padR + pixelOffsetX - content.PixelWidth : _padL - pixelOffsetX;

                    if (content.PixelLeft != offset)
                    {
                        _horizontalOffset = pixelOffsetX / this.ActualZoom;
                        content.SetPixelX(offset);
                        updated = true;
                    }
                }
                if (GetSVFlags(SVFLAG_VScroll))
                {
                    if (pixelOffsetY < 0.0f)
                        pixelOffsetY = 0.0f;
                    else if (pixelOffsetY > _maxScrollY - PixelHeight)
                        pixelOffsetY = _maxScrollY - PixelHeight;

                    float offset = _padT - pixelOffsetY;
                    if (content.PixelTop != offset)
                    {
                        _verticalOffset = pixelOffsetY / this.ActualZoom;
                        content.SetPixelY(offset);
                        updated = true;
                    }
                }
            }

            if (updated)
            {
                OnScrollOffsetChanged();
                Invalidate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes logical offsets. Each incoming value is compared with the stored value before
        /// clamping, and the clamped value is stored even when the content's pixel position ends up
        /// unchanged.
        /// </summary>
        public bool SetScrollOffset(float horizontalOffset, float verticalOffset)
        {
            bool updated = false;
            DxElement content = Content;
            if (content != null && !GetFlags(ELFLAG_Dirty))
            {
                if (GetSVFlags(SVFLAG_HScroll) && _horizontalOffset != horizontalOffset)
                {
                    _horizontalOffset = Math.Max(0.0f, Math.Min(_scrollableWidth, horizontalOffset));
                    // The same proportional mapping as the HorizontalOffset setter, so the two
                    // paths place the content identically.
                    float offset = (_maxScrollX - PixelWidth) * _horizontalOffset / _scrollableWidth;
                    if (!RightToLeft)
                        offset = _padL - offset;
                    else
                        offset += PixelWidth - _padR - content.PixelWidth;

                    if (content.PixelLeft != offset)
                    {
                        content.SetPixelX(offset);
                        updated = true;
                    }
                }
                if (GetSVFlags(SVFLAG_VScroll) && _verticalOffset != verticalOffset)
                {
                    _verticalOffset = Math.Max(0.0f, Math.Min(_scrollableHeight, verticalOffset));
                    float offset = _padT - ((_maxScrollY - PixelHeight) * _verticalOffset / _scrollableHeight);
                    if (content.PixelTop != offset)
                    {
                        content.SetPixelY(offset);
                        updated = true;
                    }
                }
            }

            if (updated)
            {
                OnScrollOffsetChanged();
                Invalidate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Anchors the zoom on the viewport center, using the viewer's own pixel bounds as the
        /// focus box.
        /// </summary>
        public bool SetZoomFactor(float value)
        {
            RectF bounds = new RectF {
                Left = 0f,
                Top = 0f,
                Right = PixelWidth,
                Bottom = PixelHeight
            };
            return SetZoomFactor(value, bounds.Right / 2f, bounds.Bottom / 2f, bounds);
        }

        /// <summary>
        /// Sets the zoom factor of the viewer content.
        /// </summary>
        /// <param name="value">New zoom factor</param>
        /// <param name="x">The horizontal zoom focus value. If x is within the bounds then 
        /// the horizontal offset will change to make x's relative position to content's left border to be unchanged</param>
        /// <param name="y">The vertical zoom focus value. If y is within the bounds then the 
        /// vertical offset will change to make y's relative position to content's top border to be unchanged</param>
        /// <param name="bounds">The bounding box of the zoom content. If zoom focus (x, y) is within the box then change the current horizontal offset/vertical offset;
        /// if the x is outside the x bounds of the bounds box then only change the current vertical offset (if y is within y bounds) and 
        /// if the y is outside of the y bounds of the bounds box then only change the current horizontal offset; if x and y outside of the bounds the 
        /// do nothing more than zoom content</param>
        /// <returns>Whether the zoom factor is changed</returns>
        /// <remarks>
        /// <para>Set the same value to both x and y means center zoom</para>
        /// </remarks>
        public bool SetZoomFactor(float value, float x, float y, RectF bounds)
        {
            // The distance from the box edge to the focus point is divided by the old combined
            // zoom (mult) and by the new one (zoomingMult), and the offset grows by the difference
            // so the content point under the focus stays put. For example, 200 pixels with parent
            // zoom 1, going from zoom 1 to 2, adds 200 - 100 = 100 to the offset.
            if (value < _minZoomFactor)
                value = _minZoomFactor;
            if (value > _maxZoomFactor)
                value = _maxZoomFactor;
            if (_zoomFactor != value)
            {
                if (!GetFlags(ELFLAG_Dirty))
                {
                    float mult = Parent.ActualZoom * _zoomFactor;
                    float zoomingMult = Parent.ActualZoom * value;
                    if (bounds.Top <= y && y <= bounds.Bottom)
                    {
                        // Only the lower bound is enforced here. After SetDirty, Layout clamps the
                        // offset to the new scrollable range.
                        _verticalOffset += ((y - bounds.Top) / mult) - ((y - bounds.Top) / zoomingMult);
                        if (_verticalOffset < 0f)
                            _verticalOffset = 0f;
                    }
                    if (bounds.Left <= x && x <= bounds.Right)
                    {
                        if (!RightToLeft)
                            _horizontalOffset += ((x - bounds.Left) / mult) - ((x - bounds.Left) / zoomingMult);
                        else
                            _horizontalOffset += ((bounds.Right - x) / mult) - ((bounds.Right - x) / zoomingMult);
                        if (_horizontalOffset < 0f)
                            _horizontalOffset = 0f;
                    }
                }
                // The new zoom takes effect through SetDirty and the next Layout, which multiplies
                // it into k.
                _zoomFactor = value;
                OnZoomFactorChanged();
                SetDirty();
                return true;
            }
            return false;
        }

        public bool ZoomInOut(bool zoomIn)
        {
            RectF bounds = new RectF {
                Left = 0f,
                Top = 0f,
                Right = PixelWidth,
                Bottom = PixelHeight
            };
            return ZoomInOut(zoomIn, bounds.Right / 2f, bounds.Bottom / 2f, ref bounds);
        }

        /// <summary>
        /// The same as SetZoomFactor but use zoom in/out steps.
        /// </summary>
        /// <param name="zoomIn">Whether zoom in or zoom out</param>
        /// <param name="x">The horizontal zoom focus value. If x is within the bounds then 
        /// the horizontal offset will change to make x's relative position to content's left border to be unchanged</param>
        /// <param name="y">The vertical zoom focus value. If y is within the bounds then the 
        /// vertical offset will change to make y's relative position to content's top border to be unchanged</param>
        /// <param name="bounds">The bounding box of the zoom content. If zoom focus (x, y) is within the box then change the current horizontal offset/vertical offset;
        /// if the x is outside the x bounds of the bounds box then only change the current vertical offset (if y is within y bounds) and 
        /// if the y is outside of the y bounds of the bounds box then only change the current horizontal offset; if x and y outside of the bounds the 
        /// do nothing more than zoom content</param>
        /// <returns>Whether the zoom factor is changed</returns>
        /// <remarks>
        /// <para>Set the same value to both x and y means center zoom</para>
        /// </remarks>
        public bool ZoomInOut(bool zoomIn, float x, float y, ref RectF bounds)
        {
            // Each step multiplies or divides by 1.15 and rounds to two decimals. For example, 1.0
            // becomes 1.15, then 1.3225 rounds to 1.32, and zooming out from 1.0 gives 0.8696,
            // which rounds to 0.87.
            float newZoomFactor = zoomIn ? _zoomFactor * 1.15f : _zoomFactor / 1.15f;
            newZoomFactor = (float)(Math.Round(newZoomFactor * 100) / 100); // round to have percents without tail

            if (newZoomFactor < _minZoomFactor)
                newZoomFactor = _minZoomFactor;
            if (newZoomFactor > _maxZoomFactor)
                newZoomFactor = _maxZoomFactor;
            if (_zoomFactor != newZoomFactor)
            {
                // The same focus anchoring as SetZoomFactor, applied with the stepped zoom value.
                if (!GetFlags(ELFLAG_Dirty))
                {
                    float mult = Parent.ActualZoom * _zoomFactor;
                    float newMult = Parent.ActualZoom * newZoomFactor;
                    if (bounds.Top <= y && y <= bounds.Bottom)
                    {
                        _verticalOffset += ((y - bounds.Top) / mult) - ((y - bounds.Top) / newMult);
                        if (_verticalOffset < 0f)
                            _verticalOffset = 0f;
                    }
                    if (bounds.Left <= x && x <= bounds.Right)
                    {
                        if (!RightToLeft)
                            _horizontalOffset += ((x - bounds.Left) / mult) - ((x - bounds.Left) / newMult);
                        else
                            _horizontalOffset += ((bounds.Right - x) / mult) - ((bounds.Right - x) / newMult);
                        if (_horizontalOffset < 0f)
                            _horizontalOffset = 0f;
                    }
                }
                _zoomFactor = newZoomFactor;
                OnZoomFactorChanged();
                SetDirty();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws the visible part of the content from the tile cache at a 1:1 pixel scale, first
        /// rebuilding the cache if the clip area is not fully covered by _spRect.
        /// </summary>
        private void RenderBufferedContent(float offsetX, float offsetY, RectF clipRect)
        {
            // Clip to exact Content rect first
            RectF contentRect = Content.Bounds;
            contentRect.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref contentRect);
            if (!clipRect.HasSpace)
                return;

            // The clip is turned into a content-relative integer pixel rectangle by rounding half
            // up, which matches the integer tile grid.
            int left = (int)(clipRect.Left - contentRect.Left + 0.5f);
            int right = (int)(clipRect.Right - contentRect.Left + 0.5f);
            int top = (int)(clipRect.Top - contentRect.Top + 0.5f);
            int bottom = (int)(clipRect.Bottom - contentRect.Top + 0.5f);

            if (left == right || top == bottom)
                return;

            RectL rc = new RectL { Left = left, Top = top, Right = right, Bottom = bottom };
            if (!_spRect.Contains(rc))
            {
                // A null bitmap from DrawToBitmap makes PrepareSprites fail. The host is then
                // flagged as DeviceLost and the content is invalidated instead of being drawn.
                if (!PrepareSprites(ref rc))
                {
                    HostControl.DeviceLost = true;
                    Content.Invalidate();
                    return;
                }
            }

            RectF sourceRect = RectF.Empty;

            // The destination starts at the rounded clip corner and advances by the width and
            // height actually drawn from each tile.
            int destY = (int)(clipRect.Top + .5f);
            int destX0 = (int)(clipRect.Left + .5f);

            XDeviceContext deviceContext = HostControl.DeviceContext;
            // Rows that end above the visible top are skipped, and the loop stops at the first row
            // starting below the bottom. For example, with _spRect.Y 0, top 600 and bottom 1200:
            // row 0 (0..504) is skipped, row 1 draws from source Y 96 with height 408, and row 2
            // draws height 192, which totals 600.
            for (int row = 0; row < _spYCount; row++)
            {
                int spY = row * SpSize + _spRect.Y;
                if (spY >= bottom)
                    break;

                int spY2 = spY + SpSize;
                if (spY2 <= top)
                    continue;

                int spHeight = SpSize;
                if (spY >= top)
                    sourceRect.Y = 0f;
                else
                {
                    sourceRect.Y = top - spY;
                    spHeight -= top - spY;
                }
                spY2 -= bottom;
                if (spY2 > 0)
                    spHeight -= spY2;
                sourceRect.Height = spHeight;

                int destX = destX0;
                // Columns are trimmed on the left and right exactly the way rows are trimmed on
                // the top and bottom.
                for (int col = 0; col < _spXCount; col++)
                {
                    int spX = col * SpSize + _spRect.X;
                    if (spX >= right)
                        break;

                    int spX2 = spX + SpSize;
                    if (spX2 <= left)
                        continue;

                    int spWidth = SpSize;
                    if (spX >= left)
                        sourceRect.X = 0f;
                    else
                    {
                        sourceRect.X = left - spX;
                        spWidth -= left - spX;
                    }
                    spX2 -= right;
                    if (spX2 > 0)
                        spWidth -= spX2;
                    // Drawing uses nearest-neighbour interpolation at the same size as the source,
                    // so cached pixels land unchanged on the device pixel grid.
                    sourceRect.Width = spWidth;

                    // sourceRect is a local variable, so no need to duplicate with (RectF)sourceRect.Clone()
                    deviceContext.DrawBitmap(_map[row][col], new RectF(destX, destY, spWidth, spHeight),
                        1f, XBitmapInterpolationMode.NearestNeighbor, sourceRect);

                    destX += spWidth;
                }
                destY += spHeight;
            }
        }

        /// <summary>
        /// Fills a block of tiles starting at grid cell (spX, spY) from a bitmap whose origin
        /// matches that cell. Each tile takes the slice at (col*SpSize, row*SpSize), cut to the
        /// bitmap's size; for example, a width of 1100 leaves column 2 only 92 pixels wide. Missing
        /// tiles are created with the current sprite properties.
        /// </summary>
        private void CopyToSprites(XBitmap1 bitmap, int spX, int spY, int spXCount, int spYCount, int rcWidth, int rcHeight)
        {
            RectL rcSrc = RectL.Empty;
            XBitmapProperties1 bitmapProperties = GdiCompatible && Opaque ? 
                _bmGdiPropsSprite :
                _bmPropsSprite;
            for (int row = 0; row < spYCount; row++)
            {
                for (int col = 0; col < spXCount; col++)
                {
                    XBitmap1 sprite = _map[spY + row][spX + col];
                    if (sprite == null)
                    {
                        sprite = XBitmap1.Create(HostControl.DeviceContext, new Size2L(SpSize, SpSize), null, 0, bitmapProperties);
                        _map[spY + row][spX + col] = sprite;
                    }

                    rcSrc.Y = row * SpSize;
                    rcSrc.Height = Math.Min(rcHeight - rcSrc.Y, SpSize);

                    rcSrc.X = col * SpSize;
                    rcSrc.Width = Math.Min(rcWidth - rcSrc.X, SpSize);

                    sprite.CopyFromBitmap(bitmap, rcSrc);
                }
            }
        }

        /// <summary>
        /// Inflates the requested area to a tile-aligned margin, then either redraws it whole or
        /// keeps the tiles that overlap the old _spRect and redraws only the bands around them.
        /// Returns false if any intermediate drawing fails.
        /// </summary>
        private bool PrepareSprites(ref RectL rc)
        {
            InflateToSprites(ref rc);

            // Tile counts use ceiling division, so a width of 1100 needs 3 tiles.
            int spXCount = rc.Width / SpSize;
            if (spXCount * SpSize < rc.Width)
                spXCount++;

            int spYCount = rc.Height / SpSize;
            if (spYCount * SpSize < rc.Height)
                spYCount++;

            // An empty area frees the cache and still counts as success, so the caller draws
            // nothing and does not report a lost device.
            if (spYCount == 0 || spXCount == 0)
            {
                ClearSprites();
                return true;
            }

            // With no overlap, the whole area is rendered into one bitmap. ReuseSprites moves the
            // existing tile bitmaps into the resized grid and disposes any surplus, and
            // CopyToSprites then overwrites every cell.
            if (!rc.IntersectsWith(_spRect))
            {
                XBitmap1 bitmap = DrawToBitmap(rc);
                if (bitmap == null)
                    return false;

                if (_spXCount != spXCount || _spYCount != spYCount)
                {
                    // redimension sprite array
                    XBitmap1[][] resizedMap = CreateSpriteMap(spXCount, spYCount);
                    ReuseSprites(resizedMap, spXCount, spYCount);
                }

                _spRect = rc;
                CopyToSprites(bitmap, 0, 0, spXCount, spYCount, rc.Width, rc.Height);
                bitmap.Dispose();
                return true;
            }

            // InflateToSprites keeps rc.X and rc.Y on tile multiples, so the old and new grids
            // line up and overlap can be counted in whole tiles. reusableSpX/Y give the overlap's
            // first cell in the new grid; oldSpX/Y give it in the old grid.
            int oldSpX = 0, oldSpY = 0;
            int reusableSpX = 0, reusableSpY = 0, reusableSpXCount = 0, reusableSpYCount = 0;
            int left, right = _spRect.Right, newRight = rc.Right;
            if (rc.X <= _spRect.X)
            {
                left = _spRect.X;
                reusableSpX = (left - rc.X) / SpSize;

                // Steps one tile at a time until either rectangle's right edge is reached. For
                // example, old X 0..1512 and new X 504..2520 give oldSpX 1, reusableSpX 0 and two
                // reusable columns.
                while (left < newRight && left < right)
                {
                    left += SpSize;
                    reusableSpXCount++;
                }
            }
            else
            {
                left = rc.X;
                oldSpX = (left - _spRect.X) / SpSize;

                while (left < right && left < newRight)
                {
                    left += SpSize;
                    reusableSpXCount++;
                }
            }

            int top, bottom = _spRect.Bottom, newBottom = rc.Bottom;
            if (rc.Y <= _spRect.Y)
            {
                top = _spRect.Y;
                reusableSpY = (top - rc.Y) / SpSize;

                while (top < newBottom && top < bottom)
                {
                    top += SpSize;
                    reusableSpYCount++;
                }
            }
            else
            {
                top = rc.Y;
                oldSpY = (top - _spRect.Y) / SpSize;

                while (top < bottom && top < newBottom)
                {
                    top += SpSize;
                    reusableSpYCount++;
                }
            }

            // redimension sprite array
            XBitmap1[][] map = CreateSpriteMap(spXCount, spYCount);

            // reuse portion of the current one
            for (int row = 0; row < reusableSpYCount; row++)
            {
                // Overlapping tiles move to their new cells. Their old slots are nulled, so
                // ReuseSprites does not collect them a second time.
                for (int col = 0; col < reusableSpXCount; col++)
                {
                    map[reusableSpY + row][reusableSpX + col] = _map[oldSpY + row][oldSpX + col];
                    _map[oldSpY + row][oldSpX + col] = null;
                }
            }

            // Leftover old bitmaps fill the remaining empty cells and any surplus is disposed. The
            // cells filled this way lie outside the reused block and are redrawn by the band
            // copies below.
            ReuseSprites(map, spXCount, spYCount);
            _spRect = rc;

            // After the top and bottom bands are subtracted, this holds the height of the reused
            // rows, which is the height the left and right bands need.
            int restRectHeight = rc.Height;

            // draw top rect
            if (reusableSpY > 0)
            {
                // The top band spans the full width, above the reused rows.
                RectL topRect = new RectL(rc.X, rc.Y, rc.Width, reusableSpY * SpSize);
                XBitmap1 bitmap = DrawToBitmap(topRect);
                if (bitmap == null)
                    return false;
                CopyToSprites(bitmap, 0, 0, spXCount, reusableSpY, topRect.Width, topRect.Height);
                restRectHeight -= topRect.Height;
                bitmap.Dispose();
            }

            // draw bottom rect
            int spYCountReused = reusableSpY + reusableSpYCount;
            // The bottom band spans the full width, below the last reused row.
            if (spYCountReused < spYCount)
            {
                RectL bottomRect = new RectL(rc.X, rc.Y + (spYCountReused * SpSize), rc.Width, rc.Height - (spYCountReused * SpSize));
                XBitmap1 bitmap = DrawToBitmap(bottomRect);
                if (bitmap == null)
                    return false;
                CopyToSprites(bitmap, 0, spYCountReused, spXCount, (spYCount - spYCountReused), bottomRect.Width, bottomRect.Height);
                restRectHeight -= bottomRect.Height;
                bitmap.Dispose();
            }

            // draw left rect
            if (reusableSpX > 0)
            {
                // The left band covers only the reused rows, to the left of the reused columns.
                RectL leftRect = new RectL(rc.X, rc.Y + (reusableSpY * SpSize), reusableSpX * SpSize, restRectHeight);
                XBitmap1 bitmap = DrawToBitmap(leftRect);
                if (bitmap == null)
                    return false;
                CopyToSprites(bitmap, 0, reusableSpY, reusableSpX, reusableSpYCount, leftRect.Width, leftRect.Height);
                bitmap.Dispose();
            }

            // draw right rect
            int spXCountReused = reusableSpX + reusableSpXCount;
            // The right band covers the reused rows to the right of the reused columns. In the
            // earlier example it starts at X 1512, is 1008 wide, and fills columns 2 and 3.
            if (spXCountReused < spXCount)
            {
                RectL rightRect = new RectL(rc.X + (spXCountReused * SpSize), rc.Y + (reusableSpY * SpSize),
                    rc.Width - (spXCountReused * SpSize), restRectHeight);
                XBitmap1 bitmap = DrawToBitmap(rightRect);
                if (bitmap == null)
                    return false;
                CopyToSprites(bitmap, spXCountReused, reusableSpY, (spXCount - spXCountReused), reusableSpYCount, rightRect.Width, rightRect.Height);
                bitmap.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Grows the area to tile boundaries with extra tiles ahead of the likely scroll direction.
        /// In left-to-right layout it adds 1 tile before and 3 after horizontally; right-to-left
        /// swaps these; vertically it adds 1 above and 3 below. The result is clamped to the
        /// content size.
        /// </summary>
        private void InflateToSprites(ref RectL rc)
        {
            int right = rc.X;
            int rem = right % SpSize;
            int left0, left1;
            if (!RightToLeft)
            {
                left0 = 1;
                left1 = 3;
            }
            else
            {
                left0 = 3;
                left1 = 1;
            }
            // For example, X 1200 has remainder 192, so the new X is 1200 - 504 - 192 = 504, a
            // tile multiple. An X already on a tile multiple steps back one extra tile, and
            // negative results become 0.
            rc.X = Math.Max(right - SpSize * left0 - ((rem <= 0) ? SpSize : rem), 0);
            // After this, right holds the old right edge measured from the new X. With width 500
            // in the example it is 1196.
            right += rc.Width - rc.X;

            int bottom = rc.Y;
            rem = bottom % SpSize;
            rc.Y = Math.Max(bottom - SpSize - ((rem <= 0) ? SpSize : rem), 0);
            bottom += rc.Height - rc.Y;

            // 1196 rounds down to 1008 and adds three tiles, giving 2520, unless the content ends
            // sooner. The 0.7 rounding keeps a fractional content width from losing its last pixel
            // column.
            rc.Width = Math.Min(right + SpSize * left1 - (right % SpSize), (int)(Content.PixelWidth - rc.X + 0.7f));
            rc.Height = Math.Min(bottom + SpSize * 3 - (bottom % SpSize), (int)(Content.PixelHeight - rc.Y + 0.7f));
        }

        /// <summary>
        /// Renders one content-relative rectangle into a new bitmap on its own device context.
        /// Returns null when EndDraw fails; the caller treats that as a lost device.
        /// </summary>
        private XBitmap1 DrawToBitmap(RectL rc)
        {
            IDxHostControl hostControl = HostControl;
            XDeviceContext deviceContext = XDeviceContext.Create(hostControl.D2DDevice, XDeviceContextOptions.None);
            deviceContext.SetTextRenderingParams(hostControl.RenderingParams);

            // The offsets cancel the content's own position and the rectangle's origin, so the
            // content point (rc.Left, rc.Top) lands at the bitmap origin.
            float offsetX = -Content.PixelLeft - rc.Left;
            float offsetY = -Content.PixelTop - rc.Top;
            int width = rc.Width;
            int height = rc.Height;

            bool gdiCompatible = GdiCompatible && Opaque;

            XBitmap1 bitmap = XBitmap1.Create(deviceContext, new Size2L(width, height), null, 0,
                gdiCompatible ? _bmGdiPropsIntermediate : _bmPropsIntermediate);
            deviceContext.SetTarget(bitmap);

            // "BeginDraw" initializes AA context.
            // Also GenericRecoloringEffect is broken when adding content to the target without clearing it.
            // No transparent pixels means messed up effect output.
            deviceContext.BeginDraw();
            // In GDI mode the bitmap ignores alpha, so it is cleared to the opaque BackColor;
            // otherwise it is cleared to transparent.
            if (gdiCompatible)
                deviceContext.Clear(BackColor);
            else
                deviceContext.Clear(null);

            // Replace content's device context, and restore.
            XDeviceContext drawContext = hostControl.DeviceContext;
            // The host's DeviceContext is swapped for the duration of Content.Render so the
            // content draws into the bitmap, then restored so later drawing goes to the real
            // target.
            hostControl.DeviceContext = deviceContext;
            Content.Render(offsetX, offsetY, new RectF(width, height));
            hostControl.DeviceContext = drawContext;

            if (!deviceContext.EndDraw(true))
            {
                bitmap.Dispose();
                bitmap = null;
            }

            // The temporary context is released on both the success and failure paths; only the
            // bitmap is returned to the caller.
            deviceContext.SetTarget(null);
            deviceContext.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Returns a rows-by-columns jagged array whose cells all start null.
        /// </summary>
        private XBitmap1[][] CreateSpriteMap(int spXCount, int spYCount)
        {
            XBitmap1[][] map = new XBitmap1[spYCount][];
            for (int i = 0; i < spYCount; i++)
                map[i] = new XBitmap1[spXCount];
            return map;
        }

        /// <summary>
        /// Installs a new grid and its counts. Every old tile still in the old grid is collected
        /// and handed out, in row-major order, to empty cells of the new grid; whatever is left
        /// over is disposed.
        /// </summary>
        private void ReuseSprites(XBitmap1[][] map, int spXCount, int spYCount)
        {
            int lastSpXCount = 0;
            if (_map != null)
                lastSpXCount = _spYCount * _spXCount;

            List<XBitmap1> rest = null;
            if (lastSpXCount > 0)
            {
                // we have old sprites here
                rest = new List<XBitmap1>(lastSpXCount);
                for (int row = 0; row < _spYCount; row++)
                {
                    for (int col = 0; col < _spXCount; col++)
                    {
                        XBitmap1 sp = _map[row][col];
                        if (sp != null)
                        {
                            _map[row][col] = null;
                            rest.Add(sp);
                        }
                    }
                }
            }
            _spXCount = spXCount;
            _spYCount = spYCount;
            _map = map;

            if (rest == null || rest.Count == 0)
                return;

            // reuse remained sprites
            int index = 0;
            for (int row = 0; row < spYCount && index < rest.Count; row++)
            {
                for (int col = 0; col < spXCount && index < rest.Count; col++)
                {
                    if (map[row][col] == null)
                        map[row][col] = rest[index++];
                }
            }

            // dispose remained sprites
            for (; index < rest.Count; index++)
                rest[index].Dispose();

            rest.Clear();
        }

        /// <summary>
        /// Disposes every tile, drops the grid, and empties _spRect, so the next buffered render
        /// rebuilds from scratch.
        /// </summary>
        private void ClearSprites()
        {
            _spRect = RectL.Empty;
            if (_map != null)
            {
                for (int row = 0; row < _spYCount; row++)
                {
                    for (int col = 0; col < _spXCount; col++)
                    {
                        XBitmap1 sp = _map[row][col];
                        if (sp != null)
                        {
                            _map[row][col] = null;
                            sp.Dispose();
                        }
                    }
                }
                _map = null;
            }
            _spYCount = 0;
            _spXCount = 0;
        }

#region Events

        internal override bool Focusable
        {
            get { return true; }
        }

        /// <summary>
        /// Claims navigation and zoom keys only when the matching action is possible, so other keys
        /// and disabled actions fall through to the base handler.
        /// </summary>
        internal override void OnIsInputKey(DxKeyEventArgs e)
        {
            switch (e.Key)
            {
                case DxKeys.Add:
                case DxKeys.Subtract:
                    if (ZoomingEnabled && e.Control)
                        e.Handled = true;
                    return;
                case DxKeys.Home:
                case DxKeys.End:
                    e.Handled = VerticalScrollEnabled || HorizontalScrollEnabled;
                    return;
                case DxKeys.Up:
                case DxKeys.Down:
                case DxKeys.PageUp:
                case DxKeys.PageDown:
                    e.Handled = VerticalScrollEnabled;
                    return;
                case DxKeys.Left:
                case DxKeys.Right:
                    e.Handled = HorizontalScrollEnabled;
                    return;
            }
            base.OnIsInputKey(e);
        }

        /// <summary>
        /// Home and End use logical offsets through SetScrollOffset. The arrows scroll by a small
        /// change, or by a whole viewport with Control. In right-to-left layout Left and Right swap
        /// signs, because the horizontal pixel offset grows as the content moves right. The base
        /// handler runs after the switch in every case.
        /// </summary>
        internal override void OnKeyDown(DxKeyEventArgs e)
        {
            switch (e.Key)
            {
                case DxKeys.Add:
                case DxKeys.Subtract:
                    if (ZoomingEnabled && e.Control)
                    {
                        ZoomInOut(e.Key == DxKeys.Add);
                        e.Handled = true;
                    }
                    break;
                case DxKeys.Home:
                    SetScrollOffset(0f, 0f);
                    e.Handled = true;
                    break;
                case DxKeys.End:
                    SetScrollOffset(ScrollableWidth, ScrollableHeight);
                    e.Handled = true;
                    break;
                case DxKeys.Left:
                    if (!RightToLeft)
                        PixelScrollBy(e.Control ? -PixelWidth : -PixelSmallChangeX, true);
                    else
                        PixelScrollBy(e.Control ? PixelWidth : PixelSmallChangeX, true);
                    e.Handled = true;
                    break;
                case DxKeys.Right:
                    if (!RightToLeft)
                        PixelScrollBy(e.Control ? PixelWidth : PixelSmallChangeX, true);
                    else
                        PixelScrollBy(e.Control ? -PixelWidth : -PixelSmallChangeX, true);
                    e.Handled = true;
                    break;
                case DxKeys.Up:
                    PixelScrollBy(e.Control ? -PixelHeight : -PixelSmallChangeY, false);
                    e.Handled = true;
                    break;
                case DxKeys.PageUp:
                    PixelScrollBy(-PixelHeight, false);
                    e.Handled = true;
                    break;
                case DxKeys.Down:
                    PixelScrollBy(e.Control ? PixelHeight : PixelSmallChangeY, false);
                    e.Handled = true;
                    break;
                case DxKeys.PageDown:
                    PixelScrollBy(PixelHeight, false);
                    e.Handled = true;
                    break;
            }
            base.OnKeyDown(e);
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
        /// With no modifiers the wheel scrolls vertically when possible, otherwise horizontally;
        /// Shift scrolls horizontally only. Each notch moves two small changes against the wheel
        /// sign, so the default setting gives 160 pixels. Control zooms around the pointer, using
        /// the viewport as the focus box.
        /// </summary>
        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            if (e.EventType == DxPointerEventType.WheelChanged)
            {
                DxKeys modifiers = e.KeyModifiers;
                if (modifiers == DxKeys.None && VerticalScrollEnabled)
                {
                    e.Handled = PixelScrollBy(-e.DeltaSign * PixelSmallChangeY * 2, false);
                }
                else if ((modifiers == DxKeys.None || modifiers == DxKeys.Shift) && HorizontalScrollEnabled)
                {
                    e.Handled = PixelScrollBy(-e.DeltaSign * PixelSmallChangeX * 2, true);
                }
                else if (modifiers == DxKeys.Control && ZoomingEnabled)
                {
                    RectF bounds = new RectF {
                        Left = 0f,
                        Top = 0f,
                        Right = PixelWidth,
                        Bottom = PixelHeight
                    };
                    e.Handled = ZoomInOut(e.DeltaSign > 0, e.X, e.Y, ref bounds);
                }
            }
            else if (e.EventType == DxPointerEventType.Pressed && e.MiddleButton)
            {
                // A middle-button press starts auto-panning when the content supports it.
                if (StartPanning(e))
                    e.Handled = true;
            }
            base.OnPointerEvent(e);
        }

        /// <summary>
        /// Reuses a pending pan animation if there is one. The base and current points start equal,
        /// so SetCurrentXY yields a NoMove cursor for the axes that scroll, or Default when none
        /// does; Default aborts. On success it records the spot, shows it, registers the animation
        /// and makes this the host's pan viewer.
        /// </summary>
        private bool StartPanning(DxPointerEventArgs e)
        {
            DxElement content = Content;
            if (content == null || !content.SupportsPanning)
                return false;

            IDxHostControl hostControl = HostControl;
            PanAnimation animation = (PanAnimation)hostControl.PullOutAnimation(this, PanAnimationID);
            if (animation == null)
                animation = new PanAnimation(this);
            animation.SetBaseXY(e.ClientX, e.ClientY);
            DxPanCursor panCursor = animation.SetCurrentXY(e.ClientX, e.ClientY);
            if (panCursor == DxPanCursor.Default)
                return false;

            _panSpotX = e.X;
            _panSpotY = e.Y;

            SetSVFlags(SVFLAG_ShowPanSpot);

            animation.StartTick = e.Timestamp;
            hostControl.AddAnimation(animation);
            hostControl.SetPanViewer(this, panCursor);

            return true;
        }

        /// <summary>
        /// Recomputes pan speeds for the new pointer position and re-registers the animation.
        /// Returns Default when no pan animation is found.
        /// </summary>
        internal DxPanCursor UpdatePanAnimation(float x, float y)
        {
            IDxHostControl hostControl = HostControl;

            DxPanCursor panCursor = DxPanCursor.Default;
            PanAnimation animation = (PanAnimation)hostControl.PullOutAnimation(this, PanAnimationID);
            if (animation != null)
            {
                panCursor = animation.SetCurrentXY(x, y);
                hostControl.AddAnimation(animation);
            }
            return panCursor;
        }

        /// <summary>
        /// Hides the spot, releases the host's pan viewer, and completes the pan animation, which
        /// only marks it cancelled.
        /// </summary>
        internal void StopPanning()
        {
            ClearSVFlags(SVFLAG_ShowPanSpot);
            HostControl.SetPanViewer(null, DxPanCursor.Default);
            DxAnimation animation = HostControl.PullOutAnimation(this, PanAnimationID);
            if (animation != null)
                animation.CompleteAnimation();
        }

        /// <summary>
        /// Eases a single-axis pixel offset from a start value to an integer target and applies it
        /// through the single-axis pixel setters.
        /// </summary>
        internal class ScrollAnimation : DxAnimation
        {
            int _x0;
            int _target;
            bool _horizontal;

            internal ScrollAnimation(DxScrollViewer element, bool horizontal)
            : base(element, ScrollAnimationID)
            {
                _horizontal = horizontal;
            }

            internal bool Horizontal
            {
                get { return _horizontal; }
            }

            internal int Target
            {
                get { return _target; }
            }

            /// <summary>
            /// v is the target pixel offset and sp is the start position that ProcessTimerTick
            /// eases from.
            /// </summary>
            internal void Init(int v, int sp)
            {
                _x0 = sp;
                _target = v;
            }

            internal override bool ProcessTimerTick(long tick)
            {
                int pos;
                // Progress is the elapsed ticks since StartTick over a fixed span; at 1 or beyond
                // the target is applied exactly.
                double ratio = (tick - StartTick) / 8000000.0;
                if (ratio >= 1.0)
                {
                    pos = _target;
                }
                else
                {
                    double point;
                    // The piecewise curve is quadratic up to 0.2 and meets the second piece there
                    // at 0.2, reaching 1 at ratio 1. The next line maps it through (1 -
                    // 1/(1+√p))*2, which also runs from 0 to 1. At ratio 0.5, p is 0.6875 and the
                    // result about 0.907, so moving from 100 to 300 gives position 281.
                    if (ratio > .2)
                        point = ((1 - ratio) / (1 - .2) + 1) * (ratio - .2) + .2;
                    else
                        point = ratio * ratio / .2;
                    point = (1 - 1 / (1 + Math.Pow(point, .5))) * 2;
                    pos = (int)(point * (_target - _x0) + .5) + _x0;
                }

                // Returns true once the target is reached, or at once if the axis no longer
                // scrolls.
                DxScrollViewer element = (DxScrollViewer)Element;
                if (_horizontal)
                {
                    if (!element.HorizontalScrollEnabled)
                        return true;
                    element.SetPixelHorizontalOffset(pos);
                }
                else
                {
                    if (!element.VerticalScrollEnabled)
                        return true;
                    element.SetPixelVerticalOffset(pos);
                }

                return pos == _target;
            }

            /// <summary>
            /// Jumps straight to the target; SmoothScrolling and PixelScrollBy call this to finish
            /// a scroll early.
            /// </summary>
            internal override void CompleteAnimation()
            {
                if (_horizontal)
                    ((DxScrollViewer)Element).SetPixelHorizontalOffset(_target);
                else
                    ((DxScrollViewer)Element).SetPixelVerticalOffset(_target);
            }
        }

        /// <summary>
        /// Continuous scrolling whose speed depends on how far the pointer is from the base point;
        /// it runs until cancelled.
        /// </summary>
        internal class PanAnimation : DxAnimation
        {
            float _baseX, _baseY;
            float _kx, _ky;
            bool _cancelled;

            internal PanAnimation(DxScrollViewer element)
            : base(element, PanAnimationID)
            {
            }

            /// <summary>
            /// Resetting the base also clears a cancellation left by an earlier StopPanning, so a
            /// reused instance can run again.
            /// </summary>
            internal void SetBaseXY(float x, float y)
            {
                _baseX = x;
                _baseY = y;
                _cancelled = false;
            }

            /// <summary>
            /// Distance is measured in units corrected for parent zoom. Speed is distance squared
            /// minus 120, so within about 10.95 units (√120) of the base nothing moves. Beyond that
            /// the speed grows quadratically: dx = 20 gives 280, signed by direction. In
            /// right-to-left layout the horizontal speed is negated, while the cursor follows
            /// screen direction.
            /// </summary>
            internal DxPanCursor SetCurrentXY(float x, float y)
            {
                DxScrollViewer element = (DxScrollViewer)Element;
                float zoom = element.Parent.ActualZoom;
                _kx = 0f;
                _ky = 0f;
                int directions = 0;
                int stepX = 0;
                int stepY = 0;
                if (element.HorizontalScrollEnabled)
                {
                    directions |= 1;
                    float dx = (x - _baseX) / zoom;
                    float k = dx * dx - 120f;
                    if (k > 0f)
                    {
                        stepX = dx < 0 ? -1 : 1;
                        _kx = k * stepX;
                        if (element.RightToLeft)
                            _kx = -_kx;
                    }
                }
                if (element.VerticalScrollEnabled)
                {
                    directions |= 2;
                    float dy = (y - _baseY) / zoom;
                    float k = dy * dy - 120f;
                    if (k > 0f)
                    {
                        stepY = dy < 0 ? -1 : 1;
                        _ky = k * stepY;
                    }
                }

                // With movement on only one axis, or none, the cursor shows that direction.
                // Otherwise directions (1 horizontal, 2 vertical) picks a NoMove cursor for the
                // enabled axes, or Default when neither axis scrolls.
                if (stepX == 0 || stepY == 0)
                {
                    // one move or no move
                    if (stepY != 0)
                    {
                        // moving vertically
                        if (stepY < 0)
                            return DxPanCursor.PanNorth;
                        return DxPanCursor.PanSouth;
                    }
                    if (stepX != 0)
                    {
                        // moving horizontally
                        if (stepX < 0)
                            return DxPanCursor.PanWest;
                        return DxPanCursor.PanEast;
                    }

                    // no usable move possible
                    switch (directions)
                    {
                        default:
                            return DxPanCursor.Default;

                        case 1:
                            return DxPanCursor.NoMoveHorizotal;

                        case 2:
                            return DxPanCursor.NoMoveVertical;

                        case 3:
                            return DxPanCursor.NoMove2D;
                    }
                }

                // moving diagonally
                if (stepX < 0)
                {
                    // Both steps are non-zero here, so the sign pair picks one of the four
                    // diagonal cursors.
                    if (stepY >= 0)
                        return DxPanCursor.PanSW;
                    return DxPanCursor.PanNW;
                }

                if (stepY >= 0)
                    return DxPanCursor.PanSE;
                return DxPanCursor.PanNE;
            }

            /// <summary>
            /// Advances each offset by its speed times the elapsed ticks, scaled by a fixed factor:
            /// a speed of 280 over 1,000,000 ticks moves 6.44 pixels. StartTick is reset on every
            /// tick so each step covers only the new interval. It returns false until cancelled.
            /// </summary>
            internal override bool ProcessTimerTick(long tick)
            {
                if (_cancelled)
                    return true;

                DxScrollViewer element = (DxScrollViewer)Element;
                float interval = (float)(2.3E-8 * (tick - StartTick));
                float x = _kx * interval + element.PixelHorizontalOffset;
                float y = _ky * interval + element.PixelVerticalOffset;
                element.SetPixelScrollOffset(x, y);
                StartTick = tick;
                return false;
            }

            internal override void CompleteAnimation()
            {
                _cancelled = true;
            }
        }

#endregion Events

        /// <summary>
        /// Every viewer on a host shares the Style stored under StyleName; the lambda supplies a
        /// new Style when GetStyle needs one.
        /// </summary>
        internal override void SetHostControl(IDxHostControl hostControl)
        {
            base.SetHostControl(hostControl);
            if (hostControl != null)
            {
                _style = (Style)hostControl.StyleSet.GetStyle(StyleName, () => new Style());
            }
            else
                _style = null;
        }

        /// <summary>
        /// Tiles are device bitmaps, so they are released together with the other device resources.
        /// </summary>
        internal override void DiscardDeviceResources()
        {
            base.DiscardDeviceResources();
            ClearSprites();
        }

        /// <summary>
        /// A hidden viewer drops its scroll range. ScrollExtentChanged is raised only when the
        /// Resized flag was set, and clearing it here prevents a second report.
        /// </summary>
        internal override void UpdateIsVisible(bool value)
        {
            if (!value)
            {
                ClearScrollExtent();
                if (SetFlags(ELFLAG_Resized, false))
                    OnScrollExtentChanged();
            }
            base.UpdateIsVisible(value);
        }

        internal override bool LayoutCompleted()
        {
            // Clearing Resized while reporting it means each layout that changes the extent raises
            // the event only once.
            if (SetFlags(ELFLAG_Resized, false))
            {
                // layout completed because of this element but not descendant so the offset changes
                OnScrollExtentChanged();
            }

            return base.LayoutCompleted();
        }

        /// <summary>
        /// Paints in layers within the clipped bounds: background, then the content's bottom layer,
        /// the content itself (from tiles or directly), its top layer, and finally the pan spot on
        /// top. Content with empty bounds skips every content layer, including the pan spot.
        /// </summary>
        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            RectF rc = Bounds;
            rc.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref rc);
            if (!clipRect.HasSpace)
                return;

            if (!_backColor.IsTransparent)
            {
                XSolidColorBrush scb = HostControl.SolidBrush;
                scb.SetColor(_backColor);
                HostControl.DeviceContext.FillRectangle(clipRect, scb);
            }

            DxElement content = Content;
            if (content != null && !content.EmptyBounds)
            {
                if (content.HasBottomLayer)
                    content.RenderBottomLayer(rc.Left, rc.Top, clipRect);

                if (GetSVFlags(SVFLAG_DoubleBuffered))
                    RenderBufferedContent(rc.Left, rc.Top, clipRect);
                else
                {
                    content.Render(rc.Left, rc.Top, clipRect);
                }

                if (content.HasTopLayer)
                    content.RenderTopLayer(rc.Left, rc.Top, clipRect);

                if (GetSVFlags(SVFLAG_ShowPanSpot))
                    RenderPanSpot(rc.Left, rc.Top, clipRect);
            }
        }

        /// <summary>
        /// Chooses the 2D image when both axes scroll, the vertical or horizontal image when only
        /// one does, and nothing otherwise.
        /// </summary>
        private void RenderPanSpot(float offsetX, float offsetY, RectF clipRect)
        {
            IEffect panSpotStyleEffect = null;
            if (VerticalScrollEnabled)
            {
                panSpotStyleEffect = _style[HorizontalScrollEnabled ? StyleEffect.PanSpot2D : StyleEffect.PanSpotVertical];
            }
            else if (HorizontalScrollEnabled)
            {
                panSpotStyleEffect = _style[StyleEffect.PanSpotHorizontal];
            }

            if (panSpotStyleEffect != null)
            {
                Size2F sizeF = new Size2F(panSpotStyleEffect.ImagePixelWidth, panSpotStyleEffect.ImagePixelHeight);

                float zoom = Parent.ActualZoom;
                XBitmap panSpotBitmap = _style[StyleBitmap.PanningSpot];
                float dpiX, dpiY;
                panSpotBitmap.GetDpi(out dpiX, out dpiY);
                // The scale is parent zoom times 96 over the bitmap's average DPI; a 192-DPI
                // bitmap at zoom 1 draws at half its pixel size. A 32-pixel frame at 96 DPI and
                // zoom 1.5 becomes 48 pixels, centered by subtracting 24.
                zoom *= (192f / (dpiX + dpiY));
                sizeF.Scale(zoom);

                float x = _panSpotX - sizeF.Width / 2f;
                float y = _panSpotY - sizeF.Height / 2f;

                XDeviceContext dc = HostControl.DeviceContext;
                // The image is scaled about its origin and then translated to the spot. The
                // previous transform is restored so later drawing is unaffected.
                Matrix3x2 previousTransform = dc.Transform;
                Matrix3x2 spotScale = Matrix3x2.Scale(zoom);
                Matrix3x2 spotOffset = Matrix3x2.Translation(x + offsetX, y + offsetY);
                dc.Transform = Matrix3x2.Multiply(ref spotScale, ref spotOffset);
                dc.DrawImage(panSpotStyleEffect.Image, Point2F.Empty, XInterpolationMode.Linear, XCompositeMode.SourceOver);
                dc.Transform = previousTransform;
            }
        }

        /// <summary>
        /// Emptying the cached rectangle makes RenderBufferedContent rebuild the tiles from the
        /// invalidated content.
        /// </summary>
        internal override void ContentInvalidated()
        {
            base.ContentInvalidated();
            _spRect = RectL.Empty;
        }

        /// <summary>
        /// Same cache reset as ContentInvalidated, for invalidation that comes through the
        /// children.
        /// </summary>
        internal override void InvalidateChildren()
        {
            base.InvalidateChildren();
            _spRect = RectL.Empty;
        }

        /// <summary>
        /// Measures the deseried size of this element.
        /// </summary>
        /// <remarks>
        /// <para>This method is called when <see cref="DxElement.InvalidateMeasure"/> has been invoked.
        /// Also it's invoked from <see cref="DxElement.Measure"/> before <see cref="CheckLayout"/>.</para>
        /// <para>If width/height parameter is 0 then such dimension depends on content.</para>
        /// <para>If 0.5 &lt;= width/heigth &lt; 2 then it should be treated as 0 but
        /// the result dimein would be less in this case.</para>
        /// <para>Actually real results are processed at least twice.
        /// Intermediate results are used to determine whether the result can be further adjusted.</para>
        /// </remarks>
        /// <param name="width">If 0.0 then desired width is calculated, else this width is
        /// taken to calculate desired height. If greater than 0 then it's also stored in Bounds.</param>
        /// <param name="height">If 0.0 then desired height is calculated, else this height is
        /// taken to calculate desired width. If greater than 0 then it's also stored in Bounds.</param>
        /// <param name="k">Multiplier factor from device-independent pixels to device pixels.</param>
        internal override void Layout(ref float width, ref float height, float k)
        {
            // Multiplying k by the zoom puts padding and content sizes in zoomed device pixels.
            // The cache is reset because every cached pixel depends on k.
            k *= _zoomFactor;
            _spRect = RectL.Empty;
            if (this.CheckLayout(ref width, ref height, k))
                return;

            bool measureWidth = width > 0.0f;
            bool measureHeight = height > 0.0f;
            bool rightToLeft = RightToLeft;
            Padding.Read(out _padL, out _padT, out _padR, out _padB, k, rightToLeft);
            float padWidth = _padL + _padR;
            float padHeight = _padT + _padB;

            // The pixel extent starts as padding only, and the content size is added once the
            // content has been laid out.
            _maxScrollX = padWidth;
            _maxScrollY = padHeight;
            if (!measureWidth)
                width = padWidth;
            if (!measureHeight)
                height = padHeight;
            DxElement content = Content;
            if (content == null || !content.Visible)
            {
                ClearScrollExtent();
                return;
            }

            bool empty = false;
            float contentWidth = 0.0f;
            // A measured width with Spread alignment gives the content all the space inside the
            // padding. Otherwise a content without AutoWidth uses its TargetWidth, and an
            // auto-width content keeps 0 so it measures itself.
            if (measureWidth && HorizontalAlignment == DxAlignment.Spread)
            {
                contentWidth = width - padWidth;
                empty |= contentWidth < DxTool.FixTo1(content.MinWidth * k);
            }
            else if (!content.AutoWidth)
            {
                contentWidth = content.TargetWidth * k;
                empty |= contentWidth < 0.5f;
            }

            float contentHeight = 0.0f;
            if (measureHeight && VerticalAlignment == DxAlignment.Spread)
            {
                contentHeight = height - padHeight;
                empty |= contentHeight < DxTool.FixTo1(content.MinHeight * k);
            }
            else if (!content.AutoHeight)
            {
                contentHeight = content.TargetHeight * k;
                empty |= contentHeight < 0.5f;
            }

            if (!empty)
            {
                // AutoSized is set when either dimension was left at 0 for the content to decide.
                // If the content lays out smaller than half a pixel on an axis, it is emptied
                // below.
                content.AutoSized = contentWidth == 0f || contentHeight == 0f;
                content.Layout(ref contentWidth, ref contentHeight, k);
                empty = contentWidth < 0.5f || contentHeight < 0.5f;
            }

            if (empty)
            {
                content.SetBoundsEmpty();
                ClearScrollExtent();
                return;
            }

            _maxScrollX += contentWidth;
            _maxScrollY += contentHeight;
            if (!measureWidth)
                width = width + contentWidth;
            if (!measureHeight)
                height = height + contentHeight;

            // Overflow of at least half a pixel turns on horizontal scrolling. The logical range
            // is overflow divided by k, and the stored offset is clamped into it.
            RectF rcContent = RectF.Empty;
            float delta = _maxScrollX - width;
            if (delta >= 0.5f)
            {
                SetSVFlags(SVFLAG_HScroll);
                _scrollableWidth = delta / k;
                if (_horizontalOffset > _scrollableWidth)
                    _horizontalOffset = _scrollableWidth;

                if (!rightToLeft)
                {
                    // offset*delta/scrollable equals offset*k. For example, width 400, content
                    // 1000, no padding and k 2 give delta 600 and scrollable 300, so an offset of
                    // 100 puts the left edge at -200.
                    rcContent.Left = _padL - _horizontalOffset * delta / _scrollableWidth;
                    rcContent.Right = rcContent.Left + contentWidth;
                }
                else
                {
                    // In right-to-left layout the right edge is anchored at width - _padR and
                    // moves right as the offset grows.
                    rcContent.Right = width - _padR + _horizontalOffset * delta / _scrollableWidth;
                    rcContent.Left = rcContent.Right - contentWidth;
                }
            }
            else
            {
                ClearSVFlags(SVFLAG_HScroll);
                _horizontalOffset = 0f;
                _scrollableWidth = 0f;
                // Without overflow the offset and range are reset and alignment places the
                // content; Spread is placed the same way as Near.
                switch (DxTool.AdjustRtl(HorizontalAlignment, rightToLeft))
                {
                    case DxAlignment.Near:
                        rcContent.Left = _padL;
                        rcContent.Right = _padL + contentWidth;
                        break;
                    case DxAlignment.Far:
                        rcContent.Right = width - _padR;
                        rcContent.Left = rcContent.Right - contentWidth;
                        break;
                    case DxAlignment.Center:
                        rcContent.Left = ((width - padWidth - contentWidth) / 2f) + _padL;
                        rcContent.Right = rcContent.Left + contentWidth;
                        break;
                    case DxAlignment.Spread:
                        rcContent.Left = _padL;
                        rcContent.Right = _padL + contentWidth;
                        break;
                }
            }

            // Vertical scrolling follows the horizontal rules without the right-to-left cases.
            delta = _maxScrollY - height;
            if (delta >= 0.5f)
            {
                SetSVFlags(SVFLAG_VScroll);
                _scrollableHeight = delta / k;
                if (_verticalOffset > _scrollableHeight)
                    _verticalOffset = _scrollableHeight;

                rcContent.Top = _padT - _verticalOffset * delta / _scrollableHeight;
                rcContent.Bottom = rcContent.Top + contentHeight;
            }
            else
            {
                ClearSVFlags(SVFLAG_VScroll);
                _verticalOffset = 0f;
                _scrollableHeight = 0f;
                switch (VerticalAlignment)
                {
                    case DxAlignment.Near:
                        rcContent.Top = _padT;
                        rcContent.Bottom = _padT + contentHeight;
                        break;
                    case DxAlignment.Far:
                        rcContent.Bottom = height - _padB;
                        rcContent.Top = rcContent.Bottom - contentHeight;
                        break;
                    case DxAlignment.Center:
                        rcContent.Top = ((height - padHeight - contentHeight) / 2f) + _padT;
                        rcContent.Bottom = rcContent.Top + contentHeight;
                        break;
                    case DxAlignment.Spread:
                        rcContent.Top = _padT;
                        rcContent.Bottom = _padT + contentHeight;
                        break;
                }
            }

            // Setting Resized lets LayoutCompleted report the new extent.
            content.Bounds = rcContent;
            SetFlags(ELFLAG_Resized);
        }

        /// <summary>
        /// If the element is marked Measured, a full layout runs at its current bounds size;
        /// otherwise only the content is laid out, with k scaled by this viewer's zoom.
        /// </summary>
        internal override void Layout(float k)
        {
            if (GetFlags(ELFLAG_Measured))
            {
                float w = Bounds.Width, h = Bounds.Height;
                Layout(ref w, ref h, k);
                ClearFlags(ELFLAG_Measured);
            }
            else
            {
                if (Content != null && !Content.EmptyBounds)
                    Content.Layout(k * _zoomFactor);
            }
        }

        /// <summary>
        /// Acts only when either scroll flag was set. It then resets offsets and ranges and marks
        /// Resized so the change is reported.
        /// </summary>
        private void ClearScrollExtent()
        {
            if (SetSVFlags(SVFLAG_HScroll | SVFLAG_VScroll, false))
            {
                _horizontalOffset = 0.0f;
                _verticalOffset = 0.0f;
                _scrollableWidth = 0.0f;
                _scrollableHeight = 0.0f;
                SetFlags(ELFLAG_Resized);
            }
        }

        private bool GetSVFlags(uint svFlags)
        {
            // True only if every requested bit is set.
            return (_svFlags & svFlags) == svFlags;
        }

        private void SetSVFlags(uint svFlags)
        {
            _svFlags |= svFlags;
        }

        /// <summary>
        /// Returns whether the flag word changed: setting counts if any requested bit was missing,
        /// and clearing counts if any was set.
        /// </summary>
        private bool SetSVFlags(uint svFlags, bool value)
        {
            if (value)
            {
                if ((_svFlags & svFlags) != svFlags)
                {
                    _svFlags |= svFlags;
                    return true;
                }
            }
            else
            {
                if ((_svFlags & svFlags) != 0)
                {
                    _svFlags &= ~svFlags;
                    return true;
                }
            }
            return false;
        }

        private void ClearSVFlags(uint svFlags)
        {
            // Clears the bits without reporting whether anything changed.
            _svFlags &= ~svFlags;
        }
    }
}
