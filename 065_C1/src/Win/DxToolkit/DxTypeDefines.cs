using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.WIC;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// Values are explicit, so code that stores or converts these cursors as integers keeps working
    /// when members are reordered.
    /// </summary>
    internal enum DxPanCursor
    {
        // Summary:
        //     Standard arrow cursor.
        Default = 0,
        //
        // Summary:
        //     Cursor indicates that content can not be moved in any direction.
        NoMove2D = 1,
        //
        // Summary:
        //     Cursor indicates that content can not be moved left or right.
        NoMoveHorizotal = 2,
        //
        // Summary:
        //     Cursor indicates that content can not be moved up or down.
        NoMoveVertical = 3,
        //
        // Summary:
        //     Cursor indicates that content is being panned east.
        PanEast = 4,
        Horizontal = PanEast, // DxControl's name of the first directional (moving) pan cursor
        //
        // Summary:
        //     Cursor indicates that content is being panned up and to the east.
        PanNE = 5,
        //
        // Summary:
        //     Cursor indicates that content is being panned up.
        PanNorth = 6,
        //
        // Summary:
        //     Cursor indicates that content is being panned up and to the west.
        PanNW = 7,
        //
        // Summary:
        //     Cursor indicates that content is being panned down and to the east.
        PanSE = 8,
        //
        // Summary:
        //     Cursor indicates that content is being panned down.
        PanSouth = 9,
        //
        // Summary:
        //     Cursor indicates that content is being panned down and to the west.
        PanSW = 10,
        //
        // Summary:
        //     Cursor indicates that content is being panned west.
        PanWest = 11
    }

    
    /// <summary>
    /// Unlike Center, Spread changes the element's size as well as its position.
    /// </summary>
    internal enum DxAlignment
    {
        // Summary:
        //     Specifies that a DxElement object is aligned along the near edge of its parent.
        Near,
        //
        // Summary:
        //     Specifies that a DxElement object is aligned along the far edge of its parent
        Far,
        //
        // Summary:
        //     Specifies that a DxElement object is centered in the middle of its parent.
        Center,
        //
        // Summary:
        //     Specifies that a DxElement object is stretched to fill its parent.
        Spread
    }

    
    /// <summary>
    /// Fill takes only the space left over after the other docked elements, so it depends on their
    /// order.
    /// </summary>
    internal enum DxDockStyle
    {
        // Summary:
        //     Specifies that the DxElement element docks to the top of its parent element.
        Top,
        //
        // Summary:
        //     Specifies that the DxElement element docks to the bottom of its parent element.
        Bottom,
        //
        // Summary:
        //     Specifies that the DxElement element docks to the left edge of its parent element.
        Left,
        //
        // Summary:
        //     Specifies that the DxElement element docks to the right edge of its parent element.
        Right,
        //
        // Summary:
        //     Specifies that an element fills the remaining space of its parent element.
        Fill,
    }

    
    /// <summary>
    /// Values are explicit, so the enum can be stored or compared as an integer.
    /// </summary>
    internal enum DxFlowDirection
    {
        // Summary:
        //     Specifies that content flows from left to right.
        LeftToRight = 0,
        //
        // Summary:
        //     Specifies that content flows from top to bottom.
        TopDown = 1,
        //
        // Summary:
        //     Specifies that content flows from right to left.
        RightToLeft = 2,
        //
        // Summary:
        //     Specifies that content flows from bottom to top.
        BottomUp = 3,
    }

    /// <summary>
    /// Qualifies a key code: None means plain, and the other values name the key group or side.
    /// </summary>
    internal enum DxKeyExInfo
    {
        // Summary:
        //     The key does not have extended information.
        None = 0,
        //
        // Summary:
        //     The left version of the key.
        Left = 1,
        //
        // Summary:
        //     The right version of the key.
        Right = 2,
        //
        // Summary:
        //     The key is on the numeric pad.
        NumPad = 3,
        //
        // Summary:
        //     The key is a browser key.
        Browser = 4,
        //
        // Summary:
        //     The key is a multimedia key.
        Media = 5,
        //
        // Summary:
        //     The key is a mouse button.
        Mouse = 6,
        //
        // Summary:
        //     The key is an IME key.
        IME = 7,
        //
        // Summary:
        //     The key is an OEM key.
        Oem = 8,
    }

    internal enum DxOrientation
    {
        // Summary:
        //     The element is arranged horizontally.
        Horizontal = 0,
        //
        // Summary:
        //     The element is arranged vertically.
        Vertical = 1,
    }

    
    
    internal enum DxPointerDeviceType
    {
        // Summary:
        //     Mouse input type.
        Mouse = 0,
        //
        // Summary:
        //     Pen type.
        Pen = 1,
        //
        // Summary:
        //     Touch type.
        Touch = 2
    }
    
    
    /// <summary>
    /// QueryStatus is raised for hovering without movement, not for a button or wheel action.
    /// </summary>
    internal enum DxPointerEventType
    {
        // Summary:
        //     A mouse button is clicked.
        Clicked = 0,
        //
        // Summary:
        //     A mouse button is double-clicked.
        DoubleClicked = 1,
        //
        // Summary:
        //     The mouse is moved.
        Moved = 2,
        //
        // Summary:
        //     The mouse is within an element bounding box for a reasonable amount of
        //     time and motionless.
        QueryStatus = 3,
        //
        // Summary:
        //     A mouse button is pressed.
        Pressed = 4,
        //
        // Summary:
        //     A mouse button is released.
        Released = 5,
        //
        // Summary:
        //     The mouse wheel is rotated.
        WheelChanged = 6
    }

    /// <summary>
    /// Passed to IDxHostControl.OnStyleSetChanged to tell the host what a style set change
    /// requires.
    /// </summary>
    internal enum DxStyleChangeAction
    {
        None,
        Invalidate,
        SetDirty
    }

    /// <summary>
    /// Names the kind of value a style item holds. Bitmap, Brush, Effect and Font are Direct2D or
    /// DirectWrite resources, and the rest are plain values.
    /// </summary>
    internal enum DxStyleItemType
    {
        // Summary:
        //     A bitmap.
        Bitmap,
        //
        // Summary:
        //     A direct2d brush.
        Brush,
        //
        // Summary:
        //     A color value.
        Color,
        //
        // Summary:
        //     A direct2d effect.
        Effect,
        //
        // Summary:
        //     An enum value flag.
        Flag,
        //
        // Summary:
        //     A float value.
        Float,
        //
        // Summary:
        //     A directwrite font.
        Font,
        //
        // Summary:
        //     An integer value.
        Integer,
        //
        // Summary:
        //     A string value.
        String,
        //
        // Summary:
        //     A timespan value.
        TimeSpan
    }

    /// <summary>
    /// The host control that DxToolkit elements draw into. It supplies the Direct2D, DirectWrite
    /// and WIC factories, the device and context, shared resources, and element state for hover,
    /// capture, press and focus.
    /// </summary>
    internal interface IDxHostControl
    {
        C1.Util.DX.Direct2D.Factory1 D2DFactory { get; }
        DxResources IndependentResources { get; }
        ImagingFactory2 WICFactory { get; }
        C1.Util.DX.DirectWrite.Factory1 DWFactory { get; }
        C1.Util.DX.DirectWrite.RenderingParams RenderingParams { get; }
        C1.Util.DX.Direct2D.Device D2DDevice { get; }
        /// <summary>
        /// DeviceContext is the only drawing object the elements can replace. The factories and
        /// devices are read-only.
        /// </summary>
        C1.Util.DX.Direct2D.DeviceContext DeviceContext { get; set; }
        DxResources DeviceResources { get; }
        /// <summary>
        /// A second Direct2D factory, device and context beside the main ones.
        /// </summary>
        C1.Util.DX.Direct2D.Device D2DExtraDevice { get; }
        C1.Util.DX.Direct2D.DeviceContext D2DExtraContext { get; }
        C1.Util.DX.Direct2D.Factory1 D2DExtraFactory { get; }
        long LastTick { get; }

        /// <summary>
        /// Retrieves the animation stored for an element under the given ID.
        /// </summary>
        DxAnimation PullOutAnimation(DxElement element, int animationID);

        void AddAnimation(DxAnimation animation);

        C1.Util.DX.Direct2D.SolidColorBrush SolidBrush { get; }

        bool HitTestFromTouch { get; }
        DxElement HotElement { get; set; }
        DxElement CaptureElement { get; set; }
        DxElement PressedElement { get; set; }
        DxElement FocusedElement { get; set; }
        DxStyleSet StyleSet { get; }
        void OnStyleSetChanged(DxStyleChangeAction action);
        bool RightToLeft { get; }
        bool Enabled { get; }
        bool Visible { get; }
        void UpdateLayout(bool hostResized);
        /// <summary>
        /// Settable by elements, so a failed drawing call can flag the device for recreation.
        /// </summary>
        bool DeviceLost { set; get; }
        void Invalidate();
        /// <summary>
        /// The return value reports whether bounds could be found. cropped selects bounds clipped
        /// to the visible area.
        /// </summary>
        bool GetElementBounds(DxElement element, bool cropped, out C1.Util.DX.RectF bounds);
        
        /// <summary>
        /// Decodes a named resource as a Direct2D bitmap, with formatGuid choosing the decoder. The
        /// overload takes a WIC decoder that is already open.
        /// </summary>
        C1.Util.DX.Direct2D.Bitmap LoadBitmap(string resourceName, Guid formatGuid);
        C1.Util.DX.Direct2D.Bitmap LoadBitmap(C1.Util.DX.WIC.BitmapDecoder decoder);

        DxScrollViewer ManipulatedScrollViewer { get; }

        bool InActiveZoomMode { get; }

        bool SVDoubleBuffered { get; set; }
        /// <summary>
        /// Sets the scroll viewer being panned and the pan cursor to show for it.
        /// </summary>
        void SetPanViewer(DxScrollViewer sv, DxPanCursor panCursor);
    }
}
