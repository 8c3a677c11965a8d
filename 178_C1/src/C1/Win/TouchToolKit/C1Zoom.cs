/*
 * Binds touch zoom and scroll behaviour to one Form by forwarding nearly every setting to a
 * TouchZoomHost that the constructor creates, alongside a ControlBarManager, a FullScreenHandler
 * and, when KeepAspectRatio is on, an AspectRatioLocker. The Target setter is the central path: it
 * detaches the host, control bars and full-screen handler from the old form and unhooks its Load
 * and Disposed events, then registers the new form with C1ApplicationZoom and hooks those events
 * again. In the designer, siting the component on a root Form sets Target, and a second C1Zoom or
 * a C1ZoomPanel in the control chain is rejected. Host notifications and IZoomHost callbacks are
 * re-raised as this component's public events through virtual On* methods. Dispose sets a flag
 * before clearing Target, so the teardown knows it comes from disposal.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using C1.Win.Design;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
  /// <summary>
  /// Allows users to zoom controls on a form by multi-touch gesture.
  /// </summary>
  [C1Description("C1Zoom", "Allows users to zoom controls on a form by multi-touch gesture.")]
  [DefaultProperty("MaxZoomFactor")]
  [DefaultEvent("ZoomFactorChanged")]
  [Designer("C1.Win.Design.C1ComponentDesigner, C1.Win.Design.6, Version=" + C1.Util.Licensing.VersionInfo.AssemblyVersion)]
  [ToolboxBitmap(typeof(C1Zoom), "Zoom.png")]
  [ToolboxItem(true)]
  [ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Prevent)]
  [__NotSupportGcResize]
  public partial class C1Zoom : Component, IZoomHost
  {
    /// <summary>
    /// The bound form, or null. At runtime it changes only through the Target setter, which also
    /// keeps the event subscriptions and registration in step with it.
    /// </summary>
    private Form _form;
    /// <summary>
    /// The engine behind every zoom, scroll and appearance property. It is created once in the
    /// constructor and is not replaced anywhere in this class.
    /// </summary>
    private TouchZoomHost _coreImp;
    /// <summary>
    /// Its presence is the KeepAspectRatio flag: null means off. It is created and disposed only by
    /// that property.
    /// </summary>
    private AspectRatioLocker _keepAspectRatioImp;
    /// <summary>
    /// Detached on every Target change and never re-attached in this class. It supplies the list
    /// exposed as ControlBars.
    /// </summary>
    private ControlBarManager _controlBars;
    /// <summary>
    /// Receives a null form on every Target change. Its Mode is the backing value of
    /// FullScreenMode.
    /// </summary>
    private FullScreenHandler _fullScreenZoom;

    #region Ctor
    /// <summary>
    /// Initializes a new instance of the <see cref="C1Zoom"/> class.
    /// </summary>
    public C1Zoom()
    {
      // License validation runs before any helper is built.
      C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Zoom), this);

      _coreImp = new TouchZoomHost();
      // The host is given this component as its options source.
      _coreImp.ZoomOptions = this;
      // Field initializers run before this body, so the ZoomTargets list is already non-null when
      // it is passed here.
      _coreImp.SetZoomTargets(ZoomTargets);
      // Each host notification goes to a private handler below, which raises the matching public
      // event through its On* method.
      _coreImp.AddZoomChanged(_coreImp_ZoomFactorChanged);
      _coreImp.AddAnimationStarting(_coreImp_AnimationStarting);
      _coreImp.AddAnimationCompleted(_coreImp_AnimationCompleted);
      _coreImp.AddManipulationStarting(_coreImp_ManipulationStarting);

      _coreImp.AddControlAutoShowing(_coreImp_ControlAutoShowing);

      // These two helpers start unbound. The Target setter is what links them to a form.
      _controlBars = new ControlBarManager();
      _fullScreenZoom = new FullScreenHandler();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1Zoom"/> class and adds it to the specified <see cref="IContainer"/>.
    /// </summary>
    public C1Zoom(IContainer container)
      : this()
    {
      // The chained constructor finishes all setup before the container takes the component.
      // Disposing the container later disposes this component through Dispose(true).
      container.Add(this);
    }
    #endregion

    #region Target (Property)
    /// <summary>
    /// Gets or sets the form that bind to current component.
    /// </summary>
    [DefaultValue(null)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]  // serialize form1.Target = this;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Form Target
    {
      get { return _form; }
      set
      {
        // In design mode only the reference is stored. No detach, registration, event hookup or
        // duplicate check happens, so the form being designed is never attached to the host.
        if (DesignUtil.IsInDesignMode())
        {
          _form = value;
          return;
        }

        // Assigning the form that is already bound does nothing.
        if (value != _form)
        {
          // Teardown runs on every change, including a change to null. The current _disposed flag
          // is passed along, and it is true when this path is reached from Dispose.
          _coreImp.AttachContent(null, _disposed);
          _controlBars.Detach();
          _fullScreenZoom.SetForm(null);

          if (_form != null)
          {
            // Unhooking before _form is replaced means a later Load or Disposed from the old form
            // no longer reaches this component.
            _form.Load -= _form_Load;
            _form.Disposed -= _form_Disposed;
            C1ApplicationZoom.DetachForm(_form);
          }
          _form = value;
          if (_form != null)
          {       
            // A form may carry only one zoom component. It also cannot contain a C1ZoomPanel in
            // its control chain. Either case raises InvalidOperationException with a localized
            // message, and by then _form already holds the new value.
            if (C1ApplicationZoom.HasZoom(_form))
              throw new InvalidOperationException(Strings.GcZoomHasGcZoom);
            if (Common.CommonHelpers.IsControlInChain(_form, typeof(C1ZoomPanel)))
              throw new InvalidOperationException(Strings.GcZoomHasGcZoomPanel);

            // Registration comes before the load handler runs. Because of that order, a second
            // component targeting the same form is caught by HasZoom above.
            C1ApplicationZoom.RegisterZoom(_form, this);
            // A form already in Application.OpenForms has been shown, so the load handler is
            // called directly instead of waiting for the Load event. For example, setting Target
            // from a button click on a visible form takes this path.
            if (IsFormAdded(_form))
              _form_Load(_form, EventArgs.Empty);

            _form.Load += _form_Load;
            _form.Disposed += _form_Disposed;

            // A locker created while no form was bound gets attached here. KeepAspectRatio itself
            // attaches only to whatever _form is when the property is turned on.
            if (_keepAspectRatioImp != null)
              _keepAspectRatioImp.AttachForm(_form);
          }
        }
      }
    }

    /// <summary>
    /// Disposal of the bound form runs the full detach path of the Target setter, including
    /// unregistering the form from C1ApplicationZoom.
    /// </summary>
    private void _form_Disposed(object sender, EventArgs e)
    {
      if (_form != null)
        Target = null;
    }

    /// <summary>
    /// Compares the given form by reference against each entry of Application.OpenForms. A form
    /// that was never shown or has been closed is not in that collection, so the result is false.
    /// </summary>
    private bool IsFormAdded(Form form)
    {
      FormCollection forms = Application.OpenForms;
      for (int i = 0; i < forms.Count; i++)
      {
        if (forms[i] == form)
          return true;
      }
      return false;
    }
    #endregion

    #region ZoomTargets
    /// <summary>
    /// The single list behind ZoomTargets, handed to the host in the constructor.
    /// </summary>
    private List<Control> _zoomTargets = new List<Control>();

    /// <summary>
    /// There is no setter. Callers change the list's contents, and the designer does not serialize
    /// it.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<Control> ZoomTargets
    {
      get { return _zoomTargets; }
    }
    #endregion

    #region Site
    override public ISite Site
    {
      get { return base.Site; }
      set
      {
        // The base site is set first, so that on rejection the catch block can remove the
        // component through value.Container.
        base.Site = value; // Sited.
        if (value != null)
        {
          // Without a designer host (runtime siting) nothing else happens here.
          IDesignerHost host = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
          if (host != null)
          {
            try
            {
              Form form = host.RootComponent as Form;
              if (form != null)
              {
                // see if there is a C1Zoom on the form already (running from code or previously loaded in non-creation mode)
                if (!host.Loading)
                {
                  // Scans every component in the container and throws when any of them is a
                  // C1Zoom. This scan is skipped while the designer is loading.
                  int count = value.Container.Components.Count;
                  for (int i = 0; i < count; ++i)
                  {
                    if (value.Container.Components[i] is C1Zoom)
                      throw new InvalidOperationException(Strings.GcZoomHasGcZoom);
                  }
                }                
                if (Common.CommonHelpers.IsControlInChain(form, typeof(C1ZoomPanel)))
                  throw new InvalidOperationException(Strings.GcZoomHasGcZoomPanel);
                // This goes through the Target setter, which in design mode only stores the form.
                Target = form;
              }
              else
              {
                // A root component that is not a Form, such as a UserControl being designed, is
                // rejected.
                throw new InvalidOperationException(Strings.AddToNonForm);
              }
            }
            catch (InvalidOperationException)
            {
              // error if no form, or if more than one form
              value.Container.Remove(this);
              throw;
            }
          }
        }
      }
    }
    #endregion

    #region ZoomPreviewMode
    [DefaultValue(ZoomPreviewMode.Bitmap)]
    [C1Category("Appearance")]
    [C1Description("C1Zoom.ZoomPreviewMode", "Identifies the mode that determines how to preview the form when gesture zooming.")]
    public ZoomPreviewMode ZoomPreviewMode
    {
      get { return _coreImp.PreviewMode; }
      set { _coreImp.PreviewMode = value; }
    }
    #endregion

    #region AlternativeContentSettings
    /// <summary>
    /// The settings object is owned by the host and has no setter. The designer serializes its
    /// contents instead of replacing it.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [C1Category("Appearance")]
    [C1Description("C1Zoom.AlternativeContentSettings", "Indicates how to display zoom factor when gesture zooming.")]
    public AlternativeContentSettings AlternativeContentSettings
    {
      get { return _coreImp.AlternativeContent; }
    }
    #endregion

    #region AllowPinchZoom
    [DefaultValue(true)]
    [C1Description("C1Zoom.AllowPinchZoom", "Indicates whether the form can perform gesture zoom.")]
    [C1Category("Behavior")]
    public bool AllowPinchZoom
    {
      get { return _coreImp.ZoomEnabled; }
      set { _coreImp.ZoomEnabled = value; }
    }
    #endregion

    #region MaxZoomFactor
    [TypeConverter(typeof(DefaultScaleProvider))]
    [DefaultValue(4f)]
    [C1Category("Layout")]
    [C1Description("C1Zoom.MaxZoomFactor", "Specifies the maximum zoom factor of the form.")]
    public float MaxZoomFactor
    {
      get { return _coreImp.MaxZoom; }
      set
      {
        // The range is inclusive: 1 and 4 are accepted, while 0.5 or 4.5 throw. The current
        // ZoomFactor is not checked against the new maximum here.
        if (value > 4f || value < 1f)
          throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("MaxZoomFactor", value, 1f, 4f, true);
        _coreImp.MaxZoom = value;
      }
    }
    #endregion

    #region KeepAspectRatio
    [DefaultValue(false)]
    [C1Category("Layout")]
    [C1Description("C1Zoom.KeepAspectRatio", "Indicates whether to keep aspect ratio when resize the form.")]
    public bool KeepAspectRatio
    {
      get
      {
        return _keepAspectRatioImp != null;
      }
      set
      {
        // Only a real toggle acts. Setting true twice keeps the first locker, and setting false
        // twice does not dispose again.
        if(value != KeepAspectRatio)
        {
          if(value)
          {
            _keepAspectRatioImp = new AspectRatioLocker();
            // At runtime the locker is attached immediately. _form may still be null here, and the
            // Target setter attaches the locker again once a form is assigned.
            if (!DesignUtil.IsInDesignMode())
              _keepAspectRatioImp.AttachForm(_form);
          }
          else
          {
            // Dispose comes before nulling, and after nulling the getter reports false.
            _keepAspectRatioImp.Dispose();
            _keepAspectRatioImp = null;
          }
        }
      }
    }
    #endregion

    #region ZoomSnapPoints
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
    [MergableProperty(false)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.ZoomSnapPoints", "When zoom ending, the result zoom factor will try to snap to a value in this property.")]
    public List<float> ZoomSnapPoints
    {
      // There is no setter. The designer collection editor edits the host's snap levels through
      // the returned list.
      get { return _coreImp.SnapZoomLevels; }
    }
    #endregion

    #region ZoomSnapDistance
    [TypeConverter(typeof(NearOneScaleProvider))]
    [DefaultValue(0.05f)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.ZoomSnapDistance", "Specifies the minimum distance that can cause current zoom factor snap to a zoom factor in ZoomSnapPoints.")]
    public float ZoomSnapDistance
    {
      get { return _coreImp.SnapThreshold; }
      set
      {
        // The range is exclusive: 0 and 4 throw, while the default 0.05 and a value like 3.99 are
        // accepted.
        if (value <= 0f || value >= 4f)
          throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomSnapDistance", value, 0f, 4f, false);
        _coreImp.SnapThreshold = value;
      }
    }
    #endregion

    #region ZoomFactor
    [TypeConverter(typeof(DefaultScaleProvider))]
    [DefaultValue(1f)]
    [C1Category("Layout")]
    [C1Description("C1Zoom.ZoomFactor", "Specifies the zoom factor of the form.")]
    public float ZoomFactor
    {
      get { return _coreImp.CurrentZoom; }
      // Goes through SetZoomFactor without animation, so the same range check applies.
      set { SetZoomFactor(value); }
    }
    #endregion

    #region BoundaryFeedbackMode
    [DefaultValue(BoundaryFeedbackMode.Split)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.BoundaryFeedbackMode", "Specifies how to show visual feedback when scroll reach end point.")]
    public BoundaryFeedbackMode BoundaryFeedbackMode
    {
      get { return _coreImp.BoundaryFeedback; }
      set { _coreImp.BoundaryFeedback = value; }
    }
    #endregion

    #region Controls
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Control.ControlCollection Controls
    {
      get
      {
        // Prefers the host's content controls. It falls back to the form's Controls and returns
        // null when neither exists.
        Control.ControlCollection controls = _coreImp.ContentControls;
        if (controls != null)
          return controls;

        if (_form != null)
          return _form.Controls;
        return null;
      }
    }
    #endregion

    #region AllowPanScroll
    [DefaultValue(true)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.AllowPanScroll", "Indicates whether the form can perform pan gesture.")]
    public bool AllowPanScroll
    {
      get { return _coreImp.ScrollEnabled; }
      set { _coreImp.ScrollEnabled = value; }
    }
    #endregion

    #region ScrollLocation
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Point ScrollLocation
    {
      get { return _coreImp.ContentLocation; }
      // Goes through SetScrollLocation without animation. No range check is made here.
      set { SetScrollLocation(value); }
    }
    #endregion

    #region ControlBars
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)] 
    [C1Category("Misc")]
    [C1Description("C1Zoom.ControlBars", "Indicates the collection of ControlBars contained within the GcZoom.")]
    public List<ControlBar> ControlBars
    {
      get
      {
        return _controlBars.ControlBars;
      }
    }
    #endregion

    #region IsHorizontalRailEnabled
    [DefaultValue(true)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.IsHorizontalRailEnabled", "Specifies whether the scroll rail is enabled for the horizontal axis.")]
    public bool IsHorizontalRailEnabled
    {
      get { return _coreImp.HorizontalRails; }
      set { _coreImp.HorizontalRails = value; }
    }
    #endregion

    #region IsVerticalRailEnabled
    [DefaultValue(true)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.IsVerticalRailEnabled", "Specifies whether the scroll rail is enabled for the vertical axis.")]
    public bool IsVerticalRailEnabled
    {
      get { return _coreImp.VerticalRails; }
      set { _coreImp.VerticalRails = value; }
    }
    #endregion

    #region AllowZoomByResize
    [DefaultValue(true)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.AllowZoomByResize", "Indicates whether zoom form when resizing form.")]
    public bool AllowZoomByResize
    {
      get { return _coreImp.ScrollRestricted; }
      set { _coreImp.ScrollRestricted = value; }
    }
    #endregion

    #region AllowResizeByZoom
    [DefaultValue(false)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.AllowResizeByZoom", "Indicates whether resize form when zooming form.")]
    public bool AllowResizeByZoom
    {
      get { return _coreImp.CenterWhenSmaller; }
      set { _coreImp.CenterWhenSmaller = value; }
    }
    #endregion

    #region ZoomPolicies
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,C1.Win.C1TouchToolKit.4.5.2, Version=" + C1.Util.Licensing.VersionInfo.AssemblyVersion + ", Culture=neutral, PublicKeyToken=" + C1.Util.Licensing.VersionInfo.PublicKey, typeof(UITypeEditor))]
    [MergableProperty(false)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.ZoomPolicies", "Indicates the custom zoom policies for GcZoom.")]
    public List<ZoomPolicy> ZoomPolicies
    {
      // User-defined policies, as opposed to the host's built-in ones exposed by
      // DefaultZoomPolicies.
      get { return _coreImp.PolicyProvider.Policies; }
    }
    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
    {
      // AsReadOnly wraps the host's list without copying. Callers cannot add or remove items, but
      // they still see later changes to the list.
      get { return _coreImp.PolicyCollection.AsReadOnly(); }
    }
    #endregion

    #region IsPanWindowShown
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsPanWindowShown
    {
      get { return _coreImp.IsPopupShowing; }
    }
    #endregion

    #region ScrollIndicatorMode
    [DefaultValue(ScrollIndicatorMode.ScrollIndicator)]
    [C1Category("Layout")]
    [C1Description("C1Zoom.ScrollIndicatorMode", "Specifies which mode to indicate current scroll location.")]
    public ScrollIndicatorMode ScrollIndicatorMode
    {
      get { return _coreImp.IndicatorMode; }
      set { _coreImp.IndicatorMode = value; }
    }
    #endregion

    #region AutoShowControl
    [DefaultValue(false)]
    [C1Category("Layout")]
    [C1Description("C1Zoom.AutoShowControl", "Indicates whether the form can auto show current control when touch keyboard show or control get focus.")]
    public bool AutoShowControl
    {
      get { return _coreImp.AutoShowEnabled; }
      set { _coreImp.AutoShowEnabled = value; }
    }
    #endregion

    #region InnerPanel
    [Browsable(false)]
    public Panel InnerPanel
    {
      get { return _coreImp.GetZoomContent(); }
    }
    #endregion

    #region BackColor
    [DefaultValue(typeof(Color), "")]
    [C1Category("Appearance")]
    [C1Description("C1Zoom.BackColor", "The background color of blank areas in Form when to zoom and scroll.")]
    public Color BackColor
    {
      get
      {
        return _coreImp.IndicatorColor;
      }
      set
      {
        // Only Color.Transparent is rejected. Color.Empty, the default, is accepted.
        if (value == Color.Transparent)
          throw new ArgumentException(Strings.BackColor);
        _coreImp.IndicatorColor = value;
      }
    }
    #endregion

    #region BackgroundImage
    [DefaultValue(null)]
    [C1Category("Appearance")]
    [C1Description("C1Zoom.BackgroundImage", "The background image used for blank areas in Form when to zoom and scroll.")]
    public Image BackgroundImage
    {
      get { return _coreImp.IndicatorImage; }
      set { _coreImp.IndicatorImage = value; }
    }
    #endregion

    #region BackgroundImageLayout
    [DefaultValue(ImageLayout.Tile)]
    [C1Category("Appearance")]
    [C1Description("C1Zoom.BackgroundImageLayout", "The background image layout used for blank areas in Form when to zoom and scroll.")]
    public ImageLayout BackgroundImageLayout
    {
      get { return _coreImp.IndicatorImageLayout; }
      set { _coreImp.IndicatorImageLayout = value; }
    }
    #endregion

    #region FullScreenMode
    [DefaultValue(FullScreenMode.None)]
    [C1Category("Layout")]
    [C1Description("C1Zoom.FullScreenMode", "Specifies which full screen mode used by owner form.")]
    public FullScreenMode FullScreenMode
    {
      get { return _fullScreenZoom.Mode; }
      set
      {
        // Nothing happens unless the mode changes. Both the handler's Mode and the host's
        // FullScreenBehavior are updated between PauseBinding and ResumeBinding.
        if (_fullScreenZoom.Mode != value)
        {
          _coreImp.PauseBinding();

          _fullScreenZoom.Mode = value;
          _coreImp.FullScreenBehavior = value;

          _coreImp.ResumeBinding();
        }
      }
    }
    #endregion

    #region AllowDoubleTapZoom
    [DefaultValue(false)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.AllowDoubleTapZoom", "Indicates whether allow double tap to zoom.")]
    public bool AllowDoubleTapZoom
    {
      get { return _coreImp.DoubleTapZoomEnabled; }
      set { _coreImp.DoubleTapZoomEnabled = value; }
    }
    #endregion

    #region AllowMouseWheelZoom
    [DefaultValue(false)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.AllowMouseWheelZoom", "Indicates whether allow user to zoom by mouse wheel.")]
    public bool AllowMouseWheelZoom
    {
      get { return _coreImp.CtrlWheelZoomEnabled; }
      set { _coreImp.CtrlWheelZoomEnabled = value; }
    }
    #endregion

    #region AllowMouseWheelScroll
    [DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel)]
    [C1Category("Behavior")]
    [C1Description("C1Zoom.AllowMouseWheelScroll", "Indicates whether allow user to scroll by mouse wheel.")]
    public MouseWheelScrollMode AllowMouseWheelScroll
    {
      get { return _coreImp.MouseWheelMode; }
      set { _coreImp.MouseWheelMode = value; }
    }
    #endregion

    #region InnerPanelLayoutMode
    [DefaultValue(InnerPanelLayoutMode.None)]
    [C1Category("Layout")]
    [C1Description("C1Zoom.InnerPanelLayoutMode", "Specifies the layout of InnerPanel after enlarge form.")]
    public InnerPanelLayoutMode InnerPanelLayoutMode
    {
      get { return _coreImp.LayoutMode; }
      set { _coreImp.LayoutMode = value; }
    }
    #endregion

    #region PanWindow
    internal OverviewForm PanWindow
    {
      get { return _coreImp.PopupForm; }
    }
    #endregion

    /// <summary>
    /// Each overload passes null for any of start position, size and location it does not take. For
    /// example, ShowPanWindow(location) calls ShowPopup(null, null, location).
    /// </summary>
    public Form ShowPanWindow()
    {
      return _coreImp.ShowPopup(null, null, null);
    }

    public Form ShowPanWindow(FormStartPosition startPosition)
    {
      return _coreImp.ShowPopup(startPosition, null, null);
    }

    public Form ShowPanWindow(FormStartPosition startPosition, Size size)
    {
      return _coreImp.ShowPopup(startPosition, size, null);
    }

    public Form ShowPanWindow(Point location)
    {
      return _coreImp.ShowPopup(null, null, location);
    }

    public Form ShowPanWindow(Point location, Size size)
    {
      return _coreImp.ShowPopup(null, size, location);
    }

    public void ClosePanWindow()
    {
      _coreImp.ClosePopup();
    }

    public Rectangle GetDisplayRectangle(Control control)
    {
      // A null control returns an empty rectangle without consulting the host.
      if (control == null)
        return new Rectangle(0,0,0,0);

      return _coreImp.GetAutoShowBounds(control);
    }

    public void SetZoomFactor(float zoomFactor, bool useAnimation = false)
    {
      // The upper bound is the current MaxZoomFactor. With MaxZoomFactor at 2, a value of 3 throws
      // while 1.5 is accepted.
      if (zoomFactor > MaxZoomFactor || zoomFactor < 1f)
        throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomFactor", zoomFactor, 1f, MaxZoomFactor, true);
      
      // An equal value skips ZoomTo, so no zoom or animation is requested for a no-op change.
      if (zoomFactor != _coreImp.CurrentZoom)
        _coreImp.ZoomTo(zoomFactor, useAnimation);
    }

    public void SetScrollLocation(Point scrollLocation, bool useAnimation = false)
    {
      _coreImp.MoveTo(scrollLocation, useAnimation);
    }

    /// <summary>
    /// BeginAddControls and EndAddControls map to the host's EnterFullScreen and ExitFullScreen, in
    /// that order.
    /// </summary>
    public void BeginAddControls()
    {
      _coreImp.EnterFullScreen();
    }

    public void EndAddControls()
    {
      _coreImp.ExitFullScreen();
    }

    #region Core event handlers
    /// <summary>
    /// Re-raised through the virtual method, with this component as sender rather than the host. A
    /// subclass that overrides OnZoomFactorChanged therefore sees every host change.
    /// </summary>
    private void _coreImp_ZoomFactorChanged(object sender, EventArgs e)
    {
      OnZoomFactorChanged(e);
    }

    private void _coreImp_ManipulationStarting(object sender, ZoomManipulationStartingEventArgs e)
    {
      OnManipulationStarting(e);
    }

    private void _coreImp_ControlAutoShowing(object sender, ControlAutoShowingEventArgs e)
    {
      OnControlAutoShowing(e);
    }

    private void _coreImp_AnimationStarting(object sender, AnimationStartingEventArgs e)
    {
      OnAnimationStarting(e);
    }

    private void _coreImp_AnimationCompleted(object sender, EventArgs e)
    {
      OnAnimationCompleted(e);
    }
    #endregion

    #region IZoomHost
    /// <summary>
    /// Explicit interface implementation, reachable only through an IZoomHost reference. Both
    /// overloads are re-raised as public events.
    /// </summary>
    void IZoomHost.OnControlZooming(ControlFontZoomingEventArgs e)
    {
      OnControlFontZooming(e);
    }
    void IZoomHost.OnControlZooming(ControlBoundsZoomingEventArgs e)
    {
      OnControlBoundsZooming(e);
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Set at the start of Dispose and never reset. It is passed to the host's AttachContent during
    /// the Target teardown.
    /// </summary>
    private bool _disposed = false;
    protected override void Dispose(bool disposing)
    {
      // Set before the Target reset below, so the teardown in the setter passes true to the host.
      _disposed = true;

      // Base disposal removes the component from its container and raises Disposed before the form
      // is released.
      base.Dispose(disposing);

      if (disposing)
      {
        // Runs only for explicit disposal. On the finalizer path (disposing false) the form and
        // its event subscriptions are left alone.
        if(_form != null)
          Target = null;
      }
    }
    #endregion

    /// <summary>
    /// Shows an About dialog box displaying licensing information.
    /// </summary>
    public void AboutBox()
    {
      C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
    }

    #region Events
    [C1Description("C1Zoom.ZoomFactorChanged", "Occurs when the value of the ZoomFactor property changes.")]
    public event EventHandler ZoomFactorChanged;

    protected virtual void OnZoomFactorChanged(EventArgs e)
    {
      // With no subscribers nothing is raised. The other On* methods below follow the same
      // null-check-then-invoke pattern.
      if (ZoomFactorChanged != null)
        ZoomFactorChanged(this, e);
    }

    [C1Description("C1Zoom.ControlBoundsZooming", "Occurs before GcZoom start zoom the target control's bounds.")]
    public event EventHandler<ControlBoundsZoomingEventArgs> ControlBoundsZooming;

    protected virtual void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
    {
      if (ControlBoundsZooming != null)
        ControlBoundsZooming(this, e);
    }

    [C1Description("C1Zoom.ControlFontZooming", "Occurs before GcZoom start zoom the target control's font.")]
    public event EventHandler<ControlFontZoomingEventArgs> ControlFontZooming;

    protected virtual void OnControlFontZooming(ControlFontZoomingEventArgs e)
    {
      if (ControlFontZooming != null)
        ControlFontZooming(this, e);
    }

    [C1Description("C1Zoom.ManipulationStarting", "Occurs when the manipulation processor is first created.")]
    public event EventHandler<ZoomManipulationStartingEventArgs> ManipulationStarting;

    /// <summary>
    /// Also callable from inside the assembly, unlike the other On* methods, which are only
    /// protected.
    /// </summary>
    protected internal virtual void OnManipulationStarting(ZoomManipulationStartingEventArgs e)
    {
      if (ManipulationStarting != null)
        ManipulationStarting(this, e);
    }

    [C1Description("C1Zoom.ControlAutoShowing", "Occurs before GcZoom start show the target control.")]
    public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;

    protected virtual void OnControlAutoShowing(ControlAutoShowingEventArgs e)
    {
      if (ControlAutoShowing != null)
        ControlAutoShowing(this, e);
    }

    [C1Description("C1Zoom.AnimationStarting", "Occurs before animation start.")]
    public event EventHandler<AnimationStartingEventArgs> AnimationStarting;

    protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
    {
      if (AnimationStarting != null)
        AnimationStarting(this, e);
    }

    [C1Description("C1Zoom.AnimationCompleted", "Occurs when animation is completed.")]
    public event EventHandler AnimationCompleted;

    protected virtual void OnAnimationCompleted(EventArgs e)
    {
      if (AnimationCompleted != null)
        AnimationCompleted(this, e);
    }
    #endregion
  }
}
