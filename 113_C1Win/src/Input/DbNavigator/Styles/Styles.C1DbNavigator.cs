/*
 * Base class for the navigator's custom styles. It holds overrides for padding, margins, border
 * thickness, corner radii and font, and raises PropertyChanged through INotifyPropertyChanged
 * whenever one of them actually changes. Null is each property's declared default value, so the
 * designer writes only values that have been set. Subclasses add colors or per-state child styles
 * and reuse SetProperty for their own properties, so every setter shares the same name check,
 * equality test and notification.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Styles;
using C1.Win.Input.DbNavigator.Themes;
using C1.Win.Themes;

namespace C1.Win.Input.DbNavigator.Styles
{
  /// <summary>
  /// ExpandableObjectConverter lets a property grid show an instance as an expandable node, with
  /// its properties listed beneath it.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class NavBaseCustomStyle : INotifyPropertyChanged, INavBaseCustomStyle
  {
    /// <summary>
    /// Nullable value types let each thickness and corner value stay unset, and the Font reference
    /// is null until one is assigned.
    /// </summary>
    private Thickness? _padding;
    private Thickness? _margins;
    private Thickness? _border;
    private Corners? _corners;
    private Font _font;

    [C1Description("Style.Padding", "The thickness of the padding between the element edges and its content.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(null)]
    public Thickness? Padding
    {
      get => this._padding;
      set => this.SetProperty<Thickness?>(ref this._padding, value);
    }

    [C1Description("Style.Margins", "The thickness of the margins around the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(null)]
    public Thickness? Margins
    {
      get => this._margins;
      set => this.SetProperty<Thickness?>(ref this._margins, value);
    }
    [C1Description("Style.Border", "The thickness of the border around the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(null)]
    public Thickness? Border
    {
      get => this._border;
      set => this.SetProperty<Thickness?>(ref this._border, value);
    }

    [C1Description("Style.Corners", "The radii of the element corners.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(null)]
    public Corners? Corners
    {
      get => this._corners;
      set => this.SetProperty<Corners?>(ref this._corners, value);
    }

    [C1Description("Style.Font", "The text font of the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(null)]
    public Font Font
    {
      get => this._font;
      set => this.SetProperty<Font>(ref this._font, value);
    }

    [C1Category("Behavior")]
    [C1Description("NavBaseCustomStyle.PropertyChanged", "Occurs when the item property is changed.")]
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      // The handler is copied to a local before the null check, so a concurrent unsubscribe
      // between the check and the call cannot cause a call on null.
      PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
      if (propertyChanged == null)
        return;
      propertyChanged((object) this, e);
    }

    /// <summary>
    /// This overload matches the PropertyChangedEventHandler signature, so it can be attached
    /// directly to a child's event and forward that event's args as this object's own.
    /// </summary>
    internal void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged(e);
    }

    protected void SetProperty<T>(
      ref T field,
      T value,
      [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      // Only an explicit null or empty name reaches this throw, because CallerMemberName supplies
      // the property name otherwise.
      if (string.IsNullOrEmpty(propertyName))
        throw new ArgumentException(Strings.Errors.EmptyPropertyName, nameof (propertyName));
      // For the nullable values, Equals treats two nulls as equal and null against a value as
      // different. So clearing an already-null Padding raises nothing, while clearing a set one
      // stores null and raises PropertyChanged with "Padding".
      if (object.Equals((object) field, (object) value))
        return;
      field = value;
      this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
    }
  }
}
