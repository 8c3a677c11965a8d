using System;
using System.Windows;
using System.Windows.Input;
using C1.Util;
using System.Globalization;
using C1.Util.Licensing;
using System.ComponentModel;
using System.Collections.ObjectModel;
using C1.ExpressionEditor;
using C1.ExpressionEditor.Engine;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BELVIVAN.ExpressionEditor
{
  /// <summary>
  /// <para>The control contains available categories and will get the right view model by categories
  /// you selected in this control and pass them to the expression editor.</para>
  /// </summary>
  [TemplatePart(Name = ItemsListBoxElementName, Type = typeof(ListBox))]
  [TemplatePart(Name = CategoriesTreeViewElementName, Type = typeof(C1TreeView))]
  [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
  [LicenseProvider()]
  public class C1ExpressionEditorPanel : Control, IDisposable
  {
    #region Fields(1)

    private ExpressionEditorPanelViewModel _viewModel;

    #endregion Fields

    #region Public Properties

    #region Categories Property

    /// <summary>
    /// Gets the collection of expression categories that will be shown in C1ExpressionEditorPanel.
    /// </summary>
    public ObservableCollection<ExpressionItemCategory> Categories
    {
      get { return (ObservableCollection<ExpressionItemCategory>)GetValue(CategoriesProperty); }
      // The setter is private; the collection is assigned once from the view model, so the panel
      // and view model share one instance.
      private set { SetValue(CategoriesProperty, value); }
    }

    /// <summary> 
    /// Identifies the <see cref="Categories"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CategoriesProperty =
                DependencyProperty.Register("Categories", typeof(ObservableCollection<ExpressionItemCategory>), typeof(C1ExpressionEditorPanel));

    #endregion Categories Property

    #endregion Public Properties

    #region Methods(8)

    // Constructors(2)

    static C1ExpressionEditorPanel()
    {
      Type ownerType = typeof(C1ExpressionEditorPanel);
      // ForceMouseOver gets a callback because it takes part in picking the visual state; the
      // brush properties only feed the template.
      ExpressionEditorProperty =
              DependencyProperty.Register("ExpressionEditor", typeof(C1ExpressionEditor), typeof(C1ExpressionEditorPanel), new PropertyMetadata(
              new PropertyChangedCallback(OnExpressionEditorPropertyChanged)));

      MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1ExpressionEditorPanel), null);
      PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1ExpressionEditorPanel), null);
      ButtonBackgroundProperty = DependencyProperty.Register("ButtonBackground", typeof(Brush), typeof(C1ExpressionEditorPanel), null);
      ButtonForegroundProperty = DependencyProperty.Register("ButtonForeground", typeof(Brush), typeof(C1ExpressionEditorPanel), null);
      ForceMouseOverProperty = DependencyProperty.Register("ForceMouseOver", typeof(bool),
            typeof(C1ExpressionEditorPanel), new PropertyMetadata(
                      new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));
      // Points the default style key at this type so the theme style for the panel applies.
      DefaultStyleKeyProperty.OverrideMetadata(ownerType, new FrameworkPropertyMetadata(ownerType));
    }

    private void SetCustomDefaultValues()
    {
      LicenseHelper.License(typeof(C1ExpressionEditorPanel), this);
      _viewModel = new ExpressionEditorPanelViewModel();
      Categories = _viewModel.Categories;
    }

    private void OnExpressionEditorChanged(C1ExpressionEditor oldValue)
    {
      if (ExpressionEditor != null)
      {
        // The editor creates its view model in its constructor, so the view model is available
        // even before the editor's template has been applied. Setting null leaves the current one
        // in place.
        _viewModel.SetEditorViewModel(this.ExpressionEditor.ViewModel);
      }
    }

    /// <summary>
    /// Updates current visuals to be <c>MouseOver</c>, <c>Disabled</c> or <c>Normal</c>.
    /// </summary>
    /// <param name="useTransitions">A value indicating whether to automatically generate transitions to the new state, or
    ///     instantly transition to the new state.</param>
    protected void ChangeVisualStateCommon(bool useTransitions)
    {
      // Exactly one state is chosen. Enabled and hovered, or forced, gives MouseOver; disabled
      // gives Disabled whatever the hover; otherwise Normal.
      if (IsEnabled)
      {
        if (IsMouseOver || ForceMouseOver)
        {
          VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
        }
      }

      if (!IsEnabled)
      {
        VisualStateHelper.GoToState(this, "Disabled", useTransitions);
      }

      //Normal
      if (IsEnabled && !IsMouseOver && !ForceMouseOver)
      {
        VisualStateHelper.GoToState(this, "Normal", useTransitions);
      }
    }

    #region Methods(7)

    // Public Methods (2) 

    /// <summary>
    /// Gets or sets the expression editor.
    /// </summary>
    public C1ExpressionEditor ExpressionEditor
    {
      get { return (C1ExpressionEditor)GetValue(ExpressionEditorProperty); }
      set { SetValue(ExpressionEditorProperty, value); }
    }

    /// <summary> 
    /// Identifies the <see cref="ExpressionEditor"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ExpressionEditorProperty;

    private static void OnExpressionEditorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var target = (d as C1ExpressionEditorPanel);
      var oldValue = (C1ExpressionEditor)e.OldValue;
      target.OnExpressionEditorChanged(oldValue);
    }
    #endregion Methods

    #region Visual State Manager Support
    #region ButtonBackground

    /// <summary>
    /// Gets or sets the button mouse over background
    /// </summary>
    public Brush MouseOverBrush
    {
      get { return (Brush)GetValue(MouseOverBrushProperty); }
      set { SetValue(MouseOverBrushProperty, value); }
    }

    /// <summary> 
    /// Identifies the <see cref="MouseOverBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MouseOverBrushProperty;

    /// <summary>
    /// Gets or sets the button pressed background
    /// </summary>
    public Brush PressedBrush
    {
      get { return (Brush)GetValue(PressedBrushProperty); }
      set { SetValue(PressedBrushProperty, value); }
    }

    /// <summary> 
    /// Identifies the <see cref="PressedBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PressedBrushProperty;


    /// <summary>
    /// Gets or sets the button background
    /// </summary>
    public Brush ButtonBackground
    {
      get { return (Brush)GetValue(ButtonBackgroundProperty); }
      set { SetValue(ButtonBackgroundProperty, value); }
    }

    /// <summary> 
    /// Identifies the <see cref="ButtonBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ButtonBackgroundProperty;


    /// <summary>
    /// Gets or sets the button foreground
    /// </summary>
    public Brush ButtonForeground
    {
      get { return (Brush)GetValue(ButtonForegroundProperty); }
      set { SetValue(ButtonForegroundProperty, value); }
    }

    /// <summary> 
    /// Identifies the <see cref="ButtonForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ButtonForegroundProperty;


    private bool _throwIsMouseOverChanged = true;
    /// <summary>
    /// Occurs when the value of the <see cref="UIElement.IsMouseOver"/> property changes.
    /// </summary>
    public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

    static private void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var c1ButtonBase = d as C1ExpressionEditorPanel;
      // The event is raised only while _throwIsMouseOverChanged is true. The visual state is
      // updated either way.
      if (c1ButtonBase.IsMouseOverChanged != null && c1ButtonBase._throwIsMouseOverChanged)
      {
        c1ButtonBase.IsMouseOverChanged(c1ButtonBase, new PropertyChangedEventArgs<bool>()
        {
          OldValue = (bool)e.OldValue,
          NewValue = (bool)e.NewValue,
        });
      }
      c1ButtonBase.ChangeVisualStateCommon(true);
    }

    /// <summary>
    /// Gets or sets a value indicating whether the <see cref="UIElement.IsMouseOver"/>
    /// visual state will be forced.
    /// </summary>
    internal bool ForceMouseOver
    {
      get { return (bool)GetValue(ForceMouseOverProperty); }
      set { SetValue(ForceMouseOverProperty, value); }
    }

    /// <summary> 
    /// Identifies the <see cref="ForceMouseOver"/> dependency property.
    /// </summary>
    internal static readonly DependencyProperty ForceMouseOverProperty;

    static private void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var c1ButtonBase = d as C1ExpressionEditorPanel;
      c1ButtonBase.ChangeVisualStateCommon(true);
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="C1ExpressionEditorPanel"/> class.
    /// </summary>
    public C1ExpressionEditorPanel()
    {
      // The first state is applied without transitions so the panel does not animate into its
      // initial look. Later enable changes animate.
      Loaded += (s, e) =>
      {
        ChangeVisualStateCommon(false);
      };
      IsEnabledChanged += (s, e) =>
      {
        ChangeVisualStateCommon(true);
      };

      // Runs after the handlers are attached. Categories is set here, before any template is
      // applied.
      SetCustomDefaultValues();
    }

    #endregion ButtonBackground
    #endregion Visual State Manager Support

    #region Template Elements

    internal bool _isLoaded;

    #region ItemsListBox

    /// <summary>Provide a private strongly typed field of ItemsListBox.</summary>
    internal ListBox _elementItemsListBox;

    /// <summary>Identifies the ItemsListBox template part.</summary>
    internal const string ItemsListBoxElementName = "ItemsListBox";

    #endregion ItemsListBox

    #region CategoriesTreeView

    /// <summary>Provide a private strongly typed field of CategoriesTreeView.</summary>
    internal C1TreeView _elementCategoriesTreeView;

    /// <summary>Identifies the CategoriesTreeView template part.</summary>
    internal const string CategoriesTreeViewElementName = "CategoriesTreeView";

    #endregion CategoriesTreeView

    #endregion Template Elements

    #region Override Methods

    #region OnApplyTemplate

    /// <summary>
    /// Extends the <see cref="F:System.Windows.FrameworkElement.OnApplyTemplate" /> method.
    /// </summary>
    public override void OnApplyTemplate()
    {
      var initializeErrors = string.Empty;
      base.OnApplyTemplate();

      // we're loading now
      _isLoaded = true;

      // ItemsListBox template part is required.
      _elementItemsListBox = GetTemplateChild<ListBox>(
          ItemsListBoxElementName, /*required:*/true, ref initializeErrors);
      if (_elementItemsListBox != null)
      {
        // The list box events are hooked only when the part exists. A missing part is still
        // reported below.
        InitializeItemsListBoxPart();
      }
      // CategoriesTreeView template part is required.
      _elementCategoriesTreeView = GetTemplateChild<C1TreeView>(
          CategoriesTreeViewElementName, /*required:*/true, ref initializeErrors);
      if (_elementCategoriesTreeView != null)
      {
        InitializeCategoriesTreeViewPart();
      }
      // initialize errors 
      if (!string.IsNullOrEmpty(initializeErrors))
      {
        _isLoaded = false;
        // Control.Template is not meant to be null but it happens during design-time.
        if (Template == null)
          return;
        // do not throw an exception at design time
        if (PlatformIndependent.IsInDesignMode(this))
          return;
        // report missing template parts
        throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1ExpressionEditorPanel.\nDetails: {0}", initializeErrors));
      }
      else
      {
        // The visual state groups exist only once the template is applied, so the initial state is
        // set here without transitions.
        ChangeVisualStateCommon(false);
      }

    }

    #endregion OnApplyTemplate

    #region Helper Methods
    private void InitializeItemsListBoxPart()
    {
      _elementItemsListBox.MouseDoubleClick += _elementItemsListBox_MouseDoubleClick;
      _elementItemsListBox.KeyDown += _elementItemsListBox_KeyDown;
    }

    void _elementItemsListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      ExpressionItem expressionItem = null;
      // OriginalSource is the element hit inside the item template. Only a Border or TextBlock
      // whose DataContext is an ExpressionItem triggers an insert; other hits are ignored.
      if (e.OriginalSource is Border)
      {
        expressionItem = (e.OriginalSource as Border)?.DataContext as ExpressionItem;
      }
      else if (e.OriginalSource is TextBlock)
      {
        expressionItem = (e.OriginalSource as TextBlock)?.DataContext as ExpressionItem;
      }
      if(expressionItem == null)
      {
        return;
      }
      _viewModel.InsertStringToExpression(expressionItem.ToExpressionString());
    }

    void _elementItemsListBox_KeyDown(object sender, KeyEventArgs e)
    {
      var listBox = sender as ListBox;
      // Enter inserts the selected item, the same as a double-click. The handler is attached only
      // to the list box, so sender is that ListBox.
      if (e.Key == Key.Return && listBox.SelectedItem != null)
      {
        var expressionItem = listBox.SelectedItem as ExpressionItem;
        if (expressionItem != null)
        {
          _viewModel.InsertStringToExpression(expressionItem.ToExpressionString());
        }
      }
    }

    private void InitializeCategoriesTreeViewPart()
    {
    }

    private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
    {
      var child = GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
      return (child as T);
    }

    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
    {
      var resource = root.Resources[resourceName];
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
      return (resource as T);
    }

    private static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
    }

    #endregion Helper Methods

    /// <summary>
    /// Raises the <see cref="IsMouseOverChanged"/> event.
    /// </summary>
    /// <param name="e">Event data.</param>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);

      //IsMouseOver
      if(e.Property == UIElement.IsMouseOverProperty)
      {
        OnIsMouseOverPropertyChanged(this, e);
      }
    }

    #endregion Override Methods

    #region IDisposable Implementation

    /// <summary>
    /// Disposes resources held by this <see cref="C1ExpressionEditorPanel"/> instance.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unused resources held by this <see cref="C1ExpressionEditorPanel"/> instance.
    /// </summary>
    /// <param name="disposing">
    /// This parameter is considered only if its value
    /// is <c>true</c>. If this parameter is <c>false</c> then
    /// managed resources (other <see cref="IDisposable"/> objects)
    /// referenced by this instance are not disposed.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      // A repeated Dispose does nothing; the view model is disposed once and then cleared.
      if (_disposed)
        return;

      if (disposing && _viewModel != null)
      {
        _viewModel.Dispose();
        _viewModel = null;
      }

      // Set a flag to indicate that the object has been disposed.
      _disposed = true;
    }

    // keep track of whether the object has been disposed
    private bool _disposed;
    #endregion IDisposable Implementation

    #endregion Methods
  }
}
