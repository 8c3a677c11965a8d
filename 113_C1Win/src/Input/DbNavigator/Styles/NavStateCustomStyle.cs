/*
 * Holds three colors for one visual state (fore, back and border) and reports changes through
 * INotifyPropertyChanged. Each setter goes through SetProperty, which takes the property name from
 * CallerMemberName. If the value is equal to the stored one, SetProperty skips both the write and
 * the event. Otherwise it stores the value and raises PropertyChanged. The button and editor
 * custom styles own instances of this type and relay its events under the state's name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Input.DbNavigator.Localization;

namespace C1.Win.Input.DbNavigator.Styles
{
  public class NavStateCustomStyle : INotifyPropertyChanged, INavStateStyle
  {
    private Color _foreColor;
    private Color _backColor;
    private Color _borderColor;

    [C1Description("Style.ForeColor", "The System.Drawing.Color used to paint the text.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(typeof (Color), "")]
    public Color ForeColor
    {
      get => this._foreColor;
      set => this.SetProperty<Color>(ref this._foreColor, value);
    }

    [C1Description("Style.BackColor", "The System.Drawing.Color used to paint the background.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(typeof (Color), "")]
    public Color BackColor
    {
      get => this._backColor;
      set => this.SetProperty<Color>(ref this._backColor, value);
    }

    [C1Description("Style.BorderColor", "The System.Drawing.Color used to draw the border around the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(typeof (Color), "")]
    public Color BorderColor
    {
      get => this._borderColor;
      set => this.SetProperty<Color>(ref this._borderColor, value);
    }

    [C1Category("Behavior")]
    [C1Description("NavBaseCustomStyle.PropertyChanged", "Occurs when the item property is changed.")]
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      // Copying the delegate to a local before the null check means that a handler removed between
      // the check and the call cannot lead to a call on null.
      PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
      if (propertyChanged == null)
        return;
      propertyChanged((object) this, e);
    }

    /// <summary>
    /// This overload matches the PropertyChangedEventHandler signature, so it can be attached to
    /// another object's event to re-raise those args unchanged as this object's own. The incoming
    /// sender is discarded.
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
      // CallerMemberName fills this in from the calling property, so it is empty only when a
      // caller passes null or an empty string explicitly. That case throws rather than raising an
      // event with no name.
      if (string.IsNullOrEmpty(propertyName))
        throw new ArgumentException(Strings.Errors.EmptyPropertyName, nameof (propertyName));
      // object.Equals compares the boxed Colors, so setting Color.Red over Color.Red writes
      // nothing and raises no event.
      if (object.Equals((object) field, (object) value))
        return;
      field = value;
      this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
    }
  }
}
