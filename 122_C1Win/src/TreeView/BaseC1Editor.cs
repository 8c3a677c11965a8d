/*
 * Wraps any WinForms Control so that it can serve as an in-place tree editor, reading and writing
 * the value through the control's Text property. Initialize prepares the control from the starting
 * value and an attribute dictionary. UpdateBounds then positions it, and HandleFinishEdit decides
 * which keystrokes end the edit. The small subclasses below derive from the C1 combo box, date,
 * numeric and text controls and also implement IC1ThemeControl. The date editor also adjusts one
 * attribute before its base initialization runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.Input;
using System.Reflection;
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using C1.Framework;

namespace C1.Win.TreeView
{
    #region BaseC1TreeEditor
    internal class BaseC1TreeEditor : IInputEditor, IEmbeddedEditor
    {
        public BaseC1TreeEditor(Control control)
        {
            Control = control;
        }

        #region Property BaseC1TreeEditor.Control : Control	// read/write
        private Control _control;

        public Control Control
        {
            set { if (!object.ReferenceEquals(value, this._control)) { this._control = value; } }
            get { return _control; }
        }
        #endregion

        #region IInputEditor Members
        public object GetValue()
        {
            return this.Control.Text;
        }

        /// <summary>
        /// The value must be a string or null, because of the direct cast. The result is read back
        /// from the control, so it is whatever Text holds once the assignment is done.
        /// </summary>
        public object SetValue(object value)
        {
            this.Control.Text = (string)value;
            return this.Control.Text;
        }

        /// <summary>
        /// Only the attributes present in attrs are applied, so the control keeps its own settings
        /// for the rest. Auto sizing is switched off so that the bounds given later through
        /// UpdateBounds are not overridden by the control.
        /// </summary>
        public void Initialize(object value, IDictionary attrs)
        {
            this.Control.AutoSize = false;

            this.Control.TabStop = false;
            if (attrs.Contains("BackColor"))
                this.Control.BackColor = (Color)attrs["BackColor"];
            if (attrs.Contains("Font"))
                this.Control.Font = (Font)attrs["Font"];
            if (attrs.Contains("ForeColor"))
                this.Control.ForeColor = (Color)attrs["ForeColor"];
            // A null value becomes an empty string rather than being passed on to Text.
            if (value != null)
                this.Control.Text = value.ToString();
            else
                this.Control.Text = string.Empty;
            if (attrs.Contains("ReadOnly"))
            {
                // The ReadOnly attribute is written through reflection to a property named
                // ReadOnly, if the control has one. Controls without that property ignore it.
                PropertyInfo readOnly = Control.GetType().GetProperty("ReadOnly", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (readOnly != null)
                    readOnly.SetValue(Control, attrs["ReadOnly"], null);
            }
        }

        public virtual void SetFormat(string format)
        {
        }

        /// <summary>
        /// return true to finish editing, return false to avoid default handling
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool HandleFinishEdit(KeyEventArgs e)
        {
            // KeyData includes modifier keys, so Shift+Return or Ctrl+Escape do not match and
            // return false.
            Keys key = e.KeyData;
            if (key == Keys.Return || key == Keys.Escape)
                return true;
            return false;
        }

        public void UpdateBounds(Rectangle rc)
        {
            this.Control.Bounds = rc;
        }

        #endregion

        /// <summary>
        /// return false if the value is not valid
        /// (for editor to be unable to leave while canceled)
        /// </summary>
        /// <returns></returns>
        public virtual bool IsValueValid()
        {
            return true;
        }

        /// <summary>
        /// Styles are available only when the wrapped control is itself an IInputEditor; otherwise
        /// the method returns null.
        /// </summary>
        BaseStyle IInputEditor.GetStyles()
        {
            IInputEditor ie = this.Control as IInputEditor;
            if (ie != null)
                return ie.GetStyles();
            return null;
        }

        public System.Drawing.Design.UITypeEditorEditStyle GetEditStyle()
        {
            return UITypeEditorEditStyle.None;
        }
    }
    #endregion BaseC1TreeEditor

    #region ComboBoxTreeEditor
    internal class ComboBoxTreeEditor : C1ComboBox, IC1ThemeControl
    {
        public ComboBoxTreeEditor()
            : base()
        {
        }
    }
    #endregion ComboBoxTreeEditor

    #region DatePickerTreeEditor
    internal class DatePickerTreeEditor : C1.Win.Calendar.C1DateEdit, IC1ThemeControl
    {
        public DatePickerTreeEditor()
            : base()
        {
        }
        /// <summary>
        /// When the key is present, EmptyAsNull is forced to false in the caller's own dictionary
        /// before the base initialization reads it. Anyone who reads attrs later also sees false.
        /// </summary>
        public override void Initialize(object value, IDictionary attrs)
        {
            if (attrs.Contains("EmptyAsNull"))
                attrs["EmptyAsNull"] = false;

            base.Initialize(value, attrs);
        }
    }
    #endregion DatePickerTreeEditor

    #region NumericEditTreeEditor
    internal class NumericEditTreeEditor : C1NumericEdit, IC1ThemeControl
    {
        public NumericEditTreeEditor()
            : base()
        {
        }
    }
    #endregion NumericEditTreeEditor

    #region TextBoxTreeEditor
    internal class TextBoxTreeEditor : C1TextBox, IC1ThemeControl
    {
        public TextBoxTreeEditor()
            : base()
        {
        }
    }
    #endregion TextBoxTreeEditor
}
