/*
 * Adds fore, back and border color overrides to NavBaseCustomStyle for content elements. Each
 * color is held in a private field and changed through the inherited SetProperty, which raises
 * PropertyChanged with the property's name only when the new color differs from the stored one.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Win.Input.DbNavigator.Localization;

namespace C1.Win.Input.DbNavigator.Styles
{
  public class NavContentCustomStyle : NavBaseCustomStyle, INavStateStyle
  {
    /// <summary>
    /// These fields start as default(Color), which is Color.Empty, until a setter assigns a
    /// different color.
    /// </summary>
    private Color _foreColor;
    private Color _backColor;
    private Color _borderColor;

    [C1Description("Style.ForeColor", "The System.Drawing.Color used to paint the text.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(typeof (Color), "")]
    public Color ForeColor
    {
      get => this._foreColor;
      // SetProperty receives "ForeColor" through CallerMemberName, so listeners see that name in
      // the event args.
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
  }
}
