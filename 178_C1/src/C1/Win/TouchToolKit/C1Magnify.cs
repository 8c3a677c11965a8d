using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides magnifier ability to control.
    /// </summary>
    [ProvideProperty("EnableMagnifier",typeof(Control))]
    [Designer("C1.Win.Design.C1ComponentDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
    [ToolboxItem(true)]
    [DefaultProperty("Size")] 
    [DefaultEvent("Closed")]
    [C1Description("C1Magnify", "Provides magnifier ability to control.")]
    [System.Drawing.ToolboxBitmap(typeof(C1Magnify), "C1Magnify.png")]
    public class C1Magnify : Component, IExtenderProvider
    {
        #region ** Constructor&Distructor
        /// <summary>
        /// Creates a new instance of the <see cref="C1Magnify"/> class.
        /// </summary>
        public C1Magnify()
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Magnify), this);
        }
        #endregion

        #region ** IExtenderProvider
        /// <summary>
        /// Every Control gets the EnableMagnifier property, whatever its type.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            return extendee is Control;
        }
        #endregion

        #region ** Properties
        #region ** behavior
        /// <summary>
        /// Indicates whether show a magnifier when press and hold the control by finger.
        /// </summary>
        /// <param name="control">Control.</param>
        /// <returns>True or False.</returns>
        [DefaultValue(false)]
        [C1Description("C1Magnify.GetEnableMagnifier", "Indicates whether show a magnifier when press and hold the control by finger.")]
        [C1Category("Behavior")]
        public bool GetEnableMagnifier(Control control)
        {
          
            // A control counts as enabled whenever it has an entry, even if the entry is null.
            HandleTracker magnifier;
            if(_dicControlsAndMagnifiers.TryGetValue(control,out magnifier))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sets whether show a magnifier when press and hold the control by finger.
        /// </summary>
        /// <param name="control">Control.</param>
        /// <param name="value">The value.</param>
        public void SetEnableMagnifier(Control control, bool value)
        {
            // Disabling removes the entry. The Disposed handler and the tracker are released only
            // when the magnifier is usable, because otherwise none were created.
            if (!value)
            {
                //remove control and magnifier from dictionary.
                if (_dicControlsAndMagnifiers.ContainsKey(control))
                {
                    if (CheckCanImplement())
                    {
                        control.Disposed -= new EventHandler(OnControlDispose);
                        DisposeImplement(_dicControlsAndMagnifiers[control]);
                    }
                    // The entry is removed in both cases, so the getter reports false afterwards.
                    _dicControlsAndMagnifiers.Remove(control);
                }
            }
            else
            {
                //add control and magnifer to dictionary.
                if (!CheckCanImplement())
                {
                    // In design mode, or without magnifier support, only a null entry is stored.
                    // The getter then still reports true, and no handler or tracker is made.
                    _dicControlsAndMagnifiers[control] = null;
                    return;
                }
                // Enabling twice replaces the old tracker. Unhooking first keeps exactly one
                // Disposed handler on the control.
                if (_dicControlsAndMagnifiers.ContainsKey(control))
                {
                    control.Disposed -= new EventHandler(OnControlDispose);
                    DisposeImplement(_dicControlsAndMagnifiers[control]);
                }
                // A disposed control disables itself, so the dictionary never keeps a dead
                // control.
                control.Disposed += new EventHandler(OnControlDispose);
                MagnifierController magnifierFace = new MagnifierController(control,this);
                _dicControlsAndMagnifiers[control] = new HandleTracker(control, magnifierFace);
            }
        }

        /// <summary>
        /// The sender is the control whose Disposed event fired. Disabling it disposes its tracker
        /// and drops its entry.
        /// </summary>
        private void OnControlDispose(object sender, EventArgs e)
        {
            SetEnableMagnifier(sender as Control, false);
        }

        /// <summary>
        /// Indicates the duration from finger press to magnifier popup in millisecond.
        /// </summary>
        [C1Description("C1Magnify.PopupDelay","Indicates the duration from finger press to magnifier popup in millisecond.")]
        [DefaultValue(500)]
        [C1Category("Behavior")]
        public int PopupDelay
        {
            get
            {
                return _popupDelay;
            }
            set
            {
                // Values below 1 become 1, so 0 or -50 both give a 1 ms delay.
                _popupDelay = value < 1 ? 1 : value;
            }
        }

        /// <summary>
        /// Posts the specific message to attach control whenever the magnifier closed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1Magnify.MessageWhenClose", "Posts the specific message to attach control whenever the magnifier closed.")]
        [DefaultValue(C1.Win.TouchToolKit.MessageWhenClose.None)]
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
        /// Posts the specific message to attach control whenever the magnifier Moved.
        /// </summary>
        [DefaultValue(C1.Win.TouchToolKit.MessageWhenMove.Move)]
        [C1Category("Behavior")]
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
       
        #endregion // behavior

        #region ** appearance
        /// <summary>
        /// Indicates whether system cursor is displayed in the magnifier.
        /// </summary>
        [C1Description("C1Magnify.ShowCursor", "Indicates whether system cursor is displayed in the magnifier.")]
        [DefaultValue(false)]
        [C1Category("Appearance")]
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
        /// The size of the magnifier in pixels.
        /// </summary>
        [DefaultValue(typeof(Size),"100,100")]
        [C1Category("Layout")]
        [C1Description("C1Magnify.Size","The size of the magnifier in pixels.")]
        public Size Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;

                // Width is clamped to 1..1024 and height to 1..768. For example, (0, 900) is
                // stored as (1, 768).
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
        /// Indicates the appearance of the magnifier.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Magnify.Shape", "Indicates the appearance of the magnifier.")]
        [DefaultValue(MagnifierShape.Circle)]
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
        /// The border width of the magnifier.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Magnify.BorderWidth","The border width of the magnifier.")]
        [DefaultValue(5)]
        public int BorderWidth
        {
            get
            {
                return _borderWidth;
            }
            set
            {
                // Zero or negative widths are stored as 1.
                _borderWidth = value;

                //Border width must be greater then 1.
                if (_borderWidth < 1)
                {
                    _borderWidth = 1;
                }
            }
        }

        /// <summary>
        /// The background mode used for the magnifier.
        /// </summary>
        [C1Description("C1Magnify.BorderBackgroundMode", "The background mode used for the magnifier.")]
        [C1Category("Appearance")]
        [DefaultValue(C1.Win.TouchToolKit.BorderBackground.Light)]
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
        /// The background image used for the magnifier.
        /// </summary>
        [C1Description("C1Magnify.BorderBackground", "The background image used for the magnifier.")]
        [C1Category("Appearance")]
        [DefaultValue((String)null)]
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
        #endregion // appearance

        #region ** layout
        /// <summary>
        /// Specifies the zoom factor of the magnifier.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1Magnify.ZoomFactor", "Specifies the zoom factor of the magnifier.")]
        [TypeConverter(typeof(DefaultScaleProvider))]
        [DefaultValue(2.0f)]
        public float ZoomFactor
        {
            get
            {
                return _zoomFactor;
            }
            set
            {
                _zoomFactor = value;

                // The factor is clamped to 1..4, so 0.5 becomes 1 and 6 becomes 4.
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
        #endregion // layout

        #region ** Move Behavior
        /// <summary>
        /// Specifies whether the magnifier will lock the move direction only can move in horizontal direction.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1Magnify.IsHorizontalRailEnabled", "Specifies whether the magnifier will lock the move direction only can move in horizontal direction.")]
        [DefaultValue(false)]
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
        /// Specifies whether the magnifier will lock the move direction only can move in vertical direction.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1Magnify.IsVerticalRailEnabled", "Specifies whether the magnifier will lock the move direction only can move in vertical direction.")]
        [DefaultValue(false)]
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
        #endregion // Move behavior
        #endregion // Properties

        #region ** Events

        #region ** Move
        /// <summary>
        /// Occurs when the magnifier is moving.
        /// </summary>
        [C1Description("C1Magnify.Move","Occurs when the magnifier is moving.")]
        public event EventHandler<MagnifierEventArgs> Move;

        /// <summary>
        /// Called when the event is signaled.
        /// </summary>
        /// <param name="e">Contains event data.</param>
        protected internal virtual void OnMove(MagnifierEventArgs e)
        {
            // Derived classes can override these On methods to react before the handlers run.
            if (Move != null)
            {
                Move(this, e);
            }
        }
        #endregion

        #region ** MagnifierClosed
        /// <summary>
        /// Occurs when the magnifier is closed.
        /// </summary>
        [C1Description("C1Magnify.Closed","Occurs when the magnifier is closed.")]
        public event EventHandler<MagnifierEventArgs> Closed;

        /// <summary>
        /// Called when the event is signaled.
        /// </summary>
        /// <param name="e">Contains event data.</param>
        protected internal virtual void OnClosed(MagnifierEventArgs e)
        {
            if (Closed != null)
            {
                Closed(this, e);
            }
        }
        #endregion

        #region ** MagnifierShowing
        /// <summary>
        /// Occurs when the magnifier is opening.
        /// </summary>
        [C1Description("C1Magnify.MagnifierShowing","Occurs when the magnifier is opening.")]
        public event EventHandler<MagnifierShowingEventArgs> MagnifierShowing;

        /// <summary>
        /// Called when the event is signaled.
        /// </summary>
        /// <param name="e">Contains event data.</param>
        protected internal virtual void OnMagnifierShowing(MagnifierShowingEventArgs e)
        {
            if (MagnifierShowing != null)
            {
                MagnifierShowing(this, e);
            }
        }
        #endregion
        #endregion // Events

        #region ** Methods
        /// <summary>
        /// Shows the magnifier about box.
        /// </summary>
        public void AboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Design-time entries are null and have no handler, so only runtime entries need
            // unhooking and disposing.
            if (!DesignMode)
            {
                // release events
                foreach (Control control in _dicControlsAndMagnifiers.Keys)
                {
                    control.Disposed -= new EventHandler(OnControlDispose);
                    DisposeImplement(_dicControlsAndMagnifiers[control]);
                }
            }
            // The dictionary is cleared in both modes, so Get returns false for every control
            // after disposal.
            _dicControlsAndMagnifiers.Clear();
            base.Dispose(disposing);
        }

        private bool CheckCanImplement()
        {
            // Magnifiers are built only at runtime and only when TouchSupport reports magnifier
            // support.
            return !DesignMode && TouchSupport.IsSupportMagnifier();
        }

        /// <summary>
        /// Null entries, stored in design mode or without support, are skipped.
        /// </summary>
        private void DisposeImplement(HandleTracker magnifierContext)
        {
            if(magnifierContext != null)
            {
                magnifierContext.BeginWaitForHandle();
                // Only a MagnifierController handler is disposed here.
                MagnifierController face = magnifierContext.GetMessageHandler() as MagnifierController;
                if (face != null)
                {
                    face.Dispose();
                    face = null;
                }
                magnifierContext = null;
            }
           
        }
        #endregion

        #region ** Fields
        private MessageWhenClose _messageWhenClose = MessageWhenClose.None;
        private MessageWhenMove _messageWhenMove = MessageWhenMove.Move;
        private int _popupDelay = 500;//default value is 500
        private System.Drawing.Size _size = new Size(100,100);//default size is 100*100
        private bool _showCursor = false;//default value is false
        private MagnifierShape _shape = MagnifierShape.Circle;//default value is circle
        private int _borderWidth = 5;//default value is 5
        private BorderBackground _borderBackgroundMode = C1.Win.TouchToolKit.BorderBackground.Light;//default value is light
        private Image _borderBackground;//default value is null
        private float _zoomFactor = 2;//default value is 2
        private bool _isHorizontalRailEnabled = false;//default value is false
        private bool _isVerticalRailEnabled = false;//default value is false
       
        /// <summary>
        /// Each key is an extended control. Its value is the tracker for that control's magnifier,
        /// or null when no magnifier was created.
        /// </summary>
        private Dictionary<Control, HandleTracker> _dicControlsAndMagnifiers = new Dictionary<Control, HandleTracker>();
        #endregion           
    }

    #region ** Event Args
    /// <summary>
    /// Provides data for <see cref="C1Magnify.Move"/> event.
    /// </summary>
    public class MagnifierEventArgs : EventArgs
    {
        /// <summary>
        /// The <see cref="MagnifierEventArgs"/> constructor.
        /// </summary>
        /// <param name="ptPosition">touch point.</param>
        /// <param name="target">The target - <see cref="Control"/>.</param>
        internal MagnifierEventArgs(Point ptPosition,Control target)
        {
            // The position and control are fixed at construction and are read-only to handlers.
            _position = ptPosition;
            _control = target;
        }

        private Point _position;
        /// <summary>
        /// Gets the touch position in the magnifier.
        /// </summary>
        public Point Position
        {
            get
            {
                return _position;
            }
        }
        
        private Control _control;
        /// <summary>
        /// Gets the target control which showed the magnifier.
        /// </summary>
        public Control TargetControl
        {
            get
            {
                return _control;
            }
        }
    }

    /// <summary>
    /// Arguments passed to the <see cref="C1Magnify.MagnifierShowing"/> event.
    /// </summary>
    public class MagnifierShowingEventArgs : MagnifierEventArgs
    {
        /// <summary>
        /// The <see cref="MagnifierShowingEventArgs"/> constructor.
        /// </summary>
        /// <param name="position">touch position.</param>
        /// <param name="target">The target - <see cref="Control"/>.</param>
        internal MagnifierShowingEventArgs(System.Drawing.Point position,Control target) : base(position,target){ }

        /// <summary>
        /// Starts false, so the magnifier shows unless a handler cancels it.
        /// </summary>
        private bool _isCancel;
        /// <summary>
        /// Gets or sets whether cancels to show the magnifier.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return _isCancel;
            }
            set
            {
                _isCancel = value;
            }
        }
    }
    #endregion
}
