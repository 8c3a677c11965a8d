using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Win.TouchToolKit.Localization;
using C1.Win.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections.Generic;
using C1.Win.TouchToolKit.Common;
using System.Collections.ObjectModel;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Allows users to zoom controls on a form by multi-touch gesture.
	/// </summary>
	[ToolboxItem(true)]
    [__NotSupportGcResize()]
    [ToolboxBitmap(typeof(C1Zoom), "Zoom.png")]
    [DesignerAttribute(typeof(C1.Win.TouchToolKit.Design.GcZoomDesigner))]
    [DefaultProperty("MaxZoomFactor")]
    [C1Description("C1Zoom", "Allows users to zoom controls on a form by multi-touch gesture.")]
    [ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Prevent)]
    [LicenseProvider(typeof(LicenseProvider))]
    [DefaultEvent("ZoomFactorChanged")]
    public class C1Zoom : Component, IZoomCustimzeEvents
    {
        private Form _ownerForm;
        private PinchZoomProcessor _zoomProcessor;
        private KeepAspectRatioProcessor _keepAspectRatioProcessor;
        private ControlBarProcessor _controlBarProcessor;
        private MiscProcessor _miscProcessor;
        private List<Control> _zoomTargets = new List<Control>();
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Zoom"/> class.
        /// </summary>
        public C1Zoom()
        {
            // The license is validated before any processor is created, so a failure leaves
            // nothing wired up.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Zoom), this);
            _zoomProcessor = new PinchZoomProcessor();
            // The processor calls back through this interface to raise the font and bounds zooming
            // events on this component.
            _zoomProcessor.ZoomCustimzeEvents = this;
            // The processor gets this component's list instance itself, so controls later added to
            // ZoomTargets are visible to the processor.
            _zoomProcessor.ZoomTargets = ZoomTargets;
            _zoomProcessor.ZoomFactorChanged += new EventHandler(ZoomProcessor_ZoomFactorChanged);
            _zoomProcessor.ManipulationStarting += new EventHandler<ZoomManipulationStartingEventArgs>(ZoomProcessor_ManipulationStarting);
            _zoomProcessor.ControlAutoShowing += new EventHandler<ControlAutoShowingEventArgs>(_zoomProcessor_ControlAutoShowing);
            _zoomProcessor.AnimationCompleted += _zoomProcessor_AnimationCompleted;
            _zoomProcessor.AnimationStarting += _zoomProcessor_AnimationStarting;

      
            _controlBarProcessor = new ControlBarProcessor();
            _miscProcessor = new MiscProcessor();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Zoom"/> class. 
        /// </summary>
        /// <param name="container">An <see cref="System.ComponentModel.IContainer" /> that represents the container for the <see cref="C1Zoom"/>.</param>
        public C1Zoom(IContainer container)
            : this()
        {
            // Registering with the container makes this component disposed along with it, which in
            // turn detaches it from the form.
            container.Add(this);
        }


        /// <summary>
        /// Gets or sets a reference to the <see cref="Form"/> that owns this component.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never),DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),DefaultValue(null), Browsable(false)]
		public Form Target
        {
            get
            {
                return _ownerForm;
            }
            set
            {
                // At design time only the reference is stored. No processors attach and no
                // registry or event wiring happens, so the designer surface is never zoomed.
                if (DesignUtil.IsInDesignMode())
                {
                    _ownerForm = value;
                    return;
                }

                // Everything attached to the old form is torn down first: zoom, control bars and
                // misc, then the event hooks and the registry entry. Only after that is the new
                // form validated and registered. An exception thrown below therefore leaves the
                // component detached, with _ownerForm already set to the new value.
                if (value != _ownerForm)
                {
                    // Passing _disposed lets the processor tell a detach caused by component
                    // disposal from an ordinary retarget.
                    _zoomProcessor.AttachToControl(null,_disposed);
                    _controlBarProcessor.DetachToControl();
                    _miscProcessor.Attach(null);

                    if (_ownerForm != null)
                    {
                        _ownerForm.Load -= new EventHandler(OnFormLoaded);
                        _ownerForm.Disposed -= new EventHandler(OwnerForm_Disposed);
                        C1ApplicationZoom.RemoveGcZoom(_ownerForm);
                    }

                    _ownerForm = value;

                    if (_ownerForm != null)
                    {
                        // A form may own only one zoom component. The old owner was unregistered
                        // above, so reassigning to the same form is not reached here because of
                        // the value check.
                        if (C1ApplicationZoom.HasGcZoom(_ownerForm))
                            throw new InvalidOperationException(Strings.GcZoomHasGcZoom);

                        // A zoom component and a zoom panel are exclusive on one form. The check
                        // looks at the form's controls before anything is registered, so a refusal
                        // leaves no registration behind.
                        if(CheckControlHelper.HasType(_ownerForm,typeof(C1ZoomPanel)))
                            throw new InvalidOperationException(Strings.GcZoomHasGcZoomPanel);

                        C1ApplicationZoom.AddGcZoom(_ownerForm, this);

                        // Load has already fired for a form that is in Application.OpenForms, so
                        // subscribing alone would never attach. Run the handler now to attach at
                        // once.
                        if (TheFormHasLoaded(_ownerForm))
                            OnFormLoaded(_ownerForm, EventArgs.Empty);

                        // Subscribe after the immediate call above. Because the form is already
                        // open, Load does not run the handler twice in the same pass.
                        _ownerForm.Load += new EventHandler(OnFormLoaded);
                        _ownerForm.Disposed += new EventHandler(OwnerForm_Disposed);

                        // KeepAspectRatio may have been enabled before any form was assigned. It
                        // attaches here to the new form.
                        if (_keepAspectRatioProcessor != null)
                        {
                            _keepAspectRatioProcessor.Attach(_ownerForm);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Identifies the controls that are zoomed by GcZoom.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Always),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Control> ZoomTargets
        {
            get 
            {
                return _zoomTargets;
            }
        }

        /// <summary>
        /// Sets a <see cref="Form" /> to GcZoom.
        /// </summary>
        /// <returns>An instance of a class that implements the <see cref="ISite" /> interface.</returns>
        public override ISite Site
        {
            set
            {
                base.Site = value;

                if (value != null)
                {
                    var designer = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (designer != null)
                    {
                        try
                        {
                            var form = designer.RootComponent as Form;

                            if (form != null)
                            {
                                // While the designer is loading, it deserializes the existing
                                // component, so the duplicate scan would find it and wrongly
                                // refuse. The scan only guards interactive adds.
                                if(!designer.Loading)
                                {
                                    // Walks the container's components at the moment the site is
                                    // set. A zoom component already present means the form has
                                    // one, and this add is refused.
                                    for (int i = value.Container.Components.Count, j = 0; j < i; j++) 
                                    {
                                        if (value.Container.Components[j] is C1Zoom)
                                        {
                                            throw new InvalidOperationException(Strings.GcZoomHasGcZoom);
                                        }
                                    }
                                }

                                if (CheckControlHelper.HasType(form, typeof(C1ZoomPanel)))
                                    throw new InvalidOperationException(Strings.GcZoomHasGcZoomPanel);

                                // Setting Target in design mode only stores the form. See the
                                // Target setter.
                                Target = form;
                            }
                            else
                            {
                                // Only a Form root is supported. User controls and other root
                                // designers are rejected.
                                throw new InvalidOperationException(Strings.AddToNonForm);
                            }
                        }
                        catch (InvalidOperationException)
                        {
                            // A refused add must not stay in the container. Otherwise the designer
                            // would serialize a component that violates the one-per-form rule. The
                            // exception is rethrown so the designer reports it.
                            value.Container.Remove(this);
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Identifies the mode that determines how to preview the form when gesture zooming.
        /// </summary>
        [DefaultValue(ZoomPreviewMode.Bitmap),C1Category("Appearance"),C1Description("C1Zoom.ZoomPreviewMode", "Identifies the mode that determines how to preview the form when gesture zooming.")]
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
        /// Indicates how to displays zoom factor of the form when gesture zooming.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),C1Category("Appearance"),C1Description("C1Zoom.AlternativeContentSettings", "Indicates how to display zoom factor when gesture zooming.")]
        public AlternativeContentSettings AlternativeContentSettings
        {
            get { return _zoomProcessor.AlternativeContentSettings; }
        }

        /// <summary>
        /// Indicates whether the form can perform gesture zoom.
        /// </summary>
        [DefaultValue(true), C1Category("Behavior"), C1Description("C1Zoom.AllowPinchZoom", "Indicates whether the form can perform gesture zoom.")]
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
        /// Specifies the maximum zoom factor of the form.
        /// </summary>
        [DefaultValue(4f),C1Category("Layout"), C1Description("C1Zoom.MaxZoomFactor", "Specifies the maximum zoom factor of the form.")]
        [TypeConverter(typeof(ZoomFactorConvertor))]
        public float MaxZoomFactor
        {
            get
            {
                return _zoomProcessor.MaxZoomFactor;
            }
            set
            {
                // MaxZoomFactor must lie in 1 to 4 inclusive. Lowering it does not clamp the
                // current ZoomFactor here.
                if (value > 4 || value < 1)
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("MaxZoomFactor", value, 1, 4);

                _zoomProcessor.MaxZoomFactor = value;
            }
        }

        /// <summary>
        /// Indicates whether to keep aspect ratio when resize the form.
        /// </summary>
        [DefaultValue(false), C1Category("Layout")]
        [C1Description("C1Zoom.KeepAspectRatio", "Indicates whether to keep aspect ratio when resize the form.")]
        public bool KeepAspectRatio
        {
            get
            {
                // The processor's presence is the flag. A null processor means aspect ratio is not
                // kept, so there is no separate bool to keep in sync.
                return _keepAspectRatioProcessor != null;
            }
            set
            {
                if (value != KeepAspectRatio)
                {
                    if (value)
                    {
                        _keepAspectRatioProcessor = new KeepAspectRatioProcessor();

                        // Attach is skipped in the designer. When _ownerForm is still null, the
                        // Target setter attaches later.
                        if (!DesignUtil.IsInDesignMode())
                            _keepAspectRatioProcessor.Attach(_ownerForm);

                    }
                    else
                    {
                        // Turning the feature off disposes the processor and drops it. Turning it
                        // on again always builds a fresh one.
                        _keepAspectRatioProcessor.Dispose();
                        _keepAspectRatioProcessor = null;
                    }
                }
            }
        }

        /// <summary>
        /// when zoom ending, the result zoom factor will try to snap to a value in this property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor)),C1Category("Behavior")]
        [MergableProperty(false),C1Description("C1Zoom.ZoomSnapPoints", "When zoom ending, the result zoom factor will try to snap to a value in this property.")]
        public List<float> ZoomSnapPoints
        {
            get
            {
                return _zoomProcessor.ZoomSnapPoints;
            }
        }

        /// <summary>
        /// Specifies the minimum distance that can cause current zoom factor snap to a zoom factor in ZoomSnapPoints.
        /// </summary>
        [DefaultValue(0.05f),C1Category("Behavior")]
        [C1Description("C1Zoom.ZoomSnapDistance", "Specifies the minimum distance that can cause current zoom factor snap to a zoom factor in ZoomSnapPoints.")]
        [TypeConverter(typeof(ZoomSnapDistanceConvertor))]
        public float ZoomSnapDistance
        {
            get
            {
                return _zoomProcessor.ZoomSnapDistance;
            }
            set
            {
                // The snap distance is exclusive at both ends, so 0 and 4 both throw. With the
                // default 0.05, a factor of 1.97 lies within 0.05 of a snap point 2.
                if (value <= 0 || value >= 4)
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("ZoomSnapDistance", value, 0, 4, false);

                _zoomProcessor.ZoomSnapDistance = value;
            }
        }

        /// <summary>
        /// Gets or sets the zoom factor of the form.
        /// </summary>
        [DefaultValue(1f), C1Category("Layout")]
        [C1Description("C1Zoom.ZoomFactor", "Specifies the zoom factor of the form.")]
        [TypeConverter(typeof(ZoomFactorConvertor))]
        public float ZoomFactor
        {
            get 
            {
                return _zoomProcessor.ZoomFactor;
            }
            set 
            {
                SetZoomFactor(value);
            }
        }

        /// <summary>
        /// Indicates how to show visual feedback when scroll reach end point.
        /// </summary>
        [DefaultValue(BoundaryFeedbackMode.Split), C1Category("Behavior")]
        [C1Description("C1Zoom.BoundaryFeedbackMode", "Specifies how to show visual feedback when scroll reach end point.")] 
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
        /// Gets the collection of controls contained within the zoomed form.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Control.ControlCollection Controls
        {
            get 
            {
                // Once the processor has attached, its control collection is returned. Before
                // attach, the owner form's own collection is returned, and with no owner the
                // result is null.
                var controls = _zoomProcessor.Controls;
                if (controls != null)
                    return controls;
                if (_ownerForm != null)
                    return _ownerForm.Controls;
                else
                    return null;
            }
        }

        /// <summary>
        /// Indicates whether the form can perform pan gesture.
        /// </summary>
        [DefaultValue(true), C1Category("Behavior"), C1Description("C1Zoom.AllowPanScroll", "Indicates whether the form can perform pan gesture.")]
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
        /// Specifies the scroll location of the form. 
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollLocation
        {
            get 
            {
                return _zoomProcessor.ScrollLocation;
            }
            set 
            {
                SetScrollLocation(value);
            }
        }

        /// <summary>
        /// Indicates the collection of ControlBars contained within the GcZoom.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), C1Category("Misc")]
        [C1Description("C1Zoom.ControlBars", "Indicates the collection of ControlBars contained within the GcZoom.")]
        public List<ControlBar> ControlBars
        {
            get 
            {
                return _controlBarProcessor.ControlBars;
            }
        }
 
        /// <summary>
        /// Specifies whether the scroll rail is enabled for the horizontal axis.
        /// </summary>
        [DefaultValue(true), C1Category("Behavior"), C1Description("C1Zoom.IsHorizontalRailEnabled", "Specifies whether the scroll rail is enabled for the horizontal axis.")]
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
        [DefaultValue(true), C1Category("Behavior"), C1Description("C1Zoom.IsVerticalRailEnabled", "Specifies whether the scroll rail is enabled for the vertical axis.")]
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

        /// <summary>
        /// Indicates whether zoom form when resizing form.
        /// </summary>
        [DefaultValue(true), C1Category("Behavior"), C1Description("C1Zoom.AllowZoomByResize", "Indicates whether zoom form when resizing form.")]
        public bool AllowZoomByResize
        {
            get 
            {
                return _zoomProcessor.AllowZoomByResize;
            }
            set 
            {
                _zoomProcessor.AllowZoomByResize = value;
            }
        }

        /// <summary>
        /// Indicates whether resize form when zooming form.
        /// </summary>
        [DefaultValue(false), C1Category("Behavior"), C1Description("C1Zoom.AllowResizeByZoom", "Indicates whether resize form when zooming form.")]
        public bool AllowResizeByZoom
        {
            get 
            {
                return _zoomProcessor.AllowResizeByZoom;
            }
            set 
            {
                _zoomProcessor.AllowResizeByZoom = value;
            }
        }

        /// <summary>
        /// Indicates the custom zoom policies for GcZoom.
        /// </summary>
        [Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,C1.Win.C1TouchToolKit.4.5.2, Version=4.8.20223.584, Culture=neutral, PublicKeyToken=5e531fc0479701e7", typeof(UITypeEditor))]
        [MergableProperty(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Behavior"),C1Description("C1Zoom.ZoomPolicies", "Indicates the custom zoom policies for GcZoom.")]
        public List<ZoomPolicy> ZoomPolicies
        {
            get 
            {
                // The live custom policy list is returned, so changes made to it apply directly to
                // the processor.
                return _zoomProcessor.ZoomPolicyStorege.CustomResizePolicies;
            }
        }

        /// <summary>
        /// Identifies the default zoom policies for current GcZoom.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
        {
            get 
            {
                // Returned as a read-only wrapper so callers cannot change the default policies.
                // ZoomPolicies holds the editable custom ones.
                return _zoomProcessor.DefaultStorege.AsReadOnly();
            }
        }

        /// <summary>
        /// Indicates whether the pan-window is shown.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool IsPanWindowShown 
        {
            get 
            {
                return _zoomProcessor.IsPanWindowShown;
            }
        }

        /// <summary>
        /// Specifies which mode to indicate current scroll location.
        /// </summary>
        [DefaultValue(ScrollIndicatorMode.ScrollIndicator),C1Category("Layout")]
        [C1Description("C1Zoom.ScrollIndicatorMode", "Specifies which mode to indicate current scroll location.")]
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
        /// Indicates whether the form can auto show current control when touch keyboard show or control get focus.
        /// </summary>
        [DefaultValue(false), C1Category("Layout")]
        [C1Description("C1Zoom.AutoShowControl", "Indicates whether the form can auto show current control when touch keyboard show or control get focus.")]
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

        /// <summary>
        /// Identifies the Panel what will be zoomed.
        /// </summary>
        [Browsable(false)]
        public Panel InnerPanel
        {
            get
            {
                return _zoomProcessor.ZoomPanel;
            }
        }


        /// <summary>
        /// Indicates the background color of blank areas in Form when to zoom and scroll.
        /// </summary>
        [DefaultValue(typeof(Color), ""), C1Category("Appearance")]
        [C1Description("C1Zoom.BackColor", "The background color of blank areas in Form when to zoom and scroll.")]
        public Color BackColor
        {
            get
            {
                return _zoomProcessor.BackColor;
            }
            set
            {
                // Transparent is refused for the blank-area color. Any other color, including
                // Color.Empty (the default), is passed through.
                if (value == Color.Transparent)
                    throw new ArgumentException(Strings.BackColor);

                _zoomProcessor.BackColor = value;
            }
        }

        /// <summary>
        ///  Indicates the background image used for blank areas in Form when to zoom and scroll.
        /// </summary>
        [DefaultValue(null), C1Category("Appearance")]
        [C1Description("C1Zoom.BackgroundImage", "The background image used for blank areas in Form when to zoom and scroll.")]
        public Image BackgroundImage
        {
            get
            {
                return _zoomProcessor.BackgroundImage;
            }
            set
            {
                _zoomProcessor.BackgroundImage = value;
            }
        }

        /// <summary>
        ///  Indicates the background image layout used for blank areas in Form when to zoom and scroll.
        /// </summary>
        [DefaultValue(ImageLayout.Tile), C1Category("Appearance")]
        [C1Description("C1Zoom.BackgroundImageLayout", "The background image layout used for blank areas in Form when to zoom and scroll.")]
        public ImageLayout BackgroundImageLayout
        {
            get
            {
                return _zoomProcessor.BackgroundImageLayout;
            }
            set
            {
                _zoomProcessor.BackgroundImageLayout = value;
            }
        }

        /// <summary>
        /// Specifies which full screen mode used by owner form.
        /// </summary>
        [DefaultValue(FullScreenMode.None), C1Category("Layout")]
        [C1Description("C1Zoom.FullScreenMode", "Specifies which full screen mode used by owner form.")]
        public FullScreenMode FullScreenMode
        {
            get
            {
                return _miscProcessor.FullScreenMode;
            }
            set
            {
                // Setting the same mode again is a no-op. When it does change, the zoom processor
                // is notified before and after both processors take the new mode, so it can
                // capture state in the old mode and relayout in the new one.
                if (_miscProcessor.FullScreenMode != value)
                {
                    _zoomProcessor.OnFullScreenModeChanging();
                    _miscProcessor.FullScreenMode = value;
                    _zoomProcessor.FullScreenMode = value;
                    _zoomProcessor.OnFullScreenModeChanged();
                }
            }
        }

        /// <summary>
        /// Indicates whether allow double tap to zoom.
        /// </summary>
        [DefaultValue(false), C1Category("Behavior")]
        [C1Description("C1Zoom.AllowDoubleTapZoom", "Indicates whether allow double tap to zoom.")]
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
        [DefaultValue(false), C1Category("Behavior")]
        [C1Description("C1Zoom.AllowMouseWheelZoom", "Indicates whether allow user to zoom by mouse wheel.")]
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
        [DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel), C1Category("Behavior")]
        [C1Description("C1Zoom.AllowMouseWheelScroll", "Indicates whether allow user to scroll by mouse wheel.")]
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
        /// Specifies the layout of InnerPanel after enlarge form.
        /// </summary>
        [DefaultValue(InnerPanelLayoutMode.None),C1Category("Layout")]
        [C1Description("C1Zoom.InnerPanelLayoutMode", "Specifies the layout of InnerPanel after enlarge form.")]
        public InnerPanelLayoutMode InnerPanelLayoutMode
        {
            get
            {
                return _zoomProcessor.InnerPanelLayoutMode;
            }
            set
            {
                _zoomProcessor.InnerPanelLayoutMode = value;
            }
        }

        internal PanWindow PanWindow
        {
            get 
            {
                return _zoomProcessor.PanWindow;
            }
        }

        /// <summary>
        /// Shows pan window on target form.
        /// </summary>
        /// <returns>An instance of <see cref="Form"/>.</returns>
        public Form ShowPanWindow()
        {
            // Null arguments leave position, size and location to the processor's defaults.
            return _zoomProcessor.ShowPanWindow(null, null, null);
        }

        /// <summary>
        /// Shows pan window on target form with specified startPosition.
        /// </summary>
        /// <param name="startPosition">One of the <see cref="FormStartPosition"/> values.</param>
        /// <returns>An instance of <see cref="Form"/>.</returns>
        public Form ShowPanWindow(FormStartPosition startPosition)
        {
            return _zoomProcessor.ShowPanWindow(startPosition, null, null);
        }

        /// <summary>
        /// Shows pan window on target form with specified startPosition and size.
        /// </summary>
        /// <param name="startPosition">One of the <see cref="FormStartPosition"/> values.</param>
        /// <param name="size">A <see cref="Size"/> that represents the size of the form.</param>
        /// <returns>An instance of <see cref="Form"/>.</returns>
        public Form ShowPanWindow(FormStartPosition startPosition, Size size)
        {
            return _zoomProcessor.ShowPanWindow(startPosition, size, null);
        }

        /// <summary>
        /// Shows pan window on specified location.
        /// </summary>
        /// <param name="location">A <see cref="Point"/> that represents the upper-left corner of the form .</param>
        /// <returns>An instance of <see cref="Form"/>.</returns>
        public Form ShowPanWindow(Point location)
        {
            return _zoomProcessor.ShowPanWindow(null, null, location);
        }

        /// <summary>
        /// Shows pan window on specified location and size.
        /// </summary>
        /// <param name="location">A <see cref="Point"/> that represents the upper-left corner of the form .</param>
        /// <param name="size">A <see cref="Size"/> that represents the size of the form.</param>
        /// <returns>An instance of <see cref="Form"/>.</returns>
        public Form ShowPanWindow(Point location, Size size)
        {
            return _zoomProcessor.ShowPanWindow(null, size, location);
        }

        /// <summary>
        /// Close pan-window to hide.
        /// </summary>
        public void ClosePanWindow()
        {
            _zoomProcessor.ClosePanWindow();
        }

        /// <summary>
        /// Gets displayed bounds of control in GcZoom.
        /// </summary>
        /// <param name="control">Specify the contol you want to get display bounds.</param>
        /// <returns>Displayed bounds of control.</returns>
        public Rectangle GetDisplayRectangle(Control control)
        {
            // A null control gives an empty rectangle instead of throwing.
            if (control == null)
                return new Rectangle(0, 0, 0, 0);

            return _zoomProcessor.GetDisplayRectangle(control);
        }

        /// <summary>
        /// Validates the zoom factor and forwards it to the processor, optionally animated. The
        /// ZoomFactor property setter routes here without animation.
        /// </summary>
        public void SetZoomFactor(float zoomFactor,bool useAnimation = false)
        {
            // The valid range is 1 to the current MaxZoomFactor, inclusive. For example, with
            // MaxZoomFactor 2.5, a value of 3 throws and 2.5 is accepted.
            if (zoomFactor > MaxZoomFactor || zoomFactor < 1)
                throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("ZoomFactor", zoomFactor, 1, MaxZoomFactor);

            // An unchanged factor is not forwarded. No animation starts, and the processor gets no
            // redundant set for it.
            if (zoomFactor != _zoomProcessor.ZoomFactor)
            {
                _zoomProcessor.SetZoomFactor(zoomFactor, useAnimation);
            }
        }

        /// <summary>
        /// No range check is done here. The location goes straight to the processor.
        /// </summary>
        public void SetScrollLocation(Point scrollLocation, bool useAnimation = false)
        {
            _zoomProcessor.SetScrollLocation(scrollLocation, useAnimation);
        }

        #region Suspend And Layout
        /// <summary>
        /// Suspends layout of the zoomed controls until EndAddControls is called.
        /// </summary>
        public void BeginAddControls()
        {
            // Pair every call with EndAddControls. Layout of the zoomed controls stays suspended
            // until then.
            _zoomProcessor.BeginAddControls();
        }

        /// <summary>
        /// Resumes layout of the zoomed controls suspended by BeginAddControls.
        /// </summary>
        public void EndAddControls()
        {
            _zoomProcessor.EndAddControls();
        }
        #endregion

        #region Private
        /// <summary>
        /// A form counts as loaded when it appears in Application.OpenForms. A form that is
        /// constructed but not yet shown gives false.
        /// </summary>
        private bool TheFormHasLoaded(Form form)
        {
            FormCollection col = Application.OpenForms;
            for (int i = 0; i < col.Count; i++)
			{
                if (col[i] == form)
                    return true;
			}
            return false;
        }

        /// <summary>
        /// Attaches the zoom, control bar and misc processors to the owner form. It runs from Load,
        /// or directly from the Target setter when the form is already open.
        /// </summary>
        internal void OnFormLoaded(object sender, EventArgs e)
        {
            if(_ownerForm!=null)
            {
                _zoomProcessor.AttachToControl(_ownerForm, false);
                _controlBarProcessor.AttachToControl(_ownerForm);
                _miscProcessor.Attach(_ownerForm);

                // The native focus is read because the form may report no ActiveControl even
                // though a child window holds focus, for example after attaching rearranges the
                // controls.
                IntPtr focus = User32.GetFocus();

                // Only a visible form with no ActiveControl and a live focus handle is synced.
                // Other cases keep whatever ActiveControl the form already has.
                if (_ownerForm.ActiveControl == null &&  _ownerForm.Visible && focus != IntPtr.Zero)
                {
                    Control control = Control.FromHandle(focus);

                    // The focused control must be a visible descendant of the owner. Focus inside
                    // another form or in a hidden control is ignored.
                    if (control != null && IsChildOf(control, _ownerForm) && control.Visible)
                    {
                        try
                        {
                            // Setting ActiveControl can throw when the control cannot be
                            // activated. The failure is swallowed so attaching still completes.
                            _ownerForm.ActiveControl = control;
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for a strict descendant. A control compared with itself gives false,
        /// because the loop never runs when child equals parent.
        /// </summary>
        static bool IsChildOf(Control child, Control parent)
        {
            while (child != null && child != parent)
            {
                child = child.Parent;
                if (child == parent)
                    return true;
            }
            
            return false;
        }

        private void OwnerForm_Disposed(object sender, EventArgs e)
        {
            // When the owner form goes away, the Target setter unregisters it from
            // C1ApplicationZoom. The null check avoids a redundant pass when Dispose already
            // cleared the target.
            if(_ownerForm!=null)
                this.Target = null;            
        }

        private void ZoomProcessor_ZoomFactorChanged(object sender, EventArgs e)
        {
            OnZoomFactorChanged(e);
        }

        private void ZoomProcessor_ManipulationStarting(object sender, ZoomManipulationStartingEventArgs e)
        {
            OnManipulationStarting(e);
        }

        void _showControlProcessor_ControlAutoShowing(object sender, ControlAutoShowingEventArgs e)
        {
            OnControlAutoShowing(e);
        }

        void _zoomProcessor_ControlAutoShowing(object sender, ControlAutoShowingEventArgs e)
        {
            OnControlAutoShowing(e);
        }

        void _zoomProcessor_AnimationStarting(object sender, AnimationStartingEventArgs e)
        {
            OnAnimationStarting(e);
        }

        void _zoomProcessor_AnimationCompleted(object sender, EventArgs e)
        {
            OnAnimationCompleted(e);
        }

        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="Component"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only
        /// unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag is set before base disposal and the Target reset, so the detach call in the
            // Target setter sees true.
            _disposed = true;
            base.Dispose(disposing);
            
            // Detaching unhooks Load and Disposed from the form and removes the registry entry.
            // Without it, the form would keep this component reachable through its events.
            if (disposing && _ownerForm != null)
                this.Target = null;

        }

        /// <summary>
        /// Shows the About Box.
        /// </summary>
        public void AboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        #region Events
        
        /// <summary>
        /// Raises when the ZoomFactor property changes.
        /// </summary>
        [C1Description("C1Zoom.ZoomFactorChanged", "Occurs when the value of the ZoomFactor property changes.")]
        public event EventHandler ZoomFactorChanged;
        /// <summary>
        /// Raises the <see cref="C1Zoom.ZoomFactorChanged"/> event.
        /// </summary>
        protected virtual void OnZoomFactorChanged(EventArgs e)
        {
            // The event is raised with this component as sender, not the processor.
            if (ZoomFactorChanged != null)
                ZoomFactorChanged(this, e);
        }

        /// <summary>
        /// Raises before GcZoom start zoom the target control's bounds.
        /// </summary>
        [C1Description("C1Zoom.ControlBoundsZooming", "Occurs before GcZoom start zoom the target control's bounds.")]
        public event EventHandler<ControlBoundsZoomingEventArgs> ControlBoundsZooming;
        /// <summary>
        /// Raises the <see cref="C1Zoom.ControlBoundsZooming"/> event.
        /// </summary>
        /// <param name="e">An instance of <see cref="ControlBoundsZoomingEventArgs"/>.</param>
        protected virtual void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
        {
            if (ControlBoundsZooming != null)
                ControlBoundsZooming(this, e);
        }

        /// <summary>
        /// Raises before GcZoom start zoom the target control's font.
        /// </summary>
        [C1Description("C1Zoom.ControlFontZooming", "Occurs before GcZoom start zoom the target control's font.")]
        public event EventHandler<ControlFontZoomingEventArgs> ControlFontZooming;
        /// <summary>
        /// Raises the <see cref="C1Zoom.ControlFontZooming"/> event.
        /// </summary>
        /// <param name="e">An instance of <see cref="ControlFontZoomingEventArgs"/>.</param>
        protected virtual void OnControlFontZooming(ControlFontZoomingEventArgs e)
        {
            if (ControlFontZooming != null)
                ControlFontZooming(this, e);
        }

        /// <summary>
        /// Raises the occurred manipulation at the beginning
        /// </summary>
        [C1Description("C1Zoom.ManipulationStarting", "Occurs when the manipulation processor is first created.")]
        public event EventHandler<ZoomManipulationStartingEventArgs> ManipulationStarting;

        /// <summary>
        /// Raises the <see cref="C1Zoom.ManipulationStarting"/> event.
        /// </summary>
        /// <param name="e">An instance of <see cref="ZoomManipulationStartingEventArgs"/>.</param>
        protected internal virtual void OnManipulationStarting(ZoomManipulationStartingEventArgs e)
        {
            if (ManipulationStarting != null)
                ManipulationStarting(this, e);
        }

        /// <summary>
        /// Raises before GcZoom start show the target control.
        /// </summary>
        [C1Description("C1Zoom.ControlAutoShowing", "Occurs before GcZoom start show the target control.")]
        public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;


        /// <summary>
        /// Raises before animation starts.
        /// </summary>
        [C1Description("C1Zoom.AnimationStarting", "Occurs before animation start.")]
        public event EventHandler<AnimationStartingEventArgs> AnimationStarting;
        /// <summary>
        /// Raises when animation is Starting.
        /// </summary>
        protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
        {
            if(AnimationStarting!=null)
            {
                AnimationStarting(this, e);
            }
        }
        /// <summary>
        /// Raises when animation is completed.
        /// </summary>
        [C1Description("C1Zoom.AnimationCompleted", "Occurs when animation is completed.")]
        public event EventHandler AnimationCompleted;
        /// <summary>
        /// Raises when animation is completed.
        /// </summary>
        protected virtual void OnAnimationCompleted(EventArgs e)
        {
            if(AnimationCompleted!=null)
            {
                AnimationCompleted(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1Zoom.ControlAutoShowing"/> event.
        /// </summary>
        /// <param name="e">An instance of <see cref="ControlAutoShowingEventArgs"/>.</param>
        protected virtual void OnControlAutoShowing(ControlAutoShowingEventArgs e)
        {
            if (ControlAutoShowing != null)
                ControlAutoShowing(this, e);
        }
        #endregion

        #region IZoomCustimzeEvents
        /// <summary>
        /// Routes processor callbacks to the protected virtual raisers so subclasses can intercept
        /// them.
        /// </summary>
        void IZoomCustimzeEvents.OnControlFontZooming(ControlFontZoomingEventArgs e)
        {
            this.OnControlFontZooming(e);
        }

        void IZoomCustimzeEvents.OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
        {
            this.OnControlBoundsZooming(e);
        }
        #endregion
    }
}
