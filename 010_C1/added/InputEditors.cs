// Stand-in for the input control the tree's in-place editors (BaseC1Editor.cs) derive from and no
// project builds yet: C1.Win.Input's C1NumericEdit (no part holds its class). The editor interfaces,
// C1TextBox and C1ComboBox come from C1.Win.Input (144_C1/C1.Win.Input.csproj), C1DateEdit from
// C1.Win.Calendar (240_C1). The stand-in is the standard Windows Forms text box; the value is the edited text.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.Themes;

namespace C1.Win.Input
{
    /// <summary>Editor members shared by the stand-in controls.</summary>
    internal static class InputEditorHelper
    {
        public static void Initialize(Control c, object value, IDictionary attrs)
        {
            c.AutoSize = false;
            c.TabStop = false;
            if (attrs.Contains("BackColor")) c.BackColor = (Color)attrs["BackColor"];
            if (attrs.Contains("Font")) c.Font = (Font)attrs["Font"];
            if (attrs.Contains("ForeColor")) c.ForeColor = (Color)attrs["ForeColor"];
        }

        public static bool HandleFinishEdit(KeyEventArgs e) => e.KeyData == Keys.Return || e.KeyData == Keys.Escape;
    }

    internal class C1NumericEdit : TextBox, IInputEditor, IEmbeddedEditor
    {
        public object GetValue() => decimal.TryParse(Text, out var d) ? (object)d : null;
        public object SetValue(object value) { Text = value?.ToString() ?? string.Empty; return GetValue(); }
        public virtual void Initialize(object value, IDictionary attrs)
        {
            InputEditorHelper.Initialize(this, value, attrs);
            if (attrs.Contains("ReadOnly")) ReadOnly = (bool)attrs["ReadOnly"];
            SetValue(value);
        }
        public void SetFormat(string format) { }
        public bool IsValueValid() => Text.Length == 0 || decimal.TryParse(Text, out _);
        public BaseStyle GetStyles() => null;
        public UITypeEditorEditStyle GetEditStyle() => UITypeEditorEditStyle.None;
        public bool HandleFinishEdit(KeyEventArgs e) => InputEditorHelper.HandleFinishEdit(e);
        public new void UpdateBounds(Rectangle rc) => Bounds = rc;
        public void ThemeChanged(object theme) { }
    }

}
