using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TouchToolKit.Design;
using C1.Win.TouchToolKit.Localization;
using C1.Util.Licensing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides the magnifier functionality on touch device.
    /// </summary>
    /// <remarks>
    /// Only supported on windows 8.0x, 8.1 and above operating system.
    /// </remarks>
    [LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
    [ToolboxItem(true)]
    [DefaultProperty("Size")]
    [DefaultEvent("Closed")]
    [ToolboxBitmap(typeof(C1Magnify), "C1Magnify.png")]
    [C1Description("C1Magnify", "Provides magnifier ability to control.")]
    [Designer(typeof(BaseDesigner))]
    [ProvideProperty("EnableMagnifier", typeof(Control))]
    public class C1Magnify : Component, IExtenderProvider
    {
        private MessageWhenClose _messageWhenClose;
        private MessageWhenMove _messageWhenMove = MessageWhenMove.Move;
        private bool _showCursor = false;
        private MagnifierShape _shape;
        private Size _size = new Size(100, 100);
        private int _borderWidth = 5;
        private BorderBackground _borderBackgroundMode;
        private Image _borderBackground;
        private float _zoomFactor = 2;
        private bool _isHorizontalRailEnabled;
        private bool _isVerticalRailEnabled;
        private int _popupDelay = 500;
        /// <summary>
        /// Maps each enabled control to its hook. The value is null when the control was enabled in
        /// design mode or on a system older than Windows 8. Such entries still count as enabled.
        /// </summary>
        private Dictionary<Control, ControlNativeWindow> _supportControls = new Dictionary<Control, ControlNativeWindow>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Magnify"/> class.
        /// </summary>
        public C1Magnify()
        {
            ProviderInfo.Validate(typeof(C1Magnify), this);
        }

        /// <summary>
        /// Gets a value indicating whether show a magnifier when press and hold the control by finger, default value is <c>false</c>.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(false)]
        [C1Description("C1Magnify.GetEnableMagnifier", "Indicates whether show a magnifier when press and hold the control by finger.")]
        public bool GetEnableMagnifier(Control control)
        {
            // Only the presence of the key matters, so an entry stored with a null window still
            // reports true.
            if (_supportControls.TryGetValue(control, out ControlNativeWindow win))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets a value indicating whether show a magnifier when press and hold the control by finger.
        /// </summary>
        /// <param name="control">The supported control.</param>
        /// <param name="value">The value.</param>
        public void SetEnableMagnifier(Control control, bool value)
        {
            // The Disposed handler and the native window exist only when a processor was attached.
            // They are unhooked only under the same condition.
            if (!value) // remove the control for support magnifier action.
            {
                if (_supportControls.ContainsKey(control))
                {
                    if (NeedAttachProcessor())
                    {
                        control.Disposed -= control_Disposed;

                        ReleaseControlNativeWindow(_supportControls[control]);
                    }

                    _supportControls.Remove(control);
                }
            }
            else // add the control for support magnifier action.
            {
                // In design mode or before Windows 8, only the setting is recorded. No hook,
                // processor or Disposed handler is created.
                if (!NeedAttachProcessor())
                {
                    _supportControls[control] = null;
                    return;
                }

                // Enabling an already enabled control first releases the old window and handler.
                // This keeps the control from being hooked twice or subscribing to Disposed twice.
                if (_supportControls.ContainsKey(control))
                {
                    control.Disposed -= control_Disposed;

                    ReleaseControlNativeWindow(_supportControls[control]);
                }

                // When the control is disposed, control_Disposed removes it from the map and
                // releases its hook and processor.
                control.Disposed += control_Disposed;

                MagnifierProcessor processor = new MagnifierProcessor(control, this);

                _supportControls[control] = new ControlNativeWindow(control, processor);
            }
        }

        void control_Disposed(object sender, EventArgs e)
        {
            // Disabling the control when it is disposed removes it from the map and frees its
            // processor.
            this.SetEnableMagnifier(sender as Control, false);
        }

        /// <summary>
        /// Indicates the duration from finger press to magnifier popup in millisecond.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1Magnify.PopupDelay", "Indicates the duration from finger press to magnifier popup in millisecond.")]
        [DefaultValue(500)]
        public int PopupDelay
        {
            get
            {
                return _popupDelay;
            }
            set
            {
                // The delay is at least 1 ms. For example, 0 or -200 becomes 1.
                _popupDelay = value < 1 ? 1 : value;
            }
        }

        /// <summary>
        /// Posts the specific message to attach control whenever the magnifier closed.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(MessageWhenClose.None)]
        [C1Description("C1Magnify.MessageWhenClose", "Posts the specific message to attach control whenever the magnifier closed.")]
        public MessageWhenClose MessageWhenClose
        {
            get
            {
                return _messageWhenClose;
            }
            set
            {
                _messageWhenClose = value;
            }
        }

        /// <summary>
        /// Posts the specific message to attach control whenever the magnifier moved.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(MessageWhenMove.Move)]
        [C1Description("C1Magnify.MessageWhenMove", "Posts the specific message to attach control whenever the magnifier Moved.")]
        public MessageWhenMove MessageWhenMove
        {
            get
            {
                return _messageWhenMove;
            }
            set
            {
                _messageWhenMove = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the system cursor displayed in the magnifier, default value is <c>false</c>.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(false)]
        [C1Description("C1Magnify.ShowCursor", "Indicates whether system cursor is displayed in the magnifier.")]
        public bool ShowCursor
        {
            get
            {
                return _showCursor;
            }
            set
            {
                _showCursor = value;
            }
        }

        /// <summary>
        /// Gets the size of the magnifier window, default value is 100,100.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(typeof(Size), "100,100")]
        [C1Description("C1Magnify.Size", "The size of the magnifier in pixels.")]
        public Size Size
        {
            get
            {
                return _size;
            }
            set
            {
                // Width is clamped to 1..1024 and height to 1..768. For example, (2000, 0) becomes
                // (1024, 1).
                _size = value;
                if (_size.Width < 1)
                {
                    _size.Width = 1;
                }
                else if (_size.Width > 1024)
                {
                    _size.Width = 1024;
                }

                if (_size.Height < 1)
                {
                    _size.Height = 1;
                }
                else if (_size.Height > 768)
                {
                    _size.Height = 768;
                }
            }
        }

        /// <summary>
        /// Gets the shape of the magnifier, default value is <see cref="MagnifierShape.Circle"/>.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(MagnifierShape.Circle)]
        [C1Description("C1Magnify.Shape", "Indicates the appearance of the magnifier.")]
        public MagnifierShape Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                _shape = value;
            }
        }

        /// <summary>
        /// Gets the border width of the magnifier, default value is 5.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(5)]
        [C1Description("C1Magnify.BorderWidth", "The border width of the magnifier.")]
        public int BorderWidth
        {
            get
            {
                return _borderWidth;
            }
            set
            {
                // The border is at least 1 pixel. For example, 0 or -3 becomes 1.
                _borderWidth = value;

                if (_borderWidth < 1)
                {
                    _borderWidth = 1;
                }
            }
        }

        /// <summary>
        /// Gets the background mode used for the magnifier, default value is <see cref="BorderBackground.Light"/>.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(typeof(BorderBackground), "Light")]
        [C1Description("C1Magnify.BorderBackgroundMode", "The background mode used for the magnifier.")]
        public BorderBackground BorderBackgroundMode
        {
            get
            {
                return _borderBackgroundMode;
            }
            set
            {
                _borderBackgroundMode = value;
            }
        }

        /// <summary>
        /// Gets the background image used for the magnifier, default value is a null value.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(null)]
        [C1Description("C1Magnify.BorderBackground", "The background image used for the magnifier.")]
        public Image BorderBackground
        {
            get
            {
                return _borderBackground;
            }
            set
            {
                _borderBackground = value;
            }
        }

        /// <summary>
        /// Gets the zoom factor level of the magnifier, default value is 2.
        /// </summary>
        [C1Category("Layout")]
        [TypeConverter(typeof(ZoomFactorConvertor))]
        [DefaultValue(2f)]
        [C1Description("C1Magnify.ZoomFactor", "Specifies the zoom factor of the magnifier.")]
        public float ZoomFactor
        {
            get
            {
                return _zoomFactor;
            }
            set
            {
                // The zoom is clamped to 1..4. For example, 0.5 becomes 1 and 6 becomes 4.
                _zoomFactor = value;

                if (_zoomFactor < 1)
                {
                    _zoomFactor = 1;
                }
                else if (_zoomFactor > 4)
                {
                    _zoomFactor = 4;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the magnifier only can move in horizontal derection, default value is <c>false</c>.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(false)]
        [C1Description("C1Magnify.IsHorizontalRailEnabled", "Specifies whether the magnifier will lock the move direction only can move in horizontal direction.")]
        public bool IsHorizontalRailEnabled
        {
            get
            {
                return _isHorizontalRailEnabled;
            }
            set
            {
                _isHorizontalRailEnabled = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the magnifier only can move in vertical derection, default value is <c>false</c>.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(false)]
        [C1Description("C1Magnify.IsVerticalRailEnabled", "Specifies whether the magnifier will lock the move direction only can move in vertical direction.")]
        public bool IsVerticalRailEnabled
        {
            get
            {
                return _isVerticalRailEnabled;
            }
            set
            {
                _isVerticalRailEnabled = value;
            }
        }

        // When dragging the magnifier, this event is fired.
        [C1Description("C1Magnify.Move", "Occurs when the magnifier is moving.")]
        public event EventHandler<MagnifierEventArgs> Move;

        /// <summary>
        /// Raises the <see cref="Move"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MagnifierEventArgs"/> that contains event data.</param>
        protected internal virtual void OnMove(MagnifierEventArgs e)
        {
            if (Move != null)
            {
                Move(this, e);
            }
        }

        // When closing the magnifier, this event is fired.
        [C1Description("C1Magnify.Closed", "Occurs when the magnifier is closed.")]
        public event EventHandler<MagnifierEventArgs> Closed;

        /// <summary>
        /// Raises the <see cref="Closed"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MagnifierEventArgs"/> that contains event data.</param>
        protected internal virtual void OnClosed(MagnifierEventArgs e)
        {
            if (Closed != null)
            {
                Closed(this, e);
            }
        }

        // When the magnifier is about to show, this event is fired.
        [C1Description("C1Magnify.MagnifierShowing", "Occurs when the magnifier is opening.")]
        public event EventHandler<MagnifierShowingEventArgs> MagnifierShowing;

        /// <summary>
        /// Raises the <see cref="MagnifierShowing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MagnifierShowingEventArgs"/> that contains event data.</param>
        protected internal virtual void OnMagnifierShowing(MagnifierShowingEventArgs e)
        {
            // Handlers may set e.Cancel. The value stays on e for the code that raised the event.
            if (MagnifierShowing != null)
            {
                MagnifierShowing(this, e);
            }
        }

        /// <summary>
        /// Implements <see cref="IExtenderProvider.CanExtend"/>
        /// </summary>
        /// <param name="extendee">The object to extend</param>
        /// <returns>the flag value</returns>
        public bool CanExtend(object extendee)
        {
            // Every Control gets the EnableMagnifier extender property. Other components do not.
            return extendee is Control;
        }

        /// <summary>
        /// Displays the About box of the <see cref="C1Magnify"/>.
        /// </summary>
        public void AboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Releases the resources used by the <see cref="C1Magnify"/>.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // In design mode no hooks or Disposed handlers were created, so only the map is
            // cleared.
            if (!DesignMode)
            {
                foreach (var control in _supportControls.Keys)
                {
                    control.Disposed -= control_Disposed;

                    ReleaseControlNativeWindow(_supportControls[control]);
                }
            }

            // The map is cleared before the base dispose, so later lookups report every control as
            // disabled.
            _supportControls.Clear();

            base.Dispose(disposing);
        }

        private bool NeedAttachProcessor()
        {
            // A processor is attached only at run time and only on Windows 8 or later.
            return !DesignMode && SystemVersionHelper.UpToWindows8;
        }

        private void ReleaseControlNativeWindow(ControlNativeWindow obj)
        {
            if (obj != null)
            {
                // The window is detached before the processor it carried in Hooker is disposed.
                obj.DetachHandle();

                var processor = obj.Hooker as MagnifierProcessor;

                if (processor != null)
                {
                    processor.Dispose();
                    processor = null;
                }

                obj = null;
            }
        }
    }
}
