/*
 * Groups the navigator's five element styles (common, editor, button, separator and label) under
 * one theme-backed style root that a DbNavigatorThemeProvider hands in. Each sub-style is stored
 * through the base class's GetProperty/SetProperty by its property name, not in a field. Each one
 * has a ShouldSerialize/Reset pair that the Windows Forms designer finds by naming convention, so
 * a sub-style is written to designer code only when it is not at its defaults. Separator and Label
 * share the NavContentStyle type. Common is the style that NavBaseStyle.Parent returns for the
 * other sub-styles.
 */
using System.ComponentModel;
using C1.Win.Input.DbNavigator.Localization;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Input.DbNavigator.Themes;

namespace C1.Win.Input.DbNavigator.Styles
{
  public class DbNavigatorStyles : BaseStyle, INavStyles
  {
    /// <summary>
    /// Passes a null name to the base constructor, then sets Root and creates every sub-style, so
    /// none of the five properties is null once construction ends.
    /// </summary>
    internal DbNavigatorStyles(DbNavigatorThemeProvider provider)
      : base(provider, (string) null)
    {
      this.Root = "GaldaZo\\C1DbNavigator";
      this.Common = new NavCommonStyle();
      this.Editor = new NavEditorStyle();
      this.Button = new NavButtonStyle();
      this.Separator = new NavContentStyle();
      this.Label = new NavContentStyle();
    }

    /// <summary>
    /// Content serialization makes the designer write the sub-style's own properties instead of
    /// assigning a new object to Common.
    /// </summary>
    [C1Description("Style.Common", "The style containing display attributes that determine the general appearance of the control on the screen")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavCommonStyle Common { get => (NavCommonStyle) this.GetProperty(nameof (Common)); set => this.SetProperty((object) value, nameof (Common)); }

    /// <summary>
    /// Serialization is skipped while Common reports IsDefault. The Reset method below calls Reset
    /// on the existing object and does not assign a new one, so any reference held elsewhere stays
    /// valid.
    /// </summary>
    protected bool ShouldSerializeCommon() => !this.Common.IsDefault;

    protected void ResetCommon() => this.Common.Reset();

    [C1Description("DbNavigatorStyles.Editor", "The style containing display attributes that determine the general appearance of editor element on the screen")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavEditorStyle Editor { get => (NavEditorStyle) this.GetProperty(nameof (Editor)); set => this.SetProperty((object) value, nameof (Editor)); }

    protected bool ShouldSerializeEditor() => !this.Editor.IsDefault;

    protected void ResetEditor() => this.Editor.Reset();

    [C1Description("DbNavigatorStyles.Button", "The style containing display attributes that determine the general appearance of button element on the screen")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavButtonStyle Button { get => (NavButtonStyle) this.GetProperty(nameof (Button)); set => this.SetProperty((object) value, nameof (Button)); }

    protected bool ShouldSerializeButton() => !this.Button.IsDefault;

    protected void ResetButton() => this.Button.Reset();

    [C1Description("DbNavigatorStyles.Separator", "The style containing display attributes that determine the general appearance of separator element on the screen")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavContentStyle Separator { get => (NavContentStyle) this.GetProperty(nameof (Separator)); set => this.SetProperty((object) value, nameof (Separator)); }

    protected bool ShouldSerializeSeparator() => !this.Separator.IsDefault;

    protected void ResetSeparator() => this.Separator.Reset();

    [C1Description("DbNavigatorStyles.Label", "The style containing display attributes that determine the general appearance of label element on the screen")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavContentStyle Label { get => (NavContentStyle) this.GetProperty(nameof (Label)); set => this.SetProperty((object) value, nameof (Label)); }

    protected bool ShouldSerializeLabel() => !this.Label.IsDefault;

    protected void ResetLabel() => this.Label.Reset();
  }
}
