namespace C1.Win.TouchToolKit
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.TouchToolKit.Localization;

/// <summary>
/// Contains a UserControl panel that display on full form.
/// </summary>
    public class ControlBar : IPointerEvents, ITouchEvents, IDisposable
    {
        #region Fields (15)

        /// <summary>
        /// Decide the position is based on Form client size or the given position.
        /// </summary>
        private PositionMode _positionMode;

        /// <summary>
        /// The layout position inside the Form client size.
        /// </summary>
        private ContentAlignment _dockPosition = ContentAlignment.MiddleLeft;

        /// <summary>
        /// The margin that between the client size and control.
        /// </summary>
        private Padding _margin;

        /// <summary>
        /// The position that specify the top left of control.
        /// </summary>
        private Point _position;

        /// <summary>
        /// The opacity of window.
        /// </summary>
        private double _opacity = 0.5;

        /// <summary>
        /// Whether the background is transparent.
        /// </summary>
        private bool _transparentBackground;

        /// <summary>
        /// the content UserControl type.
        /// </summary>
        private Type _content;

        /// <summary>
        /// The key that given to be a transparency key.
        /// </summary>
        private Color _transparencyKey = Color.Fuchsia;

        /// <summary>
        /// The processor owner the control bar.
        /// </summary>
        private ControlBarProcessor _ownerProcessor;

        /// <summary>
        /// The form used to show the control bar.
        /// </summary>
        private Form _form;

        /// <summary>
        /// The form owner the control bar.
        /// </summary>
        private Form _ownerForm;

        /// <summary>
        /// Contains a UserControl panel.
        /// </summary>
        private UserControl _userControl;

        /// <summary>
        /// Press position.
        /// </summary>
        private Point _pressLocation;

        /// <summary>
        /// The last point.
        /// </summary>
        private Point _oldLocation;

        /// <summary>
        /// True indicates a point is pressed and not released.
        /// </summary>
        private bool _pressFlag;
        #endregion Fields


        #region Contructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlBar"/> class.
        /// </summary>
        public ControlBar()
        {
        }
        #endregion Contructors

        #region Properties (8)

        /// <summary>
        /// Gets or sets the positon mode of the control panel.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ControlBar.PositionMode", "Indicates the position mode of the controlbar window.")]
        [DefaultValue(PositionMode.Dock)]
        public PositionMode PositionMode
        {
            get
            {
                return this._positionMode;
            }

            set
            {
                this._positionMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the layout postion,.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ControlBar.DockPosition", "Specifies the dock position of the controlbar window. Only take effect when Position mode is Dock.")]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        public ContentAlignment DockPosition
        {
            get
            {
                return this._dockPosition;
            }

            set
            {
                this._dockPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the margin between the control panel and client bounds .
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ControlBar.Margin", "Specifies space between this window and owner form client's margin. Only take effect when Position mode is Dock.")]
        [DefaultValue(typeof(Padding), "0,0,0,0")]
        public Padding Margin
        {
            get
            {
                return this._margin;
            }

            set
            {
                this._margin = value;
            }
        }

        /// <summary>
        /// Gets or sets the point.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ControlBar.Position", "The coordinates of the upper-left corner of controlbar window relative to the upper-left corner of its owner form client area.")]
        [DefaultValue(typeof(Point), "0,0")]
        public Point Position
        {
            get
            {
                return this._position;
            }

            set
            {
                this._position = value;
                if (this._form != null && this._ownerForm != null && this._positionMode != PositionMode.Dock)
                {
                    this.ResetLocation();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Window opacity.
        /// </summary>
        [C1Category("Window Style")]
        [C1Description("ControlBar.Opacity", "The opacity percentage of the controlbar window.")]
        [TypeConverter(typeof(OpacityConverter))]
        [DefaultValue(0.5)]
        public double Opacity
        {
            get
            {
                return this._opacity;
            }

            set
            {
                this._opacity = value;
            }
        }

        /// <summary>
        /// Gets or sets the transparent key.
        /// </summary>
        [C1Category("Window Style")]
        [C1Description("ControlBar.TransparencyKey", "A color which will appear transparent when painted on the form.")]
        [DefaultValue(typeof(Color), "Fuchsia")]
        public Color TransparencyKey
        {
            get
            {
                return this._transparencyKey;
            }

            set
            {
                this._transparencyKey = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether if background is transparent.
        /// </summary>
        [C1Category("Window Style")]
        [C1Description("ControlBar.TransparentBackground", "Determines whether a controlbar window is transparent window.")]
        [DefaultValue(false)]
        public bool TransparentBackground
        {
            get
            {
                return this._transparentBackground;
            }

            set
            {
                this._transparentBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the content.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("ControlBar.Content", "Indicates the UserControl type object form the controlbar window.")]
        [TypeConverter(typeof(ContentConverter))]
        [DefaultValue(null)]
        public Type Content
        {
            get
            {
                return this._content;
            }

            set
            {
                if (value != null)
                {
                    if (!typeof(UserControl).IsAssignableFrom(value))
                    {
                        throw new ArgumentException(Strings.TypeIsNotUserControl);
                    }
                    else if (value.GetConstructor(Type.EmptyTypes) == null)
                    {
                        throw new ArgumentException(Strings.UserControlNoHasDefaultConstructor);
                    }
                }

                this._content = value;
            }
        }
        #endregion Properties

        #region Interface Realization Methods (1)

        #region IPointerEvents Realization Methods (7)

        /// <summary>
        /// The OnPointerCanceled method.
        /// </summary>        
        /// <param name="e">The e param.</param>
        void IPointerEvents.OnPointerCanceled(PointerEventArgs e)
        {
            // Do not thinking about events
        }
        
        /// <summary>
        /// The OnPointerCaptureLost method.
        /// </summary>        
        /// <param name="e">The e param.</param>
        void IPointerEvents.OnPointerCaptureLost(PointerEventArgs e)
        {
            // Do not thinking about events
        }

        /// <summary>
        /// The OnPointerEntered method.
        /// </summary>        
        /// <param name="e">The e param.</param>
        void IPointerEvents.OnPointerEntered(PointerEventArgs e)
        {
            // Do not thinking about events
        }

        /// <summary>
        /// The OnPointerExited method.
        /// </summary>        
        /// <param name="e">The e param.</param>
        void IPointerEvents.OnPointerExited(PointerEventArgs e)
        {
            // Do not thinking about events
        }

        /// <summary>
        /// The OnPointerMoved method.
        /// </summary>        
        /// <param name="e">The e param.</param>
        void IPointerEvents.OnPointerMoved(PointerEventArgs e)
        {
            // Small movements near the press point are ignored, so a tap inside the bar does not
            // turn into a drag.
            if (TouchHelper.AreClose(this._pressLocation, e.Position))
            {
                return;
            }

            // Only fingers registered with the owner processor on press may move the bar.
            if (!this._ownerProcessor.CheckFinger(e.ID))
            {
                return;
            }

            // Dragging moves the bar only in Floating mode; Dock and Fixed ignore the drag.
            if (this._pressFlag && this._positionMode == PositionMode.Floating)
            {
                Point oldpoint = this._oldLocation;
                int offsetX = e.Position.X - oldpoint.X;
                int offsetY = e.Position.Y - oldpoint.Y;
                // The pointer delta since the last move is added to the stored client position,
                // not the screen position.
                oldpoint = this._position;
                oldpoint.X += offsetX;
                oldpoint.Y += offsetY;
                // Assigning through the property repositions the window immediately, since the
                // mode is not Dock.
                this.Position = oldpoint;
                this._oldLocation = e.Position;

                // pressed do not execute click event.
                (this._form as ControlBarForm).MoveFlag = true;
            }
        }
        
        /// <summary>
        /// The OnPointerPressed method.
        /// </summary>        
        /// <param name="e">The e param.</param>
        void IPointerEvents.OnPointerPressed(PointerEventArgs e)
        {
            (this._form as ControlBarForm).MoveFlag = false;
            // The finger is registered so later move events for this ID pass the CheckFinger test.
            this._ownerProcessor.AddFinger(e.ID);

            this._pressLocation = e.Position;
            this._oldLocation = e.Position;
            this._pressFlag = true;
        }
        
        /// <summary>
        /// The OnPointerReleased method.
        /// </summary>        
        /// <param name="e">The e param.</param>
        void IPointerEvents.OnPointerReleased(PointerEventArgs e)
        {
            (this._form as ControlBarForm).MoveFlag = false;
            this._ownerProcessor.RemoveFinger(e.ID);
            this._pressFlag = false;
        }
        
        /// <summary>
        /// The OnHolding method.
        /// </summary>
        /// <param name="e">The e param.</param>
        void IPointerEvents.OnHolding(HoldingEventArgs e)
        {
            // Do not thinking about events
        }

        /// <summary>
        /// Gets a value indicating whether if enable press and hold.
        /// </summary>
        bool IPointerEvents.EnablePressAndHold
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether enable pen flicks.
        /// </summary>
        bool IPointerEvents.EnablePenFlicks
        {
            get
            {
                return true;
            }
        }
        #endregion
        #endregion

        #region Internal Properties (2)
        
        /// <summary>
        /// Gets or sets a value to Form.
        /// </summary>
        /// <value>A form.</value>
        internal Form Form
        {
            get { return this._form; }
            set { this._form = value; }
        }

        /// <summary>
        /// Gets or sets a value to UserControl.
        /// </summary>
        /// <value>a userControl.</value>
        internal UserControl UserControl
        {
            get { return this._userControl; }
            set { this._userControl = value; }
        }

        #endregion

        #region Internal Methods (4)

        /// <summary>
        /// Attach to form.
        /// </summary>
        /// <param name="ownerProcessor">the controlbarProcessors.</param>
        /// <param name="ownerForm">a form.</param>
        internal void AttachToControl(ControlBarProcessor ownerProcessor, Form ownerForm)
        {
            this._ownerProcessor = ownerProcessor;
            this._ownerForm = ownerForm;
            // The bar window must already be created and assigned through Form before attaching,
            // since touch events are hooked on it.
            TouchEventsProcessor.AttachEventsProcessor(this._form, this);

            this._ownerForm.Resize += new EventHandler(this.ownerForm_Resize);
            this._ownerForm.Move += new EventHandler(this._ownerForm_Move);
            this._ownerForm.VisibleChanged += new EventHandler(this._ownerForm_VisibleChanged);
            // For an MDI child, the parent's moves also shift the child on screen, and the bar is
            // hidden while the child is inactive.
            if (this._ownerForm.IsMdiChild)
            {
                this._ownerForm.MdiParent.Move += new EventHandler(this._ownerForm_Move);
                this._ownerForm.Deactivate += new EventHandler(this._ownerForm_Deactivate);
                this._ownerForm.Activated += new EventHandler(this._ownerForm_Activated);
            }
        }

        /// <summary>
        /// Detach from form.
        /// </summary>
        internal void DetachToControl()
        {
            if (this._ownerForm != null)
            {
                // Handlers are removed in the same shape as they were added, including the MDI
                // parent, before the owner is cleared.
                this._ownerForm.Resize -= new EventHandler(this.ownerForm_Resize);
                this._ownerForm.Move -= new EventHandler(this._ownerForm_Move);
                this._ownerForm.VisibleChanged -= new EventHandler(this._ownerForm_VisibleChanged);
                if (this._ownerForm.IsMdiChild)
                {
                    this._ownerForm.MdiParent.Move -= new EventHandler(this._ownerForm_Move);
                    this._ownerForm.Deactivate -= new EventHandler(this._ownerForm_Deactivate);
                    this._ownerForm.Activated -= new EventHandler(this._ownerForm_Activated);
                }

                this._ownerForm = null;
            }

            if (this._userControl != null)
            {
                this._userControl.Dispose();
                this._userControl = null;
            }

            if (this._form != null)
            {
                // Touch processing is detached before disposal so no pointer events reach a
                // disposed window.
                TouchEventsProcessor.DettachEventsProcessor(this._form, this);
                this._form.Dispose();
                this._form = null;
            }
        }

        /// <summary>
        /// Show the control bar.
        /// </summary>
        internal void Show()
        {
            // The window is sized to the content control, so UserControl must be set before Show.
            this._form.Controls.Add(this._userControl);
            this._form.Size = this._userControl.Size;
            this._form.Opacity = this._opacity;
            if (this._transparentBackground)
            {
                // Only when TransparentBackground is on does the key color become see-through;
                // otherwise no key is used.
                this._form.TransparencyKey = this._transparencyKey;
            }
            else
            {
                this._form.TransparencyKey = Color.Empty;
            }

            // Owning the window keeps it above the owner form and minimizes it along with it.
            this._form.Owner = this._ownerForm;
            // Show command 4 displays the window without activating it, so the owner form keeps
            // focus.
            User32.ShowWindow(this._form.Handle, 4);
            // The location is set after showing, using the owner's current client area.
            this.ResetLocation();
        }

        /// <summary>
        /// Clone itself.
        /// </summary>
        /// <returns>A new controlbar that clone from itself.</returns>
        internal ControlBar Clone()
        {
            // Only the configuration is copied; the window, owner and content instance are left
            // for the clone to create.
            return new ControlBar()
            {
                _content = this._content,
                _transparencyKey = this._transparencyKey,
                _dockPosition = this._dockPosition,
                _margin = this._margin,
                _opacity = this._opacity,
                _position = this._position,
                _positionMode = this._positionMode,
                _transparentBackground = this._transparentBackground
            };
        }
        #endregion

        #region Private Methods (9)

        /// <summary>
        /// Processes when the visible changed for the owner form.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _ownerForm_VisibleChanged(object sender, EventArgs e)
        {
            // Event handlers may fire after the bar window has been disposed, so they check it
            // first.
            if (!this._form.IsDisposed)
            {
                this._form.Visible = this._ownerForm.Visible;
            }
        }

        /// <summary>
        /// Processes when the owner form moved.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _ownerForm_Move(object sender, EventArgs e)
        {
            if (!this._form.IsDisposed)
            {
                this.ResetLocation();
            }
        }

        /// <summary>
        /// Processes when the owner form resized.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The EventArgs instance containing the event data.</param>
        private void ownerForm_Resize(object sender, EventArgs e)
        {
            if (!this._form.IsDisposed)
            {
                this.ResetLocation();
            }
        }

        /// <summary>
        /// Processes when the owner form activated.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _ownerForm_Activated(object sender, EventArgs e)
        {
            if (!this._form.IsDisposed)
            {
                this._form.Visible = this._ownerForm.Visible;
            }
        }

        /// <summary>
        /// Processes when the owner form deactivate.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _ownerForm_Deactivate(object sender, EventArgs e)
        {
            if (!this._form.IsDisposed)
            {
                // An inactive MDI child hides its bar; activation restores it to match the owner's
                // visibility.
                this._form.Visible = false;
            }
        }

        /// <summary>
        /// Reset the location according the position mode.
        /// </summary>
        private void ResetLocation()
        {
            if (this._positionMode == PositionMode.Dock)
            {
                this._form.Location = this.GetDockLocation();
            }
            else if (this._positionMode == PositionMode.Floating)
            {
                this._form.Location = this.GetFloatingLocation();
            }
            else
            {
                this._form.Location = this.GetFixedLocation();
            }
        }

        /// <summary>
        /// Gets the location when the dock position mode.
        /// </summary>
        /// <returns>A location that convert to screen coordinate.</returns>
        private Point GetDockLocation()
        {
            Point location = new Point(0, 0);

            // use owner client size
            Size parentSize = this._ownerForm.ClientSize;
            // Layout uses the client sizes of both windows, in owner client coordinates, converted
            // to the screen at the end.
            Size formSize = this._form.ClientSize;

            if (this._dockPosition == ContentAlignment.TopLeft || this._dockPosition == ContentAlignment.MiddleLeft || this._dockPosition == ContentAlignment.BottomLeft)
            {
                location.X = this._margin.Left;
            }

            if (this._dockPosition == ContentAlignment.TopCenter || this._dockPosition == ContentAlignment.MiddleCenter || this._dockPosition == ContentAlignment.BottomCenter)
            {
                // Center alignments ignore margins; for example, a client width of 800 and a bar
                // of 200 give X = 300.
                location.X = (parentSize.Width / 2) - (formSize.Width / 2);
            }

            if (this._dockPosition == ContentAlignment.TopRight || this._dockPosition == ContentAlignment.MiddleRight || this._dockPosition == ContentAlignment.BottomRight)
            {
                // Right alignment measures from the right edge; width 800, right margin 10 and bar
                // 200 give X = 590.
                location.X = parentSize.Width - this._margin.Right - formSize.Width;
            }

            if (this._dockPosition == ContentAlignment.TopLeft || this._dockPosition == ContentAlignment.TopCenter || this._dockPosition == ContentAlignment.TopRight)
            {
                location.Y = this._margin.Top;
            }

            if (this._dockPosition == ContentAlignment.MiddleLeft || this._dockPosition == ContentAlignment.MiddleCenter || this._dockPosition == ContentAlignment.MiddleRight)
            {
                location.Y = (parentSize.Height / 2) - (formSize.Height / 2);
            }

            if (this._dockPosition == ContentAlignment.BottomLeft || this._dockPosition == ContentAlignment.BottomCenter || this._dockPosition == ContentAlignment.BottomRight)
            {
                location.Y = parentSize.Height - this._margin.Bottom - formSize.Height;
            }

            return this._ownerForm.PointToScreen(location);
        }

        /// <summary>
        /// Gets the location when the floating position mode.
        /// </summary>
        /// <returns>A location that convert to screen coordinate.</returns>
        private Point GetFloatingLocation()
        {
            return this._ownerForm.PointToScreen(this._position);
        }

        /// <summary>
        /// Gets the location when the fixed position mode.
        /// </summary>
        /// <returns>A location that convert to screen coordinate.</returns>
        private Point GetFixedLocation()
        {
            // Fixed and Floating place the bar the same way; they differ only in that Floating can
            // be dragged.
            return this._ownerForm.PointToScreen(this._position);
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Release all resources. 
        /// </summary>
        public void Dispose()
        {
            // Dispose does nothing unless the bar was attached to an owner form.
            if (this._ownerForm != null)
            {
                this.DetachToControl();
            }
        }

        #endregion
    }
}
