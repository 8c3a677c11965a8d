/*
 * Declares the content and layout settings of a button: text with trimming and mnemonics, and an
 * icon or an image given directly or by index or key with an ImageList. It also covers their
 * relative placement and alignment, and auto-sizing through GetPreferredSize and an
 * AutoSizeChanged notification.
 */
namespace C1.Win.Input.Base
{
    using System;
    using System.Drawing;
    using System.Runtime;
    using System.Windows.Forms;
    using C1.Framework;

    internal interface IButtonBase
    {
        StringTrimming Trimming { get; set; }
        string Text { get; set; }
        bool UseMnemonic { get; set; }
        C1Icon Icon { get; set; }
        TextImageRelation TextImageRelation { get; set; }
        ContentAlignment TextAlign { get; set; }
        ContentAlignment ImageAlign { get; set; }
        Image Image { get; set; }
        int ImageIndex { get; set; }
        string ImageKey { get; set; }
        ImageList ImageList { get; set; }
        bool AutoSize { get; set; }

        Size GetPreferredSize(Size proposedSize);

        event EventHandler AutoSizeChanged;
    }
}
