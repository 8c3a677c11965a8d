using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Core
{
  /// <summary>
  /// Provides a base class for controls that can contain multiple items and have a header.
  /// </summary>
  [C1Control]
  public class C1HeaderedItemsControl : C1ItemsControl
  {
    [C1DependencyProperty]
    private RenderFragment<object> _headerTemplate;

    #region IC1UIInitializer

    /// <summary>
    /// This hides the base class flag of the same name, so each level tracks its own initialization
    /// state.
    /// </summary>
    private bool IsUIInitialized { get; set; }

    #endregion IC1UIInitializer

    /// <summary>
    /// This also hides the base Theme. Code typed as C1ItemsControl sees the base instance, not
    /// this one.
    /// </summary>
    internal ThemeEx Theme { get; set; }

    /// <summary>
    /// Creates a new instance of the <see cref="C1HeaderedItemsControl"/> class.
    /// </summary>
    public C1HeaderedItemsControl()
    {
      Theme = ThemeEx.ForContext(this);
      // Together with the base constructor, validation runs twice for this type.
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
      // The guard stops the base Dispose from being reached twice through this override.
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
      // Same set semantics as the base class wrapper, which is private and so cannot be reused
      // here.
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
    /// Gets or sets a template that applies to the header.
    /// </summary>
    [Parameter]
    public RenderFragment<object> HeaderTemplate
    {
      get { return (RenderFragment<object>)GetValue(HeaderTemplateProperty); }
      set { SetValue(HeaderTemplateProperty, value); }
    }
    /// <summary>Identifies the <see cref="C1HeaderedItemsControl.HeaderTemplate"/> dependency property.</summary>
    public static readonly DependencyProperty HeaderTemplateProperty
      = DependencyPropertyEx.Register<C1HeaderedItemsControl, RenderFragment<object>>(
        "HeaderTemplate", null, null, (@c, o, n) =>
        {
        }, false);
    #endregion Generated C1Dependency code
  }
}
