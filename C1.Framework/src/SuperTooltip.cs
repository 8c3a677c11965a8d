using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.SuperTooltip
{
    public enum BackgroundGradient { None, Automatic, Silver, Blue, Gold, Olive, Vista, Buttons, Color, Ellipsoid, Horizontal }

    /// <summary>
    /// Tool tip window with its own colors: drawn by the owner with BackColor, ForeColor and
    /// BorderColor.
    /// </summary>
    public partial class C1SuperTooltipBase : IDisposable
    {
        private readonly ToolTip _toolTip = new ToolTip { OwnerDraw = true };

        public C1SuperTooltipBase()
        {
            _toolTip.Draw += OnDraw;
        }

        public BackgroundGradient BackgroundGradient { get; set; }
        public Color ForeColor { get; set; } = SystemColors.InfoText;
        public Color BackColor { get; set; } = SystemColors.Info;
        public Color BorderColor { get; set; } = SystemColors.WindowFrame;

        public void SetToolTip(Control control, string text) => _toolTip.SetToolTip(control, text);

        public string GetToolTip(Control control) => _toolTip.GetToolTip(control);

        private void OnDraw(object sender, DrawToolTipEventArgs e)
        {
            using (var back = new SolidBrush(BackColor.IsEmpty ? SystemColors.Info : BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            using (var border = new Pen(BorderColor.IsEmpty ? SystemColors.WindowFrame : BorderColor))
                e.Graphics.DrawRectangle(border, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1));
            TextRenderer.DrawText(e.Graphics, e.ToolTipText, e.Font, e.Bounds, ForeColor.IsEmpty ? SystemColors.InfoText : ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        public void Dispose() => _toolTip.Dispose();
    }
}
