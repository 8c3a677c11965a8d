using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;

namespace C1.Blazor.Menu
{
  /// <summary>
  /// Represents a separator in the <see cref="C1MenuList"/>
  /// </summary>
  [C1Control(GenerateCommonApi = true)]
  public class C1MenuSeparator : C1MenuItem, IDependencyObject
  {
    #region Properties
    [C1DependencyProperty]
    private Orientation _orientation;

    /// <summary>
    /// Gets or sets the layout orientation of the items in a <see cref="C1MenuSeparator" />.
    /// </summary>
    [Parameter]
    public Orientation Orientation
    {
      get
      {
        return (Orientation)GetValue(OrientationProperty);
      }
      set
      {
        SetValue(OrientationProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="Orientation"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty = DependencyPropertyEx.Register<C1MenuSeparator, Orientation>(
      nameof(Orientation), C1.Blazor.Menu.Orientation.Horizontal, null, (c, o, n) => { }, false);

    #endregion

    #region Constructors
    internal ThemeEx Theme { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1MenuSeparator"/> class.
    /// </summary>
    public C1MenuSeparator() : base()
    {
      // The theme is resolved once, at construction, the same way C1MenuList does it.
      Theme = ThemeEx.ForContext(this);

      LicenseManager.Validate();
    }
    #endregion

    #region Overrides
    /// <summary>
    /// See Blazor documentation.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
      base.OnAfterRender(firstRender);

      if (firstRender)
      {
        // The flag is set only on the first render and is cleared on dispose.
        IsUIInitialized = true;
      }
    }

    /// <summary>
    /// See Blazor documentation.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // A repeated dispose call returns before reaching the base, so base.Dispose runs only once.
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
    #endregion

    #region Properties helpers
    private void SetValue(DependencyProperty dp, object? value)
    {
      // Core's SetValue stores and notifies only a value that differs from the current one; the
      // third argument writes a local value back to a two-way binding source.
      dp.SetValue(this, value, true);
    }

    private object? GetValue(DependencyProperty dp)
    {
      return dp.GetValue(this);
    }

    private void ClearValue(DependencyProperty dp)
    {
      dp.ClearValue(this);
    }
    #endregion

    #region Initialization
    private bool IsUIInitialized { get; set; }
    #endregion
  }
}
