/*
 * Hosts a ZoomPanel inside a 2x2 TableLayoutPanel placed in an owner control and shows its scroll
 * position in one of two ways: real scroll bars in the table's second row and column, or two
 * borderless, non-activating overlay forms positioned in screen coordinates. AttachToControl
 * builds the layout and subscribes to size and location events of the owner, its MDI parent, the
 * table and the zoom panel; those handlers route to FreshScrollBar or FreshScrollIndicator
 * according to ScrollIndicatorMode. While the attached PreviewPanel is visible, the zoom panel's
 * own move and resize events are ignored, and scroll bars follow the preview's ImageBounds
 * instead. Indicators fade through a 40 ms timer once 500 ms have passed since the fade was
 * requested. DetachToControl unhooks and disposes what was built; Dispose also disposes the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class ScrollBarProcessor : IDisposable
    {
        #region fields
        /// <summary>
        /// Control whose children are replaced by the table; reset to null on detach.
        /// </summary>
        Control _ownerContainer;
        ZoomPanel _zoomPanel;
        PreviewPanel _previewPanel;
        ScrollIndicatorMode _scrollIndicatorMode = ScrollIndicatorMode.ScrollIndicator;

        //display of container
        HScrollBar _hScrollBar;
        VScrollBar _vScrollBar;
        ScrollIndicator _hScrollIndicator;
        ScrollIndicator _vScrollIndicator;

        /// <summary>
        /// Opacity given to indicators when they are shown.
        /// </summary>
        const double _scrollIndicatorMaxOpacity = 0.9;
        /// <summary>
        /// ShowWindow command that shows the overlay form without activating it, so the owner form
        /// keeps focus.
        /// </summary>
        const int SW_SHOWNOACTIVATE = 4;

        /// <summary>
        /// Gate checked by FreshScrollIndicator; while false, indicators are only ever faded.
        /// </summary>
        bool _canScrollIndicatorShow = false;

        /// <summary>
        /// Cell (0,0) of the table that holds the zoom panel and is returned by AttachToControl.
        /// </summary>
        BackgroundPanel _scrollPanel;

        TableLayoutPanel _container;

        /// <summary>
        /// Fills cell (1,1), the corner between the two scroll bars.
        /// </summary>
        Panel _spacePanel;
        /// <summary>
        /// True while a fade is pending or running; it keeps TimerStart from restarting the 500 ms
        /// delay.
        /// </summary>
        bool _shouldDisappearScrollIndicator;
        /// <summary>
        /// Environment.TickCount at the moment the fade was requested.
        /// </summary>
        int _lastTickCount;

        #endregion
        /// <summary>
        /// Switching to ScrollBar builds the bars, which needs an attached scroll panel; any other
        /// mode removes them.
        /// </summary>
        public ScrollIndicatorMode ScrollIndicatorMode
        {
            get
            {
                return this._scrollIndicatorMode;
            }
            set
            {
                if (value != _scrollIndicatorMode)
                {
                    _scrollIndicatorMode = value;
                    if (_scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
                    {
                        PrepareScrollBar();
                    }
                    else
                    {
                        CancelScrollBar();
                    }
                }
            }
        }
        /// <summary>
        /// Repositions the indicators at once when both exist; this reads _zoomPanel, so it needs
        /// an attached instance.
        /// </summary>
        public bool CanScrollIndicatorShow
        {
            get
            {
                return this._canScrollIndicatorShow;
            }
            set
            {
                if (value != _canScrollIndicatorShow)
                {
                    _canScrollIndicatorShow = value;
                    if (this._hScrollIndicator != null && this._vScrollIndicator != null)
                    {
                        FreshScrollIndicator(this._zoomPanel.Location, this._zoomPanel.Size);
                    }
                }
            }
        }
        /// <summary>
        /// Moves the ImageBoundsLocationChanged and VisibleChanged handlers from the old panel to
        /// the new one.
        /// </summary>
        public PreviewPanel PreviewPanel
        {
            get
            {
                return this._previewPanel;
            }
            set
            {
                if (this._previewPanel != null)
                {
                    this._previewPanel.ImageBoundsLocationChanged -= _previewPanel_ImageBoundsLocationChanged;
                    this._previewPanel.VisibleChanged -= _previewPanel_VisibleChanged;
                }

                this._previewPanel = value;

                if (this._previewPanel != null)
                {
                    this._previewPanel.ImageBoundsLocationChanged += _previewPanel_ImageBoundsLocationChanged;
                    this._previewPanel.VisibleChanged += _previewPanel_VisibleChanged;
                }
            }
        }

        Color _backColor = Color.Empty;
        /// <summary>
        /// Color.Empty means the owner's BackColor, read at the moment of assignment and not
        /// tracked afterwards.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return this._backColor;
            }
            set
            {
                if (this._backColor != value)
                {
                    this._backColor = value;
                    if (this._scrollPanel != null)
                    {
                        if (_backColor != Color.Empty)
                        {
                            this._scrollPanel.BCColor = this._backColor;
                        }
                        else
                        {
                            this._scrollPanel.BCColor = this._ownerContainer.BackColor;
                        }
                    }
                }
            }
        }

        Image _backgroundImage;
        public Image BackgroundImage
        {
            get
            {
                return this._backgroundImage;
            }
            set
            {
                // Compares by reference, so assigning the same Image object again does nothing.
                if (!object.ReferenceEquals(value, this._backgroundImage))
                {
                    this._backgroundImage = value;
                    if (this._scrollPanel != null)
                    {
                        this._scrollPanel.BCImage = this._backgroundImage;
                    }
                }
            }
        }

        ImageLayout _backgroundImageLayout = ImageLayout.Tile;
        public ImageLayout BackgroundImageLayout
        {
            get
            {
                return this._backgroundImageLayout;
            }
            set
            {
                if (value != this._backgroundImageLayout)
                {
                    this._backgroundImageLayout = value;
                    if (this._scrollPanel != null)
                    {
                        this._scrollPanel.BCImageLayout = this._backgroundImageLayout;
                    }
                }
            }
        }

        internal HScrollBar HScrollBar
        {
            get
            {
                return _hScrollBar;
            }
        }

        internal VScrollBar VScrollBar
        {
            get
            {
                return _vScrollBar;
            }
        }

        internal ScrollIndicator HScrollIndicator
        {
            get
            {
                return _hScrollIndicator;
            }
        }

        internal ScrollIndicator VScrollIndicator
        {
            get
            {
                return _vScrollIndicator;
            }
        }

        public void Dispose()
        {
            this.DetachToControl();

            if (this._timer != null)
            {
                this._timer.Dispose();
                this._timer = null;
            }
        }

        /// <summary>
        /// Handlers are removed before the controls are disposed. The scroll and space panels are
        /// taken out of the table before the table is cleared and disposed.
        /// </summary>
        public void DetachToControl()
        {
            this._timer.Tick -= Timer_Tick;
            if (_ownerContainer != null)
            {
                var form = this._ownerContainer as Form;
                // An MDI child moves on screen when its MDI parent moves or resizes, and the
                // indicators use screen coordinates, so those parent events were also hooked.
                if (form != null && form.IsMdiChild)
                {
                    form.MdiParent.SizeChanged -= ParentBoundsChanged;
                    form.MdiParent.LocationChanged -= ParentBoundsChanged;
                }
                this._ownerContainer.LocationChanged -= ParentBoundsChanged;
                _ownerContainer = null;
            }

            if (_container != null)
            {
                this._container.SizeChanged -= Container_SizeChanged;
                this._container.LocationChanged -= ParentBoundsChanged;
            }

            if (_zoomPanel != null)
            {
                this._zoomPanel.LocationChanged -= _zoomPanel_LocationChanged;
                this._zoomPanel.SizeChanged -= _zoomPanel_SizeChanged;
                this._zoomPanel = null;
            }

            if (_previewPanel != null)
            {
                this._previewPanel.ImageBoundsLocationChanged -= _previewPanel_ImageBoundsLocationChanged;
                this._previewPanel.VisibleChanged -= _previewPanel_VisibleChanged;
                _previewPanel = null;
            }

            if (_hScrollBar != null)
            {
                _hScrollBar.Dispose();
                _hScrollBar = null;
            }

            if (_vScrollBar != null)
            {
                _vScrollBar.Dispose();
                _vScrollBar = null;
            }

            if (_hScrollIndicator != null)
            {
                _hScrollIndicator.Dispose();
                _hScrollIndicator = null;
            }

            if (_vScrollIndicator != null)
            {
                _vScrollIndicator.Dispose();
                _vScrollIndicator = null;
            }

            if (_scrollPanel != null)
            {
                _container.Controls.Remove(_scrollPanel);
                _scrollPanel.Dispose();
                _scrollPanel = null;
            }

            if (_spacePanel != null)
            {
                _container.Controls.Remove(_spacePanel);
                _spacePanel.Dispose();
                _spacePanel = null;
            }

            if (_container != null)
            {
                _container.Controls.Clear();
                _container.Dispose();
                _container = null;
            }
        }

        /// <summary>
        /// For an MDI form nothing is built, and the owner is returned both as container and as
        /// content host. Otherwise every existing child of the owner is removed, and the owner
        /// receives the table followed by the zoom panel's ribbon controls. The zoom panel ends up
        /// inside the scroll panel, which is returned. Indicators need the owner's form; if there
        /// is none they stay null, and indicator display stays off, since FreshScrollIndicator
        /// requires both.
        /// </summary>
        public Control AttachToControl(Control owner, ZoomPanel zoomPanel, out Control container)
        {
            if (zoomPanel.IsMdiForm)
            {
                container = owner;
                return owner;
            }

            //step 1: get owner
            this._ownerContainer = owner;
            this._ownerContainer.LocationChanged += this.ParentBoundsChanged;
            Form form = this._ownerContainer as Form;
            if (form != null && form.IsMdiChild)
            {
                form.MdiParent.SizeChanged += this.ParentBoundsChanged;
                form.MdiParent.LocationChanged += this.ParentBoundsChanged;
            }

            this._zoomPanel = zoomPanel;
            this._zoomPanel.LocationChanged += this._zoomPanel_LocationChanged;
            this._zoomPanel.SizeChanged += this._zoomPanel_SizeChanged;

            //step 2: get HScrollIndicator and VScrollIndicator.
            _hScrollIndicator = this.ShowScrollIndicator(false);
            _vScrollIndicator = this.ShowScrollIndicator(true);

            //step 3: get scroll panel
            this._scrollPanel = new BackgroundPanel();
            this._scrollPanel.Dock = DockStyle.Fill;
            this._scrollPanel.Margin = new Padding(0);
            if (this.BackColor != Color.Empty)
            {
                this._scrollPanel.BCColor = this.BackColor;
            }
            else
            {
                this._scrollPanel.BCColor = this._ownerContainer.BackColor;
            }
            this._scrollPanel.BCImage = this.BackgroundImage;
            this._scrollPanel.BCImageLayout = this.BackgroundImageLayout;

            _container = new TableLayoutPanel();
            _container.Dock = DockStyle.Fill;
            _container.ColumnCount = 2;
            _container.RowCount = 2;

            // Column and row 0 take all remaining space; column and row 1 use the default AutoSize
            // style, so they take room only when scroll bars are added to them.
            _container.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _container.ColumnStyles.Add(new ColumnStyle());

            _container.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            _container.RowStyles.Add(new RowStyle());

            _container.Controls.Add(_scrollPanel, 0, 0);

            container = _container;

            this._ownerContainer.Controls.Clear();
            this._ownerContainer.Controls.Add(_container);

            //add ribbon control
            for (int i = 0; i < zoomPanel.RibbonControls.Count; i++)
            {
                this._ownerContainer.Controls.Add(zoomPanel.RibbonControls[i]);
            }

            this._scrollPanel.Controls.Add(zoomPanel);

            container.SizeChanged += this.Container_SizeChanged;
            container.LocationChanged += this.ParentBoundsChanged;

            if (_scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
            {
                PrepareScrollBar();   
            }

            // Sets how often fade steps run; ticks start only through TimerStart.
            this._timer.Interval = 40;
            this._timer.Tick += this.Timer_Tick;

            return this._scrollPanel;
        }

        /// <summary>
        /// Recomputes scroll ranges and then refreshes the current mode; unlike the zoom panel
        /// handlers, this runs even while the preview is visible.
        /// </summary>
        private void Container_SizeChanged(object sender, EventArgs e)
        {
            this.CalculateChangeOfScrollBar();
            if (_scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
            {
                this.FreshScrollBar(this._zoomPanel.Size, this._zoomPanel.Location);
            }
            else if (_scrollIndicatorMode == ScrollIndicatorMode.ScrollIndicator)
            {
                this.FreshScrollIndicator(this._zoomPanel.Location, this._zoomPanel.Size);
            }
        }

        /// <summary>
        /// The indicators are separate top-level windows, so any move of the owner, table or MDI
        /// parent must reposition them; outside indicator mode the refresh just starts a fade.
        /// </summary>
        private void ParentBoundsChanged(object sender, EventArgs e)
        {
            if (this._zoomPanel != null)
            {
                this.FreshScrollIndicator(this._zoomPanel.Location, this._zoomPanel.Size);
            }
        }

        /// <summary>
        /// When the preview hides, a simulated location change syncs with the zoom panel again.
        /// When it shows in alternative-content mode, every scroll visual is hidden at once instead
        /// of faded.
        /// </summary>
        private void _previewPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (!this._previewPanel.Visible)
            {
                if (this._zoomPanel != null)
                {
                    this._zoomPanel_LocationChanged(this, EventArgs.Empty);
                }
            }
            else
            {
                if (this._previewPanel.UseAlternativeContent)
                {
                    if (_hScrollIndicator != null && _vScrollIndicator != null)
                    {
                        _hScrollIndicator.Opacity = 0;
                        _vScrollIndicator.Opacity = 0;
                    }

                    if (_hScrollBar != null && _vScrollBar != null && _spacePanel != null)
                    {
                        _hScrollBar.Visible = false;
                        _vScrollBar.Visible = false;
                        _spacePanel.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only scroll bars follow the preview's ImageBounds; indicators do not.
        /// </summary>
        private void _previewPanel_ImageBoundsLocationChanged(object sender, ScrollLocationChangedEventArgs e)
        {
            if (_scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
            {
                this.FreshScrollBar(this._previewPanel.ImageBounds.Size, this._previewPanel.ImageBounds.Location);
            }
        }

        private void _zoomPanel_SizeChanged(object sender, EventArgs e)
        {
            if (this._previewPanel == null || !this._previewPanel.Visible)
            {
                if (_scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
                {
                    this.FreshScrollBar(this._zoomPanel.Size, this._zoomPanel.Location);
                }
                else if (_scrollIndicatorMode == ScrollIndicatorMode.ScrollIndicator)
                {
                    this.FreshScrollIndicator(this._zoomPanel.Location, this._zoomPanel.Size);
                }
            }
        }

        private void _zoomPanel_LocationChanged(object sender, EventArgs e)
        {
            if (this._previewPanel == null || !this._previewPanel.Visible)
            {
                if (_scrollIndicatorMode == ScrollIndicatorMode.ScrollBar)
                {
                    this.FreshScrollBar(this._zoomPanel.Size, this._zoomPanel.Location);
                }
                else if (_scrollIndicatorMode == ScrollIndicatorMode.ScrollIndicator)
                {
                    this.FreshScrollIndicator(this._zoomPanel.Location, this._zoomPanel.Size);
                }
            }
        }

        /// <summary>
        /// The form is owned by the owner's form so it stays above it, starts at opacity 0, and is
        /// shown through its Handle without activation. Returns null when the owner is not on a
        /// form.
        /// </summary>
        private ScrollIndicator ShowScrollIndicator(bool isVertical)
        {
            var owner = this._ownerContainer.FindForm();
            if (owner == null)
                return null;
            ScrollIndicator scrollIndicator = new ScrollIndicator(isVertical)
            {
                Owner = owner,
                BackColor = Color.FromArgb(201, 201, 201),
                Opacity = 0,
                StartPosition = FormStartPosition.Manual,
            };
            User32.ShowWindow(scrollIndicator.Handle, SW_SHOWNOACTIVATE);
            return scrollIndicator;
        }

        /// <summary>
        /// Bounds are always recomputed first. The indicators fade when display is off or the mode
        /// differs, or when the content is not larger than the container in width or height; e.g.
        /// container 800x600 with content 1600x500 fades because 500 &lt;= 600. Otherwise any
        /// pending fade is cancelled, and only indicators inside the visible region get the maximum
        /// opacity.
        /// </summary>
        internal void FreshScrollIndicator(Point location, Size size)
        {
            if (_hScrollIndicator != null && _vScrollIndicator != null && _container != null)
            {

                this.AcculateScrollIndicatorBounds(location, size);

                if (!this._canScrollIndicatorShow || this._scrollIndicatorMode != ScrollIndicatorMode.ScrollIndicator)
                {
                    this.TimerStart();
                }
                else if (size.Width <= this._container.Width || size.Height <= this._container.Height)
                {
                    this.TimerStart();
                }
                else
                {
                    this._shouldDisappearScrollIndicator = false;
                    this._timer.Stop();
                    if (this._hScrollIndicator.IsVisibleInValidRectangle)
                    {
                        this._hScrollIndicator.Opacity = _scrollIndicatorMaxOpacity;
                    }
                    if (this._vScrollIndicator.IsVisibleInValidRectangle)
                    {
                        this._vScrollIndicator.Opacity = _scrollIndicatorMaxOpacity;
                    }
                }
            }
        }

        /// <summary>
        /// Tracks use a 5 px thickness and 7 px margins, with track length T = panel length - 19.
        /// Start = T * (-location / content) + 7, length = T * (panel / content). With height 600,
        /// content 1200 and location.Y -300: T=581, y=145+7=152, length=290. A start above 7
        /// (content pulled past its top) shortens the thumb by the overshoot, and an end past T is
        /// trimmed.
        /// </summary>
        public void AcculateScrollIndicatorBounds(Point location, Size size)
        {
            Size VSize;
            Point VLocation;
            Size HSize;
            Point HLocation;

            int length = 0;
            var y = (int)((this._scrollPanel.Height - 5 - 7-7) * ((float)(-location.Y) / (float)size.Height)) + 7;
            if (y < 7)
            {
                length -= 7 - y;
                y = 7;
            }

            // The vertical thumb sits 12 px from the right edge; points are converted to screen
            // coordinates through the table.
            VLocation = new Point(this._scrollPanel.Width - 5 - 7, y);
            VLocation = this._container.PointToScreen(VLocation);

            length += (int)((this._scrollPanel.Height - 5 - 7-7) * ((float)this._scrollPanel.Height / (float)size.Height));

            if (y + length > this._scrollPanel.Height - 5 - 7-7)
            {
                length -= y + length - (this._scrollPanel.Height - 5 - 7-7);
            }

            VSize = new Size(5, length);


            var x = (int)((this._scrollPanel.Width - 5 - 7-7) * ((float)(-location.X) / (float)size.Width)) + 7;
            length = 0;
            if (x < 7)
            {
                length -= 7 - x;
                x = 7;
            }

            // The horizontal thumb sits 12 px above the bottom edge.
            HLocation = new Point(x, this._scrollPanel.Height - 5 - 7);
            HLocation = this._container.PointToScreen(HLocation);

            length += (int)((this._scrollPanel.Width - 5 - 7-7) * ((float)this._scrollPanel.Width / (float)size.Width));

            if (x + length > this._scrollPanel.Width - 5 - 7-7)
            {
                length -= x + length - (this._scrollPanel.Width - 5 - 7-7);
            }

            HSize = new Size(length, 5);

            // Each thumb is then clipped to the part of the table visible through all its
            // ancestors.
            var validRectangle = FreshValidRectangle();

            this.AdjustScrollIndicatorBounds(_hScrollIndicator, new Rectangle(HLocation, HSize), validRectangle);
            this.AdjustScrollIndicatorBounds(_vScrollIndicator, new Rectangle(VLocation, VSize), validRectangle);
        }

        /// <summary>
        /// Rectangle.Intersect yields Empty when there is no overlap. In that case the indicator is
        /// hidden and flagged, and its bounds are left as they were. FreshScrollIndicator reads the
        /// flag before raising the opacity.
        /// </summary>
        public void AdjustScrollIndicatorBounds(ScrollIndicator scrollindicator,
            Rectangle scrollIndicatorBounds,
            Rectangle validRectangle)
        {
            if (scrollindicator != null)
            {
                scrollIndicatorBounds.Intersect(validRectangle);
                if (scrollIndicatorBounds != Rectangle.Empty)
                {
                    scrollindicator.Bounds = scrollIndicatorBounds;
                    scrollindicator.IsVisibleInValidRectangle = true;
                }
                else
                {
                    scrollindicator.Opacity = 0;
                    scrollindicator.IsVisibleInValidRectangle = false;
                }
            }
        }

        /// <summary>
        /// Starts with the table's client area in screen coordinates and intersects it with each
        /// ancestor's client area up to the top-level control, so the result is the region actually
        /// visible on screen.
        /// </summary>
        public Rectangle FreshValidRectangle()
        {
            Control control = this._container;
            Rectangle validRectangle = control.RectangleToScreen(control.ClientRectangle);
            while (control.Parent != null)
            {
                control = control.Parent;
                validRectangle.Intersect(control.RectangleToScreen(control.ClientRectangle));
            }

            return validRectangle;
        }

        /// <summary>
        /// Timer is to indicate whether triggered animation to disappear or display scrollindicator.
        /// </summary>
        Timer _timer = new Timer();
        /// <summary>
        /// Repeated calls while a fade is pending keep the first _lastTickCount, so the delay
        /// counts from the first request.
        /// </summary>
        private void TimerStart()
        {
            if (!this._shouldDisappearScrollIndicator)
            {
                this._shouldDisappearScrollIndicator = true;
                this._lastTickCount = Environment.TickCount;
                this._timer.Start();
            }
        }
        /// <summary>
        /// Acts only once the tick difference exceeds 500 in either direction. Each tick lowers
        /// both opacities by 0.2, and Form clamps Opacity at 0, so from 0.9 five ticks reach 0. The
        /// timer stops when both are 0, but _shouldDisappearScrollIndicator stays true until
        /// FreshScrollIndicator's show branch clears it.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            int currentTickCount = Environment.TickCount;
            if (currentTickCount - this._lastTickCount > 500 || currentTickCount - this._lastTickCount < -500)
            {
                if (this._shouldDisappearScrollIndicator)
                {
                    if (_hScrollIndicator != null)
                    {
                        if (_hScrollIndicator.Opacity != 0)
                        {
                            _hScrollIndicator.Opacity -= 0.2;
                        }
                    }

                    if (_vScrollIndicator != null)
                    {
                        if (_vScrollIndicator.Opacity != 0)
                        {
                            _vScrollIndicator.Opacity -= 0.2;
                        }
                    }

                    if (_hScrollIndicator != null && _hScrollIndicator.Opacity == 0
                        && _vScrollIndicator != null && _vScrollIndicator.Opacity == 0)
                    {
                        this._timer.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Any existing bars are removed first, and nothing is built before attachment. Bars and
        /// the corner panel start hidden. Ranges are set before the ValueChanged handlers are
        /// attached, so that setup does not move the zoom panel.
        /// </summary>
        private void PrepareScrollBar()
        {
            this.CancelScrollBar();

            if (_scrollPanel != null)
            {
                this._hScrollBar = new HScrollBar();
                this._vScrollBar = new VScrollBar();
                _spacePanel = new Panel();
                _spacePanel.Margin = new Padding(0);
                _spacePanel.Width = SystemInformation.VerticalScrollBarWidth;
                _spacePanel.Height = SystemInformation.HorizontalScrollBarHeight;
                _spacePanel.Dock = DockStyle.Fill;
                _spacePanel.BackColor = SystemColors.Control;
                _spacePanel.Visible = false;

                _vScrollBar.Visible = false;
                _hScrollBar.Visible = false;

                // Corner panel at (1,1), horizontal bar in row 1, vertical bar in column 1.
                _container.Controls.Add(_spacePanel, 1, 1);

                this._hScrollBar.Dock = DockStyle.Fill;
                this._vScrollBar.Dock = DockStyle.Fill;

                this._container.Controls.Add(this._hScrollBar, 0, 1);
                this._container.Controls.Add(this._vScrollBar, 1, 0);

                this.CalculateChangeOfScrollBar();

                this._hScrollBar.ValueChanged += this._hScrollBar_ValueChanged;
                this._vScrollBar.ValueChanged += this._vScrollBar_ValueChanged;

                this.FreshScrollBar(this._zoomPanel.Size, this._zoomPanel.Location);
            }
        }

        /// <summary>
        /// Bars show only when the content exceeds the table by more than 1 px in both dimensions,
        /// e.g. width 800 with content 801 hides them because 800 &gt;= 800. The bars and the
        /// corner panel are shown or hidden together.
        /// </summary>
        private void FreshScrollBar(Size size, Point location)
        {
            if (_hScrollBar != null && _vScrollBar != null)
            {
                if (this._container.Width >= size.Width - 1 || this._container.Height >= size.Height - 1)
                {
                    this._vScrollBar.Visible = false;
                    this._hScrollBar.Visible = false;

                    this._spacePanel.Visible = false;

                    return;
                }


                this._vScrollBar.Visible = true;
                this._hScrollBar.Visible = true;
                this._spacePanel.Visible = true;

                this.CalculateValueOfScrollBar(this._hScrollBar, size.Width, this._scrollPanel.Width, location.X);
                this.CalculateValueOfScrollBar(this._vScrollBar, size.Height, this._scrollPanel.Height, location.Y);
            }
        }

        /// <summary>
        /// Runs only when the table is larger than a bar's thickness in both dimensions.
        /// LargeChange is the visible length minus the other bar's thickness, e.g. 817 - 17 = 800,
        /// and SmallChange is a twentieth of that (40). FreshScrollBar later overwrites Maximum.
        /// </summary>
        private void CalculateChangeOfScrollBar()
        {
            if (this._scrollPanel != null && this._container != null
                && this._container.Width > System.Windows.Forms.SystemInformation.VerticalScrollBarWidth
                && this._container.Height > System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight)
            {
                if (this._hScrollBar != null)
                {
                    _hScrollBar.Maximum = this._zoomPanel.Width - 1 - SystemInformation.VerticalScrollBarWidth;
                    _hScrollBar.LargeChange = this._container.Width - SystemInformation.VerticalScrollBarWidth;
                    _hScrollBar.SmallChange = _hScrollBar.LargeChange / 20;
                }
                if (this._vScrollBar != null)
                {
                    _vScrollBar.Maximum = this._zoomPanel.Height - 1 - SystemInformation.HorizontalScrollBarHeight;
                    _vScrollBar.LargeChange = this._container.Height - SystemInformation.HorizontalScrollBarHeight;
                    _vScrollBar.SmallChange = _vScrollBar.LargeChange / 20;
                }
            }
        }

        /// <summary>
        /// A WinForms scroll bar can reach at most Maximum - LargeChange + 1, so adding LargeChange
        /// - 1 makes the overflow reachable. With 1600 content, 800 view, LargeChange 783 and
        /// offset -400: Maximum = 1582, which is reachable up to 800, and Value = 400. A positive
        /// offset, or a gap after the content end, widens the range so -offset stays reachable.
        /// Otherwise Value is clamped to Minimum..Maximum.
        /// </summary>
        private void CalculateValueOfScrollBar(ScrollBar scrollBar, int largerLength, int shorterLength, int offset)
        {
            var v = largerLength - shorterLength + scrollBar.LargeChange-1;

            if (offset > 0) 
            {
                v += offset;
            }
            else if (offset + largerLength < shorterLength)
            {
                v -= offset + largerLength - shorterLength;
            }

            scrollBar.Maximum = v > 0 ? v : 0;

            if (-offset <= scrollBar.Maximum && -offset >= scrollBar.Minimum)
            {
                scrollBar.Value = -offset;
            }
            else
            {
                if (-offset > scrollBar.Maximum)
                {
                    scrollBar.Value = scrollBar.Maximum;
                }
                else
                {
                    scrollBar.Value = scrollBar.Minimum;
                }
            }
        }

        /// <summary>
        /// Moves the zoom panel to -Value only when its bottom stays at or below the scroll panel's
        /// bottom, e.g. height 1200, panel 600 and Value 700 gives 500 &lt; 600, so nothing moves.
        /// </summary>
        private void _vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (-this._vScrollBar.Value + this._zoomPanel.Height >= this._scrollPanel.Height)
            {
                this._zoomPanel.Location = new Point(_zoomPanel.Location.X, -_vScrollBar.Value);
            }
        }

        /// <summary>
        /// The same rule applied horizontally.
        /// </summary>
        private void _hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (-this._hScrollBar.Value + this._zoomPanel.Width >= this._scrollPanel.Width)
            {
                this._zoomPanel.Location = new Point(-_hScrollBar.Value, _zoomPanel.Location.Y);
            }
        }

        /// <summary>
        /// Assumes the table exists whenever the bars do. Handlers are detached before disposing,
        /// so disposal reaches no ValueChanged logic.
        /// </summary>
        private void CancelScrollBar()
        {
            //HScrollBar
            if (_hScrollBar != null)
            {
                _container.Controls.Remove(_hScrollBar);
                _hScrollBar.ValueChanged -= _hScrollBar_ValueChanged;
                _hScrollBar.Dispose();
                _hScrollBar = null;
            }
            //VScrollBar
            if (_vScrollBar != null)
            {
                _container.Controls.Remove(_vScrollBar);
                _vScrollBar.ValueChanged -= _vScrollBar_ValueChanged;
                _vScrollBar.Dispose();
                _vScrollBar = null;
            }
            if (_spacePanel != null)
            {
                _spacePanel.Dispose();
                _spacePanel = null;
            }
        }
    }

    /// <summary>
    /// A borderless overlay form that does not appear in the taskbar and is used as a scroll thumb.
    /// </summary>
    internal class ScrollIndicator : Form
    {
        const int WM_MOUSEACTIVATE = 0x21;
        const int MA_NOACTIVATE = 3;

        bool _isVertical;

        public ScrollIndicator(bool isVertical)
        {
            _isVertical = isVertical;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
        }

        public bool IsVertical
        {
            get
            {
                return this._isVertical;
            }
            set
            {
                this._isVertical = value;
            }
        }

        public bool IsVisibleInValidRectangle { get; set; }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // Answering with MA_NOACTIVATE keeps a click on the thumb from activating it and
                // taking focus from the owner form.
                case WM_MOUSEACTIVATE:
                    m.Result = new IntPtr(MA_NOACTIVATE);
                    return;
                default: break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Draws a light gray one-pixel outline over the form's back color.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Pen pen = new Pen(Color.FromArgb(205, 205, 205));
            e.Graphics.DrawRectangle(pen, this.ClientRectangle);
            pen.Dispose();
        }
    }
}
