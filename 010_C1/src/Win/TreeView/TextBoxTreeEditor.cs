/*
 * Adapts C1TextBox as a tree cell editor that takes custom formats. Validation commits the typed
 * text before the base check runs.
 */
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace C1.Win.TreeView
{
    internal class TextBoxTreeEditor : C1TextBox, IC1TreeEditor, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        public TextBoxTreeEditor(string key)
            : base(key)
        {
        }
        public void C1EditorSetFormat(string format)
        {
            FormatType = FormatTypeEnum.CustomFormat;
            CustomFormat = format;
        }

        /// <summary>
        /// If the typed text cannot be committed, the base check is skipped and the value is
        /// reported as invalid.
        /// </summary>
        public override bool C1EditorValueIsValid()
        {
            return UpdateValueWithCurrentText() && base.C1EditorValueIsValid();
        }
    }
}
