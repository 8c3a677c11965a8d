/*
 * Declares the text and icon content of a view: trimming, hotkey prefix handling, text, icon, and
 * their relation and alignments. IButtonBaseView builds on it. SetAutoSize is a method rather than
 * a property, so auto-sizing can be set but not read back through here.
 */
namespace C1.Win.Input.Base.Views
{
    using System.Drawing.Text;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Framework;

    /// <summary>
    /// Defines an UI representation of the GaldaZo controls.
    /// </summary>
    internal interface IContentView 
    {
        StringTrimming Trimming { get; set; }
        HotkeyPrefix HotkeyPrefix { get; set; }
        string Text { get; set; }
        C1Icon Icon { get; set; }
        TextImageRelation TextImageRelation { get; set; }
        ContentAlignment TextAlign { get; set; }
        ContentAlignment ImageAlign { get; set; }
        void SetAutoSize(bool autoSize);
    }
}
