/*
 * Acts as a toggle glyph that shows its check icon only while it is pressed. Its size is the icon
 * size inflated by the style, recomputed after every theme change.
 */
using C1.Framework;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View;

internal class CheckGlyphElement : GlyphElement
{
    public CheckGlyphElement()
        : base(ImageHolder.Instance.CheckBox.ToC1Icon(14), ButtonType.Toggle)
    {
        UpdateSize();
        Check(false);
    }

    /// <summary>
    /// Sets a value indicating whether the checkbox is selected
    /// </summary>
    public void Check(bool isChecked)
    {
        Icon.Visible = IsPressed = isChecked;
    }

    protected override void OnClick()
    {
        base.OnClick();
        // Runs after base.OnClick so the icon follows the toggled IsPressed value.
        Icon.Visible = IsPressed;
    }

    public override void ApplyStyle(RulesManagerStyles theme)
    {
        base.ApplyStyle(theme);
        UpdateSize();
    }

    protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
    {
        return theme?.Buttons.CheckBox;
    }

    private void UpdateSize()
    {
        if (Icon != null)
        {
            Size = Util.Inflate(Icon.Size, Style);
        }
    }
}
