using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Styles;
using C1.Win.Themes;

namespace C1.Win.RulesManager.View
{
    /// <summary>
    /// Palette entry whose value is Color.Transparent, labelled with the localized "Transparent"
    /// string.
    /// </summary>
#if RULES_MANAGER_OLDER_EDITION // an older TransparentBtnElement; the built one is TransparentBtnElement.cs's
    internal class TransparentBtnElement : TextItemElement<Color>
    {
        public TransparentBtnElement()
            : base(Color.Transparent, Strings.Transparent)
        {
        }
    }
#endif


    /// <summary>
    /// Clickable text item carrying a typed value; a click raises ValueChanged without changing
    /// Value.
    /// </summary>
    internal class TextItemElement<T> : BaseTextElement, IValuableElement<T>, IStyledElement
    {
        /// <summary>
        /// With no text given, the label is value.ToString(), so a null value with null text throws
        /// here.
        /// </summary>
        public TextItemElement(T value, string text = null)
            :base(text == null? value.ToString(): text)
        {
            this.Value = value;
            this.HitTestable = true;
            // Hot, pressed and hot-pressed states start as copies of the default style, so they
            // look alike until a theme changes them.
            Style.Hot = Style.Clone();
            Style.Pressed = Style.Clone();
            Style.HotPressed = Style.Clone();
        }
        public event EventHandler ValueChanged;

        public T Value
        {
            get;
            set;
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return theme?.DropDowns.List.Items;
        }
        public override void OnMouseEnter(EventArgs e)
        {
            this.Hot();
        }
        public override void OnMouseLeave(EventArgs e)
        {
            this.CheckHot();
        }
        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            this.HoldPress(e);
        }
        /// <summary>
        /// Left empty so a release does not undo the press held by OnMouseDown.
        /// </summary>
        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
        }
        public override void OnClick(EventArgs e)
        {
            ValueChanged?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
