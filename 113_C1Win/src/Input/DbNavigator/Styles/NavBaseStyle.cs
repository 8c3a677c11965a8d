/*
 * Base class for the theme-backed navigator styles. It adds padding, margins, border thickness,
 * corner radii and font, each kept in the inherited property store under its own name. Every value
 * has a ShouldSerialize/Reset pair that works per property name, so the designer writes only
 * values that differ from their defaults. The Parent override links every style owned by a
 * DbNavigatorStyles to that owner's Common style.
 */
using System.ComponentModel;
using C1.Win.Themes;
using System.Drawing;
using C1.Framework;
using C1.Win.Input.DbNavigator.Localization;

namespace C1.Win.Input.DbNavigator.Styles
{
  public abstract class NavBaseStyle : BaseC1FrameworkStyle, INavBaseStyle
  {
    /// <summary>
    /// Browsable(false) hides Parent from the property grid, and the exclude attribute keeps it out
    /// of the styled-property list.
    /// </summary>
    [Browsable(false)]
    [C1.Win.Themes.StyledPropertyCollection.ExcludeFromStyledProperty]
    protected override StyledPropertyCollection Parent
    {
      get
      {
        // TopOwner is expected to be the DbNavigatorStyles root. If it is anything else, or null,
        // the null-conditional access below makes Parent null.
        var styles = TopOwner as DbNavigatorStyles;
        // Common has no parent of its own. Returning itself here would make Common its own parent.
        if (styles?.Common == this)
          return null;
        return styles?.Common;
      }
    }

    [C1Description("Style.Padding", "The thickness of the padding between the element edges and its content.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Thickness Padding { get => (Thickness) this.GetProperty(nameof (Padding)); set => this.SetProperty((object) value, nameof (Padding)); }

    /// <summary>
    /// IsDefaultProperty and ResetProperty look values up by name, so a typo in the nameof target
    /// would serialize or reset a different value.
    /// </summary>
    protected bool ShouldSerializePadding() => !this.IsDefaultProperty(nameof (Padding));

    protected void ResetPadding() => this.ResetProperty(nameof (Padding));

    [C1Description("Style.Margins", "The thickness of the margins around the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Thickness Margins { get => (Thickness) this.GetProperty(nameof (Margins)); set => this.SetProperty((object) value, nameof (Margins)); }

    protected bool ShouldSerializeMargins() => !this.IsDefaultProperty(nameof (Margins));

    protected void ResetMargins() => this.ResetProperty(nameof (Margins));

    [C1Description("Style.Border", "The thickness of the border around the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Thickness Border { get => (Thickness) this.GetProperty(nameof (Border)); set => this.SetProperty((object) value, nameof (Border)); }

    protected bool ShouldSerializeBorder() => !this.IsDefaultProperty(nameof (Border));

    protected void ResetBorder() => this.ResetProperty(nameof (Border));

    [C1Description("Style.Corners", "The radii of the element corners.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Corners Corners { get => (Corners) this.GetProperty(nameof (Corners)); set => this.SetProperty((object) value, nameof (Corners)); }

    protected bool ShouldSerializeCorners() => !this.IsDefaultProperty(nameof (Corners));

    protected void ResetCorners() => this.ResetProperty(nameof (Corners));

    [C1Description("Style.Font", "The text font of the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Font Font { get => (Font) this.GetProperty(nameof (Font)); set => this.SetProperty((object) value, nameof (Font)); }

    protected bool ShouldSerializeFont() => !this.IsDefaultProperty(nameof (Font));

    protected void ResetFont() => this.ResetProperty(nameof (Font));
  }
}
