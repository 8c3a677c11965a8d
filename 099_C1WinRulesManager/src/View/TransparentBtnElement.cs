/*
 * Shows a transparency icon next to a "No" label. Value always reads Color.Empty, and assigning
 * any value only clears the pressed state. A left-button release while the element is pressed runs
 * OnClick, which raises ValueChanged.
 */
using System;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View;
/// <summary>
/// A view element implements <see cref="IValuableElement{T}"/> and represents a 'no color' button in pallete or color picker.
/// </summary>
internal class TransparentBtnElement : BaseRowPanel, IValuableElement<System.Drawing.Color>, IStyledElement
{
    private IconElement _icon;
    private TextElement _text;

    /// <summary>
    /// Initializes a new instance of the <see cref="TransparentBtnElement"/> class.
    /// </summary>
    public TransparentBtnElement()
    {
        HitTestable = true;
        Style = new Style
        {
            WordWrap = false,
            VerticalAlignment = Alignment.Center
        };
        // The hot, pressed and hot-pressed states start as copies of the base style, so ApplyStyle
        // can give all four the drop-down list font.
        Style.Hot = Style.Clone();
        Style.Pressed = Style.Clone();
        Style.HotPressed = Style.Clone();
        _icon = IconElement.CreateElement(ImageHolder.Instance.Transparent.ToC1Icon(24));
        _icon.Size = Util.HighDpi.Scale(_icon.Size);
        _text = new TextElement(Strings.No);
        Children.Add(_icon);
        Children.Add(_text);
    }

    // Value based on this element.
    public System.Drawing.Color Value { get => System.Drawing.Color.Empty; set => IsPressed = false; }

    #region API

    public override void ApplyStyle(RulesManagerStyles theme)
    {
        base.ApplyStyle(theme);
        if (theme != null)
        {
            var font = theme.DropDowns.List.Font;
            Style.Font = font;
            Style.Hot.Font = font;
            Style.Pressed.Font = font;
            Style.HotPressed.Font = font;
            // Tints the icon with the image button's default foreground color.
            _icon.Color = theme.Buttons.ImageButton.Default.ForeColor;
        }
    }

    protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
    {
        return theme?.Buttons.ImageButton;
    }

    #endregion API

    #region Events

    public override void OnClick(EventArgs e)
    {
        ValueChanged?.Invoke(this, e);
    }

    public override void OnMouseEnter(EventArgs e)
    {
        this.Hot();
    }

    public override void OnMouseLeave(EventArgs e)
    {
        this.CheckHot();
    }

    /// <summary>
    /// Overridden with an empty body, so hover-leave does nothing here.
    /// </summary>
    public override void OnMouseLeaveHover(EventArgs e)
    {
    }

    /// <summary>
    /// Overridden with an empty body, so losing mouse capture does nothing here.
    /// </summary>
    public override void OnMouseLostCapture(MouseEventArgs e)
    {
    }

    public override void OnLostFocus(EventArgs e)
    {
        IsHot = false;
    }

    public override void OnMouseDown(MouseEventArgs e)
    {
        this.HoldPress(e);
    }

    /// <summary>
    /// Only the left button counts. The click runs only if IsPressed is still set at release, and
    /// the element is marked dirty on every left-button release.
    /// </summary>
    public override void OnMouseUp(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            if (IsPressed)
            {
                ((Element)this).OnClick(EventArgs.Empty);
            }
            SetDirty(true);
        }
    }

    public event EventHandler ValueChanged;

    #endregion Events

    Style IStyledElement.Style => Style;

    bool IStyledElement.Enabled { get => Enabled; set => Enabled = value; }

    bool IStyledElement.Visible { get => Visible; set => Visible = value; }
}
