// The tool tip's Popup event and the show call the combo box's drop-down list uses (144_C1): handlers
// may move the tip, change its text or cancel it before it shows.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.SuperTooltip
{
    /// <summary>Data of <see cref="C1SuperTooltipBase.Popup"/>: the text and the screen location of the tip.</summary>
    public partial class PopupEventArgs : CancelEventArgs
    {
        public PopupEventArgs(string text, Point location)
        {
            Text = text;
            Location = location;
        }

        public string Text { get; set; }

        public Point Location { get; set; }
    }

    public partial class C1SuperTooltipBase
    {
        /// <summary>Gets or sets whether the tip has rounded corners (the owner-drawn tip draws square ones).</summary>
        public bool RoundedCorners { get; set; }

        /// <summary>Gets or sets whether the tip casts a shadow.</summary>
        public bool Shadow { get; set; }

        /// <summary>Occurs before the tip shows.</summary>
        public event EventHandler<PopupEventArgs> Popup;

        /// <summary>Shows text under the mouse pointer on the control, after <see cref="Popup"/> let it.</summary>
        public void Show(string text, Control control)
        {
            var e = new PopupEventArgs(text, Cursor.Position + new Size(0, Cursor.Current?.Size.Height ?? 0)) { Control = control };
            Popup?.Invoke(this, e);
            if (!e.Cancel)
                Show(e.Text, control, control.PointToClient(e.Location));
        }
    }
}
