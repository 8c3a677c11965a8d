/*
 * Theme-backed style for elements with text and background. It adds fore, back and border colors
 * to the base layout and font values, keeps them by name in the base property store, and gives
 * each a designer ShouldSerialize/Reset pair. BackColor has extra logic because it competes with a
 * background brush provider. BorderColor is virtual, so derived styles can change how it is read
 * or stored.
 */
using C1.Framework;
using System.Drawing;
using C1.Win.Input.DbNavigator.Localization;
using System.ComponentModel;

namespace C1.Win.Input.DbNavigator.Styles
{
  public class NavContentStyle : NavBaseStyle, INavStateStyle
  {
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [C1Description("Style.ForeColor", "The System.Drawing.Color used to paint the text.")]
    public Color ForeColor { get => (Color) this.GetProperty(nameof (ForeColor)); set => this.SetProperty((object) value, nameof (ForeColor)); }

    protected bool ShouldSerializeForeColor() => !this.IsDefaultProperty(nameof (ForeColor));

    protected void ResetForeColor() => this.ResetProperty(nameof (ForeColor));

    [C1Description("Style.BackColor", "The System.Drawing.Color used to paint the background.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color BackColor
    {
      get
      {
        // When a brush provider is set, the color comes from that provider, cast to
        // BackgroundBrushProvider, and the stored BackColor value is not read.
        return this.BackBrushProvider != null ? ((BackgroundBrushProvider) this.BackBrushProvider).BackColor : (Color) this.GetProperty(nameof (BackColor));
      }
      set
      {
        // Any brush provider is cleared first. Otherwise the getter would keep returning the
        // provider's color, and the newly stored value would never be seen.
        this.BackBrushProvider = null;
        this.SetProperty((object) value, nameof (BackColor));
      }
    }

    /// <summary>
    /// This checks only the stored value, so a color that comes from a brush provider is not
    /// serialized through BackColor.
    /// </summary>
    protected bool ShouldSerializeBackColor() => !this.IsDefaultProperty(nameof (BackColor));

    protected void ResetBackColor() => this.ResetProperty(nameof (BackColor));

    [C1Description("Style.BorderColor", "The System.Drawing.Color used to draw the border around the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public virtual Color BorderColor { get => (Color) this.GetProperty(nameof (BorderColor)); set => this.SetProperty((object) value, nameof (BorderColor)); }

    protected bool ShouldSerializeBorderColor() => !this.IsDefaultProperty(nameof (BorderColor));

    protected void ResetBorderColor() => this.ResetProperty(nameof (BorderColor));
  }
}
