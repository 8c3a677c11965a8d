namespace C1.Win.TouchToolKit
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Drawing.Design;
    using System.Collections.Generic;
    using C1.Win.TouchToolKit.Localization;
    using System.Drawing.Drawing2D;
    using System.Collections.ObjectModel;
    using C1.Util.Licensing;
    /// <summary>
    /// Provides touch zoom to panel.
    /// </summary>
    /// <remarks>
    /// <para><see cref="C1ZoomPanel">C1ZoomPanel</see> is a panel that could zoom and scroll.</para>
    /// <para>
    /// This panel implemented two interface to support touch zoom and scroll:
    /// First, from view, two additional panel will be automatically created by <see cref="C1ZoomPanel">C1ZoomPanel</see>, 
    /// and put all children of this panel to the one of the additional panel, 
    /// the zoom function will be worked on that one, so that the shown of children can be zoomed and scrolled.
    /// Second, from code, we provide method to let you zoom or scroll the panel.
    /// </para>
    /// <para><see cref="C1ZoomPanel">C1ZoomPanel</see> has different feature as following:
    /// <list type="bullet">
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.ScrollLocation">ScrollLocation</see>: Get or set the offset of panel content from inner panel.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.ZoomFactor">ZoomFactor</see>: Get or set the zoom factor of panel content.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.IsHorizontalRailEnabled">IsHorizontalRailEnabled</see>: Get or set whether horizontal rail is enabled.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.IsVerticalRailEnabled">IsVerticalRailEnabled</see>: Get or set whether vertical rail is enabled.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.MaxZoomFactor">MaxZoomFactor</see>: Specifies the maximum zoom factor of the panel.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.ZoomSnapPoints">ZoomSnapPoints</see>: When zoom ending, the result zoom factor will try to snap to a value in this property.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.ZoomSnapDistance">ZoomSnapDistance</see>: Specifies the minimum distance that can cause current zoom factor snap to a zoom factor in ZoomSnapPoints.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.AllowMouseWheelZoom">AllowMouseWheelZoom</see>: Indicates whether allow user to zoom by mouse wheel.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.AllowMouseWheelScroll">AllowMouseWheelScroll</see>: Indicates whether allow user to scroll by mouse wheel.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.ZoomPreviewMode">ZoomPreviewMode</see>: Indicates the mode that determines how to preview when gesture zooming.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.AlternativeContentSettings">AlternativeContentSettings</see>: Indicates how to display zoom factor when gesture zooming.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.AutoShowControl">AutoShowControl</see>: Indicates whether the panel can auto show current control when touch keyboard show or control get focus.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.BoundaryFeedbackMode">BoundaryFeedbackMode</see>: Specifies how to show visual feedback when scroll reach end point.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.FeedbackAreaBackColor">FeedbackAreaBackColor</see>: The background color of blank areas in panel when do zoom and scroll.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.FeedbackAreaBackgroundImage">FeedbackAreaBackgroundImage</see>: The background image used for blank areas in panel when do zoom and scroll.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.FeedbackAreaBackgroundImageLayout">FeedbackAreaBackgroundImageLayout</see>: The background image layout used for blank areas in panel when do zoom and scroll.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.InnerPanel">InnerPanel</see>: Specifies native panel inner C1ZoomPanel.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.InnerPanelLayoutMode">InnerPanelLayoutMode</see>: Specifies the layout of InnerPanel after enlarge form.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.InnerControls">InnerControls</see>: Specifies the controls that should be zoomed.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="P:C1.Win.TouchToolKit.C1ZoomPanel.ScrollIndicatorMode">ScrollIndicatorMode</see>: Specifies which mode to indicate current scroll location..</description>
    /// 	</listItem>
    /// </list></para>
    /// <para><see cref="C1ZoomPanel">C1ZoomPanel</see> provide several event as following to let you listen and modify some value dynamically:
    /// <list type="bullet">
    /// 	<listItem>
    /// 		<description><see cref="E:C1.Win.TouchToolKit.C1ZoomPanel.AnimationStarting">AnimationStarting</see>: Occurs before animation start.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="E:C1.Win.TouchToolKit.C1ZoomPanel.AnimationCompleted">AnimationCompleted</see>: Occurs when animation is completed.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="E:C1.Win.TouchToolKit.C1ZoomPanel.ManipulationStarting">ManipulationStarting</see>: Occurs when the manipulation processor is first created.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="E:C1.Win.TouchToolKit.C1ZoomPanel.ControlAutoShowing">ControlAutoShowing</see>: Occurs before GcZoomPanel start show the target control.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="E:C1.Win.TouchToolKit.C1ZoomPanel.ControlFontZooming">ControlFontZooming</see>: Occurs before GcZoomPanel start zoom the target control's font.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="E:C1.Win.TouchToolKit.C1ZoomPanel.ControlBoundsZooming">ControlBoundsZooming</see>: Occurs before GcZoomPanel start zoom the target control's bounds.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="E:C1.Win.TouchToolKit.C1ZoomPanel.ZoomFactorChanged">ZoomFactorChanged</see>: Occurs when ZoomFactor changed.</description>
    /// 	</listItem>
    /// </list></para>
    /// <para><see cref="C1ZoomPanel">C1ZoomPanel</see> provide method as following to call:
    /// <list type="bullet">
    /// 	<listItem>
    /// 		<description><see cref="M:C1.Win.TouchToolKit.C1ZoomPanel.SetScrollLocation(System.Drawing.Point,System.Boolean)">SetScrollLocation</see>: Set the offset of panel content from native panel with animation.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="M:C1.Win.TouchToolKit.C1ZoomPanel.SetZoomFactor(System.Single,System.Boolean)">SetZoomFactor</see>: Set the zoom factor of panel content with animation.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="M:C1.Win.TouchToolKit.C1ZoomPanel.BeginAddControls">BeginAddControls</see>: Call this method before adding controls to this panel.</description>
    /// 	</listItem>
    /// 	<listItem>
    /// 		<description><see cref="M:C1.Win.TouchToolKit.C1ZoomPanel.EndAddControls">EndAddControls</see>: Call this method after adding controls to this panel.</description>
    /// 	</listItem>
    /// </list></para>
    /// </remarks>
    [ToolboxBitmap(typeof(C1ZoomPanel), "C1ZoomPanel.png")]
    [Designer("C1.Win.Design.C1ParentControlDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
    [DefaultEvent("ZoomFactorChanged")]
    [DefaultProperty("MaxZoomFactor")]
    [ToolboxItem(true)]
    [C1Description("C1ZoomPanel", "Provides touch zoom to panel.")]
    public class C1ZoomPanel : Panel, IZoomHost
    {
        private TouchZoomHost _zoomImplementer;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ZoomPanel"/> class.
        /// </summary>
        public C1ZoomPanel()
        {
            // The licensing check runs before the zoom host is built, so a failing check leaves no
            // host or handlers behind.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ZoomPanel), this);
            _zoomImplementer = new TouchZoomHost();
            // The host reads its options back through this panel as an IZoomHost, so the font and
            // bounds zooming callbacks below reach this panel's public events.
            _zoomImplementer.ZoomOptions = this;
            // The host is given the same list object that ZoomTargets returns, so controls added
            // to ZoomTargets later are seen by the host without another call.
            _zoomImplementer.SetTarget(ZoomTargets);
            // Host notifications are forwarded to this panel's own events, so subscribers always
            // get this panel as the sender.
            _zoomImplementer.AddZoomChanged(new EventHandler(OnZoomFactorChanged));
            _zoomImplementer.AddAnimationStarting(new EventHandler<ZoomManipulationStartingEventArgs>(_zoomImplementer_ManipulationStarting));
            _zoomImplementer.AddAnimationStarting(new EventHandler<ControlAutoShowingEventArgs>(_zoomImplementer_ControlAutoShowing));
            _zoomImplementer.AddAnimationStarting(new EventHandler(_zoomImplementer_AnimationCompleted));
            _zoomImplementer.AddAnimationStarting(new EventHandler<AnimationStartingEventArgs>(_zoomImplementer_AnimationStarting));
        }

        private bool _changingBackground = false;

        /// <summary>
        /// Raises the VisibleChanged event and re-attaches the panel content when the panel becomes visible.
        /// </summary>
        /// <param name="e">Provides data for the System.Windows.Forms.Control.VisibleChanged event.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Content is attached again only when the panel becomes visible; hiding it leaves the
            // content as it is.
            if (this.Visible)
            {
                InvalidateSelf();
            }
        }

        /// <summary>
        /// Re-attaches the panel content when the control is created on a form.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Attaching is done only once the panel sits on a form; a panel created without a form
            // waits for a later visibility change.
            if (this.FindForm() != null)
            {
                InvalidateSelf();
            }
        }

        private void InvalidateSelf()
        {
            // The flag stays set while content is attached, so the background-change overrides
            // below skip copying to the inner panel while the host moves content around; it is
            // cleared afterwards, so later user changes are copied again.
            _changingBackground = true;
            // Content is attached only at run time and only once per host: if the host control
            // already is this panel, attaching again is skipped, so repeated Visible or create
            // notifications do no extra work.
            if (!C1.Win.Design.DesignUtil.IsInDesignMode() && _zoomImplementer != null && _zoomImplementer.GetHostControl() != this)
            {
                // Attaching moves this panel's children into the zoomed content panel, which is
                // why InnerControls and InnerPanel can differ from Controls before and after this
                // call.
                _zoomImplementer.AttachContent(this, false);
            }
            _changingBackground = false;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the System.Windows.Forms.Control and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_zoomImplementer != null)
                {
                    _zoomImplementer.RemoveZoomChanged(new EventHandler(OnZoomFactorChanged));
                    _zoomImplementer.RemoveAnimationStarting(new EventHandler<ZoomManipulationStartingEventArgs>(_zoomImplementer_ManipulationStarting));
                    // Content is detached before the host is disposed, and the field is set to
                    // null afterwards, so InvalidateSelf skips attaching during teardown.
                    _zoomImplementer.AttachContent(null, true);
                    _zoomImplementer.Dispose();
                    _zoomImplementer = null;
                }
                // Ancestor hooks are removed on dispose so that a parent which outlives this panel
                // keeps no handler that would call into a disposed control.
                for (int i = 0; i < _parents.Count; i++)
                {
                    _parents[i].ParentChanged -= OnParentParentChanged;
                }
                _parents.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets the <see cref="T:System.ComponentModel.ISite"/> of the control.
        /// </summary>
        /// <returns>The <see cref="T:System.ComponentModel.ISite"/> of the control.</returns>
        public override System.ComponentModel.ISite Site
        {
            set
            {
                base.Site = value;
                if (value != null)
                {
                    // When the panel is sited in a designer container, every component in that
                    // container is scanned; a zoom component already present in the same container
                    // makes siting fail.
                    var containerCount = value.Container.Components.Count;
                    for (var i = 0; i < containerCount; i++)
                    {
                        if (value.Container.Components[i] is C1Zoom)
                        {
                            throw new InvalidOperationException(Strings.GcZoomPanelHasGcZoom);
                        }
                    }
                }
            }
        }

        private List<Control> _parents = new List<Control>();

        /// <summary>
        /// Raises the <see cref="ParentChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            OnParentParentChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs for this panel and for every ancestor whose parent changes, so a panel moved under
        /// a new form or container is checked again against the same nesting rules.
        /// </summary>
        private void OnParentParentChanged(object sender, EventArgs e)
        {
            Form pForm = this.FindForm();
            // A zoom panel cannot live on a form that already has application-wide zoom; the check
            // runs before any hooks are rebuilt, so a failing move leaves the previous
            // subscriptions in place.
            if (pForm != null && C1ApplicationZoom.HasZoom(pForm))
            {
                throw new InvalidOperationException(Strings.GcZoomPanelHasGcZoom);
            }
            // All old ancestor subscriptions are dropped first and the chain is rebuilt from the
            // current parent, so a control that is no longer an ancestor never keeps calling back
            // into this panel.
            for (int i = 0; i < _parents.Count; i++)
            {
                _parents[i].ParentChanged -= OnParentParentChanged;
            }
            _parents.Clear();
            // Walks from the direct parent up to the top-level control; each ancestor gets exactly
            // one ParentChanged handler, and the Contains check keeps a control from being hooked
            // twice.
            for (Control p = this.Parent; p != null; p = p.Parent)
            {
                // Nesting zoom panels is refused at any depth, not only for the direct parent.
                if (p is C1ZoomPanel)
                {
                    throw new InvalidOperationException(Strings.GcZoomPanelParentIsGcZoomPanel);
                }
                if (!_parents.Contains(p))
                {
                    _parents.Add(p);
                    p.ParentChanged += OnParentParentChanged;
                }
            }
        }

        #region Public Property

        /// <summary>
        /// Gets or sets whether can zoom panel by use multiple fingers.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1ZoomPanel.AllowPinchZoom", "Indicates whether the panel can perform gesture zoom.")]
        [C1Category("Behavior")]
        public bool AllowPinchZoom
        {
            get
            {
                return _zoomImplementer.ZoomEnabled;
            }
            set
            {
                _zoomImplementer.ZoomEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum zoom factor of the panel.
        /// </summary>
        /// <returns>
        /// The maximum zoom factor of the panel. The value is constrained to the range of 1.0 through 4.0 and the default value is 4.0.
        /// </returns>
        [TypeConverter(typeof(DefaultScaleProvider))]
        [C1Description("C1ZoomPanel.MaxZoomFactor", "Specifies the maximum zoom factor of the panel.")]
        [DefaultValue(4.0f)]
        [C1Category("Layout")]
        public float MaxZoomFactor
        {
            get
            {
                return _zoomImplementer.MaxZoom;
            }
            set
            {
                // The maximum is bounded to 1.0 through 4.0; a value outside that range throws and
                // the current maximum is kept.
                if (value > 4.0f || value < 1.0f)
                {
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("MaxZoomFactor", value, 1.0f, 4.0f, true);
                }
                _zoomImplementer.MaxZoom = value;
            }
        }

        /// <summary>
        /// Gets or sets the snap offsets for the panel.
        /// </summary>
        /// <returns>
        /// A collection of float values that indicates offsets to be used for snap points.The default empty list.
        /// </returns>
        [Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1ZoomPanel.ZoomSnapPoints", "When zoom ending, the result zoom factor will try to snap to a value in this property.")]
        [MergableProperty(false)]
        [C1Category("Behavior")]
        public List<float> ZoomSnapPoints
        {
            get
            {
                return _zoomImplementer.SnapZoomLevels;
            }
        }

        /// <summary>
        /// Gets or sets the threshold of SnapPoints.
        /// </summary>
        /// <returns>
        /// A number that indicates the threshold. The default value is 0.05.
        /// </returns>
        [TypeConverter(typeof(NearOneScaleProvider))]
        [C1Description("C1ZoomPanel.ZoomSnapDistance", "Specifies the minimum distance that can cause current zoom factor snap to a zoom factor in ZoomSnapPoints.")]
        [DefaultValue(0.05f)]
        [C1Category("Behavior")]
        public float ZoomSnapDistance
        {
            get
            {
                return _zoomImplementer.SnapThreshold;
            }
            set
            {
                // Zero and negative distances are refused; any positive value is passed to the
                // host as the snap threshold.
                if (value <= 0)
                {
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomSnapDistance", value, ZoomLimits.MinSnapDistance, 0f);
                }
                _zoomImplementer.SnapThreshold = value;
            }
        }

        /// <summary>
        /// Gets or sets the zoom factor of the panel.
        /// </summary>
        /// <returns>
        /// The zoom factor of the panel. The value is constrained to the range of 1.0 through 4.0 and the default value is 1.0.
        /// </returns>
        [DefaultValue(1.0f)]
        [C1Category("Layout")]
        [C1Description("C1ZoomPanel.ZoomFactor", "Specifies the zoom factor of the panel.")]
        [TypeConverter(typeof(DefaultScaleProvider))]
        public float ZoomFactor
        {
            get
            {
                return _zoomImplementer.CurrentZoom;
            }
            set
            {
                // The property always applies the factor without animation and goes through the
                // same range check as SetZoomFactor.
                SetZoomFactor(value, false);
            }
        }

        /// <summary>
        /// Gets or sets whether the panel can zoom by double tap or double click.
        /// </summary>
        /// <returns>
        /// true if can zoom by double tap or double click otherwise, false. The default is false.
        /// </returns>
        [DefaultValue(false)]
        [C1Description("C1ZoomPanel.AllowDoubleTapZoom", "Indicates whether allow double tap to zoom.")]
        [C1Category("Behavior")]
        public bool AllowDoubleTapZoom
        {
            get
            {
                return _zoomImplementer.DoubleTapZoomEnabled;
            }
            set
            {
                _zoomImplementer.DoubleTapZoomEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets whether user can zoom panel by mouse wheel.
        /// </summary>
        /// <returns>
        /// true if can zoom panel by mouse wheel otherwise, false. The default is false.
        /// </returns>
        [DefaultValue(false)]
        [C1Description("C1ZoomPanel.AllowMouseWheelZoom", "Indicates whether allow user to zoom by mouse wheel.")]
        [C1Category("Behavior")]
        public bool AllowMouseWheelZoom
        {
            get
            {
                return _zoomImplementer.CtrlWheelZoomEnabled;
            }
            set
            {
                _zoomImplementer.CtrlWheelZoomEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets how user can scroll panel by mouse wheel.
        /// </summary>
        /// <returns>
        /// The mode of scrolling by mouse wheel. The default is vertical scroll by wheel and horizontal scroll by shift and wheel.
        /// </returns>
        [DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel)]
        [C1Description("C1ZoomPanel.AllowMouseWheelScroll", "Indicates whether allow user to scroll by mouse wheel.")]
        [C1Category("Behavior")]
        public MouseWheelScrollMode AllowMouseWheelScroll
        {
            get
            {
                return _zoomImplementer.MouseWheelMode;
            }
            set
            {
                _zoomImplementer.MouseWheelMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the mode that determines how to preview the panel when gesture zooming.
        /// </summary>
        /// <returns>
        /// The mode that determines how to preview the panel when gesture zooming. The default is Bitmap.
        /// </returns>
        [DefaultValue(ZoomPreviewMode.Bitmap)]
        [C1Description("C1ZoomPanel.ZoomPreviewMode", "Identifies the mode that determines how to preview the panel when gesture zooming.")]
        [C1Category("Appearance")]
        public ZoomPreviewMode ZoomPreviewMode
        {
            get
            {
                return _zoomImplementer.PreviewMode;
            }
            set
            {
                _zoomImplementer.PreviewMode = value;
            }
        }

        /// <summary>
        /// Gets how to display zoom factor when gesture zooming.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1ZoomPanel.AlternativeContentSettings", "Indicates how to display zoom factor when gesture zooming.")]
        [C1Category("Appearance")]
        public AlternativeContentSettings AlternativeContentSettings
        {
            get
            {
                return _zoomImplementer.AlternativeContent;
            }
        }

        /// <summary>
        /// Gets the inner controls collection of panel content.
        /// </summary>
        /// <remarks>Just use this method when you need add some controls inner the panel content.
        /// For properly use the feature of GcZoomPanel, please call BeginAddControls and EndAddControls when you add controls to panel content.</remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control.ControlCollection InnerControls
        {
            get
            {
                // Before content has been attached there is no inner collection, so the panel's
                // own Controls are returned; after attaching, the content panel's controls are
                // returned instead.
                if (_zoomImplementer.ContentControls != null)
                {
                    return _zoomImplementer.ContentControls;
                }
                return this.Controls;
            }
        }

        /// <summary>
        /// Gets or sets the mode to indicate that scroll has reached the end point.
        /// </summary>
        /// <returns>
        /// The mode to indicate that scroll has reached the end point. The default is Split.
        /// </returns>
        [DefaultValue(BoundaryFeedbackMode.Split)]
        [C1Description("C1ZoomPanel.BoundaryFeedbackMode", "Specifies how to show visual feedback when scroll reach end point.")]
        [C1Category("Behavior")]
        public BoundaryFeedbackMode BoundaryFeedbackMode
        {
            get
            {
                return _zoomImplementer.BoundaryFeedback;
            }
            set
            {
                _zoomImplementer.BoundaryFeedback = value;
            }
        }

        /// <summary>
        /// Gets or sets whether can scroll panel by gesture.
        /// </summary>
        /// <returns>
        /// true if can scroll panel by gesture otherwise, false. The default is true.
        /// </returns>
        [DefaultValue(true)]
        [C1Description("C1ZoomPanel.AllowPanScroll", "Indicates whether the panel can perform pan gesture.")]
        [C1Category("Behavior")]
        public bool AllowPanScroll
        {
            get
            {
                return _zoomImplementer.ScrollEnabled;
            }
            set
            {
                _zoomImplementer.ScrollEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the offset of panel content from native panel.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollLocation
        {
            get
            {
                return _zoomImplementer.ContentLocation;
            }
            set
            {
                // The property always moves the content without animation.
                SetScrollLocation(value, false);
            }
        }

        /// <summary>
        /// Gets or sets the mode to indicate current scroll location.
        /// </summary>
        /// <returns>
        /// The mode to indicate current scroll location. The default is ScrollIndicator.
        /// </returns>
        [DefaultValue(ScrollIndicatorMode.ScrollIndicator)]
        [C1Description("C1ZoomPanel.ScrollIndicatorMode", "Specifies which mode to indicate current scroll location.")]
        [C1Category("Layout")]
        public ScrollIndicatorMode ScrollIndicatorMode
        {
            get
            {
                return _zoomImplementer.IndicatorMode;
            }
            set
            {
                _zoomImplementer.IndicatorMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the scroll rail for the horizontal axis is enabled.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1ZoomPanel.IsHorizontalRailEnabled", "Specifies whether the scroll rail is enabled for the horizontal axis.")]
        [C1Category("Behavior")]
        public bool IsHorizontalRailEnabled
        {
            get
            {
                return _zoomImplementer.HorizontalRails;
            }
            set
            {
                _zoomImplementer.HorizontalRails = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the scroll rail for the vertical axis is enabled.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1ZoomPanel.IsVerticalRailEnabled", "Specifies whether the scroll rail is enabled for the vertical axis.")]
        [C1Category("Behavior")]
        public bool IsVerticalRailEnabled
        {
            get
            {
                return _zoomImplementer.VerticalRails;
            }
            set
            {
                _zoomImplementer.VerticalRails = value;
            }
        }

        List<Control> _zoomTargets = new List<Control>();

        /// <summary>
        /// Gets the list of controls that should be zoomed. The controls should be child control of panel content.
        /// </summary>
        /// <remarks>
        /// Use this method when you need add some controls explicitly in <see cref="InnerControls"/>.
        /// If current property collection is empty, then all child controls of panel content will be added automatically after they added to panel content.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public List<Control> ZoomTargets
        {
            get
            {
                // The same list instance is always returned; when it is empty, every child of the
                // content is zoomed, as the remarks describe.
                return _zoomTargets;
            }
        }

        /// <summary>
        /// Gets the user custom policies for GcZoom.
        /// </summary>
        [Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,C1.Win.C1TouchToolKit.4.5.2, Version=6.0.20223.584, Culture=neutral, PublicKeyToken=5e531fc0479701e7", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1ZoomPanel.ZoomPolicies", "Indicates the custom zoom policies for GcZoom.")]
        [MergableProperty(false)]
        [C1Category("Behavior")]
        public List<ZoomPolicy> ZoomPolicies
        {
            get
            {
                // A new list is built on each read, so adding to or removing from the returned
                // list does not change the policies held by the host.
                return _zoomImplementer.PolicyProvider.ToList();
            }
        }

        /// <summary>
        /// Gets the the default policies.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
        {
            get
            {
                // Returns a read-only view, so callers cannot add or remove default policies
                // through it.
                return _zoomImplementer.PolicyCollection.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets or sets whether the panel can auto show control and at its view.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("C1ZoomPanel.AutoShowControl", "Indicates whether the panel can auto show current control when touch keyboard show or control get focus.")]
        [C1Category("Layout")]
        public bool AutoShowControl
        {
            get
            {
                return _zoomImplementer.AutoShowEnabled;
            }
            set
            {
                _zoomImplementer.AutoShowEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the background color of blank area when panel content paned outer.
        /// </summary>
        [C1Description("C1ZoomPanel.FeedbackAreaBackColor", "The background color of blank areas in panel when do zoom and scroll.")]
        [DefaultValue(typeof(Color),"")]
        [C1Category("Appearance")]
        public Color FeedbackAreaBackColor
        {
            get
            {
                return _zoomImplementer.IndicatorColor;
            }
            set
            {
                _zoomImplementer.IndicatorColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the background image of blank area when panel content paned outer.
        /// </summary>
        [C1Description("C1ZoomPanel.FeedbackAreaBackgroundImage", "The background image used for blank areas in panel when do zoom and scroll.")]
        [DefaultValue((string)null)]
        [C1Category("Appearance")]
        public Image FeedbackAreaBackgroundImage
        {
            get
            {
                return _zoomImplementer.IndicatorImage;
            }
            set
            {
                _zoomImplementer.IndicatorImage = value;
            }
        }

        /// <summary>
        /// Gets or sets the background image layout of blank area when panel content paned outer.
        /// </summary>
        [C1Description("C1ZoomPanel.BackgroundImageLayout", "The background image layout used for blank areas in panel when do zoom and scroll.")]
        [DefaultValue(System.Windows.Forms.ImageLayout.Tile)]
        [C1Category("Appearance")]
        public ImageLayout FeedbackAreaBackgroundImageLayout
        {
            get
            {
                return _zoomImplementer.IndicatorImageLayout;
            }
            set
            {
                _zoomImplementer.IndicatorImageLayout = value;
            }
        }

        /// <summary>
        /// Gets the inner panel for the gc zoom panel.
        /// </summary>
        [Browsable(false)]
        public Panel InnerPanel
        {
            get
            {
                return _zoomImplementer.GetZoomContent();
            }
        }

        /// <summary>
        /// Gets or sets the layout for the gc zoom panel's inner panel changed when the form get enlarged.
        /// </summary>
        [C1Description("C1ZoomPanel.InnerPanelLayoutMode", "Specifies the layout of InnerPanel after enlarge form.")]
        [C1Category("Layout")]
        [DefaultValue(InnerPanelLayoutMode.None)]
        public InnerPanelLayoutMode InnerPanelLayoutMode
        {
            get
            {
                return _zoomImplementer.LayoutMode;
            }
            set { _zoomImplementer.LayoutMode = value; }
        }
        #endregion Public Property

        #region Public Event
        /// <summary>
        /// Occurs when ZoomFactor changed.
        /// </summary>
        [C1Description("C1ZoomPanel.ZoomFactorChanged", "Occurs when ZoomFactor changed.")]
        public event EventHandler ZoomFactorChanged;

        /// <summary>
        /// Raises the <see cref="ZoomFactorChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnZoomFactorChanged(EventArgs e)
        {
            // Each raiser checks for subscribers first, so raising with no handlers does nothing.
            if (ZoomFactorChanged != null)
            {
                ZoomFactorChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the BackgroundImageChanged event.
        /// </summary>
        /// <param name="e">an EventArg that contains the event data</param>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            // The image is copied to the inner panel only when it exists and no attach is in
            // progress, so content attachment does not overwrite the inner panel's own background.
            if (!_changingBackground && InnerPanel != null)
            {
                base.OnBackgroundImageChanged(e);
                InnerPanel.BackgroundImage = this.BackgroundImage;
            }
        }

        /// <summary>
        /// Raises the BackgroundImageLayoutChanged event.
        /// </summary>
        /// <param name="e">an EventArg that contains the event data</param>
        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            base.OnBackgroundImageLayoutChanged(e);
            // The base event is raised first, then the layout is copied to the inner panel under
            // the same conditions as the background image.
            if (!_changingBackground && InnerPanel != null)
            {
                InnerPanel.BackgroundImageLayout = this.BackgroundImageLayout;
            }
        }

        /// <summary>
        /// Occurs before gcZoom start show the target control.
        /// </summary>
        [C1Description("C1ZoomPanel.ControlAutoShowing", "Occurs before GcZoomPanel start show the target control.")]
        public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;

        /// <summary>
        /// Raises the <see cref="ControlAutoShowing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ControlAutoShowingEventArgs"/> that contains the event data.</param>
        protected virtual void OnControlAutoShowing(ControlAutoShowingEventArgs e)
        {
            if (ControlAutoShowing != null)
            {
                ControlAutoShowing(this, e);
            }
        }

        /// <summary>
        /// Occurs before gcZoom start zoom the target control's font.
        /// </summary>
        [C1Description("C1ZoomPanel.ControlFontZooming", "Occurs before GcZoomPanel start zoom the target control's font.")]
        public event EventHandler<ControlFontZoomingEventArgs> ControlFontZooming;

        /// <summary>
        /// Raises the <see cref="ControlFontZooming"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ControlFontZoomingEventArgs"/> that contains the event data.</param>
        protected virtual void OnControlFontZooming(ControlFontZoomingEventArgs e)
        {
            if (ControlFontZooming != null)
            {
                ControlFontZooming(this, e);
            }
        }

        /// <summary>
        /// Occurs before gcZoom start zoom the target control's bounds.
        /// </summary>
        [C1Description("C1ZoomPanel.ControlBoundsZooming", "Occurs before GcZoomPanel start zoom the target control's bounds.")]
        public event EventHandler<ControlBoundsZoomingEventArgs> ControlBoundsZooming;

        /// <summary>
        /// Raises the <see cref="ControlBoundsZooming"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ControlBoundsZoomingEventArgs"/> that contains the event data.</param>
        protected virtual void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
        {
            if (ControlBoundsZooming != null)
            {
                ControlBoundsZooming(this, e);
            }
        }

        /// <summary>
        /// Occurs when the manipulation processor is first created.
        /// </summary>
        [C1Description("C1ZoomPanel.ManipulationStarting", "Occurs when the manipulation processor is first created.")]
        public event EventHandler<ZoomManipulationStartingEventArgs> ManipulationStarting;

        /// <summary>
        /// Raises the <see cref="ManipulationStarting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ZoomManipulationStartingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnManipulationStarting(ZoomManipulationStartingEventArgs e)
        {
            if (ManipulationStarting != null)
            {
                ManipulationStarting(this, e);
            }
        }

        /// <summary>
        /// Occurs before animation start.
        /// </summary>
        [C1Description("C1ZoomPanel.AnimationStarting", "Occurs before animation start.")]
        public event EventHandler<AnimationStartingEventArgs> AnimationStarting;

        /// <summary>
        /// Raises the <see cref="AnimationStarting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="AnimationStartingEventArgs"/> that contains the event data.</param>
        protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
        {
            if(AnimationStarting != null)
            {
                AnimationStarting(this, e);
            }
        }

        /// <summary>
        /// Occurs when animation completed.
        /// </summary>
        [C1Description("C1ZoomPanel.AnimationCompleted", "Occurs when animation is completed.")]
        public event EventHandler AnimationCompleted;

        /// <summary>
        /// Raises the <see cref="AnimationCompleted"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnAnimationCompleted(EventArgs e)
        {
            if(AnimationCompleted != null)
            {
                AnimationCompleted(this, e);
            }
        }
        #endregion Public Event

        #region Public Method

        /// <summary>
        /// Get rectangle that used to draw zoomed content of specified control.
        /// </summary>
        /// <param name="control">Speicified control.</param>
        /// <returns>Rectangle that used to draw zoomed content of specified control.</returns>
        public Rectangle GetDisplayRectangle(Control control)
        {
            // A null control yields an empty rectangle instead of asking the host.
            if (control == null)
            {
                return new Rectangle();
            }
            return _zoomImplementer.GetAutoShowBounds(control);
        }

        /// <summary>
        /// Call this method before adding controls to the panel.
        /// </summary>
        public void BeginAddControls()
        {
            // Paired with EndAddControls; controls should be added between the two calls so the
            // host can place them at normal size.
            _zoomImplementer.EnterFullScreen();
        }

        /// <summary>
        /// Call this method after adding controls to the panel.
        /// </summary>
        public void EndAddControls()
        {
            // Ends the state entered by BeginAddControls.
            _zoomImplementer.ExitFullScreen();
        }

        /// <summary>
        /// Set the zoom factor of panel content with animation.  The property ZoomFactor is equal to call this method with UseAnimation= false.
        /// </summary>
        /// <param name="zoomFactor">New zoom factor.</param>
        /// <param name="useAnimation">Specify whether to use animation when zoom.</param>
        public void SetZoomFactor(float zoomFactor, bool useAnimation = false)
        {
            // The factor must lie within 1.0 and the current MaxZoomFactor, both inclusive. For
            // example, with MaxZoomFactor 2.5, a value of 3.0 throws while 2.5 is accepted.
            if (zoomFactor > MaxZoomFactor || zoomFactor < 1.0f)
            {
                throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomFactor", zoomFactor, 1.0f, MaxZoomFactor, true);
            }
            // An unchanged factor is not passed on, so setting the same value again starts no zoom
            // or animation.
            if (zoomFactor != _zoomImplementer.CurrentZoom)
            {
                _zoomImplementer.ZoomTo(zoomFactor, useAnimation);
            }
        }

        /// <summary>
        /// Set the offset of panel content from native panel with animation.  The property ScrollLocation is equal to call this method with UseAnimation= false.
        /// </summary>
        /// <param name="scrollLocation">New scroll location.</param>
        /// <param name="useAnimation">Specify whether to use animation when scroll.</param>
        public void SetScrollLocation(Point scrollLocation, bool useAnimation = false)
        {
            // The requested location is passed to the host as given; any limiting to the content
            // bounds is left to the host.
            _zoomImplementer.MoveTo(scrollLocation, useAnimation);
        }
        #endregion Public Method

        #region IZoomHost Members

        void OnZoomFactorChanged(object sender, EventArgs e)
        {
            OnZoomFactorChanged(e);
        }

        /// <summary>
        /// Explicit interface implementation: the host calls this through IZoomHost, and it
        /// forwards to the overridable raiser so derived panels can take part.
        /// </summary>
        void IZoomHost.OnControlZooming(ControlFontZoomingEventArgs e)
        {
            OnControlFontZooming(e);
        }

        void _zoomImplementer_ManipulationStarting(object sender, ZoomManipulationStartingEventArgs e)
        {
            OnManipulationStarting(e);
        }

        /// <summary>
        /// Explicit interface implementation forwarding bound zooming from the host to the public
        /// event.
        /// </summary>
        void IZoomHost.OnControlZooming(ControlBoundsZoomingEventArgs e)
        {
            OnControlBoundsZooming(e);
        }

        void _zoomImplementer_ControlAutoShowing(object sender, ControlAutoShowingEventArgs e)
        {
            OnControlAutoShowing(e);
        }

        void _zoomImplementer_AnimationStarting(object sender, AnimationStartingEventArgs e)
        {
            OnAnimationStarting(e);
        }

        void _zoomImplementer_AnimationCompleted(object sender, EventArgs e)
        {
            OnAnimationCompleted(e);
        }
        #endregion IZoomHost Members

        #region About

        /// <summary>
        /// Shows information about this control.
        /// </summary>
        public void AboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }
        #endregion
    }
}
