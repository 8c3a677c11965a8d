/*
 * Acts as a picker button with a DPI-scaled plus icon, styled like the image buttons. It opens a
 * custom color editor as its drop-down pane inside a PickerForm, and its value is a Color.
 */
using System.Drawing;
using C1.Framework;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View;

internal class CustomColorPickerElement : BasePickerElement<Color>
{
    private IconElement _icon;

    public CustomColorPickerElement()
        : base(null)
    {
        _icon = IconElement.CreateElement(ImageHolder.Instance.Plus.ToC1Icon(20));
        _icon.Size = Util.HighDpi.Scale(_icon.Size);
        Children.Add(_icon);
    }

    protected override IValuableElement<Color> CreateDropDownPane()
    {
        return new CustomColorElement();
    }

    protected override IPopupForm CreatePopupForm()
    {
        return new PickerForm(this, (Element)Pane);
    }

    protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
    {
        return theme?.Buttons.ImageButton;
    }
}
