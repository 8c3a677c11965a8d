#if WIN
namespace C1.Win.DataFilter.View.FilterElements.CheckListFilter
#else
namespace C1.Win.DataFilter.RT.View.FilterElements.CheckListFilter
#endif
{
    using System;
    using System.Windows.Forms;
#if WIN
    using Styles;
#else
	using C1.Win.DataFilter.RT.Styles;
#endif
    using C1.Framework;

    internal class SearchEditor : TextBoxElement
    {
        public SearchEditor()
            : base()
        {
            Focusable = true;
            HitTestable = true;
        }

        public event EventHandler TextChanged;

        public override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            TextChanged?.Invoke(this, e);
        }

        protected override TextBox CreateTextBoxControl()
        {
            return new InnerTextBox();
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            HostControl.ScrollIntoView(this);
            Control.Focus();
        }

        public void ApplyStyle(DataFilterTheme theme)
        {
            if (Style == null)
            {
                Style = new Style()
                {
                    WordWrap = false,
                };
            }

            theme.Editor.ApplyToStyle(Style);

            if (Style.Hot == null)
            {
                Style.Hot = new Style()
                {
                    WordWrap = false,
                };
            }

            theme.Editor.ApplyToStyle(Style.Hot);
            theme.Editor.Hot.ApplyToStyle(Style.Hot);

            if (Style.Pressed == null)
            {
                Style.Pressed = new Style()
                {
                    WordWrap = false
                };
            }

            theme.Editor.ApplyToStyle(Style.Pressed);
            theme.Editor.Selected.ApplyToStyle(Style.Pressed);

            if (Style.HotPressed == null)
            {
                Style.HotPressed = new Style()
                {
                    WordWrap = false
                };
            }

            theme.Editor.ApplyToStyle(Style.HotPressed);
            theme.Editor.HotSelected.ApplyToStyle(Style.HotPressed);

            SetDirty(true);
        }
    }
}
