using C1.Util.Licensing;
using C1.Win.TouchToolKit.Localization;
using System.ComponentModel;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.TouchToolKit
{
#region GcZoomPanel
    /// <summary>
    /// <see cref="Panel"/> that can transform its content through zoom and scroll.
    /// </summary>
    [ToolboxItem(true)]
    [DefaultProperty("MaxZoomFactor")]
    [DefaultEvent("ZoomFactorChanged")]
    [ToolboxBitmap(typeof(C1ZoomPanel), "C1ZoomPanel.png")]
    [Designer(typeof(C1.Win.TouchToolKit.Design.GcZoomPanelDesigner))]
    [C1Description("C1ZoomPanel", "Provides touch zoom to panel.")]
    [LicenseProvider(typeof(LicenseProvider))]
    public class C1ZoomPanel : Panel, IZoomCustimzeEvents
    {
        /// <summary>
        /// Owns all zoom, scroll and gesture state; most public properties of this panel only
        /// forward to it, so it must exist before any property is read.
        /// </summary>
        private PinchZoomProcessor _zoomProcessor;
        private bool _attaching = false;
        /// <summary>
        /// Passed to the processor by reference in the constructor, so callers adding to
        /// ZoomTargets change what the processor sees without any extra call.
        /// </summary>
        private List<Control> _zoomTargets = new List<Control>();
        /// <summary>
        /// Ancestors whose ParentChanged is hooked, so that moving any ancestor re-runs the nesting
        /// checks; kept to unhook them on rehook and in Dispose.
        /// </summary>
        private List<Control> _parents = new List<Control>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ZoomPanel"/> class.
        /// </summary>
        public C1ZoomPanel()
        {
            // License check runs before the processor is built, so a failing check leaves no
            // handlers attached.
            ProviderInfo.Validate(typeof(C1ZoomPanel), this);

            _zoomProcessor = new PinchZoomProcessor();
            // The panel passes itself as the callback target for the font and bounds zooming
            // hooks, which are forwarded to its own events.
            _zoomProcessor.ZoomCustimzeEvents = this;
            _zoomProcessor.ZoomTargets = this.ZoomTargets;
            _zoomProcessor.ZoomFactorChanged += ZoomProcessor_ZoomFactorChanged;
            _zoomProcessor.ManipulationStarting += ZoomProcessor_ManipulationStarting;
            _zoomProcessor.ControlAutoShowing += _zoomProcessor_ControlAutoShowing;
            _zoomProcessor.AnimationCompleted += _zoomProcessor_AnimationCompleted;
            _zoomProcessor.AnimationStarting += _zoomProcessor_AnimationStarting;
        }

        /// <summary>
        /// Raises the <see cref="Control.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (this.Visible)
            {
                Attach();
            }
        }

        /// <summary>
        /// Raises the CreateControl method.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (this.FindForm() != null)
            {
                Attach();
            }
        }

        /// <summary>
        /// Hooks the processor to this panel at most once. It is reached from both OnVisibleChanged
        /// and OnCreateControl, and the OwnerControl test keeps the second call from attaching
        /// again.
        /// </summary>
        private void Attach()
        {
            // While attaching, the processor may change this panel's background image settings;
            // the flag tells the background change overrides not to copy them back into
            // InnerPanel.
            this._attaching = true;
            // Skipped at design time, so the designer shows the plain panel and its children
            // without the zoom layer.
            if (!C1.Win.Design.DesignUtil.IsInDesignMode() && _zoomProcessor != null && _zoomProcessor.OwnerControl != this)
            {
                _zoomProcessor.AttachToControl(this, false);
            }
            this._attaching = false;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="Control"/> and its child controls and optionally
        /// releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources,
        /// <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers on the processor and on ancestors are removed before disposal, so a
            // disposed panel is not called back by controls that outlive it.
            if (disposing)
            {
                if (_zoomProcessor != null)
                {
                    _zoomProcessor.ZoomFactorChanged -= ZoomProcessor_ZoomFactorChanged;
                    _zoomProcessor.ManipulationStarting -= ZoomProcessor_ManipulationStarting;
                    // Detaching with null moves ownership off this panel before the processor is
                    // disposed and the field cleared; after this every forwarding property would
                    // fail on null.
                    this._zoomProcessor.AttachToControl(null, true);
                    _zoomProcessor.Dispose();
                    _zoomProcessor = null;
                }
                // Unhooks every ancestor recorded by parent_ParentChanged, so an ancestor that
                // outlives the panel holds no reference to it.
                for (int i = 0; i < _parents.Count; i++)
                    _parents[i].ParentChanged -= new EventHandler(parent_ParentChanged);
                _parents.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets the site of the <see cref="Control"/>, which can include the site's name.
        /// </summary>
        public override ISite Site
        {
            // Only a setter is overridden; the getter stays the base one.
            set
            {
                base.Site = value;
                if (value != null)
                {
                    // Rejects placement in a designer container that already holds a C1Zoom
                    // component, since the two cannot be combined in one container.
                    int count = value.Container.Components.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (value.Container.Components[i] is C1Zoom)
                            throw new InvalidOperationException(Strings.GcZoomPanelHasGcZoom);//GcZoomPanel控件中不能直接添加GcZoom控件
                    }
                }
            }
        }

        /// <summary>
        /// Raises the ParentChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Runs the same checks as an ancestor move, then re-hooks the new ancestor chain.
            parent_ParentChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs whenever this panel or any recorded ancestor changes parent. It throws when the
        /// form already has a C1Zoom, or when another C1ZoomPanel is an ancestor, so nested zoom
        /// panels are refused at any depth.
        /// </summary>
        private void parent_ParentChanged(object sender, EventArgs e)
        {
            Form c1Zoom = this.FindForm();
            if (c1Zoom != null)
            {
                if (C1ApplicationZoom.HasGcZoom(c1Zoom))
                {
                    throw new InvalidOperationException(Strings.GcZoomPanelHasGcZoom);//GcZoomPanel控件中不能直接添加GcZoom控件
                }
            }
            // The old ancestor chain is dropped before walking the new one, so ancestors no longer
            // above the panel stop notifying it.
            for (int i = 0; i < _parents.Count; i++)
                _parents[i].ParentChanged -= new EventHandler(parent_ParentChanged);
            _parents.Clear();
            //防止GcZoomPanel的祖先不为Form时，GcZoom控件添加触发FindForm()方法抛出异常
            for (Control parent = this.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is C1ZoomPanel)
                {
                    throw new InvalidOperationException(Strings.GcZoomPanelParentIsGcZoomPanel);//GcZoomPanel内部不能添加GcZoomPanel控件
                }
                // The Contains check keeps one subscription per ancestor, so a single move raises
                // one re-check per ancestor, not several.
                if (!_parents.Contains(parent))
                {
                    _parents.Add(parent);
                    parent.ParentChanged += new EventHandler(parent_ParentChanged);
                }
            }
        }

        /// <summary>
        /// Indicates whether the panel can perform gesture zoom.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ZoomPanel.AllowPinchZoom", "Indicates whether the panel can perform gesture zoom.")]
        [DefaultValue(true)]
        public bool AllowPinchZoom
        {
            get
            {
                return _zoomProcessor.AllowPinchZoom;
            }
            set
            {
                _zoomProcessor.AllowPinchZoom = value;
            }
        }

        /// <summary>
        /// Specifies the maximum zoom factor of the panel.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1ZoomPanel.MaxZoomFactor", "Specifies the maximum zoom factor of the panel.")]
        [DefaultValue(4.0f)]
        [TypeConverter(typeof(ZoomFactorConvertor))]
        public float MaxZoomFactor
        {
            get
            {
                return _zoomProcessor.MaxZoomFactor;
            }
            set
            {
                // Accepted range is 1.0 to 4.0 inclusive, for example 2.5 is stored and 4.01
                // throws.
                if (value > 4f || value < 1.0f)
                {
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("MaxZoomFactor", value, 1.0f, 4.0f, true);
                }
                else
                {
                    _zoomProcessor.MaxZoomFactor = value;
                }
            }
        }

        /// <summary>
        /// When zoom ending, the result zoom factor will try to snap to a value in this property.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ZoomPanel.ZoomSnapPoints", "When zoom ending, the result zoom factor will try to snap to a value in this property.")]
        [Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MergableProperty(false)]
        public List<float> ZoomSnapPoints
        {
            get
            {
                // Returns the processor's own list; adding or removing snap points changes
                // behavior directly, and the designer serializes its contents.
                return _zoomProcessor.ZoomSnapPoints;
            }
        }

        /// <summary>
        /// Specifies the minimum distance that can cause current zoom factor snap to a zoom factor in ZoomSnapPoints.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ZoomPanel.ZoomSnapDistance", "Specifies the minimum distance that can cause current zoom factor snap to a zoom factor in ZoomSnapPoints.")]
        [TypeConverter(typeof(ZoomSnapDistanceConvertor))]
        [DefaultValue(0.05f)]
        public float ZoomSnapDistance
        {
            get
            {
                return _zoomProcessor.ZoomSnapDistance;
            }
            set
            {
                // Must be greater than zero; 0 and negative values throw, for example 0.05 is
                // accepted.
                if (value <= 0)
                {
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomSnapDistance", value, NumberCondition.GreaterThan, 0);
                }
                else
                {
                    _zoomProcessor.ZoomSnapDistance = value;
                }
            }
        }

        /// <summary>
        /// Specifies the zoom factor of the panel.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1ZoomPanel.ZoomFactor", "Specifies the zoom factor of the panel.")]
        [TypeConverter(typeof(ZoomFactorConvertor))]
        [DefaultValue(1.0f)]
        public float ZoomFactor
        {
            get
            {
                return _zoomProcessor.ZoomFactor;
            }
            set
            {
                // Goes through SetZoomFactor without animation, so the same range check against
                // MaxZoomFactor applies.
                this.SetZoomFactor(value, false);
            }
        }

        /// <summary>
        /// Indicates whether allow double tap to zoom.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ZoomPanel.AllowDoubleTapZoom", "Indicates whether allow double tap to zoom.")]
        [DefaultValue(false)]
        public bool AllowDoubleTapZoom
        {
            get
            {
                return _zoomProcessor.AllowDoubleTapZoom;
            }
            set
            {
                _zoomProcessor.AllowDoubleTapZoom = value;
            }
        }

        /// <summary>
        /// Indicates whether allow user to zoom by mouse wheel.
        /// </summary>
        [C1Description("C1ZoomPanel.AllowMouseWheelZoom", "Indicates whether allow user to zoom by mouse wheel.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool AllowMouseWheelZoom
        {
            get
            {
                return _zoomProcessor.AllowMouseWheelZoom;
            }
            set
            {
                _zoomProcessor.AllowMouseWheelZoom = value;
            }
        }

        /// <summary>
        /// Indicates whether allow user to scroll by mouse wheel.
        /// </summary>
        [C1Description("C1ZoomPanel.AllowMouseWheelScroll", "Indicates whether allow user to scroll by mouse wheel.")]
        [C1Category("Behavior")]
        [DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel)]
        public MouseWheelScrollMode AllowMouseWheelScroll
        {
            get
            {
                return _zoomProcessor.AllowMouseWheelScroll;
            }
            set
            {
                _zoomProcessor.AllowMouseWheelScroll = value;
            }
        }

        /// <summary>
        /// Identifies the mode that determines how to preview the panel when gesture zooming.
        /// </summary>
        [C1Description("C1ZoomPanel.ZoomPreviewMode", "Identifies the mode that determines how to preview the panel when gesture zooming.")]
        [C1Category("Appearance")]
        [DefaultValue(ZoomPreviewMode.Bitmap)]
        public ZoomPreviewMode ZoomPreviewMode
        {
            get
            {
                return _zoomProcessor.ZoomPreviewMode;
            }
            set
            {
                _zoomProcessor.ZoomPreviewMode = value;
            }
        }

        /// <summary>
        /// Indicates how to display zoom factor when gesture zooming.
        /// </summary>
        [C1Description("C1ZoomPanel.AlternativeContentSettings", "Indicates how to display zoom factor when gesture zooming.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AlternativeContentSettings AlternativeContentSettings
        {
            get
            {
                return _zoomProcessor.AlternativeContentSettings;
            }
        }

        /// <summary>
        /// Gets the InnerControls of the <see cref="C1ZoomPanel"/> control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control.ControlCollection InnerControls
        {
            get
            {
                // Falls back to this panel's Controls when the processor has no collection of its
                // own, for example before it is attached.
                if (_zoomProcessor.Controls != null)
                {
                    return _zoomProcessor.Controls;
                }
                else
                {
                    return this.Controls;
                }
            }
        }

        /// <summary>
        /// Specifies how to show visual feedback when scroll reach end point.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ZoomPanel.BoundaryFeedbackMode", "Specifies how to show visual feedback when scroll reach end point.")]
        [DefaultValue(BoundaryFeedbackMode.Split)]
        public BoundaryFeedbackMode BoundaryFeedbackMode
        {
            get
            {
                return _zoomProcessor.BoundaryFeedbackMode;
            }
            set
            {
                _zoomProcessor.BoundaryFeedbackMode = value;
            }
        }

        /// <summary>
        /// Indicates whether the panel can perform pan gesture.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ZoomPanel.AllowPanScroll", "Indicates whether the panel can perform pan gesture.")]
        [DefaultValue(true)]
        public bool AllowPanScroll
        {
            get
            {
                return _zoomProcessor.AllowPanScroll;
            }
            set
            {
                _zoomProcessor.AllowPanScroll = value;
            }
        }

        /// <summary>
        /// Indicates the scroll location of the panel.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollLocation
        {
            get
            {
                return _zoomProcessor.ScrollLocation;
            }
            set
            {
                this.SetScrollLocation(value, false);
            }
        }

        /// <summary>
        /// Specifies which mode to indicate current scroll location.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1ZoomPanel.ScrollIndicatorMode", "Specifies which mode to indicate current scroll location.")]
        [DefaultValue(ScrollIndicatorMode.ScrollIndicator)]
        public ScrollIndicatorMode ScrollIndicatorMode
        {
            get
            {
                return _zoomProcessor.ScrollIndicatorMode;
            }
            set
            {
                _zoomProcessor.ScrollIndicatorMode = value;
            }
        }

        /// <summary>
        /// Specifies whether the scroll rail is enabled for the horizontal axis.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ZoomPanel.IsHorizontalRailEnabled", "Specifies whether the scroll rail is enabled for the horizontal axis.")]
        [DefaultValue(true)]
        public bool IsHorizontalRailEnabled
        {
            get
            {
                return _zoomProcessor.IsHorizontalRailEnabled;
            }
            set
            {
                _zoomProcessor.IsHorizontalRailEnabled = value;
            }
        }

        /// <summary>
        /// Specifies whether the scroll rail is enabled for the vertical axis.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ZoomPanel.IsVerticalRailEnabled", "Specifies whether the scroll rail is enabled for the vertical axis.")]
        [DefaultValue(true)]
        public bool IsVerticalRailEnabled
        {
            get
            {
                return _zoomProcessor.IsVerticalRailEnabled;
            }
            set
            {
                _zoomProcessor.IsVerticalRailEnabled = value;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Control> ZoomTargets
        {
            get
            {
                // Same list instance the processor holds.
                return _zoomTargets;
            }
        }

        /// <summary>
        /// Indicates the custom zoom policies for GcZoom.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ZoomPanel.ZoomPolicies", "Indicates the custom zoom policies for GcZoom.")]
        [MergableProperty(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,"
            + "C1.Win.C1TouchToolKit.4.5.2, Version=4.8.20223.584"
            + ", Culture=neutral, PublicKeyToken=" + "5e531fc0479701e7"
            , typeof(UITypeEditor))]
        public List<ZoomPolicy> ZoomPolicies
        {
            get
            {
                // Returns the processor's live list of custom policies; edits take effect without
                // a setter and are serialized as content.
                return _zoomProcessor.ZoomPolicyStorege.CustomResizePolicies;
            }
        }

        /// <summary>
        /// Gets the default zoom policies for <see cref="C1ZoomPanel"/> control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
        {
            get
            {
                // Read-only wrapper over the processor's defaults, so callers can read but not
                // change them.
                return _zoomProcessor.DefaultStorege.AsReadOnly();
            }
        }

        /// <summary>
        /// Indicates whether the panel can auto show current control when touch keyboard show or control get focus.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1ZoomPanel.AutoShowControl", "Indicates whether the panel can auto show current control when touch keyboard show or control get focus.")]
        [DefaultValue(false)]
        public bool AutoShowControl
        {
            get
            {
                return _zoomProcessor.AutoShowControl;
            }
            set
            {
                _zoomProcessor.AutoShowControl = value;
            }
        }

        /// <overload>Occurs when the value of the ZoomFactor property changes.</overload>
        [C1Description("C1ZoomPanel.ZoomFactorChanged", "Occurs when ZoomFactor changed.")]
        public event EventHandler ZoomFactorChanged;

        /// <summary>
        /// Raises the ZoomFactorChanged event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnZoomFactorChanged(EventArgs e)
        {
            // Raised only after the processor reports a change; setting the current value again
            // does not reach here because SetZoomFactor skips equal values.
            if (this.ZoomFactorChanged != null)
            {
                this.ZoomFactorChanged(this, e);
            }
        }

        private void ZoomProcessor_ZoomFactorChanged(object sender, EventArgs e)
        {
            OnZoomFactorChanged(e);
        }

        /// <summary>
        /// The background color of blank areas in panel when do zoom and scroll.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ZoomPanel.FeedbackAreaBackColor", "The background color of blank areas in panel when do zoom and scroll.")]
        [DefaultValue(typeof(Color), "")]
        public Color FeedbackAreaBackColor
        {
            get
            {
                return this._zoomProcessor.BackColor;
            }
            set
            {
                this._zoomProcessor.BackColor = value;
            }
        }

        /// <summary>
        /// The background image used for blank areas in panel when do zoom and scroll.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ZoomPanel.FeedbackAreaBackgroundImage", "The background image used for blank areas in panel when do zoom and scroll.")]
        [DefaultValue(null)]
        public Image FeedbackAreaBackgroundImage
        {
            get
            {
                return this._zoomProcessor.BackgroundImage;
            }
            set
            {
                this._zoomProcessor.BackgroundImage = value;
            }
        }

        /// <summary>
        /// The background image layout used for blank areas in panel when do zoom and scroll.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ZoomPanel.BackgroundImageLayout", "The background image layout used for blank areas in panel when do zoom and scroll.")]
        [DefaultValue(ImageLayout.Tile)]
        public ImageLayout FeedbackAreaBackgroundImageLayout
        {
            get
            {
                return this._zoomProcessor.BackgroundImageLayout;
            }
            set
            {
                this._zoomProcessor.BackgroundImageLayout = value;
            }
        }

        /// <summary>
        /// Raises the BackgroundImageChanged event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            // Base handling and the copy to InnerPanel both happen only when not attaching and
            // InnerPanel exists, so changes during attach and before attach raise no event.
            if (!_attaching && this.InnerPanel != null)
            {
                base.OnBackgroundImageChanged(e);
                this.InnerPanel.BackgroundImage = this.BackgroundImage;
            }
        }

        /// <summary>
        /// Raises the BackgroundImageLayoutChanged event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            base.OnBackgroundImageLayoutChanged(e);
            // Unlike the image handler, the base event always fires here; only the copy to
            // InnerPanel depends on the attach state.
            if (!_attaching && this.InnerPanel != null)
            {
                this.InnerPanel.BackgroundImageLayout = this.BackgroundImageLayout;
            }
        }

        /// <summary>
        /// Gets the InnerPanel of the <see cref="C1ZoomPanel"/> control, on which the showed control is.
        /// </summary>
        [Browsable(false)]
        public Panel InnerPanel
        {
            // The processor's panel that hosts the zoomed content; this panel's background image
            // settings are mirrored onto it.
            get { return _zoomProcessor.ZoomPanel; }
        }

        /// <summary>
        /// Specifies the layout of InnerPanel after enlarge form.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1ZoomPanel.InnerPanelLayoutMode", "Specifies the layout of InnerPanel after enlarge form.")]
        [DefaultValue(InnerPanelLayoutMode.None)]
        public InnerPanelLayoutMode InnerPanelLayoutMode
        {
            get
            {
                return this._zoomProcessor.InnerPanelLayoutMode;
            }
            set
            {
                this._zoomProcessor.InnerPanelLayoutMode = value;
            }
        }

        /// <summary>
        /// Occurs before GcZoomPanel start show the target control.
        /// </summary>
        [C1Description("C1ZoomPanel.ControlAutoShowing", "Occurs before GcZoomPanel start show the target control.")]
        public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;

        /// <summary>
        /// Raises the ControlAutoShowing event.
        /// </summary>
        /// <param name="e">An <see cref="ControlAutoShowingEventArgs"/> that contains the event data. EventArgs for the event of ControlAutoShowing.
        /// Allow the user to determine whether perform auto-showing.</param>
        protected virtual void OnControlAutoShowing(ControlAutoShowingEventArgs e)
        {
            if (ControlAutoShowing != null)
            {
                this.ControlAutoShowing(this, e);
            }
        }

        /// <summary>
        /// Occurs before GcZoomPanel start zoom the target control's font.
        /// </summary>
        [C1Description("C1ZoomPanel.ControlFontZooming", "Occurs before GcZoomPanel start zoom the target control's font.")]
        public event EventHandler<ControlFontZoomingEventArgs> ControlFontZooming;

        /// <summary>
        /// Raises the ControlFontZooming event.
        /// </summary>
        /// <param name="e">An <see cref="ControlFontZoomingEventArgs"/> that contains the event data. EventArgs for the event of ControlFontZooming.
        /// Allow the user to determine the target size of font during zooming.</param>
        protected virtual void OnControlFontZooming(ControlFontZoomingEventArgs e)
        {
            if (ControlFontZooming != null)
            {
                this.ControlFontZooming(this, e);
            }
        }

        /// <summary>
        /// Occurs before GcZoomPanel start zoom the target control's bounds.
        /// </summary>
        [C1Description("C1ZoomPanel.ControlBoundsZooming", "Occurs before GcZoomPanel start zoom the target control's bounds.")]
        public event EventHandler<ControlBoundsZoomingEventArgs> ControlBoundsZooming;

        /// <summary>
        /// Raises the ControlBoundsZooming event.
        /// </summary>
        /// <param name="e">An <see cref="ControlBoundsZoomingEventArgs"/> that contains the event data. EventArgs for the event of ControlBoundsZooming.
        /// Allow the user to determine the target bounds during zooming.</param>
        protected virtual void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
        {
            if (ControlBoundsZooming != null)
            {
                this.ControlBoundsZooming(this, e);
            }
        }

        /// <summary>
        /// Explicit interface members let the processor raise the protected On methods without
        /// making them public.
        /// </summary>
        void IZoomCustimzeEvents.OnControlFontZooming(ControlFontZoomingEventArgs e)
        {
            OnControlFontZooming(e);
        }

        /// <overload>Occurs when the manipulation processor is first created.</overload>
        [C1Description("C1ZoomPanel.ManipulationStarting", "Occurs when the manipulation processor is first created.")]
        public event EventHandler<ZoomManipulationStartingEventArgs> ManipulationStarting;

        void ZoomProcessor_ManipulationStarting(object sender, ZoomManipulationStartingEventArgs e)
        {
            OnManipulationStarting(e);
        }

        /// <summary>
        /// Raises the ManipulationStarting event.
        /// </summary>
        /// <param name="e">An <see cref="ZoomManipulationStartingEventArgs"/> that contains the event data. Event argument of ManipulationStarting
        /// event, which occurs when the manipulation processor is first created.</param>
        protected internal virtual void OnManipulationStarting(ZoomManipulationStartingEventArgs e)
        {
            if (ManipulationStarting != null)
            {
                this.ManipulationStarting(this, e);
            }
        }

        void IZoomCustimzeEvents.OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
        {
            OnControlBoundsZooming(e);
        }

        /// <summary>
        /// Occurs before animation start.
        /// </summary>
        [C1Description("C1ZoomPanel.AnimationStarting", "Occurs before animation start.")]
        public event EventHandler<AnimationStartingEventArgs> AnimationStarting;

        /// <summary>
        /// Raise AnimationStarting event.
        /// </summary>
        /// <param name="e">The data for <see cref="C1ZoomPanel.AnimationStarting"/> event.</param>
        protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
        {
            if (AnimationStarting != null)
            {
                this.AnimationStarting(this, e);
            }
        }

        /// <summary>
        /// Occurs when animation is completed.
        /// </summary>
        [C1Description("C1ZoomPanel.AnimationCompleted", "Occurs when animation is completed.")]
        public event EventHandler AnimationCompleted;

        /// <summary>
        /// Raise AnimationCompleted event.
        /// </summary>
        /// <param name="e">The data for AnimationCompleted event.</param>
        protected virtual void OnAnimationCompleted(EventArgs e)
        {
            if (AnimationCompleted != null)
            {
                this.AnimationCompleted(this, e);
            }
        }

        private void _zoomProcessor_ControlAutoShowing(object sender, ControlAutoShowingEventArgs e)
        {
            OnControlAutoShowing(e);
        }

        private void _zoomProcessor_AnimationStarting(object sender, AnimationStartingEventArgs e)
        {
            OnAnimationStarting(e);
        }

        private void _zoomProcessor_AnimationCompleted(object sender, EventArgs e)
        {
            OnAnimationCompleted(e);
        }

        /// <summary>
        /// Gets the current rectangle to display for given control.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public Rectangle GetDisplayRectangle(Control control)
        {
            // A null control yields an empty rectangle instead of being passed to the processor.
            if (control == null)
            {
                return new Rectangle(0, 0, 0, 0);
            }
            return _zoomProcessor.GetDisplayRectangle(control);
        }

        /// <summary>
        /// Begins adding controls.
        /// </summary>
        public void BeginAddControls()
        {
            _zoomProcessor.BeginAddControls();
        }

        /// <summary>
        /// Ends adding controls.
        /// </summary>
        public void EndAddControls()
        {
            _zoomProcessor.EndAddControls();
        }

        /// <summary>
        /// Sets the zoom factor.
        /// </summary>
        /// <param name="zoomFactor"></param>
        /// <param name="useAnimation"></param>
        public void SetZoomFactor(float zoomFactor, bool useAnimation = false)
        {
            // The upper bound is the current MaxZoomFactor, not the fixed 4.0; with MaxZoomFactor
            // 2.0, a value of 3.0 throws.
            if (zoomFactor > this.MaxZoomFactor || zoomFactor < 1.0f)
            {
                throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomFactor", zoomFactor, 1.0f, this.MaxZoomFactor, true);
            }
            else
            {
                // Equal values are ignored, so no animation starts and no ZoomFactorChanged is
                // raised.
                if (zoomFactor != _zoomProcessor.ZoomFactor)
                    _zoomProcessor.SetZoomFactor(zoomFactor, useAnimation);
            }
        }

        /// <summary>
        /// Sets the scroll location.
        /// </summary>
        /// <param name="scrollLocation"></param>
        /// <param name="useAnimation"></param>
        public void SetScrollLocation(Point scrollLocation, bool useAnimation = false)
        {
            // No range check here; any clamping of the location is left to the processor.
            _zoomProcessor.SetScrollLocation(scrollLocation, useAnimation);
        }

        /// <summary>
        /// Shows the About box.
        /// </summary>
        public void AboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }
    }
#endregion
}
