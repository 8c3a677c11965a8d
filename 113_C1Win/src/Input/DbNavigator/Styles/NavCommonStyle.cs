/*
 * Extends the content style with ChildSpacing, the space between child elements. ChildSpacing is
 * kept by name in the base property store and is serialized only when it differs from its default.
 * This is the type of DbNavigatorStyles.Common, the style the other navigator styles return as
 * their Parent.
 */
using C1.Framework;
using C1.Win.Input.DbNavigator.Localization;
using System.ComponentModel;

namespace C1.Win.Input.DbNavigator.Styles
{
  public class NavCommonStyle : NavContentStyle
  {
    [C1Description("Style.ChildSpacing", "Amount of space between child elements.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int ChildSpacing { get => (int) this.GetProperty(nameof (ChildSpacing)); set => this.SetProperty((object) value, nameof (ChildSpacing)); }

    protected bool ShouldSerializeChildSpacing() => !this.IsDefaultProperty(nameof (ChildSpacing));

    protected void ResetChildSpacing() => this.ResetProperty(nameof (ChildSpacing));
  }
}
