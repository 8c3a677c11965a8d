/*
 * Acts as a component with a header template part. The constructor takes a theme for this context
 * and calls LicenseManager.Validate. The first render marks the UI as initialized, and disposal
 * clears that mark. The private SetValue, GetValue and ClearValue pass this instance to the given
 * DependencyProperty.
 */
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using System;

namespace C1.Blazor.Core
{
  /// <summary>
  /// Represents a control that has a single content item and a header.
  /// </summary>
  [C1Control(NeedsInitializeStatic = true, GenerateCommonApi = true)]
  [C1TemplatePart(Name = "HeaderPresenter", Type = typeof(ComponentBase))]
  public class C1HeaderedContentControl : C1View, IDependencyObject
  {
    private ComponentBase _elementHeaderPresenter;

    #region IC1UIInitializer

    private bool IsUIInitialized { get; set; }

    #endregion IC1UIInitializer

    internal ThemeEx Theme { get; set; }

    static C1HeaderedContentControl()
    {
    }

    /// <summary>
    /// Creates a new instance of the <see cref="C1HeaderedContentControl"/> class.
    /// </summary>
    public C1HeaderedContentControl()
    {
      Theme = ThemeEx.ForContext(this);
      LicenseManager.Validate();
    }

    /// <inheritdoc/>
    protected override void OnAfterRender(bool firstRender)
    {
      base.OnAfterRender(firstRender);
      // Only the first render sets the flag, so it stays false for an instance that never
      // rendered.
      if(firstRender)
      {
        IsUIInitialized = true;
      }
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
      // Returns early once IsDisposed is true, so repeated calls skip the base disposal.
      if (IsDisposed)
      {
        return;
      }
      base.Dispose(disposing);
      // The flag is reset only when disposing is true and a first render has already happened.
      if (disposing && IsUIInitialized)
      {
        IsUIInitialized = false;
      }
    }

    #region Generated C1Dependency code

    private void SetValue(DependencyProperty dp, object value)
    {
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

    #endregion Generated C1Dependency code
  }
}
