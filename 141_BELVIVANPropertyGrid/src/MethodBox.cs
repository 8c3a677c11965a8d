using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;

#if WPF
namespace BELVIVAN.PropertyGrid
#else
using C1.Silverlight.PropertyGrid;
using BELVIVAN.PropertyGrid;

namespace C1.Silverlight.PropertyGrid
#endif
{
  public partial class MethodBox : Control, IComponent, IDisposable
  {
    private Button _elementActionButton;

    /// <summary>
    /// Identifies the <see cref="MethodAttribute"/> property.
    /// </summary>
    public static readonly DependencyProperty MethodAttributeProperty =
        DependencyPropertyEx.Register<MethodBox, MethodAttribute>("MethodAttribute", (MethodAttribute)null, null,
       (c, o, n) => { c.MethodAttributeChanged?.Invoke(c, new BELVIVAN.Core.PropertyChangedEventArgs<MethodAttribute>() { OldValue = o, NewValue = n }); }, false);

    /// <summary>
    /// Initializes the <see cref="MethodBox"/>.
    /// </summary>
    static MethodBox()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(MethodBox),
        new FrameworkPropertyMetadata(typeof(MethodBox)));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MethodBox"/> class.
    /// </summary>
    public MethodBox()
    {
      Theme = ThemeEx.ForContext(this);
      C1.Util.Licensing.LicenseHelper.Validate(typeof(MethodBox), this);
      InitializeModel();
    }

    private bool IsUIInitialized { get; set; }

    internal ThemeEx Theme { get; set; }

    /// <summary>
    /// Gets a value indicating whether the control has been disposed.
    /// </summary>
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Gets or sets the site of the control.
    /// </summary>
    public ISite Site { get; set; }

    /// <summary>
    /// Occurs when the control is disposed.
    /// </summary>
    public event EventHandler Disposed;

    /// <summary>
    /// Occurs when the <see cref="MethodAttribute"/> property changes.
    /// </summary>
    public event EventHandler<BELVIVAN.Core.PropertyChangedEventArgs<MethodAttribute>> MethodAttributeChanged;

    /// <summary>
    /// Gets or sets the method shown by the control.
    /// </summary>
    public MethodAttribute MethodAttribute
    {
      get { return (MethodAttribute)GetValue(MethodAttributeProperty); }
      set { SetValue(MethodAttributeProperty, value); }
    }

    /// <summary>
    /// Applies the control template.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      IsUIInitialized = true;
      _elementActionButton = GetTemplateChild("ActionButton") as Button;
      InitializeUI();
    }

    /// <summary>
    /// Releases the control.
    /// </summary>
    public void Dispose()
    {
      if (IsUIInitialized)
      {
        IsUIInitialized = false;
      }
      Disposed?.Invoke(this, new EventArgs());
    }

    private void InitializeModel()
    {
      MethodAttributeChanged += (s, e) => { Refresh(); };
    }

    private void InitializeUI()
    {
      _elementActionButton.Click += _elementActionButton_Click;
      Refresh();
    }
  }
}
