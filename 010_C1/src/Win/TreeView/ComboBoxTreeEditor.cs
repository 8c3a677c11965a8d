/*
 * Adapts C1ComboBox as a tree cell editor. After base initialization it sets Text directly from
 * the value, and a null value sets Text to null.
 */
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace C1.Win.TreeView
{
    internal class ComboBoxTreeEditor : C1ComboBox, IC1TreeEditor, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        public ComboBoxTreeEditor(string key)
            : base(key)
        {
        }
        public void C1EditorSetFormat(string format)
        {
            FormatType = FormatTypeEnum.CustomFormat;
            CustomFormat = format;
        }

        public override void C1EditorInitialize(object value, System.Collections.IDictionary attrs)
		{
            base.C1EditorInitialize(value, attrs);
            this.Text = value != null ? value.ToString() : null;
		}
        /// <summary>
        /// The current text is committed to the value first. If that fails, the short-circuit skips
        /// the base check and reports the value as invalid.
        /// </summary>
        public override bool C1EditorValueIsValid()
        {
            return UpdateValueWithCurrentText() && base.C1EditorValueIsValid();
        }
    }
}
