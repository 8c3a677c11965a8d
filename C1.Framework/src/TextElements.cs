using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>Draws a string in the inherited font and fore color.</summary>
    public partial class TextElement : Element
    {
        private string _text = string.Empty;

        public TextElement()
        {
        }

        public TextElement(string text)
        {
            _text = text ?? string.Empty;
        }

        public string Text
        {
            get => _text;
            set
            {
                value = value ?? string.Empty;
                if (_text != value)
                {
                    _text = value;
                    SetDirty();
                }
            }
        }

        protected override Size MeasureContent(Graphics g)
        {
            if (string.IsNullOrEmpty(_text))
                return Size.Empty;
            Size sz = Measure(Style == null ? null : RenderStyle, g, _text, int.MaxValue / 2);
            // FontPadding keeps the font's side padding (a sixth of its height on each side), as GDI draws text.
            return new Size(sz.Width + 2 * FontSidePadding(), sz.Height);
        }

        private int FontSidePadding() => Style != null && RenderStyle.FontPadding ? (int)Math.Ceiling((RenderStyle.Font ?? EffectiveFont).Height / 6f) : 0;

        public override void RenderContent(Graphics g, Rectangle r)
        {
            if (string.IsNullOrEmpty(_text) || r.Width <= 0 || r.Height <= 0)
                return;
            Style s = Style == null ? null : RenderStyle;
            r.Inflate(-FontSidePadding(), 0);
            Color color = IsEnabled ? EffectiveForeColor : SystemColors.GrayText;
            if (!IsEnabled)
                for (var e = (Element)this; e != null; e = e.Parent)
                    if (e.Style != null && e.RenderStyle.HasForeColor) { color = e.RenderStyle.ForeColor; break; }
            using (var sf = CreateStringFormat(s))
            using (var b = new SolidBrush(color))
            {
                sf.Alignment = ToStringAlignment(s != null && s.HasHorizontalAlignment ? s.HorizontalAlignment : Alignment.Near);
                sf.LineAlignment = ToStringAlignment(s != null && s.HasVerticalAlignment ? s.VerticalAlignment : Alignment.Center);
                g.DrawString(_text, s?.Font ?? EffectiveFont, b, r, sf);
            }
        }

        private static StringAlignment ToStringAlignment(Alignment a)
        {
            switch (a)
            {
                case Alignment.Center: return StringAlignment.Center;
                case Alignment.Far:
                case Alignment.Right:
                case Alignment.Bottom:
                case Alignment.FarAway: return StringAlignment.Far;
                default: return StringAlignment.Near;
            }
        }
    }

    /// <summary>
    /// Hosts a Windows Forms TextBox on the host control over the element's content area.
    /// </summary>
    public partial class TextBoxElement : Element
    {
        public TextBoxElement()
        {
            TextBox = CreateTextBoxControl();
            // The element draws the frame: the box of a derived element has none either (a bordered box is taller than its element).
            TextBox.BorderStyle = BorderStyle.None;
            // The box's own handlers find their element here (the data filter's boxes pass it their keys and focus).
            TextBox.Tag = this;
            TextBox.TextChanged += (s, e) => OnTextChanged(e);
            TextBox.KeyPress += (s, e) => OnKeyPress(e);
        }

        public TextBox TextBox { get; }

        /// <summary>Creates the hosted text box; derived elements host their own kind.</summary>
        protected virtual TextBox CreateTextBoxControl() => new TextBox();

        public string Text
        {
            get => TextBox.Text;
            set => TextBox.Text = value ?? string.Empty;
        }

        public virtual void OnTextChanged(EventArgs e)
        {
        }

        protected override Size MeasureContent(Graphics g)
        {
            Size sz = Measure(null, g, string.IsNullOrEmpty(Text) ? "0" : Text, int.MaxValue / 2);
            Padding p = TextBox.Padding;
            return new Size(sz.Width + p.Horizontal + 4, sz.Height + p.Vertical);
        }

        public override void Layout(Graphics g)
        {
            ApplyStyle();
            base.Layout(g);
            UpdateControlBounds();
        }

        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);
            UpdateControlBounds();
        }

        /// <summary>
        /// The text box, once on a view, hides when the element leaves it or is hidden (itself or an ancestor); it leaves
        /// a view the element has left, which may be disposed with its controls (a closed popup).
        /// </summary>
        internal override void OnShownChanged()
        {
            base.OnShownChanged();
            if (!TextBox.IsDisposed && TextBox.Parent != null && (HostControl == null || !IsVisible))
                TextBox.Visible = false;
            if (!TextBox.IsDisposed && TextBox.Parent != null && TextBox.Parent != HostControl)
                TextBox.Parent.Controls.Remove(TextBox);
        }

        /// <summary>
        /// Puts the text box on the host control over the content area. An element focused before its box was on the view
        /// (the schedule's in-place editor, focused as it opens) passes the view's focus to the box as it joins the view.
        /// </summary>
        private void Place()
        {
            Control host = HostControl;
            if (host == null || host.IsDisposed)
                return;
            bool joining = TextBox.Parent != host;
            if (joining)
                host.Controls.Add(TextBox);
            Rectangle r = GetBounds(null, true);
            if (TextBox.Bounds != r)
                TextBox.Bounds = r;
            TextBox.Font = EffectiveFont;
            Color fore = EffectiveForeColor;
            if (TextBox.ForeColor != fore) TextBox.ForeColor = fore;
            Color back = Color.Empty;
            for (var e = (Element)this; e != null && back.IsEmpty; e = e.Parent)
                if (e.Style != null && !e.RenderStyle.BackColor.IsEmpty && e.RenderStyle.BackColor.A == 255)
                    back = e.RenderStyle.BackColor;
            if (!back.IsEmpty && TextBox.BackColor != back) TextBox.BackColor = back;
            TextBox.Enabled = IsEnabled;
            bool visible = IsVisible && r.Width > 0 && r.Height > 0;
            if (TextBox.Visible != visible) TextBox.Visible = visible;
            if (joining && visible && Focused && host.Focused)
                TextBox.Focus();
        }
    }
}
