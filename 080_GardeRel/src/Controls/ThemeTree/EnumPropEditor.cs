/*
 * Shows an enum theme value by its ToString name and edits it with an EnumEditor.
 * GradientModePropEditor keeps that text but creates a GradientModeEditor instead.
 */
using System.Windows.Forms;
using GardeRel.Classes;

namespace GardeRel.Controls.ThemeTree
{
    internal class EnumPropEditor : ThemePropEditor
    {
        #region IPropEditor

        protected override string GetValueText(Classes.ThemeValueInfo tvi)
        {
            return tvi.Value.ToString();
        }

        public override Control CreateValueEditor()
        {
            return new Editors.EnumEditor();
        }

        #endregion IPropEditor

    }

    internal class GradientModePropEditor : EnumPropEditor
    {
        public override Control CreateValueEditor()
        {
            return new Editors.GradientModeEditor();
        }
    }
}
