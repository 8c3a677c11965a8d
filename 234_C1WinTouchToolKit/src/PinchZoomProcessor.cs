/*
 * Adds touch pinch-zoom, panning, double-tap zoom and mouse-wheel zoom or scroll to a WinForms
 * control by moving the control's children into a scalable ZoomPanel that sits inside a scroll
 * panel and container built by ScrollBarProcessor. AttachToControl builds that structure,
 * subscribes to touch, wheel and size events, and applies the stored zoom factor; detaching undoes
 * each step and restores the factor held before attaching. Gestures either scale and move the live
 * ZoomPanel directly (NoPreview mode or an MDI form) or zoom a snapshot shown in PreviewPanel, and
 * on completion the snapped factor is applied to the real panel through EndBitmapPreview.
 * BoundBack and VisualFeedBackAlgorithm then move the panel back into its allowed range. Running
 * state such as the expected unclamped location and factor, the inertia boundary timer and the
 * wheel timer is shared between the touch callbacks and the helpers they call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GrapeCity.Manipulation.Container;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Receives the manipulation, pointer and tap callbacks for the scroll panel once
    /// TouchEventsProcessor registers it in AttachToControl. It coordinates the scroll-bar,
    /// show-control, sizer and animation helpers around one ZoomPanel and one optional
    /// PreviewPanel.
    /// </summary>
    internal class PinchZoomProcessor : IManipulationEvents, ITouchEvents, IManipulationModeVolatile, IPointerEvents, ITapEvents, IDisposable
    {
        /// <summary>
        /// Created on each attach and holding the owner's controls at the current factor; null
        /// while detached, which several members check before use.
        /// </summary>
        private ZoomPanel _zoomPanel;
        /// <summary>
        /// Exists only while attached in AutoDetect or AlternativeContent mode; UpdatePreviewPanel
        /// creates or disposes it and hands the same reference to the other processors.
        /// </summary>
        private PreviewPanel _previewPanel;
        private AlternativeContentSettings _alternativeContentSettings = new AlternativeContentSettings();
        private ZoomPreviewMode _zoomPreviewMode = ZoomPreviewMode.AutoDetect;
        /// <summary>
        /// Upper zoom limit; the lower limit used by wheel zoom, boundary feedback and the pan
        /// window is 1.
        /// </summary>
        private float _maxZoomFactor = 4f;
        private bool _allowDoubleTapZoom;
        private bool _allowMouseWheelZoom;
        private PanWindow _panWindow;
        /// <summary>
        /// True when the attached control had AutoSize on and it was switched off; null means
        /// nothing needs restoring on detach.
        /// </summary>
        private bool? _autoSizeCatch = null;
        /// <summary>
        /// Set by a two-pointer ManipulationStarted and cleared on completion; while set,
        /// GetManipulationModeWhileManipulatting adds translation even when the content fits.
        /// </summary>
        private bool _zoomManipulationStarted = false;
        /// <summary>
        /// Factor reported and stored while detached; applied to the panel on attach and given back
        /// to the controls on detach. SetZoomFactor writes it only while detached.
        /// </summary>
        private float _zoomFactorBeforeAttach = 1f;
        private Control _ownerControl;

        /// <summary>
        /// Returned as an out value by ScrollBarProcessor.AttachToControl; its wheel and
        /// client-size events are hooked for the lifetime of the attachment.
        /// </summary>
        private Control _container;
        private Control _scrollPanel;
        private AnimationHelper _animationHelper = new AnimationHelper();
        private readonly ZoomPolicyStorege _zoomPolicyStorege;

        /// <summary>
        /// Point in ZoomPanel coordinates where an alternative-content preview began;
        /// EndBitmapPreview zooms the real panel around it, and the wheel timer resets it to
        /// Point.Empty.
        /// </summary>
        private Point _alternativeContentCenter = Point.Empty;
        /// <summary>
        /// Location accumulated from raw translation deltas without clamping, so it can lie past
        /// the boundary while the shown location is held back.
        /// </summary>
        private Point _expectMovingLoaction;
        private Point _lastZoomCenter;
        /// <summary>
        /// Product of all scale deltas since the gesture started; kept unclamped so over-zoom can
        /// be damped rather than cut off.
        /// </summary>
        private float _expectZoomfactor;
        /// <summary>
        /// Environment.TickCount taken when an inertial pan first reaches the boundary; null until
        /// then, reset at each ManipulationStarted.
        /// </summary>
        private int? _inertialFeedBackStartTime;
        private InnerPanelLayoutMode _innerPanelLayoutMode = InnerPanelLayoutMode.TopLeft;      
        private ScrollBarProcessor _scrollBarProcessor = new ScrollBarProcessor();
        private ShowControlProcessor _showControlProcessor = new ShowControlProcessor();      
        private MouseWheelScrollMode _allowMouseWheelScroll = MouseWheelScrollMode.VerticalScrollByWheel|MouseWheelScrollMode.HorizontalScrollByShiftWheel;
        private SizerToZoomProcessor _sizerToZoomProcessor = new SizerToZoomProcessor();
        /// <summary>
        /// Set while the sizer resizes the form for a zoom so that Container_SizeChanged does not
        /// resize the ZoomPanel at the same time.
        /// </summary>
        private bool _suppress_Container_ClientSizeChanged = false;
        private FullScreenMode _fullScreenMode = FullScreenMode.None;

        internal readonly DefaultZoomPolicyStorege DefaultStorege = new DefaultZoomPolicyStorege();
        private bool _haveMouseWheel;
        /// <summary>
        /// Exists only while a wheel-driven preview is open; EndMouseWheelTimer disposes it and
        /// sets it back to null.
        /// </summary>
        private Timer _mouseWheelTimer;
        /// <summary>
        /// Scroll location and factor saved by BeginAddControls and put back by EndAddControls.
        /// </summary>
        private Point _scrollLocationBeforeAdd;
        private float _zoomFactorBeforeAdd;
        /// <summary>
        /// Non-null only between BeginAddControls and EndAddControls; also serves as the flag that
        /// a cover is active.
        /// </summary>
        private PictureBox _coverPanel;

        /// <summary>
        /// Defaults allow pinch zoom and panning on both rails with Split boundary feedback, no
        /// snap points and a snap distance of 0.05. The policy storage wraps DefaultStorege, and
        /// the animation events are forwarded to this class's own events.
        /// </summary>
        public PinchZoomProcessor()
        {
            this.AllowPinchZoom = true;
            this.AllowPanScroll = true;
            this.BoundaryFeedbackMode = BoundaryFeedbackMode.Split;
            this.ZoomSnapPoints = new List<float>();
            this.ZoomSnapDistance = 0.05f;
            this.IsHorizontalRailEnabled = true;
            this.IsVerticalRailEnabled = true;
            _zoomPolicyStorege = new ZoomPolicyStorege(DefaultStorege);
            _animationHelper.AnimationCompleted += _animationHelper_AnimationCompleted;
            _animationHelper.AnimationStarting += _animationHelper_AnimationStarting;      
        }

        #region Public

        /// <summary>
        /// Both resize flags are kept in the sizer processor, which is attached to the owner
        /// together with this processor.
        /// </summary>
        public bool AllowZoomByResize
        {
            get
            {
                return _sizerToZoomProcessor.AllowZoomByResize;
            }
            set
            {
                _sizerToZoomProcessor.AllowZoomByResize = value;
            }
        }

        public bool AllowResizeByZoom
        {
            get
            {
                return _sizerToZoomProcessor.AllowResizeByZoom;
            }
            set
            {
                _sizerToZoomProcessor.AllowResizeByZoom = value;
            }
        }

        public IZoomCustimzeEvents ZoomCustimzeEvents { get; set; }

        /// <summary>
        /// Changing the mode creates or removes the preview panel at once, so a switch to NoPreview
        /// disposes any preview that is open.
        /// </summary>
        public ZoomPreviewMode ZoomPreviewMode
        {
            get
            {
                return _zoomPreviewMode;
            }
            set
            {
                if (_zoomPreviewMode != value)
                {
                    _zoomPreviewMode = value;
                    this.UpdatePreviewPanel();                  
                }
            }
        }        

        public bool AutoShowControl
        {
            get
            {
                return _showControlProcessor.AutoShowControl;
            }
            set
            {
                _showControlProcessor.AutoShowControl = value;
            }
        }

        /// <summary>
        /// Created lazily if missing; its font, color and format are copied into the preview panel
        /// each time an alternative-content preview starts.
        /// </summary>
        public AlternativeContentSettings AlternativeContentSettings
        {
            get
            {
                if (_alternativeContentSettings == null)
                {
                    _alternativeContentSettings = new AlternativeContentSettings();
                }
                return _alternativeContentSettings;
            }
        }

        public bool AllowPinchZoom { get; set; }

        public bool AllowPanScroll { get; set; }

        /// <summary>
        /// Lowering the limit below the current factor zooms out to the new limit through
        /// SetZoomFactor, e.g. factor 3 and new limit 2 gives factor 2. The value is not checked
        /// against 1.
        /// </summary>
        public float MaxZoomFactor
        {
            get
            {
                return _maxZoomFactor;
            }
            set
            {
                _maxZoomFactor = value;
                if (_maxZoomFactor < this.ZoomFactor)
                {
                    this.ZoomFactor = _maxZoomFactor;
                }
            }
        }

        /// <summary>
        /// Reads the live factor only when both the scroll panel and zoom panel exist; otherwise it
        /// reads the stored pre-attach value.
        /// </summary>
        public float ZoomFactor
        {
            get
            {
                if (_scrollPanel != null && _zoomPanel != null)
                {
                    return _zoomPanel.CurrentZoomFactor;
                }
                return _zoomFactorBeforeAttach;
            }
            set
            {
                SetZoomFactor(value);              
            }
        }

        /// <summary>
        /// The ZoomPanel's Location inside the scroll panel, which is zero or negative on an axis
        /// where the content is larger and has been scrolled. The setter clamps through
        /// SetScrollLocation without animation.
        /// </summary>
        public Point ScrollLocation
        {
            get
            {
                if (_zoomPanel != null)
                {
                    return _zoomPanel.Location;
                }
                return Point.Empty;
            }
            set
            {
                SetScrollLocation(value);             
            }
        }

        public BoundaryFeedbackMode BoundaryFeedbackMode { get; set; }

        public List<float> ZoomSnapPoints { get; private set; }

        public float ZoomSnapDistance { get; set; }

        /// <summary>
        /// Returns the zoom panel's collection so callers add controls into the zoomed content;
        /// null while detached.
        /// </summary>
        public Control.ControlCollection Controls
        {
            get
            {
                if (_zoomPanel != null)
                {
                    return _zoomPanel.Controls;
                }
                if (_scrollPanel != null)
                {
                    return _scrollPanel.Controls;
                }
                return null;
            }
        }

        public bool IsHorizontalRailEnabled { get; set; }

        public bool IsVerticalRailEnabled { get; set; }

        public ManipulationModes GetManipulationMode(Control originalSource)
        {
            return GetManipulationModeCore(originalSource, false);
        }

        /// <summary>
        /// Pinch scaling is allowed unless the source control or one of its ancestors is listed in
        /// ZoomTargets. Panning is allowed only when the visible surface (the preview when shown,
        /// otherwise the zoom panel) is wider or taller than the scroll panel, e.g. a 400x300
        /// scroll panel over an 800x300 zoom panel. With ignoreZoomFactor, a running two-finger
        /// zoom also enables panning. Rail flags are added only together with translation.
        /// </summary>
        private ManipulationModes GetManipulationModeCore(Control originalSource, bool ignoreZoomFactor)
        {
            ManipulationModes modes = ManipulationModes.None;
            if (this.AllowPinchZoom)
            {
                bool zoom = true;
                if (this.ZoomTargets != null && this.ZoomTargets.Count > 0)
                {
                    Control ctrl = originalSource;
                    // Walks up the parent chain, so any descendant of a listed control also gets
                    // no scale mode.
                    while (ctrl != null)
                    {                        
                        if (this.ZoomTargets.Contains(ctrl))
                        {
                            zoom = false;
                            break;
                        }
                        ctrl = ctrl.Parent;
                    }
                }
                if (zoom)
                {
                    modes |= ManipulationModes.Scale | ManipulationModes.ScaleInertia;
                }
            }
            bool bPan = false;
            if (_previewPanel != null && _previewPanel.Visible)
            {
                if (_scrollPanel.Width < _previewPanel.Width || _scrollPanel.Height < _previewPanel.Height)
                {
                    bPan = true;
                }
            }
            else
            {
                if (_zoomPanel != null && _zoomPanel.Visible)
                {
                    if (_scrollPanel.Width < _zoomPanel.Width || _scrollPanel.Height < _zoomPanel.Height)
                    {
                        bPan = true;
                    }
                }
            }
            if (this.AllowPanScroll)
            {
                if (bPan || (ignoreZoomFactor && _zoomManipulationStarted))
                {
                    modes |= ManipulationModes.TranslateX | ManipulationModes.TranslateY | ManipulationModes.TranslateInertia;
                    if (this.IsHorizontalRailEnabled)
                    {
                        modes |= ManipulationModes.TranslateRailsX;
                    }
                    if (this.IsVerticalRailEnabled)
                    {
                        modes |= ManipulationModes.TranslateRailsY;
                    }
                }
            }
            return modes;
        }

        /// <summary>
        /// Recomputes the mode during a running gesture. The rotate and scale flags are cleared
        /// from the fresh mode before that mode is merged into orgMode.
        /// </summary>
        public ManipulationModes GetManipulationModeWhileManipulatting(Control originalSource, ManipulationModes? orgMode)
        {
            // Example: a gesture started with Scale only gets TranslateX, TranslateY and inertia
            // from the fresh mode once the content grows, while Scale itself is only kept if
            // orgMode already had it.
            ManipulationModes modes = this.GetManipulationModeCore(originalSource, true);
            if (orgMode != null)
            {
                modes &= ~(ManipulationModes.Rotate | ManipulationModes.Scale | ManipulationModes.RotateInertia | ManipulationModes.ScaleInertia);
                return orgMode.Value|modes;
            }
            return modes;
        }

        public List<Control> ZoomTargets { get; set; }

        /// <summary>
        /// Always true; press-and-hold and pen flicks are never turned off by this processor.
        /// </summary>
        public bool EnablePressAndHold
        {
            get
            {
                return true;
            }
        }
        bool IPointerEvents.EnablePenFlicks
        {
            get
            {
                return true;
            }
        }

        public ZoomPolicyStorege ZoomPolicyStorege
        {
            get
            {
                return _zoomPolicyStorege;
            }
        }

        public bool IsPanWindowShown
        {
            get
            {
                if (_panWindow != null && _panWindow.Visible)
                {
                    return true;
                }
                return false;
            }
        }

        public PanWindow PanWindow
        {
            get
            {
                return _panWindow;
            }
        }

        public ScrollIndicatorMode ScrollIndicatorMode
        {
            get
            {
                return _scrollBarProcessor.ScrollIndicatorMode;
            }
            set
            {
                _scrollBarProcessor.ScrollIndicatorMode = value;
            }
        }
        #endregion

        #region Internal
        internal Panel ZoomPanel
        {
            get
            {
                return _zoomPanel;
            }
        }

        internal Control ScrollPanel
        {
            get
            {
                return _scrollPanel;
            }
        }

        internal Control OwnerControl
        {
            get
            {
                return _ownerControl;
            }
        }

        /// <summary>
        /// Owner location offset by the container's position within the owner; valid only while
        /// attached, as both controls are read without checks.
        /// </summary>
        internal Point ContainerLocation
        {
            get
            {
                Point position = _ownerControl.Location;
                position.X += _container.Left;
                position.Y += _container.Top;
                return position;
            }
        }

        public Color BackColor
        {
            get
            {
                return _scrollBarProcessor.BackColor;
            }
            set
            {
                _scrollBarProcessor.BackColor = value;
            }
        }

        public Image BackgroundImage
        {
            get
            {
                return _scrollBarProcessor.BackgroundImage;
            }
            set
            {
                _scrollBarProcessor.BackgroundImage = value;
            }
        }

        public ImageLayout BackgroundImageLayout
        {
            get
            {
                return _scrollBarProcessor.BackgroundImageLayout;
            }
            set
            {
                _scrollBarProcessor.BackgroundImageLayout = value;
            }
        }

        public bool AllowDoubleTapZoom
        {
            get
            {
                return _allowDoubleTapZoom;
            }
            set
            {
                _allowDoubleTapZoom = value;
            }
        }

        public bool AllowMouseWheelZoom
        {
            get
            {
                return _allowMouseWheelZoom;
            }
            set
            {
                _allowMouseWheelZoom = value;
            }
        }

        public MouseWheelScrollMode AllowMouseWheelScroll
        {
            get
            {
                return _allowMouseWheelScroll;
            }
            set
            {
                _allowMouseWheelScroll = value;
            }
        }

        public InnerPanelLayoutMode InnerPanelLayoutMode
        {
            get
            {
                return _innerPanelLayoutMode;
            }
            set
            {
                // Only a real change is pushed to the show-control processor, which positions
                // auto-shown controls with the same mode.
                if (_innerPanelLayoutMode != value)
                {
                    _innerPanelLayoutMode = value;
                    if (_showControlProcessor != null)
                    {
                        _showControlProcessor.InnerPanelLayoutMode = _innerPanelLayoutMode;
                    }
                }
            }
        }

        public FullScreenMode FullScreenMode
        {
            get { return _fullScreenMode; }
            set { _fullScreenMode = value; }
        }

        #region ITouchProcessor Members

        /// <summary>
        /// With ManipulationStarting subscribers, the translation and scale flags become Pan and
        /// Zoom choices and the position is mapped from scroll panel coordinates into the source
        /// control. Handlers may change the choices; flags such as inertia and rails are carried
        /// over unchanged. If the rebuilt mode differs from the original it is applied and the pen,
        /// splitter and sizer checks below are skipped.
        /// </summary>
        public void OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            e.Handled = true;
            ManipulationModes modesBeforeEvent = e.Mode;
            if (this.ManipulationStarting != null)
            {
                Point position = e.OriginalSource.PointToClient(_scrollPanel.PointToScreen(e.Position));
                ZoomManipulationModes executedZoomModes = ZoomManipulationModes.None;
                if ((e.Mode & (ManipulationModes.TranslateX | ManipulationModes.TranslateY)) != 0)
                {
                    executedZoomModes |= ZoomManipulationModes.Pan;
                }
                if ((e.Mode & ManipulationModes.Scale) != 0)
                {
                    executedZoomModes |= ZoomManipulationModes.Zoom;
                }
                // Example: a mode of TranslateX, TranslateY, TranslateInertia, Scale and
                // ScaleInertia keeps TranslateInertia and ScaleInertia here; if a handler drops
                // Zoom, ScaleInertia is removed too and the new mode no longer scales.
                ManipulationModes zoomModes = e.Mode & (~(ManipulationModes.TranslateX 
                    | ManipulationModes.TranslateY 
                    | ManipulationModes.Scale));
                ZoomManipulationStartingEventArgs zoomArgs = new ZoomManipulationStartingEventArgs(e.OriginalSource, executedZoomModes, position);
                this.ManipulationStarting.Invoke(this, zoomArgs);
                if ((zoomArgs.Mode & ZoomManipulationModes.Pan) != 0)
                {
                    zoomModes |= ManipulationModes.TranslateX | ManipulationModes.TranslateY;
                }
                if ((zoomArgs.Mode & ZoomManipulationModes.Zoom) != 0)
                {
                    zoomModes |= ManipulationModes.Scale;
                }
                else
                {
                    zoomModes &= (~ManipulationModes.ScaleInertia);
                }
                if (zoomModes != modesBeforeEvent)
                {
                    e.Mode = zoomModes;
                    return;                    
                }
                
            }            
            // Pen input, splitters and the sizer control identified by its full type name get no
            // manipulation from this processor.
            if (e.PointerDeviceType == PointerDeviceType.Pen)
            {
                e.Mode = ManipulationModes.None;
                return;
            }
            if (e.OriginalSource is Splitter || e.OriginalSource is SplitContainer)
            {
                e.Mode = ManipulationModes.None;
                return;
            }
            if (e.OriginalSource.GetType().FullName.Equals("C1.Win.C1Sizer.C1Sizer"))
            {
                e.Mode = ManipulationModes.None;
                return;
            }
        }

        /// <summary>
        /// Drop-downs and grippers are hidden for the whole gesture and restored by BoundBack or
        /// CancelZoomAnimation. The expected location and factor start from the panel's real values
        /// so the later deltas accumulate from there.
        /// </summary>
        public void OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            DropDownAndGripperHelper.HideDropDownAndGripper();
            e.Handled = true;
            _expectMovingLoaction = _zoomPanel.Location;
            _expectZoomfactor = _zoomPanel.CurrentZoomFactor;
            _inertialFeedBackStartTime = null;
            // Only a two-pointer start counts as a zoom; the preview snapshot is taken now, before
            // the first scale delta changes anything.
            if (e.PointerCount == 2)
            {
                _zoomManipulationStarted = true;
                this.StartPreview(e.TargetControl, e.Position);
            }            
        }

        /// <summary>
        /// Each delta either changes the real panel or only the preview. NoPreview and MDI forms
        /// zoom and pan the ZoomPanel directly; the preview modes zoom a bitmap and change the real
        /// panel only when the gesture completes.
        /// </summary>
        public void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            e.Handled = true;
            if (this.ZoomPreviewMode == ZoomPreviewMode.NoPreview || _zoomPanel.IsMdiForm)
            {
                _scrollBarProcessor.CanScrollIndicatorShow = true;
                float orgZoomFactor = _zoomPanel.CurrentZoomFactor;
                if (e.Delta.Scale != 1f)
                {
                    // The gesture point is mapped into ZoomPanel coordinates so the content under
                    // the fingers stays fixed; only the upper limit is applied to the factor here.
                    Point point = e.TargetControl.PointToScreen(e.Position);
                    point = _zoomPanel.PointToClient(point);
                    float newFactor = (float)(_zoomPanel.CurrentZoomFactor * e.Delta.Scale);
                    newFactor = Math.Min(this.MaxZoomFactor, newFactor);
                    _zoomPanel.ZoomControls(newFactor, point);
                }
                //Before bounding back,to save the expect location.
                _expectMovingLoaction = _zoomPanel.Location;

                MoveZoomPanel(e);
                if (orgZoomFactor != _zoomPanel.CurrentZoomFactor)
                {
                    this.OnZoomFactorChanged(EventArgs.Empty);
                }                
            }
            else
            {
                // A scale delta starts a preview if none exists; a pan-only gesture with no
                // preview image moves the real panel instead.
                if (this.ZoomPreviewMode == ZoomPreviewMode.AutoDetect || this.ZoomPreviewMode == ZoomPreviewMode.AlternativeContent)
                {                  
                    if (e.Delta.Scale != 1f)
                    {
                        this.StartPreview(e.TargetControl, e.Position);
                    }
                    if (_previewPanel.PreviewImage != null)
                    {
                        Point point = e.TargetControl.PointToScreen(e.Position);
                        point = _previewPanel.PointToClient(point);
                        // Stored for OnManipulationCompleted, which uses the last center to place
                        // the snapped zoom.
                        _lastZoomCenter = point;
                        if (_previewPanel != null)
                        {
                            _previewPanel.ZoomCenter = point;
                        }
                        
                        float newFactor;
                        if (_previewPanel.UseAlternativeContent == false)
                        { 
                            // Past the limits the factor is damped by GetBoundaryFactor, e.g. with
                            // a limit of 4 and an expected 4.5 the shown factor is 4 plus
                            // GetBoundaryFactor(0.5, 4); below 1 the damped amount is taken from
                            // 1.
                            _expectZoomfactor *= (float)e.Delta.Scale;
                            if (_expectZoomfactor > this.MaxZoomFactor)
                            {
                                newFactor = this.MaxZoomFactor + (float)ManipulationAlgorithm.GetBoundaryFactor(_expectZoomfactor - this.MaxZoomFactor, this.MaxZoomFactor);
                            }
                            else if (_expectZoomfactor < 1)
                            {
                                newFactor = 1 - (float)ManipulationAlgorithm.GetBoundaryFactor(1 - _expectZoomfactor, 1);
                            }
                            else
                            {
                                newFactor = _expectZoomfactor;
                            }
                        }
                        else
                        {
                            // The alternative-content preview multiplies its own current factor
                            // with no damping, and the pan window is updated to show where the
                            // real panel would end up.
                            newFactor = (float)(_previewPanel.CurrentFactor * e.Delta.Scale);
                            if (_panWindow != null && e.Delta.Scale != 1)
                            {
                                this.UpdatePanWindowAtZoomAlternativeContent(newFactor);
                            }
                        }
                        _previewPanel.Zoom(newFactor, point, e.Delta.Translation, this.MaxZoomFactor, false);

                        // An inertial gesture is ended once the preview factor drops below 0.6,
                        // exceeds 1.5 times the limit, or the image has moved entirely outside the
                        // scroll panel on either axis.
                        if (e.IsInertia)
                        {
                            if ((_previewPanel.CurrentFactor < 0.6) || (_previewPanel.CurrentFactor > this.MaxZoomFactor * 1.5) ||
                                (_previewPanel.ImageBounds.X < -_previewPanel.ImageBounds.Width) ||
                                (_previewPanel.ImageBounds.X > _scrollPanel.ClientSize.Width) ||
                                (_previewPanel.ImageBounds.Y < -_previewPanel.ImageBounds.Height) ||
                                (_previewPanel.ImageBounds.Y > _scrollPanel.ClientSize.Height))
                            {
                                e.Complete();
                            }                            
                        }
                    }
                    else
                    {
                        _scrollBarProcessor.CanScrollIndicatorShow = true;
                        this.MoveZoomPanel(e);
                    }
                }
            }
        }

        /// <summary>
        /// Renders the ZoomPanel into a bitmap of its full size; any failure returns false so
        /// StartPreview falls back to alternative content. The bitmap is then shrunk to the panel's
        /// size at factor 1, e.g. 1600x1200 at factor 2 becomes 800x600 and the full-size bitmap is
        /// disposed. At factor 1 the computed size equals the bitmap size, so the bitmap is kept as
        /// it is.
        /// </summary>
        private bool DrawImageToPreviewPanel()
        { 
            Bitmap img = null;
            try
            {
                img = new Bitmap(_zoomPanel.Width, _zoomPanel.Height);
                using (CustomizeDrawToBitmap cdtb = new CustomizeDrawToBitmap(_zoomPanel))
                {
                    DrawToBitmapHelper.DrawToBitmap(_zoomPanel, img, _zoomPanel.ClientRectangle);
                }
            }
            catch
            {
                return false;
            }

            Bitmap rescaleBitmap;         
            int displayableWidth = (int)Math.Ceiling(_zoomPanel.Width / this.ZoomFactor);
            int displayableHeight = (int)Math.Ceiling(_zoomPanel.Height / this.ZoomFactor);
            if (img.Width <= displayableWidth || img.Height <= displayableHeight)
            {
                rescaleBitmap = img;
            }
            else
            {
                rescaleBitmap = new Bitmap(img, new Size(displayableWidth, displayableHeight));
                img.Dispose();
            }

            _previewPanel.PreviewImage = rescaleBitmap;
            // The preview starts exactly over the real panel with the real factor, so the switch
            // to the preview does not visibly move anything.
            _previewPanel.ImageBounds = _zoomPanel.Bounds;
            _previewPanel.UseAlternativeContent = false;
            _previewPanel.CurrentFactor = _zoomPanel.CurrentZoomFactor;
            _previewPanel.Visible = true;
            _previewPanel.BringToFront();
            return true;
        }

        /// <summary>
        /// Runs only in a preview mode on a non-MDI panel and when pinch zoom is allowed or
        /// forcePrevew is set (wheel zoom sets it). Once an image exists, later calls during the
        /// same gesture keep it.
        /// </summary>
        internal void StartPreview(Control targetControl, Point position, bool forcePrevew = false)
        {
            if (this.ZoomPreviewMode != ZoomPreviewMode.NoPreview && !_zoomPanel.IsMdiForm && this.AllowPinchZoom | forcePrevew)
            {
                if (_previewPanel.PreviewImage == null)
                {
                    bool drawImageSuccessful = true;
                    if (this.ZoomPreviewMode == ZoomPreviewMode.AutoDetect)
                    {
                        drawImageSuccessful = this.DrawImageToPreviewPanel();
                    }
                    // AlternativeContent mode, or a failed render in AutoDetect, shows a lightened
                    // snapshot of the container instead; the raw snapshot is disposed once the
                    // lightened image is stored.
                    if (this.ZoomPreviewMode == ZoomPreviewMode.AlternativeContent || !drawImageSuccessful)
                    {
                        Image image = ImageHelper.GetSnapShort(_container);
                        _previewPanel.PreviewImage = ImageHelper.LightImage(image);
                        image.Dispose();
                        _previewPanel.ImageBounds = _container.ClientRectangle;
                        _previewPanel.UseAlternativeContent = true;
                        Point point = targetControl.PointToScreen(position);
                        // The zoom center is kept in ZoomPanel coordinates because
                        // EndBitmapPreview zooms the real panel around it.
                        point = _zoomPanel.PointToClient(point);
                        _alternativeContentCenter = point;
                        _previewPanel.AlternativeContentSettings.Font = this.AlternativeContentSettings.Font;
                        _previewPanel.AlternativeContentSettings.ForeColor = this.AlternativeContentSettings.ForeColor;
                        _previewPanel.AlternativeContentSettings.Format = this.AlternativeContentSettings.Format;
                        _previewPanel.CurrentFactor = _zoomPanel.CurrentZoomFactor;
                        _previewPanel.Visible = true;
                        _previewPanel.BringToFront();
                    }
                }
            }
        }        

        /// <summary>
        /// Only marks the event handled; the inertia settings in the arguments are not changed.
        /// </summary>
        public void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// With a preview open, the final factor is snapped by GetAdjustedFactor against the limit
        /// and snap points. A bitmap preview whose factor changed is animated to the snapped factor
        /// and offset. Alternative content, or a factor already snapped, goes straight to
        /// EndBitmapPreview. Without a preview the real panel just bounds back with animation.
        /// </summary>
        public void OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            e.Handled = true;
            _zoomManipulationStarted = false;

            if (_previewPanel != null && _previewPanel.PreviewImage != null)
            {                
                float stickedFactor = VisualFeedBackAlgorithm.GetAdjustedFactor(_previewPanel.CurrentFactor, this.MaxZoomFactor, this.ZoomSnapPoints, this.ZoomSnapDistance);
                if (stickedFactor != _previewPanel.CurrentFactor && !_previewPanel.UseAlternativeContent)
                {
                    Size orgZoomPanelSize = this.GetZoomPanelOrignalSize();
                    Point? innerOffsetOrigin = null;
                    // The last zoom center is used as the inner origin only when the preview image
                    // covers the container in both dimensions.
                    if (_container.Width <= _previewPanel.ImageBounds.Width && _container.Height <= _previewPanel.ImageBounds.Height)
                    {
                        innerOffsetOrigin = _lastZoomCenter;
                    }
                    Point endOffset = VisualFeedBackAlgorithm.GetAdjustedOffsetForZoom(
                        _previewPanel.CurrentFactor,
                        stickedFactor,
                        _lastZoomCenter,
                        _previewPanel.ImageBounds,
                        _scrollPanel.ClientSize,
                        orgZoomPanelSize,
                        this.InnerPanelLayoutMode);
                    // Only a true result applies the snapped factor to the preview and ends the
                    // preview here.
                    bool bSucceeded = _animationHelper.ZoomAnimation(_previewPanel, endOffset, stickedFactor, innerOffsetOrigin, this);
                    if (bSucceeded)
                    {
                        _previewPanel.Zoom(stickedFactor, innerOffsetOrigin, endOffset, this.MaxZoomFactor, false);
                        EndBitmapPreview(stickedFactor, _previewPanel.ImageBounds);
                    }
                }
                else
                {
                   EndBitmapPreview(stickedFactor, _previewPanel.ImageBounds);
                }
            }
            else
            {               
                this.BoundBack(true);
            }
            // Scroll indicators are allowed only during a gesture; each path through
            // OnManipulationDelta turns them on again.
            _scrollBarProcessor.CanScrollIndicatorShow = false;
        }

        /// <summary>
        /// Converts each dimension of the ZoomPanel from the current factor back to factor 1
        /// through ZoomSizeHelper.Zoom.
        /// </summary>
        private Size GetZoomPanelOrignalSize()
        {
            int width = ZoomSizeHelper.Zoom(_zoomPanel.Width, _zoomPanel.CurrentZoomFactor, 1f);
            int height = ZoomSizeHelper.Zoom(_zoomPanel.Height, _zoomPanel.CurrentZoomFactor, 1f);
            return new Size(width, height);
        }

        /// <summary>
        /// The empty pointer and tap callbacks are required by the implemented interfaces and do
        /// nothing.
        /// </summary>
        public void OnPointerCanceled(PointerEventArgs e)
        { 
            
        }

        public void OnPointerCaptureLost(PointerEventArgs e)
        { 
            
        }

        public void OnPointerEntered(PointerEventArgs e)
        { 
            
        }

        public void OnPointerExited(PointerEventArgs e)
        { 
            
        }

        public void OnPointerMoved(PointerEventArgs e)
        { 
            
        }

        /// <summary>
        /// Any new touch stops a running scroll or zoom animation so the gesture starts from the
        /// panel's current state.
        /// </summary>
        public void OnPointerPressed(PointerEventArgs e)
        {
            _animationHelper.Stop();
        }

        public void OnPointerReleased(PointerEventArgs e)
        { 
            
        }

        public void OnHolding(HoldingEventArgs e)
        { 
            
        }

        public void OnTapped(TappedEventArgs e)
        { 
            
        }

        /// <summary>
        /// Toggles between a zoom of min(MaxZoomFactor, 2) and factor 1. Any factor already at or
        /// above that target, e.g. 3 with a limit of 4, goes back to 1 rather than to 2.
        /// </summary>
        public void OnDoubleTapped(DoubleTappedEventArgs e)
        {
            if (this.AllowDoubleTapZoom)
            {
                float newFactor = this.MaxZoomFactor > 2 ? 2 : this.MaxZoomFactor;
                bool bSucceeded = true;
                Point pos = this.ScrollLocation;
                Point clickPoint = e.Position;
                float orgFactor = this.ZoomFactor;
                if (_previewPanel != null)
                {
                    _previewPanel.ZoomCenter = clickPoint;
                }                
                if (this.ZoomFactor < newFactor)
                {
                    
                    // Keeps the content under the tap fixed: with scroll location (0,0), tap
                    // (100,50), factor 1 and target 2, the new location is (100-200, 50-100) =
                    // (-100,-50) before GetAdjustedLocation clamps it.
                    Point location = new Point(clickPoint.X - (int)((-pos.X + clickPoint.X) / orgFactor * newFactor),
                                               clickPoint.Y - (int)((-pos.Y + clickPoint.Y) / orgFactor * newFactor));
                    Size size = new Size(ZoomSizeHelper.Zoom(_zoomPanel.Width, this.ZoomFactor, newFactor),
                                         ZoomSizeHelper.Zoom(_zoomPanel.Height, this.ZoomFactor, newFactor));
                    location = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(location, size), _scrollPanel.ClientSize, this.InnerPanelLayoutMode);

                    // When a cover is ready, the bitmap is animated by the offset between the
                    // target and the current location; the real zoom then happens only if the
                    // animation helper reports success, and the cover is removed afterwards.
                    if (this.PrepareCoverOfZoomAnimation())
                    {                        
                        bSucceeded = _animationHelper.ZoomAnimation(_previewPanel, new Point(location.X - _zoomPanel.Location.X, location.Y - _zoomPanel.Location.Y), newFactor, null, this);
                    }
                    if (bSucceeded)
                    {
                        _zoomPanel.ZoomControls(newFactor);
                        this.ScrollLocation = location;                        
                        CancelZoomAnimation();
                    }
                }
                else
                {                    
                    Size size = GetZoomPanelOrignalSize();
                    Point location;
                    if (this.PrepareCoverOfZoomAnimation())
                    {
                        // With resize-by-zoom in MiddleCenter layout, the tap point is mapped back
                        // to factor 1: scroll location (-100,-50), tap (100,50) and factor 2 give
                        // (100-100, 50-50) = (0,0).
                        if (this.AllowResizeByZoom && this.InnerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
                        {
                            location = new Point(clickPoint.X - (int)((-pos.X + clickPoint.X) / orgFactor),
                                                   clickPoint.Y - (int)((-pos.Y + clickPoint.Y) / orgFactor));
                        }
                        else
                        {
                            location = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(_previewPanel.ImageBounds.Location, size), _scrollPanel.ClientSize, this.InnerPanelLayoutMode);
                        }                        
                        bSucceeded = _animationHelper.ZoomAnimation(_previewPanel, new Point(location.X - _zoomPanel.Location.X, location.Y - _zoomPanel.Location.Y), 1f, null, this);
                    }
                    else
                    {
                        // Without a cover the factor-1 location is adjusted from the real panel's
                        // current position, and the change is applied with no animation.
                        location = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(_zoomPanel.Location, size), _scrollPanel.ClientSize, this.InnerPanelLayoutMode);
                    }
                    if (bSucceeded)
                    {
                        _zoomPanel.ZoomControls(1);
                        this.ZoomPanel.Location = location;                                               
                        CancelZoomAnimation();                        
                    }
                }
            }           
            e.Handled = true;
        }

        public void OnRightTapped(RightTappedEventArgs e)
        { 

        }
        #endregion End
        #endregion

        /// <summary>
        /// Only an exact modifier state acts: Ctrl zooms when wheel zoom is allowed, Shift scrolls
        /// horizontally and no modifier scrolls vertically, each subject to its flag; Ctrl+Shift
        /// and other combinations do nothing. Wheel zoom stops once the factor already equals the
        /// limit or 1.
        /// </summary>
        private void Containter_MouseWheel(object sender, MouseEventArgs e)
        {
            if (_zoomPanel == null)
                return;
            if (Control.ModifierKeys == Keys.Control)
            {
                if (this.AllowMouseWheelZoom)
                {
                    if (e.Delta > 0 && this.ZoomFactor != this.MaxZoomFactor)
                    {
                        ZoomWithWheel(0.05f);
                    }
                    else if (e.Delta < 0 && this.ZoomFactor != 1f)
                    {
                        ZoomWithWheel(-0.05f);
                    }
                }
            }
            else if (Control.ModifierKeys == Keys.Shift)
            {
                if ((this.AllowMouseWheelScroll & MouseWheelScrollMode.HorizontalScrollByShiftWheel) != 0)
                {
                    ScrollZoomPanel(e.Delta, false);
                }
            }
            else if (Control.ModifierKeys == Keys.None)
            {
                if ((this.AllowMouseWheelScroll & MouseWheelScrollMode.VerticalScrollByWheel) != 0)
                {
                    ScrollZoomPanel(e.Delta, true);
                }
            }
            // The event is marked handled whenever it carries that flag, even if no branch above
            // acted.
            if (e is HandledMouseEventArgs)
            {
                (e as HandledMouseEventArgs).Handled = true;
            }
        }

        /// <summary>
        /// Each notch changes the factor by 0.05. Direct mode clamps to 1..MaxZoomFactor, e.g. 1.02
        /// minus 0.05 gives 0.97 and then 1, and sets the factor only on a change. Preview modes
        /// zoom a forced preview around the mouse position in container coordinates and leave the
        /// real panel alone until the wheel timer ends the preview.
        /// </summary>
        private void ZoomWithWheel(float delta)
        {           
            if (this.ZoomPreviewMode == ZoomPreviewMode.NoPreview || _zoomPanel.IsMdiForm)
            {
                float newFactor = this.ZoomFactor + delta;
                if (newFactor < 1)
                {
                    newFactor = 1;
                }
                if (newFactor > this.MaxZoomFactor)
                {
                    newFactor = this.MaxZoomFactor;
                }
                if (this.ZoomFactor != newFactor)
                {
                    this.ZoomFactor = newFactor;
                }
            }
            else if (this.ZoomPreviewMode == ZoomPreviewMode.AutoDetect || this.ZoomPreviewMode == ZoomPreviewMode.AlternativeContent)
            {
                Point position = _container.PointToClient(Control.MousePosition);
                // Point.Empty in the ZoomPanel makes the alternative-content center the panel's
                // origin for a wheel-started preview.
                this.StartPreview(_zoomPanel, Point.Empty, true);
                if (_previewPanel.PreviewImage != null)
                {
                    float newFactor = _previewPanel.CurrentFactor + delta;
                    float stickedFactor = VisualFeedBackAlgorithm.GetAdjustedFactor(newFactor, this.MaxZoomFactor, this.ZoomSnapPoints, this.ZoomSnapDistance);
                    _previewPanel.Zoom(stickedFactor, position, Point.Empty, this.MaxZoomFactor, true);
                    if (_panWindow != null && this.ZoomPreviewMode == ZoomPreviewMode.AlternativeContent)
                    {
                        UpdatePanWindowAtZoomAlternativeContent(newFactor);
                    }
                    // Marks activity for the timer; the timer is created once and reused for the
                    // whole run of wheel notches.
                    _haveMouseWheel = true;
                    if (_mouseWheelTimer == null)
                    {
                        this.StartMouseWheelTimer();
                    }                    
                }
            }
        }

        private void StartMouseWheelTimer()
        {
            _mouseWheelTimer = new Timer();
            _mouseWheelTimer.Interval = 300;
            _mouseWheelTimer.Tick += _mouseWheelTimer_Tick;
            _mouseWheelTimer.Start();
        }

        private void EndMouseWheelTimer()
        {
            if (_mouseWheelTimer != null)
            {
                _mouseWheelTimer.Stop();
                _mouseWheelTimer.Dispose();
                _mouseWheelTimer = null;
            }
        }

        /// <summary>
        /// A tick ends the preview only if no notch arrived since the previous tick, so the preview
        /// closes 300 to 600 ms after the last notch. The end is forced back into range without
        /// animation.
        /// </summary>
        private void _mouseWheelTimer_Tick(object sender, EventArgs e)
        { 
            if (!_haveMouseWheel)
            {
                this.EndMouseWheelTimer();
                _alternativeContentCenter = Point.Empty;
                this.EndBitmapPreview(_previewPanel.CurrentFactor, _previewPanel.ImageBounds, true, false);
            }
            _haveMouseWheel = false;
        }

        /// <summary>
        /// Clamps the new offset to the scrollable range, e.g. a 300 high scroll panel over a 900
        /// high zoom panel allows y from -600 to 0, so y = -580 with a delta of -120 becomes -600.
        /// Nothing is set when the value does not change.
        /// </summary>
        private void ScrollZoomPanel(int delta, bool isVertical)
        {
            if (isVertical)
            {
                int y = this.ScrollLocation.Y + delta;
                if (y > 0)
                {
                    y = 0;
                }
                else if (y < _scrollPanel.Height - this.ZoomPanel.Height)
                {
                    y = _scrollPanel.Height - this.ZoomPanel.Height;
                }
                if (y != this.ScrollLocation.Y)
                {
                    this.ScrollLocation = new Point(this.ScrollLocation.X, y);
                }
            }
            else
            {
                int x = this.ScrollLocation.X + delta;
                if (x > 0)
                {
                    x = 0;
                }
                else if (x < _scrollPanel.Width - this.ZoomPanel.Width)
                {
                    x = _scrollPanel.Width - this.ZoomPanel.Width;
                }
                if (x != this.ScrollLocation.X)
                {
                    this.ScrollLocation = new Point(x, this.ScrollLocation.Y);
                }
            }
        }

        #region Attach/Dettach
        /// <summary>
        /// Attaching the control that is already attached does nothing. Otherwise the previous
        /// attachment is torn down first, in reverse order of setup, and then the new control is
        /// wrapped when it is not null. Passing null only detaches.
        /// </summary>
        public void AttachToControl(Control control, bool disposed = false)
        {
            if (control == _ownerControl)
            {
                return;
            }
            this.EndMouseWheelTimer();
            // The pan window is closed only on a full detach, not when switching to another
            // control.
            if (control == null && _scrollPanel != null)
            {
                this.ClosePanWindow();
            }
            if (_animationHelper != null)
            {
                _animationHelper.Stop();
            }
            if (_scrollPanel != null)
            {
                TouchEventsProcessor.DettachEventsProcessor(_scrollPanel, this);
            }
            _showControlProcessor.ControlAutoShowing -= _showControlProcessor_ControlAutoShowing;
            _showControlProcessor.Detach();
            _sizerToZoomProcessor.Detach();
            // AutoSize is restored only when it was switched off on attach.
            if (_scrollPanel != null)
            {
                if (_autoSizeCatch.HasValue)
                {
                    _scrollPanel.AutoSize = _autoSizeCatch.Value;
                }
                _scrollPanel = null;
            }
            if (_container != null)
            {
                _container.MouseWheel -= Containter_MouseWheel;
                _container.ClientSizeChanged -= Container_SizeChanged;
                _container = null;
            }
            _ownerControl = null;
            if (_zoomPanel != null)
            {
                // Resets zoom to the pre-attach value before the panel releases the controls,
                // unless they are disposed.
                if (!disposed && !_zoomPanel.IsDisposed)
                    _zoomPanel.ZoomControls(_zoomFactorBeforeAttach);
                // With disposed set the panel is disposed as well as detached, which is what
                // Dispose passes on.
                _zoomPanel.DetachParent(disposed);               
                if (disposed)
                {
                    _zoomPanel.Dispose();
                }
                _zoomPanel = null;
            }
            if (_previewPanel != null)
            {
                _previewPanel.DetachParent();
                _previewPanel.Dispose();
                _previewPanel = null;
            }
            _scrollBarProcessor.DetachToControl();
            if (control != null)
            {
                // AutoSize is turned off before the ZoomPanel takes the children, and remembered
                // so detach can turn it back on.
                if (control.AutoSize)
                {
                    _autoSizeCatch = true;
                    control.AutoSize = false;
                }
                else
                {
                    _autoSizeCatch = null;
                }
                _zoomPanel = new ZoomPanel();
                // Custom zoom events are handed to the panel before AttachParent, which is when
                // the panel takes over the owner's controls.
                _zoomPanel.ZoomCustimzeEvents = this.ZoomCustimzeEvents;
                _zoomPanel.AttachParent(control, this.ZoomPolicyStorege);
                _ownerControl = control;
                // ScrollBarProcessor builds the scroll panel and container around the ZoomPanel;
                // both are required by every handler hooked below.
                _scrollPanel = _scrollBarProcessor.AttachToControl(_ownerControl, _zoomPanel, out _container);
                _container.MouseWheel += Containter_MouseWheel;
                _container.ClientSizeChanged += Container_SizeChanged;
                _showControlProcessor.Attach(_scrollPanel, _zoomPanel, _animationHelper);
                _sizerToZoomProcessor.Attach(_ownerControl, this);
                _showControlProcessor.ControlAutoShowing += _showControlProcessor_ControlAutoShowing;
                // Touch events are registered last, after every helper is attached.
                TouchEventsProcessor.AttachEventsProcessor(_scrollPanel, this);                
            }
            // Runs for both attach and detach: it creates the preview panel for a new scroll panel
            // or disposes the old one when detached.
            this.UpdatePreviewPanel();
            if (control != null)
            {
                // Applies the factor stored while detached, which also raises ZoomFactorChanged
                // when it differs from the new panel's factor.
                this.ZoomFactor = _zoomFactorBeforeAttach;
            }
        }

        /// <summary>
        /// In TopLeft layout the ZoomPanel is resized to the container size at the current factor,
        /// then shifted right or down when a gap opens past its right or bottom edge, and its
        /// location is kept at or below zero. For example a 1000 wide panel at x = -700 in a 500
        /// wide container has its right edge at 300, so it shifts by 200 to -500. Other layouts
        /// only re-adjust the location.
        /// </summary>
        private void Container_SizeChanged(object sender, EventArgs e)
        {
            if (_zoomPanel != null && _suppress_Container_ClientSizeChanged == false)
            {
                if (this.InnerPanelLayoutMode == InnerPanelLayoutMode.TopLeft)
                {
                    int width = ZoomSizeHelper.Zoom(_container.Width, 1, _zoomPanel.CurrentZoomFactor);
                    int height = ZoomSizeHelper.Zoom(_container.Height, 1, _zoomPanel.CurrentZoomFactor);
                    Size size = new Size(width, height);
                    _zoomPanel.Size = size;
                    int offsetX = 0;
                    int offsetY = 0;
                    if (_container.Width > _zoomPanel.Right)
                    {
                        offsetX = (_container.Width - _zoomPanel.Right);
                    }
                    if (_container.Height > _zoomPanel.Bottom)
                    {
                        offsetY = (_container.Height - _zoomPanel.Bottom);
                    }
                    Point location = _zoomPanel.Location;
                    location.Offset(offsetX, offsetY);
                    location = new Point(Math.Min(0, location.X), Math.Min(0, location.Y));                  
                    _zoomPanel.Bounds = new Rectangle(location, size);
                }
                else
                {
                    _zoomPanel.Location = VisualFeedBackAlgorithm.GetAdjustedLocation(_zoomPanel.Bounds, _container.Size, this.InnerPanelLayoutMode);                   
                }
            }
        }

        /// <summary>
        /// Keeps one preview panel in the scroll panel exactly when attached in a preview mode,
        /// recreating it if it was disposed or moved to another parent. The result, possibly null,
        /// is then passed to the pan window, sizer and scroll-bar processors so they all share the
        /// same instance.
        /// </summary>
        private void UpdatePreviewPanel()
        {
            if (_scrollPanel != null)
            {
                if (_zoomPreviewMode == ZoomPreviewMode.AutoDetect || _zoomPreviewMode == ZoomPreviewMode.AlternativeContent)
                {
                    if (_previewPanel == null || _previewPanel.IsDisposed || _previewPanel.Parent != _scrollPanel)
                    {
                        _previewPanel = new PreviewPanel();
                        _scrollPanel.Controls.Add(_previewPanel);
                    }
                }
                else
                {
                    if (_previewPanel != null && _scrollPanel.Controls.Contains(_previewPanel))
                    {
                        _scrollPanel.Controls.Remove(_previewPanel);
                        _previewPanel.Dispose();
                        _previewPanel = null;
                    }
                }
            }
            else
            {
                if (_previewPanel != null)
                {
                    _previewPanel.Parent = null;
                    _previewPanel.Dispose();
                    _previewPanel = null;
                }
            }
            if (_panWindow != null)
            {
                _panWindow.PreviewPanel = _previewPanel;
            }
            if (_sizerToZoomProcessor != null)
            {
                _sizerToZoomProcessor.PreviewPanel = _previewPanel;
            }
            _scrollBarProcessor.PreviewPanel = _previewPanel;
        }
        #endregion

        #region Manipulation Moving/Size Changing
        /// <summary>
        /// Adds the translation to the expected, unclamped location and asks
        /// GetVisualFeedBackLocation where the panel may actually be shown. A difference means a
        /// boundary was hit. The panel is always set to the allowed position, not the expected one.
        /// </summary>
        private void MoveZoomPanel(ManipulationDeltaEventArgs e)
        {
            ManipulationDelta delta = e.Delta;
            if (!delta.Translation.IsEmpty)
            {
                if (_zoomPanel.IsMdiForm)
                {
                    return;
                }
                Point point = _expectMovingLoaction;               
                point.Offset(e.Delta.Translation);
                _expectMovingLoaction = point;

                Point position = VisualFeedBackAlgorithm.GetVisualFeedBackLocation(new Rectangle(point, _zoomPanel.Size), _scrollPanel.ClientSize, this.BoundaryFeedbackMode, this.InnerPanelLayoutMode); 
                if (position != point)
                {
                    //set boundary when boundary is hit
                    if (e.IsInertia)
                    {
                        // The inertia timer starts only when the boundary is hit on the axes that
                        // are moving; a diagonal move needs both axes clamped.
                        if (_inertialFeedBackStartTime == null)
                        {
                            if (e.Delta.Translation.X != 0 && e.Delta.Translation.Y != 0)
                            {
                                if (position.X != point.X && position.Y != point.Y) 
                                {
                                    _inertialFeedBackStartTime = Environment.TickCount;
                                }
                            }
                            else if (e.Delta.Translation.X != 0)
                            {
                                if (position.X != point.X)
                                {
                                    _inertialFeedBackStartTime = Environment.TickCount;
                                }
                            }
                            else if (e.Delta.Translation.Y != 0)
                            {
                                if (position.Y != point.Y)
                                {
                                    _inertialFeedBackStartTime = Environment.TickCount;
                                }
                            }
                        }
                        else
                        {
                            // After 150 ms of inertia against the boundary the manipulation is
                            // completed, so it does not keep pushing into the edge.
                            int? duration = Environment.TickCount - _inertialFeedBackStartTime;
                            int maxDuration = 150;
                            if (duration > maxDuration)
                            {
                                e.Complete();
                            }
                        }
                    }

                    // Standard mode reports the overshoot, e.g. an expected x of 40 against an
                    // allowed 0 reports (40, 0).
                    if (this.BoundaryFeedbackMode == BoundaryFeedbackMode.Standard)
                    {
                        int deltaX = point.X - position.X;
                        int deltaY = point.Y - position.Y;
                        e.ReportBoundaryFeedback(new Point(deltaX, deltaY));
                    }                    
                    point = position;
                }
                _zoomPanel.Location = point;
            }
        }

        /// <summary>
        /// Applies the preview's result to the real panel: zoom around the alternative-content
        /// center, then take the location from the preview bounds for a bitmap preview, or
        /// re-adjust it when forced for alternative content. The preview image is disposed and
        /// hidden before BoundBack. ZoomFactorChanged fires only when the real factor changed.
        /// </summary>
        internal void EndBitmapPreview(float zoomFactor, Rectangle bounds, bool forceAdjustToVisual = false, bool startAnimation = true)
        {
            float orgFactor = _zoomPanel.CurrentZoomFactor;
            _zoomPanel.ZoomControls(zoomFactor, _alternativeContentCenter);

            if (!_previewPanel.UseAlternativeContent)
            {
                _zoomPanel.Location = bounds.Location;
            }
            else if (forceAdjustToVisual)
            {
                Point position = VisualFeedBackAlgorithm.GetAdjustedLocation(_zoomPanel.Bounds, _scrollPanel.ClientSize, this.InnerPanelLayoutMode);
                _zoomPanel.Location = position;
            }
            if (_previewPanel.PreviewImage != null)
            {
                _previewPanel.PreviewImage.Dispose();
                _previewPanel.PreviewImage = null;
            }
            _previewPanel.Visible = false;          
            this.BoundBack(startAnimation);
            if (orgFactor != _zoomPanel.CurrentZoomFactor)
            {
                this.OnZoomFactorChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Moves the ZoomPanel to the nearest allowed location. Without animation, or when
        /// ScrollAnimation returns true, the location is set now and drop-downs are restored. An
        /// already valid location only restores drop-downs.
        /// </summary>
        private void BoundBack(bool startAnimation)
        {
            //bound back to the visual feedback position
            Point position = VisualFeedBackAlgorithm.GetAdjustedLocation(_zoomPanel.Bounds, _scrollPanel.ClientSize, this.InnerPanelLayoutMode);
            if (_zoomPanel.Location != position)
            {                
                if (!startAnimation || _animationHelper.ScrollAnimation(_zoomPanel, position))
                {
                    _zoomPanel.Location = position;
                    DropDownAndGripperHelper.RestoreDropDownAndGripper();
                }
            }
            else
            {
                DropDownAndGripperHelper.RestoreDropDownAndGripper();
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases the animation helper before detaching; AttachToControl(null) checks the helper
        /// for null, so this order is valid. The zoom panel itself is not disposed by this call.
        /// </summary>
        public void Dispose()
        {
            if (_animationHelper != null)
            {
                _animationHelper.AnimationCompleted -= _animationHelper_AnimationCompleted;
                _animationHelper.AnimationStarting -= _animationHelper_AnimationStarting;

                _animationHelper.Dispose();
                _animationHelper = null;
            }
            this.AttachToControl(null);
        }

        internal void OnFullScreenModeChanging()
        {         
            // Forwarded only while attached, since the sizer processor then holds the owner
            // control.
            if (_sizerToZoomProcessor != null && _ownerControl != null)
            {
                _sizerToZoomProcessor.FullScreenModeChanging();
            }
        }

        internal void OnFullScreenModeChanged()
        { 
            if (_sizerToZoomProcessor != null && _ownerControl != null)
            {
                _sizerToZoomProcessor.FullScreenModeChanged();
            }
        }
        #endregion

        #region Animation Event Handlers
        private void _animationHelper_AnimationStarting(object sender, AnimationStartingEventArgs e)
        {
            this.OnAnimationStarting(e);
        }

        private void _animationHelper_AnimationCompleted(object sender, EventArgs e)
        {
            this.OnAnimationCompleted(e);
        }
        #endregion

        #region Animtion Prepare and Cancel

        /// <summary>
        /// Prepares the bitmap cover used by double-tap and animated SetZoomFactor. It returns
        /// false for MDI forms, for modes with no preview panel, or when rendering fails. An
        /// existing preview image is reused, and drop-downs are hidden only when the cover is
        /// ready.
        /// </summary>
        private bool PrepareCoverOfZoomAnimation()
        {
            if (_zoomPanel.IsMdiForm)
            {
                return false;
            }
            this.UpdatePreviewPanel();
            if (_previewPanel == null)
            {
                return false;
            }
            bool bSucceeded = true;
            if (_previewPanel.PreviewImage == null)
            {
                bSucceeded = DrawImageToPreviewPanel();
            }
            if (bSucceeded)
            {
                DropDownAndGripperHelper.HideDropDownAndGripper();
            }
            return bSucceeded;
        }

        /// <summary>
        /// Ends a cover only if one is showing: the final panel bounds are stored, the image is
        /// disposed, the panel is hidden and synced again, and drop-downs are restored.
        /// </summary>
        private void CancelZoomAnimation()
        {
            if (_previewPanel != null && _previewPanel.PreviewImage != null)
            {
                _previewPanel.ImageBounds = _zoomPanel.Bounds;
                _previewPanel.PreviewImage.Dispose();
                _previewPanel.PreviewImage = null;
                _previewPanel.Visible = false;
                this.UpdatePreviewPanel();
                DropDownAndGripperHelper.RestoreDropDownAndGripper();
            }
        }
        #endregion

        #region Set/Scroll
        /// <summary>
        /// Set the zoom factor of the zoom panel.
        /// </summary>
        /// <param name="zoomFactor"></param>
        public void SetZoomFactor(float zoomFactor, bool useAnimation = false)
        {
            // While detached only the stored factor changes, and ZoomFactorChanged fires only for
            // a new value. The factor is not range-checked here; callers such as ZoomWithWheel and
            // the MaxZoomFactor setter clamp first.
            if (_scrollPanel == null || _zoomPanel == null)
            {
                if (_zoomFactorBeforeAttach != zoomFactor)
                {
                    _zoomFactorBeforeAttach = zoomFactor;
                    this.OnZoomFactorChanged(EventArgs.Empty);
                    return;
                }
            }
            else
            {
                // The animation is paused rather than stopped, and the preview's zoom center is
                // cleared so the change zooms without a fixed point.
                _animationHelper.Pause();
                if (_previewPanel != null)
                {
                    _previewPanel.ZoomCenter = null;
                }
                float orgZoomFactor = _zoomPanel.CurrentZoomFactor;
                bool bSucceeded = true;
                if (useAnimation && this.PrepareCoverOfZoomAnimation())
                {
                    Size size = new Size(ZoomSizeHelper.Zoom(_previewPanel.ImageBounds.Width, _previewPanel.CurrentFactor, zoomFactor),
                                         ZoomSizeHelper.Zoom(_previewPanel.ImageBounds.Height, _previewPanel.CurrentFactor, zoomFactor));
                    Point location;
                    // With resize-by-zoom in MiddleCenter layout, the animation target is placed
                    // with layout None, the same choice made below when a preview is visible.
                    if (this.AllowResizeByZoom && this.InnerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
                    {
                        location = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(_previewPanel.ImageBounds.Location, size), _scrollPanel.ClientSize, InnerPanelLayoutMode.None);
                    }
                    else
                    {
                        location = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(_previewPanel.ImageBounds.Location, size), _scrollPanel.ClientSize, this.InnerPanelLayoutMode);
                    }
                    bSucceeded = _animationHelper.ZoomAnimation(_previewPanel, new Point(location.X - _previewPanel.ImageBounds.X, location.Y - _previewPanel.ImageBounds.Y), zoomFactor, null, this);
                }
                if (bSucceeded)
                {
                    _zoomPanel.ZoomControls(zoomFactor);
                    if (this.AllowResizeByZoom && this.InnerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
                    {
                        // The form is resized to the zoomed panel size at the container's screen
                        // origin, with the size-changed handler suppressed so it does not resize
                        // the panel again.
                        _suppress_Container_ClientSizeChanged = true;
                        _sizerToZoomProcessor.ChangeFormSizeByZoom(new Rectangle(_container.PointToScreen(Point.Empty), _zoomPanel.Size));
                        _suppress_Container_ClientSizeChanged = false;
                    }
                    if (this.AllowResizeByZoom && this.InnerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter && (_previewPanel != null && _previewPanel.Visible))
                    {
                        _zoomPanel.Location = VisualFeedBackAlgorithm.GetAdjustedLocation(_zoomPanel.Bounds, _scrollPanel.ClientSize, InnerPanelLayoutMode.None);
                    }
                    else
                    {
                        //Adjust the zoom panel location to keep it within the movable range.
                        _zoomPanel.Location = VisualFeedBackAlgorithm.GetAdjustedLocation(_zoomPanel.Bounds, _scrollPanel.ClientSize, this.InnerPanelLayoutMode);
                    }
                    CancelZoomAnimation();
                }
                if (orgZoomFactor != _zoomPanel.CurrentZoomFactor)
                {
                    this.OnZoomFactorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A running zoom bound-back animation is stopped while any other animation is only paused.
        /// The requested location is clamped with Standard feedback in the current layout and then
        /// set, either directly or through a scroll animation that returns true.
        /// </summary>
        public void SetScrollLocation(Point scrollLocation, bool useAnimation = false)
        {
            if (_zoomPanel != null && _scrollPanel != null)
            {
                if (_animationHelper.HasAnimation && (_animationHelper.BoundBackMode == BoundBackMode.ZoomBoundBack))
                {
                    _animationHelper.Stop();
                }
                else
                {
                    _animationHelper.Pause();
                }
                Point location = VisualFeedBackAlgorithm.GetVisualFeedBackLocation(new Rectangle(scrollLocation, _zoomPanel.Size), _scrollPanel.ClientSize, BoundaryFeedbackMode.Standard, this.InnerPanelLayoutMode);               
                if (_zoomPanel.Location != location)
                {
                    if (!useAnimation || _animationHelper.ScrollAnimation(_zoomPanel, location))
                    {
                        _zoomPanel.Location = location;
                    }
                }
            }
        }

        #endregion

        #region Pan Window
        /// <summary>
        /// Creates the pan window once and shows it on every call; it returns null while detached
        /// and no window exists. MDI forms throw. With no arguments the window gets a third of the
        /// container's size, is placed beside the owner or MDI parent, and follows the owner. An
        /// explicit location overrides the start position, and CenterParent is computed by hand.
        /// The owner control is treated as a Form throughout.
        /// </summary>
        public Form ShowPanWindow(FormStartPosition? formStartPosition,  Size? size, Point? location)
        {
            if (_ownerControl != null && _zoomPanel != null)
            {
                if (_panWindow == null)
                {
                    if (_zoomPanel.IsMdiForm)
                    {
                        throw new InvalidOperationException(Strings.MdiForm);
                    }
                    _panWindow = new PanWindow();
                    if (formStartPosition == null && size == null && location == null)
                    {
                        _panWindow.StartPosition = FormStartPosition.Manual;
                        _panWindow.ClientSize = new Size(_container.Width / 3, _container.Height / 3);
                        if ((_ownerControl as Form).IsMdiChild)
                        {
                            _panWindow.Location = this.GetPanWindowLocation(_panWindow.Size, (_ownerControl as Form).MdiParent);
                        }
                        else
                        {
                            _panWindow.Location = this.GetPanWindowLocation(_panWindow.Size, _ownerControl as Form);
                        }
                        _panWindow.IsMoveWithOwnerForm = true;
                    }
                    else
                    {
                        _panWindow.IsMoveWithOwnerForm = false;
                        if (size != null)
                        {
                            _panWindow.Size = size.Value;
                        }
                        if (location != null)
                        {
                            _panWindow.StartPosition = FormStartPosition.Manual;
                            _panWindow.Location = location.Value;
                        }
                        else if (formStartPosition == FormStartPosition.CenterParent)
                        {
                            _panWindow.StartPosition = FormStartPosition.Manual;
                            if ((_ownerControl as Form).IsMdiChild)
                            {
                                _panWindow.Location = this.GetPanWindowLocation(_panWindow.Size, (_ownerControl as Form).MdiParent, true);
                            }
                            else
                            {
                                _panWindow.Location = this.GetPanWindowLocation(_panWindow.Size, _ownerControl as Form, true);
                            }
                        }
                        else if (formStartPosition != null)
                        {
                            _panWindow.StartPosition = formStartPosition.Value;
                        }
                    }

                    _panWindow.AttachToControl(_ownerControl as Form, _zoomPanel, _previewPanel, this, _scrollPanel);
                    _panWindow.Disposed += _panWindow_Disposed;
                    _panWindow.Owner = _ownerControl as Form;
                }
              
                User32.ShowWindow(_panWindow.Handle, 4);
            }
            return _panWindow;
        }

        /// <summary>
        /// Clears the reference so the next ShowPanWindow builds a new window.
        /// </summary>
        void _panWindow_Disposed(object sender, EventArgs e)
        {
            _panWindow.Disposed -= _panWindow_Disposed;
            _panWindow = null;
        }

        /// <summary>
        /// Closing a modeless form disposes it, which raises the Disposed handler that clears the
        /// reference.
        /// </summary>
        public void ClosePanWindow()
        {
            if (_panWindow != null)
            {
                _panWindow.Close();
            }
        }

        /// <summary>
        /// In alternative-content mode the real panel does not move during the gesture, so the pan
        /// window is given the size and location the panel would have at the snapped factor. The
        /// location shifts so the content at the alternative-content center stays put. Factors
        /// outside 1..MaxZoomFactor are ignored.
        /// </summary>
        private void UpdatePanWindowAtZoomAlternativeContent(float factor)
        {
            float stickedFactor = VisualFeedBackAlgorithm.GetAdjustedFactor(factor, this.MaxZoomFactor, this.ZoomSnapPoints, this.ZoomSnapDistance);
            if (stickedFactor <= this.MaxZoomFactor && stickedFactor >= 1)
            {
                Size size = new Size();
                size.Width = ZoomSizeHelper.Zoom(_zoomPanel.Width, _zoomPanel.CurrentZoomFactor, stickedFactor);
                size.Height = ZoomSizeHelper.Zoom(_zoomPanel.Height, _zoomPanel.CurrentZoomFactor, stickedFactor);
                Point location = _zoomPanel.Location;
                location.Offset(_alternativeContentCenter.X - ZoomSizeHelper.Zoom(_alternativeContentCenter.X, _zoomPanel.CurrentZoomFactor, stickedFactor), _alternativeContentCenter.Y - ZoomSizeHelper.Zoom(_alternativeContentCenter.Y, _zoomPanel.CurrentZoomFactor, stickedFactor));
                location = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(location, size), _scrollPanel.ClientSize, this.InnerPanelLayoutMode);
                _panWindow.UpdatePanWindow(size, location);
            }
        }

        /// <summary>
        /// Without centering, a borderless owner covering the whole screen puts the window in the
        /// screen's bottom-right corner. Otherwise the window goes left of the owner, top-aligned,
        /// when it fits in the working area, or inside the owner's bottom-right corner when it does
        /// not. For example an owner at x = 100 with the working area at 0 and a 300 wide window
        /// uses the inside corner. The result is then clamped into the working area.
        /// </summary>
        private Point GetPanWindowLocation(Size panWindowSize, Form owner, bool isParentCenter = false)
        {
            if (owner == null)
            {
                return Point.Empty;
            }
            Rectangle workingArea = Screen.FromControl(owner).WorkingArea;
            Rectangle screenBounds = Screen.FromControl(owner).Bounds;
            int x, y;
            if (isParentCenter)
            {
                x = owner.Location.X + (owner.Size.Width - panWindowSize.Width) / 2;
                y = owner.Location.Y + (owner.Size.Height - panWindowSize.Height) / 2;
            }
            else
            {     
                if (owner.FormBorderStyle == FormBorderStyle.None && (owner.Width + owner.Location.X) >= (screenBounds.Width + screenBounds.Location.X) && (owner.Height + owner.Location.Y) >= (screenBounds.Height + screenBounds.Location.Y) && owner.Location.X <= screenBounds.Location.X && owner.Location.Y <= screenBounds.Location.Y)
                {
                    return new Point(screenBounds.X + screenBounds.Width - panWindowSize.Width, screenBounds.Y + screenBounds.Height - panWindowSize.Height);
                }
                if ((panWindowSize.Width) > (owner.Location.X - workingArea.X))
                {
                    x = owner.Location.X + owner.Size.Width - panWindowSize.Width;
                    y = owner.Location.Y + owner.Size.Height - panWindowSize.Height;
                }
                else
                {
                    x = owner.Location.X - panWindowSize.Width;
                    y = owner.Location.Y;
                }
            }
            if (x < workingArea.X)
            {
                x = workingArea.X;
            }
            if (y < workingArea.Y)
            {
                y = workingArea.Y;
            }
            if (x + panWindowSize.Width > workingArea.X + workingArea.Width)
            {
                x -= x + panWindowSize.Width - (workingArea.X + workingArea.Width);
            }
            if (y + panWindowSize.Height > workingArea.Y + workingArea.Height)
            {
                y -= y + panWindowSize.Height - (workingArea.Y + workingArea.Height);
            }
            return new Point(x, y);
        }

        #endregion

        #region For Add Controls at Runtime

        /// <summary>
        /// Only a zoomed panel needs this. A snapshot cover hides the change, the location and
        /// factor are saved, and the panel drops to factor 1 so controls added before
        /// EndAddControls go in at unscaled size. A second call while a cover exists is ignored.
        /// </summary>
        public void BeginAddControls()
        {
            if (this.ZoomFactor != 1)
            {
                if (_coverPanel == null)
                {
                    _scrollLocationBeforeAdd = this.ScrollLocation;
                    _zoomFactorBeforeAdd = this.ZoomFactor;
                    _coverPanel = UseBitmapToCover();
                    this.ZoomFactor = 1;
                }
            }
        }

        /// <summary>
        /// Restores the factor before the scroll location, because the saved location is only valid
        /// at the saved factor, then removes the cover. Without a prior BeginAddControls this does
        /// nothing.
        /// </summary>
        public void EndAddControls()
        {
            if (_coverPanel != null)
            {
                this.ZoomFactor = _zoomFactorBeforeAdd;               
                this.ScrollLocation = _scrollLocationBeforeAdd; 
                CancelBitmapCover(_coverPanel);
                _coverPanel = null;
            }
        }

        #region Bitmap Cover

        /// <summary>
        /// A snapshot of the scroll panel shown in a PictureBox sized to the container and placed
        /// on top of the ZoomPanel.
        /// </summary>
        private PictureBox UseBitmapToCover()
        {
            PictureBox cover = new PictureBox();
            Image img = ImageHelper.GetSnapShort(_scrollPanel);
            cover.Image = img;
            cover.Size = _container.Size;
            _scrollPanel.Controls.Add(cover);
            cover.Visible = true;
            cover.BringToFront();
            return cover;
        }

        private void CancelBitmapCover(PictureBox cover)
        {
            if (cover != null)
            {
                _scrollPanel.Controls.Remove(cover);
                cover.Dispose();
            }
        }
        #endregion

        #endregion

        #region ControlAutoShow
        /// <summary>
        /// Gets the visible area of the specified control.
        /// If the specified control is visible,it returns the visible area.
        /// If it isn't visible,it returns the visible area after auto-showing the specified control.
        /// </summary>
        /// <param name="control">The specified control.</param>
        /// <returns></returns>
        public Rectangle GetDisplayRectangle(Control control)
        {
            return _showControlProcessor.GetDisplayRectangle(control);
        }

        private void _showControlProcessor_ControlAutoShowing(object sender, ControlAutoShowingEventArgs e)
        {
            this.OnControlAutoShowing(e);
        }
        #endregion

        #region Event Handlers

        public event EventHandler ZoomFactorChanged;
        /// <summary>
        /// Raised by SetZoomFactor, EndBitmapPreview, direct zoom in OnManipulationDelta, and the
        /// MaxZoomFactor setter through SetZoomFactor.
        /// </summary>
        protected virtual void OnZoomFactorChanged(EventArgs e)
        {
            if (this.ZoomFactorChanged != null)
            {
                this.ZoomFactorChanged(this, e);
            }
        }

        /// <summary>
        /// Handlers receive the Pan and Zoom choices in OnManipulationStarting and may change Mode
        /// to alter the manipulation before it starts.
        /// </summary>
        public event EventHandler<ZoomManipulationStartingEventArgs> ManipulationStarting;

        public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;
        protected virtual void OnControlAutoShowing(ControlAutoShowingEventArgs e)
        {
            if (this.ControlAutoShowing != null)
            {
                this.ControlAutoShowing(this, e);
            }
        }

        public event EventHandler<AnimationStartingEventArgs> AnimationStarting;
        protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
        {
            if (this.AnimationStarting != null)
            {
                this.AnimationStarting(this, e);
            }
        }

        public event EventHandler AnimationCompleted;
        protected virtual void OnAnimationCompleted(EventArgs e)
        {
            if (this.AnimationCompleted != null)
            {
                this.AnimationCompleted(this, e);
            }
        }
        #endregion       
    }
}
