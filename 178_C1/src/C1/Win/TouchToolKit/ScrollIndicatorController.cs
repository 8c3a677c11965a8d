/*
 * Wraps a zoomable content element in a layout that shows either real scroll bars or thin floating
 * scroll indicators. Attach rebuilds the host control as a 2×2 table: the stretching cell holds a
 * backdrop panel containing the content, and the auto-sized cells are left for the scroll bars. It
 * then subscribes to size and location changes of the host, its MDI parent, the table, the content
 * and the alternative view. Each event recomputes either the scroll bar ranges or the placement of
 * the indicator windows, which are separate owned forms set in screen coordinates and faded out by
 * a timer. ReleaseResources drops those subscriptions and disposes what Attach created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class ScrollIndicatorController : IDisposable
    {
        private ScrollIndicatorMode _indicatorMode = ScrollIndicatorMode.ScrollIndicator;
        private Control _origControl;
        private ZoomContent _transformElement;
        private AlternativeContentView _overlayControl;
        private HScrollBar _hScrollBar;
        private VScrollBar _vScrollBar;
        /// <summary>
        /// The indicators are owned top-level forms, not child controls. They are placed in screen
        /// coordinates, so they have to be moved again whenever anything above them moves.
        /// </summary>
        private NonActivatingBorderForm _verticalIndicator;
        private NonActivatingBorderForm _horizontalIndicator;
        /// <summary>
        /// BorderMargin is both the inset from the panel edge and the thickness of each indicator.
        /// IndicatorThickness is an extra offset from the edge and the smallest start position
        /// along an indicator's track.
        /// </summary>
        private const int BorderMargin = 5;
        private const int IndicatorThickness = 7;
        private const double SmallIndicatorOpacity = 0.9;
        /// <summary>
        /// Fade timer; Attach sets its 40 ms interval and hooks its Tick handler.
        /// </summary>
        private Timer _autoHideTimer = new Timer();
        /// <summary>
        /// Color.Empty means the backdrop takes the host control's BackColor.
        /// </summary>
        private Color _indicatorColor = Color.Empty;
        private bool _autoHideScrollIndicator;
        private TableLayoutPanel _tableLayoutPanel;
        private BackdropPanel _emptyPanel;
        private Panel _cornerPanel;
        /// <summary>
        /// _autoHideTimerStarted and _autoHideTimerTick record whether a fade countdown is running
        /// and the Environment.TickCount at which it began.
        /// </summary>
        private bool _autoHideTimerStarted;
        private int _autoHideTimerTick;
        private Image _imageContainer;
        private ImageLayout _imageLayout = ImageLayout.Tile;

        /// <summary>
        /// Switching to ScrollBar builds fresh bars, and any other mode removes them. Before Attach
        /// neither call has anything to act on, and Attach builds the bars itself if the mode is
        /// ScrollBar by then.
        /// </summary>
        public ScrollIndicatorMode Mode
        {
            get { return _indicatorMode; }
            set
            {
                if (value != _indicatorMode)
                {
                    _indicatorMode = value;
                    if (_indicatorMode == ScrollIndicatorMode.ScrollBar)
                    {
                        ShowScrollBar();
                    }
                    else
                    {
                        RemoveScrollBar();
                    }
                }
            }
        }

        /// <summary>
        /// The new setting takes effect at once only when both indicator forms exist, which needs
        /// Attach to have found a parent form.
        /// </summary>
        public bool AutoHide
        {
            get { return _autoHideScrollIndicator; }
            set
            {
                if (value != _autoHideScrollIndicator)
                {
                    _autoHideScrollIndicator = value;
  
                    if (_verticalIndicator != null && _horizontalIndicator != null)
                    {
                        UpdateIndicators(_transformElement.Location, _transformElement.Size);
                    }
                }
            }
        }

        public AlternativeContentView AlternativeView
        {
            get { return _overlayControl; }
            // Handlers are moved from the old view to the new one, so reassigning does not double
            // them.
            set
            {
                if (_overlayControl != null)
                {
                    _overlayControl.BoundsChanged -= ScaleChanged;
                    _overlayControl.VisibleChanged -= OverlayControlVisibleChanged;
                }

                _overlayControl = value;
                if (_overlayControl != null)
                {
                    _overlayControl.BoundsChanged += ScaleChanged;
                    _overlayControl.VisibleChanged += OverlayControlVisibleChanged;
                }
            }
        }

        public Color IndicatorColor
        {
            get { return _indicatorColor; }
            set
            {
                if (_indicatorColor != value)
                {
                    _indicatorColor = value;
                    if (_emptyPanel != null)
                    {
                        if (IndicatorColor != Color.Empty)
                        {
                            _emptyPanel.BackdropColor = _indicatorColor;
                        }
                        else
                        {
                            _emptyPanel.BackdropColor = _origControl.BackColor;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stored, and pushed to the backdrop only once it exists; Attach copies the stored image
        /// and layout when it creates the backdrop.
        /// </summary>
        public Image IndicatorImage
        {
            get { return _imageContainer; }
            set
            {
                if (value != _imageContainer)
                {
                    _imageContainer = value;
                    if (_emptyPanel != null)
                    {
                        _emptyPanel.BackdropImage = _imageContainer;
                    }
                }
            }
        }

        public ImageLayout IndicatorImageLayout
        {
            get { return _imageLayout; }
            set
            {
                if (value != _imageLayout)
                {
                    _imageLayout = value;
                    if (_emptyPanel != null)
                    {
                        _emptyPanel.BackdropImageLayout = _imageLayout;
                    }
                }
            }
        }

        internal HScrollBar HorizontalScrollBar => _hScrollBar;

        internal VScrollBar VerticalScrollBar => _vScrollBar;

        internal NonActivatingBorderForm VerticalIndicator => _verticalIndicator;

        internal NonActivatingBorderForm HorizontalIndicator => _horizontalIndicator;

        /// <summary>
        /// ReleaseResources only unhooks the timer's Tick handler; the timer itself is disposed
        /// here.
        /// </summary>
        public void Dispose()
        {
            ReleaseResources();

            if (_autoHideTimer != null)
            {
                _autoHideTimer.Dispose();
                _autoHideTimer = null;
            }
        }

        /// <summary>
        /// MDI parent handlers are removed only if the host is still an MDI child at this point.
        /// The backdrop and corner panels are taken out of the table before being disposed, and the
        /// table is cleared and disposed last, after its children.
        /// </summary>
        public void ReleaseResources()
        {
            if (_autoHideTimer != null)
            {
                _autoHideTimer.Tick -= AutoHideTimerTick;
            }
            if (_origControl != null)
            {
                var formElement = _origControl as Form;
                if (formElement != null && formElement.IsMdiChild)
                {
                    formElement.MdiParent.SizeChanged -= ControlPositionChanged;
                    formElement.MdiParent.LocationChanged -= ControlPositionChanged;
                }

                _origControl.LocationChanged -= ControlPositionChanged;
                _origControl = null;
            }

            if (_tableLayoutPanel != null)
            {
                _tableLayoutPanel.SizeChanged -= TableLayoutPanelSizeChanged;
                _tableLayoutPanel.LocationChanged -= ControlPositionChanged;
            }

            if (_transformElement != null)
            {
                _transformElement.LocationChanged -= ControlLocationChanged;
                _transformElement.SizeChanged -= ControlSizeChanged;
                _transformElement = null;
            }

            if (_overlayControl != null)
            {
                _overlayControl.BoundsChanged -= ScaleChanged;
                _overlayControl.VisibleChanged -= OverlayControlVisibleChanged;
                _overlayControl = null;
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

            if (_verticalIndicator != null)
            {
                _verticalIndicator.Dispose();
                _verticalIndicator = null;
            }

            if (_horizontalIndicator != null)
            {
                _horizontalIndicator.Dispose();
                _horizontalIndicator = null;
            }

            if (_emptyPanel != null)
            {
                _tableLayoutPanel.Controls.Remove(_emptyPanel);
                _emptyPanel.Dispose();
                _emptyPanel = null;
            }

            if (_cornerPanel != null)
            {
                _tableLayoutPanel.Controls.Remove(_cornerPanel);
                _cornerPanel.Dispose();
                _cornerPanel = null;
            }

            if (_tableLayoutPanel != null)
            {
                _tableLayoutPanel.Controls.Clear();
                _tableLayoutPanel.Dispose();
                _tableLayoutPanel = null;
            }
        }

        /// <summary>
        /// In SafeMode nothing is wrapped: the host comes back as both the result and wrapControl,
        /// and no events are hooked. Otherwise the host's children are replaced by the table, and
        /// the content goes into the backdrop panel. The backdrop panel is returned, while
        /// wrapControl receives the table.
        /// </summary>
        public Control Attach(Control parentControl, ZoomContent transformElement, out Control wrapControl)
        {
            if (transformElement.SafeMode)
            {
                wrapControl = parentControl;
                return parentControl;
            }
            _origControl = parentControl;
            _origControl.LocationChanged += ControlPositionChanged;

            // Link to MDI child when orignial control is a MDI child form
            var formElement = _origControl as Form;
            // Moving or resizing the MDI parent moves the child on screen without changing its
            // Location, so the parent's events are hooked as well.
            if (formElement != null && formElement.IsMdiChild)
            {
                formElement.MdiParent.SizeChanged += ControlPositionChanged;
                formElement.MdiParent.LocationChanged += ControlPositionChanged;
            }

            _transformElement = transformElement;
            _transformElement.LocationChanged += ControlLocationChanged;
            _transformElement.SizeChanged += ControlSizeChanged;

            // Either form is null when the host is not yet on a form; later code checks both
            // before using them.
            _horizontalIndicator = CreateSemiTransparentForm(isVertical: false);
            _verticalIndicator = CreateSemiTransparentForm(isVertical: true);

            _emptyPanel = new BackdropPanel
            {
                Dock = DockStyle.Fill,
                Margin = new Padding(0)
            };

            if (IndicatorColor != Color.Empty)
            {
                _emptyPanel.BackdropColor = IndicatorColor;
            }
            else
            {
                _emptyPanel.BackdropColor = _origControl.BackColor;
            }

            _emptyPanel.BackdropImage = IndicatorImage;
            _emptyPanel.BackdropImageLayout = IndicatorImageLayout;

            _tableLayoutPanel = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 2,
                RowCount = 2
            };

            // Column 0 and row 0 take all remaining space for the backdrop, while column 1 and row
            // 1 size to fit the scroll bars placed there.
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _tableLayoutPanel.Controls.Add(_emptyPanel, 0, 0);

            wrapControl = _tableLayoutPanel;
            // The content's overlay controls are re-added after the table, so they stay direct
            // children of the host and do not sit inside the backdrop panel.
            _origControl.Controls.Clear();
            _origControl.Controls.Add(_tableLayoutPanel);
            for (var i = 0; i < transformElement.OverlayCtrlCollection.Count; i++)
            {
                _origControl.Controls.Add(transformElement.OverlayCtrlCollection[i]);
            }

            _emptyPanel.Controls.Add(transformElement);
            wrapControl.SizeChanged += TableLayoutPanelSizeChanged;
            wrapControl.LocationChanged += ControlPositionChanged;

            if (_indicatorMode == ScrollIndicatorMode.ScrollBar)
            {
                ShowScrollBar();
            }

            _autoHideTimer.Interval = 40;
            _autoHideTimer.Tick += AutoHideTimerTick;

            return _emptyPanel;
        }

        /// <summary>
        /// Scroll bar sizes are refreshed first because SetScrollProperties reads LargeChange when
        /// it computes Maximum.
        /// </summary>
        private void TableLayoutPanelSizeChanged(object sender, EventArgs e)
        {
            SetScrollBarValue();
            if (_indicatorMode == ScrollIndicatorMode.ScrollBar)
            {
                SetScrollProperties(_transformElement.Size, _transformElement.Location);
            }
            else if (_indicatorMode == ScrollIndicatorMode.ScrollIndicator)
            {
                UpdateIndicators(_transformElement.Location, _transformElement.Size);
            }
        }

        /// <summary>
        /// A move of the host, MDI parent or table only needs the indicator windows placed again;
        /// the scroll bars are child controls and move with the layout.
        /// </summary>
        private void ControlPositionChanged(object sender, EventArgs e)
        {
            if (_transformElement != null)
            {
                UpdateIndicators(_transformElement.Location, _transformElement.Size);
            }
        }

        /// <summary>
        /// When the view hides, everything is synced again from the content. When it shows in
        /// alternative mode, the indicators go fully transparent and the bars and corner are hidden
        /// until the next content change after the view hides.
        /// </summary>
        private void OverlayControlVisibleChanged(object sender, EventArgs e)
        {
            if (!_overlayControl.Visible)
            {
                if (_transformElement != null)
                {
                    ControlLocationChanged(this, EventArgs.Empty);
                }
            }
            else if (_overlayControl.IsAlternativeActive)
            {
                if (_verticalIndicator != null && _horizontalIndicator != null)
                {
                    _verticalIndicator.Opacity = 0;
                    _horizontalIndicator.Opacity = 0;
                }

                if (_hScrollBar != null && _vScrollBar != null && _cornerPanel != null)
                {
                    _hScrollBar.Visible = false;
                    _vScrollBar.Visible = false;
                    _cornerPanel.Visible = false;
                }
            }
        }

        /// <summary>
        /// Only scroll bars follow the view's rectangle. The view raises BoundsChanged only while
        /// its alternative mode is off.
        /// </summary>
        private void ScaleChanged(object sender, BoundsChangedEventArgs e)
        {
            if (_indicatorMode == ScrollIndicatorMode.ScrollBar)
            {
                SetScrollProperties(AlternativeView.Bounds.Size, AlternativeView.Bounds.Location);
            }
        }

        /// <summary>
        /// While the view is visible, the view's rectangle drives the scroll bars instead of the
        /// content, so content changes are ignored.
        /// </summary>
        private void ControlSizeChanged(object sender, EventArgs e)
        {
            if (_overlayControl == null || !_overlayControl.Visible)
            {
                if (_indicatorMode == ScrollIndicatorMode.ScrollBar)
                {
                    SetScrollProperties(_transformElement.Size, _transformElement.Location);
                }
                else if (_indicatorMode == ScrollIndicatorMode.ScrollIndicator)
                {
                    UpdateIndicators(_transformElement.Location, _transformElement.Size);
                };
            }
        }

        /// <summary>
        /// Same rule as ControlSizeChanged; the handler is also called directly when the view
        /// becomes hidden.
        /// </summary>
        private void ControlLocationChanged(object sender, EventArgs e)
        {
            if (_overlayControl == null || !_overlayControl.Visible)
            {
                if (_indicatorMode == ScrollIndicatorMode.ScrollBar)
                {
                    SetScrollProperties(_transformElement.Size, _transformElement.Location);
                }
                else if (_indicatorMode == ScrollIndicatorMode.ScrollIndicator)
                {
                    UpdateIndicators(_transformElement.Location, _transformElement.Size);
                }
            }
        }

        /// <summary>
        /// Returns null when the host has no form. The window is owned by the host's form, placed
        /// manually through Bounds and created with opacity 0. It is shown through
        /// NativeMethods.ShowWindow on its handle, so it exists but stays invisible until
        /// UpdateIndicators raises the opacity.
        /// </summary>
        private NonActivatingBorderForm CreateSemiTransparentForm(bool isVertical = true)
        {
            var parentForm = _origControl.FindForm();
            if (parentForm == null)
            {
                return null;
            }

            const int grayScaleColor = 201;
            var shownForm = new NonActivatingBorderForm(isVertical)
            {
                Owner = parentForm,
                BackColor = Color.FromArgb(grayScaleColor, grayScaleColor, grayScaleColor),
                Opacity = 0,
                StartPosition = FormStartPosition.Manual
            };

            NativeMethods.ShowWindow(shownForm.Handle, 4);
            return shownForm;
        }

        /// <summary>
        /// Always places the indicators first. They are shown at 0.9 opacity only when AutoHide is
        /// on, the mode is ScrollIndicator and the content is larger than the table in both width
        /// and height, and showing cancels any running fade. In every other case, including
        /// AutoHide off, a fade-out is started.
        /// </summary>
        internal void UpdateIndicators(Point point, Size size)
        {
            if (_verticalIndicator != null && _horizontalIndicator != null && _tableLayoutPanel != null)
            {
                LayoutIndicators(point, size);
                if (AutoHide && _indicatorMode == ScrollIndicatorMode.ScrollIndicator && size.Width > _tableLayoutPanel.Width && size.Height > _tableLayoutPanel.Height)
                {
                    _autoHideTimerStarted = false;
                    _autoHideTimer.Stop();

                    if (_verticalIndicator.IsVisible)
                    {
                        _verticalIndicator.Opacity = SmallIndicatorOpacity;
                    }

                    if (_horizontalIndicator.IsVisible)
                    {
                        _horizontalIndicator.Opacity = SmallIndicatorOpacity;
                    }
                }
                else
                {
                    HideScrollIndicator();
                }
            }
        }

        /// <summary>
        /// verIndicatorHeight ends up as the vertical indicator's Y position and verIndicatorTop as
        /// its length; the horizontal pair works the same way along X.
        /// </summary>
        public void LayoutIndicators(Point point, Size size)
        {
            // The track is the panel height minus BorderMargin and 21, and the start is the
            // scrolled fraction of that track plus IndicatorThickness. Example: a 426-high panel
            // with 800-high content at Y -200 gives a track of 400 and a start of
            // (int)(400*0.25)+7 = 107.
            var verIndicatorHeight = (int)((_emptyPanel.Height - BorderMargin - 21)
                * ((float)-point.Y / (float)size.Height)) + IndicatorThickness;

            var verIndicatorTop = 0;
            // Content pushed below its origin (positive Y) gives a start under IndicatorThickness.
            // The start is then pinned at IndicatorThickness, and the shortfall is taken off the
            // length.
            if (verIndicatorHeight < IndicatorThickness)
            {
                verIndicatorTop -= IndicatorThickness - verIndicatorHeight;
                verIndicatorHeight = IndicatorThickness;
            }

            var verIndicatorLocation = new Point(_emptyPanel.Width - BorderMargin - IndicatorThickness, verIndicatorHeight);
            verIndicatorLocation = _tableLayoutPanel.PointToScreen(verIndicatorLocation);

            // The length is the visible fraction of the track: 400*426/800 = 213, so the example
            // indicator runs from 107 to 320 in table coordinates.
            verIndicatorTop += (int)((_emptyPanel.Height - BorderMargin - 21) *
                ((float)_emptyPanel.Height / (float)size.Height));

            // A length that would pass the track end is cut so that it ends exactly there.
            if (verIndicatorHeight + verIndicatorTop > _emptyPanel.Height - BorderMargin - 21)
            {
                verIndicatorTop -= (verIndicatorHeight + verIndicatorTop - (_emptyPanel.Height - BorderMargin - 21));
            }

            // The vertical indicator is BorderMargin wide; the horizontal one below is
            // BorderMargin tall.
            var verIndicatorSize = new Size(BorderMargin, verIndicatorTop);
            var horIndicatorWidth = (int)((_emptyPanel.Width - BorderMargin - 21)
                * ((float)-point.X / (float)size.Width)) + IndicatorThickness;

            var horIndicatorLeft = 0;
            if (horIndicatorWidth < IndicatorThickness)
            {
                horIndicatorLeft -= IndicatorThickness - horIndicatorWidth;
                horIndicatorWidth = IndicatorThickness;
            }

            var horIndicatorLocation = new Point(horIndicatorWidth, _emptyPanel.Height - BorderMargin - IndicatorThickness);
            horIndicatorLocation = _tableLayoutPanel.PointToScreen(horIndicatorLocation);

            horIndicatorLeft += (int)((_emptyPanel.Width - BorderMargin - 21) *
                ((float)_emptyPanel.Width / (float)size.Width));

            if (horIndicatorWidth + horIndicatorLeft > _emptyPanel.Width - BorderMargin - 21)
            {
                horIndicatorLeft -= (horIndicatorWidth + horIndicatorLeft - (_emptyPanel.Width - BorderMargin - 21));
            }

            var horIndicatorSize = new Size(horIndicatorLeft, BorderMargin);
            // Both rectangles are clipped to the area actually visible through the table's
            // ancestors.
            var targetRectangle = GetVisibleClientBounds();
            PlaceIndicator(_horizontalIndicator, new Rectangle(horIndicatorLocation, horIndicatorSize), targetRectangle);
            PlaceIndicator(_verticalIndicator, new Rectangle(verIndicatorLocation, verIndicatorSize), targetRectangle);
        }

        /// <summary>
        /// A rectangle that still overlaps keeps its current opacity; UpdateIndicators or the fade
        /// sets it. A fully clipped indicator is made transparent and flagged not visible, so
        /// UpdateIndicators will not raise its opacity.
        /// </summary>
        public void PlaceIndicator(NonActivatingBorderForm shownForm, Rectangle rectangle, Rectangle targetRectangle)
        {
            if (shownForm != null)
            {
                rectangle.Intersect(targetRectangle);
                if (rectangle != Rectangle.Empty)
                {
                    shownForm.Bounds = rectangle;
                    shownForm.IsVisible = true;
                }
                else
                {
                    shownForm.Opacity = 0;
                    shownForm.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Top-level indicator windows are not clipped by any parent. Intersecting the table's
        /// screen rectangle with each ancestor's client area yields the part that can really be
        /// seen.
        /// </summary>
        public Rectangle GetVisibleClientBounds()
        {
            Control currentControl = _tableLayoutPanel;
            var screenRectangle = currentControl.RectangleToScreen(currentControl.ClientRectangle);
            while (currentControl.Parent != null)
            {
                currentControl = currentControl.Parent;
                screenRectangle.Intersect(currentControl.RectangleToScreen(currentControl.ClientRectangle));
            }
            return screenRectangle;
        }

        /// <summary>
        /// A repeat call while the countdown runs keeps the first start time, so frequent updates
        /// do not delay the fade.
        /// </summary>
        private void HideScrollIndicator()
        {
            if (!_autoHideTimerStarted)
            {
                _autoHideTimerStarted = true;
                _autoHideTimerTick = Environment.TickCount;
                _autoHideTimer.Start();
            }
        }

        /// <summary>
        /// Nothing fades until more than 500 ms have passed since the countdown began. After that,
        /// each tick lowers each nonzero opacity by 0.2, and the timer stops once both read 0.
        /// _autoHideTimerStarted stays true until UpdateIndicators shows the indicators again.
        /// </summary>
        private void AutoHideTimerTick(object sender, EventArgs e)
        {
            if (Environment.TickCount - _autoHideTimerTick > 500 ||
                Environment.TickCount - _autoHideTimerTick < -500)
            {
                if (_autoHideTimerStarted)
                {
                    if (_verticalIndicator != null && _verticalIndicator.Opacity != 0)
                    {
                        _verticalIndicator.Opacity -= .2;
                    }

                    if (_horizontalIndicator != null && _horizontalIndicator.Opacity != 0)
                    {
                        _horizontalIndicator.Opacity -= .2;
                    }

                    if (_verticalIndicator != null && _verticalIndicator.Opacity == 0
                        && _horizontalIndicator != null && _horizontalIndicator.Opacity == 0)
                    {
                        _autoHideTimer.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Always starts by removing any old bars. _emptyPanel is set only between Attach and
        /// ReleaseResources, when the table and content exist too. The horizontal bar goes in cell
        /// (0,1), the vertical bar in (1,0) and the corner in (1,1), all hidden until
        /// SetScrollProperties decides. Ranges are set before ValueChanged is hooked, and positions
        /// after.
        /// </summary>
        private void ShowScrollBar()
        {
            RemoveScrollBar();
            if (_emptyPanel != null)
            {
                _hScrollBar = new HScrollBar();
                _vScrollBar = new VScrollBar();
                _cornerPanel = new Panel
                {
                    Margin = new Padding(0),
                    Width = SystemInformation.VerticalScrollBarWidth,
                    Height = SystemInformation.HorizontalScrollBarHeight,
                    Dock = DockStyle.Fill,
                    BackColor = SystemColors.Control,
                    Visible = false
                };
                _vScrollBar.Visible = false;
                _hScrollBar.Visible = false;
                _tableLayoutPanel.Controls.Add(_cornerPanel, 1, 1);

                _hScrollBar.Dock = DockStyle.Fill;
                _vScrollBar.Dock = DockStyle.Fill;
                _tableLayoutPanel.Controls.Add(_hScrollBar, 0, 1);
                _tableLayoutPanel.Controls.Add(_vScrollBar, 1, 0);
                SetScrollBarValue();

                _hScrollBar.ValueChanged += HScrollBarValueChanged;
                _vScrollBar.ValueChanged += VScrollBarValueChanged;
                SetScrollProperties(_transformElement.Size, _transformElement.Location);
            }
        }

        /// <summary>
        /// The bars appear only when the content is more than one pixel larger than the table in
        /// both width and height; overflow in one direction alone hides all three.
        /// </summary>
        private void SetScrollProperties(Size origSize, Point origPoint)
        {
            if (_hScrollBar != null && _vScrollBar != null)
            {
                if (_tableLayoutPanel.Width < origSize.Width - 1 && _tableLayoutPanel.Height < origSize.Height - 1)
                {
                    _vScrollBar.Visible = true;
                    _hScrollBar.Visible = true;
                    _cornerPanel.Visible = true;

                    SetScrollProperties(_hScrollBar, origSize.Width, _emptyPanel.Width, origPoint.X);
                    SetScrollProperties(_vScrollBar, origSize.Height, _emptyPanel.Height, origPoint.Y);
                }
                else
                {
                    _vScrollBar.Visible = false;
                    _hScrollBar.Visible = false;
                    _cornerPanel.Visible = false;
                }
            }
        }

        /// <summary>
        /// The content moves only if its bottom edge would still reach the panel's bottom, so this
        /// handler never opens a gap below it. The move raises the content's LocationChanged, which
        /// recomputes the ranges through ControlLocationChanged.
        /// </summary>
        private void VScrollBarValueChanged(object sender, EventArgs e)
        {
            if (-_vScrollBar.Value + _transformElement.Height >= _emptyPanel.Height)
            {
                _transformElement.Location = new Point(_transformElement.Location.X, -_vScrollBar.Value);
            }
        }

        private void HScrollBarValueChanged(object sender, EventArgs e)
        {
            if (-_hScrollBar.Value + _transformElement.Width >= _emptyPanel.Width)
            {
                _transformElement.Location = new Point(-_hScrollBar.Value, _transformElement.Location.Y);
            }
        }

        private void RemoveScrollBar()
        {
            if (_hScrollBar != null)
            {
                _tableLayoutPanel.Controls.Remove(_hScrollBar);
                _hScrollBar.ValueChanged -= HScrollBarValueChanged;
                _hScrollBar.Dispose();
                _hScrollBar = null;
            }

            if (_vScrollBar != null)
            {
                _tableLayoutPanel.Controls.Remove(_vScrollBar);
                _vScrollBar.ValueChanged -= VScrollBarValueChanged;
                _vScrollBar.Dispose();
                _vScrollBar = null;
            }

            if (_cornerPanel != null)
            {
                _cornerPanel.Dispose();
                _cornerPanel = null;
            }
        }

        /// <summary>
        /// Skipped until the table is larger than a scroll bar's thickness, which keeps LargeChange
        /// at least 1. Example: a 420-wide table with 17-pixel bars gives LargeChange 403 and
        /// SmallChange 20 by integer division. The Maximum set here is later recomputed by
        /// SetScrollProperties.
        /// </summary>
        private void SetScrollBarValue()
        {
            if (_emptyPanel != null && _tableLayoutPanel != null && _tableLayoutPanel.Width > SystemInformation.VerticalScrollBarWidth && _tableLayoutPanel.Height > SystemInformation.HorizontalScrollBarHeight)
            {
                if (_hScrollBar != null)
                {
                    _hScrollBar.Maximum = _transformElement.Width - 1 - SystemInformation.VerticalScrollBarWidth;
                    _hScrollBar.LargeChange = _tableLayoutPanel.Width - SystemInformation.VerticalScrollBarWidth;
                    _hScrollBar.SmallChange = _hScrollBar.LargeChange / 20;
                }

                if (_vScrollBar != null)
                {
                    _vScrollBar.Maximum = _transformElement.Height - 1 - SystemInformation.HorizontalScrollBarHeight;
                    _vScrollBar.LargeChange = _tableLayoutPanel.Height - SystemInformation.HorizontalScrollBarHeight;
                    _vScrollBar.SmallChange = _vScrollBar.LargeChange / 20;
                }
            }
        }

        /// <summary>
        /// A WinForms scroll bar can only reach Maximum - LargeChange + 1, so adding LargeChange -
        /// 1 makes the reachable range equal the overflow, size - containerSize. A gap before the
        /// content (point &gt; 0) or after its end widens the range by that gap. Example: size
        /// 1000, container 400, LargeChange 380 and point -150 give Maximum 979, values up to 600
        /// and Value 150.
        /// </summary>
        private void SetScrollProperties(ScrollBar scrollBar, int size, int containerSize, int point)
        {
            var temp = size - containerSize + scrollBar.LargeChange - 1;
            if (point > 0)
            {
                temp += point;
            }
            else if (point + size < containerSize)
            {
                temp -= point + size - containerSize;
            }

            // Maximum never drops below 0, and a position outside [Minimum, Maximum] snaps to the
            // nearer end.
            scrollBar.Maximum = temp > 0 ? temp : 0;
            if (-point <= scrollBar.Maximum && -point >= scrollBar.Minimum)
            {
                scrollBar.Value = -point;
            }
            else if (-point > scrollBar.Maximum)
            {
                scrollBar.Value = scrollBar.Maximum;
            }
            else
            {
                scrollBar.Value = scrollBar.Minimum;
            }
        }
    }
}
