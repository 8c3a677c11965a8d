/*
 * Theme-backed button style with five per-state sub-styles (Default, Hot, Pressed, HotPressed,
 * Disabled) on top of the shared layout and font values from NavBaseStyle. ApplyToStyle copies the
 * whole set into a framework Style. The shared values are copied into the target and into each of
 * its state sub-styles, and then each state's own values are laid over them. Every state has a
 * ShouldSerialize/Reset pair, so the designer writes only states that differ from their defaults.
 */
using C1.Framework;
using C1.Win.Input.DbNavigator.Localization;
using System.ComponentModel;

namespace C1.Win.Input.DbNavigator.Styles
{
  public class NavButtonStyle : NavBaseStyle
  {
    /// <summary>
    /// All five states are created here and stored through SetProperty, so the
    /// ShouldSerialize/Reset methods below can read them without null checks.
    /// </summary>
    internal NavButtonStyle()
    {
      this.Default =  new NavStateStyle();
      this.Hot =  new NavStateStyle();
      this.Pressed =  new NavStateStyle();
      this.HotPressed =  new NavStateStyle();
      this.Disabled =  new NavStateStyle();
    }

    /// <summary>
    /// Returns false only when the shared values cannot be applied to dst itself. In that case no
    /// state is copied at all.
    /// </summary>
    public override bool ApplyToStyle(C1.Framework.Style dst)
    {
      if (!base.ApplyToStyle(dst))
        return false;
      // The Default state's values go straight into dst, not into a sub-style, on top of the
      // shared values just applied.
      this.Default.ApplyToStyle(dst);
      // Each remaining state first receives the shared values and then its own overrides, so state
      // values win over shared ones. If the shared copy into a state fails, that state is skipped,
      // and the result stays true.
      if (base.ApplyToStyle(dst.Hot))
        this.Hot.ApplyToStyle(dst.Hot);
      if (base.ApplyToStyle(dst.Pressed))
        this.Pressed.ApplyToStyle(dst.Pressed);
      if (base.ApplyToStyle(dst.HotPressed))
        this.HotPressed.ApplyToStyle(dst.HotPressed);
      if (base.ApplyToStyle(dst.Disabled))
        this.Disabled.ApplyToStyle(dst.Disabled);
      return true;
    }

    [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateStyle Default {get => (NavStateStyle) this.GetProperty(nameof (Default)); set => this.SetProperty((object) value, nameof (Default)); }

    /// <summary>
    /// Default is serialized while it reports values that differ from its defaults. Reset clears
    /// the existing object instead of replacing it.
    /// </summary>
    protected bool ShouldSerializeDefault() => !this.Default.IsDefault;

    protected void ResetDefault() => this.Default.Reset();

    [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateStyle Hot {get => (NavStateStyle) this.GetProperty(nameof (Hot)); set => this.SetProperty((object) value, nameof (Hot)); }

    protected bool ShouldSerializeHot() => !this.Hot.IsDefault;

    protected void ResetHot() => this.Hot.Reset();

    [C1Description("Style.Pressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateStyle Pressed {get => (NavStateStyle) this.GetProperty(nameof (Pressed)); set => this.SetProperty((object) value, nameof (Pressed)); }

    protected bool ShouldSerializePressed() => !this.Pressed.IsDefault;

    protected void ResetPressed() => this.Pressed.Reset();

    [C1Description("Style.HotPressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen when the cursor is over it.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateStyle HotPressed { get => (NavStateStyle) this.GetProperty(nameof (HotPressed)); set => this.SetProperty((object) value, nameof (HotPressed)); }

    protected bool ShouldSerializeHotPressed() => !this.HotPressed.IsDefault;

    protected void ResetHotPressed() => this.HotPressed.Reset();

    [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateStyle Disabled { get => (NavStateStyle) this.GetProperty(nameof (Disabled)); set => this.SetProperty((object) value, nameof (Disabled)); }

    protected bool ShouldSerializeDisabled() => !this.Disabled.IsDefault;

    protected void ResetDisabled() => this.Disabled.Reset();
  }
}
