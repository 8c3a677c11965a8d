// Stand-ins for the input controls the tree's in-place editors (BaseC1Editor.cs) derive from and no
// project builds yet: C1.Win.Input's C1NumericEdit (no part holds its class) and C1.Win.Calendar's
// C1DateEdit (240_C1). The editor interfaces, C1TextBox and C1ComboBox come from C1.Win.Input
// (144_C1/C1.Win.Input.csproj). Each stand-in is the
// standard Windows Forms control; the value is the edited text or the control's own value.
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

namespace C1.Win.Calendar
{
    using C1.Win.Input;

    internal class C1DateEdit : DateTimePicker, IInputEditor, IEmbeddedEditor
    {
        public object GetValue() => Value;
        public object SetValue(object value)
        {
            if (value is DateTime d) Value = d;
            else if (value != null && DateTime.TryParse(value.ToString(), out d)) Value = d;
            return Value;
        }
        public virtual void Initialize(object value, IDictionary attrs)
        {
            InputEditorHelper.Initialize(this, value, attrs);
            SetValue(value);
        }
        public void SetFormat(string format)
        {
            Format = DateTimePickerFormat.Custom;
            CustomFormat = format;
        }
        public bool IsValueValid() => true;
        public BaseStyle GetStyles() => null;
        public UITypeEditorEditStyle GetEditStyle() => UITypeEditorEditStyle.DropDown;
        public bool HandleFinishEdit(KeyEventArgs e) => InputEditorHelper.HandleFinishEdit(e);
        public new void UpdateBounds(Rectangle rc) => Bounds = rc;
        public void ThemeChanged(object theme) { }
    }
}
