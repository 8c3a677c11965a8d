using C1.CodeGeneration;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using System.Collections;

namespace C1.Blazor.Core
{
  /// <summary>
  /// Provides a base class for controls that contain child items.
  /// </summary>
  [C1Control]
  public class C1ItemsControl : C1View, IDependencyObject
  {
    /// <summary>
    /// The backing fields marked with C1DependencyProperty are matched by the generated property
    /// region below.
    /// </summary>
    [C1DependencyProperty]
    private RenderFragment<object> _itemTemplate;
    [C1DependencyProperty(OnChangedNeedsValues = true)]
    private IEnumerable _itemsSource;
    [C1DependencyProperty]
    private string _displayMemberPath;

    /// <summary>
    /// Gets the items stored in the <see cref="C1ItemsControl"/>.
    /// </summary>
    public ItemsCollection Items { get; protected set; }

    /// <summary>
    /// Gets/sets the method that will be used to render the list items.
    /// </summary>
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Called after the <see cref="C1ItemsControl.ItemsSource"/> property changes.
    /// </summary>
    protected virtual void OnItemsSourceChangedProtected(IEnumerable oldValue) { }

    #region IC1UIInitializer

    /// <summary>
    /// Becomes true after the first render and is cleared on dispose. This lets code tell whether
    /// the rendered UI exists.
    /// </summary>
    private bool IsUIInitialized { get; set; }

    #endregion IC1UIInitializer

    internal ThemeEx Theme { get; set; }

    /// <summary>
    /// Creates a new instance of the <see cref="C1ItemsControl"/> class.
    /// </summary>
    public C1ItemsControl()
    {
      // The theme is resolved per instance in the constructor, before any parameters are set.
      Theme = ThemeEx.ForContext(this);
      // Validation runs on every construction of this control and of each derived control.
      LicenseManager.Validate();
    }

    /// <inheritdoc/>
    protected override void OnAfterRender(bool firstRender)
    {
      base.OnAfterRender(firstRender);
      if(firstRender)
      {
        IsUIInitialized = true;
      }
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
      // The guard makes a second Dispose a no-op, so base.Dispose never runs twice.
      if (IsDisposed)
      {
        return;
      }
      base.Dispose(disposing);
      if (disposing && IsUIInitialized)
      {
        IsUIInitialized = false;
      }
    }

    #region Generated C1Dependency code

    private void SetValue(DependencyProperty dp, object value)
    {
      // The third argument is passed as true on every set through this wrapper.
      dp.SetValue(this, value, true);
    }

    private object GetValue(DependencyProperty dp)
    {
      return dp.GetValue(this);
    }

    private void ClearValue(DependencyProperty dp)
    {
      dp.ClearValue(this);
    }



    /// <summary>
    /// Gets or sets the template applied to each item in the <see cref="C1ItemsControl"/> control.
    /// </summary>
    [Parameter]
    public RenderFragment<object> ItemTemplate
    {
      get { return (RenderFragment<object>)GetValue(ItemTemplateProperty); }
      set { SetValue(ItemTemplateProperty, value); }
    }
    /// <summary>Identifies the <see cref="C1ItemsControl.ItemTemplate"/> dependency property.</summary>
    public static readonly DependencyProperty ItemTemplateProperty
      = DependencyPropertyEx.Register<C1ItemsControl, RenderFragment<object>>(
        "ItemTemplate", null, null, (@c, o, n) =>
        {
        }, false);


    /// <summary>
    /// Gets or sets the list of source data that will be rendered in the <see cref="C1ItemsControl"/> control.
    /// </summary>
    [Parameter]
    public IEnumerable ItemsSource
    {
      get { return (IEnumerable)GetValue(ItemsSourceProperty); }
      set { SetValue(ItemsSourceProperty, value); }
    }
    /// <summary>Identifies the <see cref="C1ItemsControl.ItemsSource"/> dependency property.</summary>
    public static readonly DependencyProperty ItemsSourceProperty
      = DependencyPropertyEx.Register<C1ItemsControl, IEnumerable>(
        "ItemsSource", null, null, (@c, o, n) =>
        {
          // The callback is static and shared, so the instance comes from the first argument.
          var @this = (C1ItemsControl)@c;
          @this.OnItemsSourceChanged(o, n);
        }, false);

    private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
      // Only the old value is forwarded. Overrides read the new value from ItemsSource.
      OnItemsSourceChangedProtected(oldValue);
    }


    /// <summary>
    /// Gets or sets the path to the display member of the <see cref="C1ItemsControl"/> items.
    /// </summary>
    [Parameter]
    public string DisplayMemberPath
    {
      get { return (string)GetValue(DisplayMemberPathProperty); }
      set { SetValue(DisplayMemberPathProperty, value); }
    }
    /// <summary>Identifies the <see cref="C1ItemsControl.DisplayMemberPath"/> dependency property.</summary>
    public static readonly DependencyProperty DisplayMemberPathProperty
      = DependencyPropertyEx.Register<C1ItemsControl, string>(
        "DisplayMemberPath", null, null, (@c, o, n) =>
        {
        }, false);
    #endregion Generated C1Dependency code
  }
}
