// Stand-in for C1.Win.Input.C1TextBox and its TextBoxStyles: part 144_C1 holds the real classes (same
// assembly), but 144 is not in the build yet. Only the members the tag editor's text box calls: a
// Windows text box that shows the colours of its state (default, hot, focused, read-only, disabled).
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Styles;

namespace C1.Win.Input.Styles
{
    internal class TextBoxStateStyle
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
    }

    internal class TextBoxStyles
    {
        public TextBoxStateStyle Default { get; } = new TextBoxStateStyle();
        public TextBoxStateStyle Hot { get; } = new TextBoxStateStyle();
        public TextBoxStateStyle Focused { get; } = new TextBoxStateStyle();
        public TextBoxStateStyle Readonly { get; } = new TextBoxStateStyle();
        public TextBoxStateStyle Disabled { get; } = new TextBoxStateStyle();
        private Thickness _border = 1;

        /// <summary>The frame: none when 0, else a single line.</summary>
        public Thickness Border
        {
            get => _border;
            set { _border = value; BorderChanged?.Invoke(); }
        }

        internal Action BorderChanged;
        public Thickness Padding { get; set; }
        public Thickness Margins { get; set; }
    }

    internal class FormatInfo
    {
        /// <summary>Whether an empty text stands for a null value.</summary>
        public bool EmptyAsNull { get; set; }
    }
}

namespace C1.Win.Input.Base
{
    internal abstract class C1TextBoxBase : TextBox
    {
        private bool _hot;

        public TextBoxStyles Styles { get; } = new TextBoxStyles();

        protected C1TextBoxBase()
        {
            Styles.BorderChanged = () => BorderStyle = Styles.Border.Left > 0 ? BorderStyle.FixedSingle : BorderStyle.None;
        }

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public virtual void ThemeChanged(object newTheme) { }

        /// <summary>Shows the colours of the current state; unset colours leave the box's own.</summary>
        protected void ApplyStateStyle()
        {
            var s = !Enabled ? Styles.Disabled : ReadOnly ? Styles.Readonly : Focused ? Styles.Focused : _hot ? Styles.Hot : Styles.Default;
            if (!s.BackColor.IsEmpty) BackColor = s.BackColor;
            if (!s.ForeColor.IsEmpty) ForeColor = s.ForeColor;
        }

        protected override void OnEnter(EventArgs e) { base.OnEnter(e); ApplyStateStyle(); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); ApplyStateStyle(); }
        protected override void OnMouseEnter(EventArgs e) { _hot = true; base.OnMouseEnter(e); ApplyStateStyle(); }
        protected override void OnMouseLeave(EventArgs e) { _hot = false; base.OnMouseLeave(e); ApplyStateStyle(); }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); ApplyStateStyle(); }
        protected override void OnReadOnlyChanged(EventArgs e) { base.OnReadOnlyChanged(e); ApplyStateStyle(); }
    }
}

namespace C1.Win.Input
{
    internal class C1TextBox : C1.Win.Input.Base.C1TextBoxBase
    {
    }
}
