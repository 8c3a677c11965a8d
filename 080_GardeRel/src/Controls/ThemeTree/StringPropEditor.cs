/*
 * Holds two editors for string theme values that use the raw string as the caption. They differ
 * only in the control they create: a StringEditor or a FontNameEditor.
 */
using GardeRel.Classes;
using System.Windows.Forms;

namespace GardeRel.Controls.ThemeTree
{
    internal class StringPropEditor : ThemePropEditor
    {
        #region IPropEditor

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            return (string)tvi.Value;
        }

        public override Control CreateValueEditor()
        {
            return new Editors.StringEditor();
        }

        #endregion IPropEditor
    }

    /// <summary>
    /// Derives directly from ThemePropEditor, not from StringPropEditor, so it repeats the caption
    /// code.
    /// </summary>
    internal class FontNamePropEditor : ThemePropEditor
    {
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            return (string)tvi.Value;
        }

        public override Control CreateValueEditor()
        {
            return new Editors.FontNameEditor();
        }
    }
}
