/*
 * Implements an expander: a content control whose header toggle button shows or hides its content,
 * with visual states driven by expansion, direction, icon alignment and the pointer, focus and
 * enabled state. The constructor wires pointer, focus and enabled events to the common state
 * group. OnApplyTemplate reads the ExpandButton and ExpandIcon parts, sets all four state groups
 * without transitions and hooks the button's Click. A click raises the cancellable
 * IsExpandedChanging before writing IsExpanded, whose change callback updates the Expansion state,
 * pushes the value back to the button and raises IsExpandedChanged. C1SlideContentControl scales
 * its measured size along one axis by a Slide fraction and clips while Slide is below 1.
 */
using System;
using System.ComponentModel;
using C1.CodeGeneration;
using C1.WinUI.Core;
using C1.Util.Licensing;
using System.Runtime.CompilerServices;
using Windows.Foundation;
using Windows.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using ContentControl = Microsoft.UI.Xaml.Controls.ContentControl;
using Control = Microsoft.UI.Xaml.Controls.Control;
using DataTemplate = Microsoft.UI.Xaml.DataTemplate;
using DependencyProperty = Microsoft.UI.Xaml.DependencyProperty;
using DependencyPropertyChangedEventArgs = Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs;
using HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment;
using Style = Microsoft.UI.Xaml.Style;
using VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment;

namespace C1.WinUI.Accordion
{
  /// <summary>
  /// Control to display content which has header. It provides user interface to show or hide content.
  /// </summary>
  [C1Control(GenerateCommonApi = true)]
  [C1TemplatePart(Name = "ExpandButton", Type = typeof(ExpanderButton))]
  [C1TemplatePart(Name = "ExpandIcon", Type = typeof(ContentControl))]
  [C1VisualState(Name = "IconLeft", GroupName = "IconAlignment", Condition = "ExpandIconAlignment == ExpanderIconAlignment.Left")]
  [C1VisualState(Name = "IconRight", GroupName = "IconAlignment")]
  [C1VisualState(Name = "Expanded", GroupName = "Expansion", Condition = "IsExpanded")]
  [C1VisualState(Name = "Collapsed", GroupName = "Expansion")]
  [C1VisualState(Name = "Up", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Up")]
  [C1VisualState(Name = "Down", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Down")]
  [C1VisualState(Name = "Left", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Left")]
  [C1VisualState(Name = "Right", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Right")]
  [TemplatePart(Name = "ExpandButton", Type = typeof(ExpanderButton))]
  [TemplatePart(Name = "ExpandIcon", Type = typeof(ContentControl))]
  [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "IconLeft", GroupName = "IconAlignmentStates")]
  [TemplateVisualState(Name = "IconRight", GroupName = "IconAlignmentStates")]
  [TemplateVisualState(Name = "Expanded", GroupName = "ExpansionStates")]
  [TemplateVisualState(Name = "Collapsed", GroupName = "ExpansionStates")]
  [TemplateVisualState(Name = "Up", GroupName = "DirectionStates")]
  [TemplateVisualState(Name = "Down", GroupName = "DirectionStates")]
  [TemplateVisualState(Name = "Left", GroupName = "DirectionStates")]
  [TemplateVisualState(Name = "Right", GroupName = "DirectionStates")]
  public class C1Expander : ContentControl, IDependencyObject, IComponent, IDisposable
  {
    [C1DependencyProperty(OnChangedNeedsValues = true, OnChangedEvent = true)]
    private bool _isExpanded;
    // The initial value true matches the default registered for IsExpandableProperty, and the
    // ChevronDown and Right initializers below likewise match their registrations.
    [C1DependencyProperty]
    private bool _isExpandable = true;
    [C1DependencyProperty]
    private ExpandDirection _expandDirection;
    [C1DependencyProperty]
    private Style? _expandIconStyle;
    [C1DependencyProperty]
    private DataTemplate _expandIconTemplate = C1IconTemplate.ChevronDown;
    [C1DependencyProperty]
    private object? _header;
    [C1DependencyProperty]
    private DataTemplate? _headerTemplate;
    [C1DependencyProperty]
    private Style? _headerStyle;
    [C1DependencyProperty]
    private ExpanderIconAlignment _expandIconAlignment = ExpanderIconAlignment.Right;
    [C1DependencyProperty]
    private Brush? _mouseOverBrush;
    [C1DependencyProperty]
    private Brush? _focusBrush;
    [C1DependencyProperty]
    private Brush? _disabledBrush;
    [C1DependencyProperty]
    private Brush? _expandedBackground;

    public C1Expander()
    {
      Theme = ThemeEx.ForContext(this);

      // The framework looks up the default style keyed on this type, so the template that supplies
      // the ExpandButton and ExpandIcon parts comes from the style for C1Expander rather than from
      // ContentControl.
      DefaultStyleKey = typeof(C1Expander);

      // Each handler updates its flag first and then re-evaluates the whole CommonStates group, so
      // the priority in ChangeVisualStateCommon decides the result; for example, the pointer
      // leaving while the control has focus keeps the Focused state.
      IsEnabledChanged += delegate { ChangeVisualStateCommon(true); };
      PointerEntered += (s, e) =>
      {
        IsMouseOver = true;
        ChangeVisualStateCommon(true);
      };
      PointerExited += (s, e) =>
      {
        IsMouseOver = false;
        ChangeVisualStateCommon(true);
      };
      GotFocus += (s, e) =>
      {
        IsFocused = true;
        ChangeVisualStateCommon(true);
      };
      LostFocus += (s, e) =>
      {
        IsFocused = false;
        ChangeVisualStateCommon(true);
      };

      InitializeModel();
    }

    // Treats the button's IsChecked as the requested new value and lets IsExpandedChanging veto
    // it. Nothing happens when IsExpandable is false or IsChecked is null.
    private void OnExpandButtonClick(object sender, RoutedEventArgs e)
    {
      if (IsExpandable && _elementExpandButton.IsChecked.HasValue)
      {
        bool isExpanded = _elementExpandButton.IsChecked.Value;
        PropertyChangingEventArgs<bool> args = new PropertyChangingEventArgs<bool>
        {
          OldValue = IsExpanded,
          NewValue = isExpanded
        };
        // A handler that sets Cancel stops the change; for example, with OldValue false and
        // NewValue true, a cancelled click leaves IsExpanded false.
        IsExpandedChanging?.Invoke(this, args);
        if (!args.Cancel)
        {
          // Writing the property runs its change callback, which raises IsExpandedChanged and
          // writes the same value back into IsChecked.
          IsExpanded = isExpanded;
        }
        else
        {
          // Resets the button to the unchanged property value so the toggle's checked look does
          // not disagree with IsExpanded after a veto.
          _elementExpandButton.IsChecked = IsExpanded;
        }
      }
    }
    /// <summary>
    /// Occurs when IsExpanded property value is changing.
    /// </summary>
    public event EventHandler<PropertyChangingEventArgs<bool>>? IsExpandedChanging;
    // Template parts; both stay null until OnApplyTemplate and stay null when the template lacks
    // the named part or it has another type, because of the as casts.
    ContentControl _elementExpandIcon;
    ExpanderButton _elementExpandButton;
    // initialization state
    private bool IsUIInitialized { get; set; }
    internal ThemeEx Theme { get; set; }

    // On a repeated template application FinalizeUI unhooks the previous button before the new
    // parts are fetched; only the first application validates the license. The states are set with
    // useTransitions false so the initial look appears without animation, and InitializeUI then
    // hooks the new button.
    protected override void OnApplyTemplate()
    {
      if (IsUIInitialized)
      { FinalizeUI(); }
      else
      { LicenseHelper.Validate(typeof(C1Expander), this); }
      base.OnApplyTemplate();
      IsUIInitialized = true;

      // FinalizeUI has already run on the old button at this point, which is why the field is
      // overwritten only now.
      _elementExpandButton = GetTemplateChild("ExpandButton") as ExpanderButton;
      _elementExpandIcon = GetTemplateChild("ExpandIcon") as ContentControl;
      ChangeVisualStateCommon(false);
      ChangeVisualStateIconAlignment(false);
      ChangeVisualStateExpansion(false);
      ChangeVisualStateDirection(false);

      // InitializeUI also sets the icon alignment state again, this time with transitions.
      InitializeUI();
    }

    public bool IsDisposed { get; private set; }
    public ISite? Site { get; set; }

    public event EventHandler? Disposed;

    // Unhooks the button only if a template was applied and leaves the pointer and focus handlers
    // attached. A repeated call skips FinalizeUI but still sets IsDisposed and raises Disposed
    // again.
    public void Dispose()
    {
      if (IsUIInitialized)
      {
        FinalizeUI();
        IsUIInitialized = false;
      }
      IsDisposed = true;
      Disposed?.Invoke(this, new EventArgs());
    }

    #region Model

    private void InitializeModel()
    {
    }

    #endregion Model

    #region UI

    // Copies the current IsExpanded into the button so a value set before the template was applied
    // is shown, and turns off the third state so IsChecked normally stays true or false for the
    // click handler.
    private void InitializeUI()
    {
      if (_elementExpandButton != null)
      {
        _elementExpandButton.IsChecked = IsExpanded;
        _elementExpandButton.IsThreeState = false;
        // Paired with the removal in FinalizeUI, which runs before any new template's parts
        // replace this button.
        _elementExpandButton.Click += OnExpandButtonClick;
      }
      OnExpandIconAlignmentChanged();
    }

    private void FinalizeUI()
    {
      if (_elementExpandButton != null)
        _elementExpandButton.Click -= OnExpandButtonClick;
    }

    #endregion UI
    /// <summary>
    /// Gets a value indicating a ContentControl has focus.
    /// </summary>
    public bool IsFocused { get; private set; }
    /// <summary>
    /// Gets a value indicating if the mouse is over this ContentControl.
    /// </summary>
    public bool IsMouseOver { get; private set; }
    /// <summary>
    /// Gets or sets a value indicating whether ContentControl is expanded.
    /// </summary>
    public bool IsExpanded
    {
      get { return (bool)GetValue(IsExpandedProperty); }
      set { SetValue(IsExpandedProperty, value); }
    }

    // Default false. In the change callback, OnIsExpandedChanged runs before IsExpandedChanged is
    // raised, so handlers of that event already see the Expansion state and the button updated.
    public static readonly DependencyProperty IsExpandedProperty =
        DependencyPropertyEx.Register<C1Expander, bool>(nameof(IsExpanded),
        false,
        null,
        (c, o, n) =>
        {
          c.OnIsExpandedChanged(o, n);
          c.IsExpandedChanged?.Invoke(c, new C1.WinUI.Core.PropertyChangedEventArgs<bool>
          {
            OldValue = o,
            NewValue = n
          });
        }, false);

    // Runs for every change, including ones made from code or a binding; those never raise
    // IsExpandedChanging, which only the button click path does.
    private void OnIsExpandedChanged(bool oldValue, bool newValue)
    {
      ChangeVisualStateExpansion(true);
      // Before the template is applied there is no button; InitializeUI syncs it later.
      if(_elementExpandButton != null)
      {
        _elementExpandButton.IsChecked = IsExpanded;
      }
    }
    /// <summary>
    /// Occurs when the value of the IsExpanded property changes.
    /// </summary>
    public event EventHandler<PropertyChangedEventArgs<bool>>? IsExpandedChanged;

    /// <summary>
    /// Gets or sets a value indicating whether Expander can be expanded or collapsed.
    /// </summary>
    /// <remarks>
    /// Default value of the property is <b>true</b>.
    /// </remarks>
    public bool IsExpandable
    {
      get { return (bool)GetValue(IsExpandableProperty); }
      set { SetValue(IsExpandableProperty, value); }
    }

    // The change callback is empty; the value is read only when the expand button is clicked, so
    // changing it has no visual effect by itself.
    public static readonly DependencyProperty IsExpandableProperty =
        DependencyPropertyEx.Register<C1Expander, bool>(nameof(IsExpandable),
        true,
        null,
        (c, o, n) =>
        { }, false);

    /// <summary>
    /// Gets or sets the direction that Expander expands.
    /// </summary>
    public ExpandDirection ExpandDirection
    {
      get { return (ExpandDirection)GetValue(ExpandDirectionProperty); }
      set { SetValue(ExpandDirectionProperty, value); }
    }

    // Default Down; each change moves the control into the matching Direction visual state with
    // transitions.
    public static readonly DependencyProperty ExpandDirectionProperty =
        DependencyPropertyEx.Register<C1Expander, ExpandDirection>(nameof(ExpandDirection),
        ExpandDirection.Down,
        null,
        (c, o, n) =>
        {
          c.OnExpandDirectionChanged();
        }, false);

    private void OnExpandDirectionChanged()
    {
      ChangeVisualStateDirection(true);
    }

    /// <summary>
    /// Gets or sets the style of the expand icon.
    /// </summary>
    public Style? ExpandIconStyle
    {
      get { return (Style)GetValue(ExpandIconStyleProperty); }
      set { SetValue(ExpandIconStyleProperty, value); }
    }

    public static readonly DependencyProperty ExpandIconStyleProperty =
        DependencyPropertyEx.Register<C1Expander, Style>(nameof(ExpandIconStyle),
        null,
        null,
        (c, o, n) =>
        { }, false);

    /// <summary>
    /// Gets or sets the DataTemplate for the expand button.
    /// </summary>
    public DataTemplate ExpandIconTemplate
    {
      get { return (DataTemplate)GetValue(ExpandIconTemplateProperty); }
      set { SetValue(ExpandIconTemplateProperty, value); }
    }

    public static readonly DependencyProperty ExpandIconTemplateProperty =
        DependencyPropertyEx.Register<C1Expander, DataTemplate>(nameof(ExpandIconTemplate),
        C1IconTemplate.ChevronDown,
        null,
        (c, o, n) =>
        { }, false);

    /// <summary>
    /// Gets or sets the contents of the Expander that is displayed next to ExpandIcon.
    /// </summary>
    public object? Header
    {
      get { return (object)GetValue(HeaderProperty); }
      set { SetValue(HeaderProperty, value); }
    }

    public static readonly DependencyProperty HeaderProperty =
        DependencyPropertyEx.Register<C1Expander, object>(nameof(Header),
        null,
        null,
        (c, o, n) =>
        { }, false);

    /// <summary>
    /// Gets or sets a DataTemplate that is used to display the Header.
    /// </summary>
    public DataTemplate? HeaderTemplate
    {
      get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
      set { SetValue(HeaderTemplateProperty, value); }
    }

    public static readonly DependencyProperty HeaderTemplateProperty =
        DependencyPropertyEx.Register<C1Expander, DataTemplate>(nameof(HeaderTemplate),
        null,
        null,
        (c, o, n) =>
        { }, false);

    /// <summary>
    /// Gets or sets the Style applied to the header.
    /// </summary>
    public Style? HeaderStyle
    {
      get { return (Style)GetValue(HeaderStyleProperty); }
      set { SetValue(HeaderStyleProperty, value); }
    }

    public static readonly DependencyProperty HeaderStyleProperty =
        DependencyPropertyEx.Register<C1Expander, Style>(nameof(HeaderStyle),
        null,
        null,
        (c, o, n) =>
        { }, false);

    /// <summary>
    /// Gets or sets the alignment of the expand icon.
    /// </summary>
    public ExpanderIconAlignment ExpandIconAlignment
    {
      get { return (ExpanderIconAlignment)GetValue(ExpandIconAlignmentProperty); }
      set { SetValue(ExpandIconAlignmentProperty, value); }
    }

    // Default Right; Left selects the IconLeft state and every other value selects IconRight.
    public static readonly DependencyProperty ExpandIconAlignmentProperty =
        DependencyPropertyEx.Register<C1Expander, ExpanderIconAlignment>(nameof(ExpandIconAlignment),
        ExpanderIconAlignment.Right,
        null,
        (c, o, n) =>
        {
          c.OnExpandIconAlignmentChanged();
        }, false);

    private void OnExpandIconAlignmentChanged()
    {
      ChangeVisualStateIconAlignment(true);
    }

    /// <summary>
    /// Gets or sets the background brush of the header when the mouse is over.
    /// </summary>
    public Brush? MouseOverBrush
    {
      get { return (Brush)GetValue(MouseOverBrushProperty); }
      set { SetValue(MouseOverBrushProperty, value); }
    }

    public static readonly DependencyProperty MouseOverBrushProperty =
        DependencyPropertyEx.Register<C1Expander, Brush>(nameof(MouseOverBrush),
        null,
        null,
        (c, o, n) =>
        { }, false);
    /// <summary>
    /// Gets or sets the background brush of the header when the Expander has keyboard focus.
    /// </summary>
    /// <remarks>
    /// This offers a visual indicator of focus to distinguish this state from the mouse over state.
    /// </remarks>
    public Brush? FocusBrush
    {
      get { return (Brush)GetValue(FocusBrushProperty); }
      set { SetValue(FocusBrushProperty, value); }
    }

    public static readonly DependencyProperty FocusBrushProperty =
        DependencyPropertyEx.Register<C1Expander, Brush>(nameof(FocusBrush),
        null,
        null,
        (c, o, n) =>
        { }, false);
    /// <summary>
    /// Gets or sets the background brush of the header when the Expander is disabled.
    /// </summary>
    public Brush? DisabledBrush
    {
      get { return (Brush)GetValue(DisabledBrushProperty); }
      set { SetValue(DisabledBrushProperty, value); }
    }

    public static readonly DependencyProperty DisabledBrushProperty =
        DependencyPropertyEx.Register<C1Expander, Brush>(nameof(DisabledBrush),
        null,
        null,
        (c, o, n) =>
        { }, false);
    /// <summary>
    /// Gets or sets the background brush of the Expander when it is in an expanded position.
    /// </summary>
    public Brush? ExpandedBackground
    {
      get { return (Brush)GetValue(ExpandedBackgroundProperty); }
      set { SetValue(ExpandedBackgroundProperty, value); }
    }

    public static readonly DependencyProperty ExpandedBackgroundProperty =
        DependencyPropertyEx.Register<C1Expander, Brush>(nameof(ExpandedBackground),
        null,
        null,
        (c, o, n) =>
        { }, false);

    // Priority order is Disabled, then Focused, then MouseOver, then Normal; a disabled control
    // that has focus and the pointer over it still shows Disabled.
    protected void ChangeVisualStateCommon(bool useTransitions)
    {
      if (!IsEnabled)
      {
        VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
      }
      else if (IsFocused)
      {
        VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
      }
      else if (IsMouseOver)
      {
        VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
      }
      else
      {
        VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
      }
    }

    // Only Left maps to IconLeft; any other alignment value falls to IconRight.
    protected void ChangeVisualStateIconAlignment(bool useTransitions)
    {
      if (ExpandIconAlignment == ExpanderIconAlignment.Left)
      {
        VisualStateManagerEx.GoToState(this, "IconLeft", useTransitions);
      }
      else
      {
        VisualStateManagerEx.GoToState(this, "IconRight", useTransitions);
      }
    }

    // The Expansion group has exactly two states, chosen from the current IsExpanded value.
    protected void ChangeVisualStateExpansion(bool useTransitions)
    {
      if (IsExpanded == true)
      {
        VisualStateManagerEx.GoToState(this, "Expanded", useTransitions);
      }
      else
      {
        VisualStateManagerEx.GoToState(this, "Collapsed", useTransitions);
      }
    }

    // Maps each of the four directions to the state of the same name; any other value leaves the
    // Direction group where it was.
    protected void ChangeVisualStateDirection(bool useTransitions)
    {
      if (ExpandDirection == ExpandDirection.Up)
      {
        VisualStateManagerEx.GoToState(this, "Up", useTransitions);
      }
      else if (ExpandDirection == ExpandDirection.Down)
      {
        VisualStateManagerEx.GoToState(this, "Down", useTransitions);
      }
      else if (ExpandDirection == ExpandDirection.Left)
      {
        VisualStateManagerEx.GoToState(this, "Left", useTransitions);
      }
      else if (ExpandDirection == ExpandDirection.Right)
      {
        VisualStateManagerEx.GoToState(this, "Right", useTransitions);
      }
    }
  }
  /// <summary>
  /// Its own DefaultStyleKey makes the framework look up the style keyed on ExpanderButton instead
  /// of the C1ToggleButton one.
  /// </summary>
  public class ExpanderButton : C1ToggleButton
  {
    /// <summary>Initializes a new instance of the <see cref="ExpanderButton" /> class.</summary>
    public ExpanderButton()
    {
      DefaultStyleKey = typeof(ExpanderButton);
    }
  }

  /// <summary>
  /// A content host that reveals its content partly by shrinking its reported size along the slide
  /// axis; changes to either property invalidate measure so the size is recomputed.
  /// </summary>
  public class C1SlideContentControl : ContentControl
  {
    // Determine direction of sliding
    public static readonly DependencyProperty SlideDirectionProperty =
        DependencyProperty.Register(nameof(SlideDirection), typeof(ExpandDirection), typeof(C1SlideContentControl), new PropertyMetadata(ExpandDirection.Down, (DependencyObject d, DependencyPropertyChangedEventArgs a) => { (d as C1SlideContentControl)!.InvalidateMeasure(); }));

    /// <summary>
    /// Left and Right scale the width, Up and Down scale the height; the other axis keeps the
    /// content's measured size.
    /// </summary>
    public ExpandDirection SlideDirection
    {
      get { return (ExpandDirection)GetValue(SlideDirectionProperty); }
      set { SetValue(SlideDirectionProperty, value); }
    }

    // Determine how far the element is revealed / concealed - between 0 and 1
    public static readonly DependencyProperty SlideProperty =
        DependencyProperty.Register(nameof(Slide), typeof(double), typeof(C1SlideContentControl), new PropertyMetadata(1.0, (DependencyObject d, DependencyPropertyChangedEventArgs a) => { (d as C1SlideContentControl)!.InvalidateMeasure(); }));

    /// <summary>
    /// The measured size along the slide axis is multiplied by this value; the default 1.0 leaves
    /// the content's size unchanged.
    /// </summary>
    public double Slide
    {
      get { return (double)GetValue(SlideProperty); }
      set { SetValue(SlideProperty, value); }
    }

    /// <summary>
    /// Stretch alignment makes the content fill the arranged area, so the visible part is the
    /// content's leading region when the size is reduced.
    /// </summary>
    public C1SlideContentControl()
    {
      HorizontalContentAlignment = HorizontalAlignment.Stretch;
      VerticalContentAlignment = VerticalAlignment.Stretch;
    }

    /// <summary>
    /// The content is measured at the full available size and only the returned size is scaled. For
    /// example, content measuring 200 by 100 with SlideDirection Down and Slide 0.25 reports 200 by
    /// 25; with Left and Slide 0.5 it reports 100 by 100.
    /// </summary>
    protected override Size MeasureOverride(Size availableSize)
    {
      Size size = base.MeasureOverride(availableSize);

      return new Size(size.Width * ((SlideDirection == ExpandDirection.Left || SlideDirection == ExpandDirection.Right) ? Slide : 1),
                      size.Height * ((SlideDirection == ExpandDirection.Up || SlideDirection == ExpandDirection.Down) ? Slide : 1));
    }

    /// <summary>
    /// While Slide is below 1 the clip limits rendering to the rectangle from 0,0 of the arranged
    /// size, hiding the part of the content beyond the reduced size; at 1 or more the clip is
    /// removed.
    /// </summary>
    protected override Size ArrangeOverride(Size finalSize)
    {
      finalSize = base.ArrangeOverride(finalSize);

      if (Slide < 1)
      {
        // A new geometry is built on each arrange pass so the clip follows the current final size
        // as Slide changes.
        Clip = new RectangleGeometry { Rect = new Rect(0, 0, finalSize.Width, finalSize.Height) };
      }
      else
      {
        Clip = null;
      }

      return finalSize;
    }
  }
}
