/*
 * Wraps an arbitrary WinForms control so it can serve as a tree cell editor. C1EditorInitialize
 * prepares the control from a value and an optional set of style attributes, and it must run
 * before the control's text means anything. C1EditorGetValue then reads the edited result back
 * from that text. Bounds are copied straight to the control, Return or Escape ends the edit, and
 * validation always passes unless a subclass overrides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;
using System.ComponentModel;

namespace C1.Win.TreeView
{
	internal class BaseC1TreeEditor : IC1TreeEditor
	{
		private Control _control;

		public BaseC1TreeEditor(Control control)
		{
			this.Control = control;
		}

        public Control Control
		{
			get
			{
				return _control;
			}
			set
			{
                if (value != _control)
				    _control = value;
			}
		}
		#region IC1EditorControl Members

        public object C1EditorGetValue()
        {
            return Control.Text;
        }

		/// <summary>
		/// attrs must not be null, because Contains is called on it directly. Each present
		/// attribute is cast without a type check, so a BackColor entry that is not a Color throws
		/// InvalidCastException.
		/// </summary>
		public void C1EditorInitialize(object value, IDictionary attrs)
		{
            Control.AutoSize = false;
            Control.TabStop = false;
            if (attrs.Contains("BackColor"))
                Control.BackColor = (Color)attrs["BackColor"];
            if (attrs.Contains("Font"))
                Control.Font = (Font)attrs["Font"];
            if (attrs.Contains("ForeColor"))
                Control.ForeColor = (Color)attrs["ForeColor"];
            // A null value starts the editor with empty text rather than leaving the previous text
            // in place.
            if (value != null)
                Control.Text = value.ToString();
            else
                Control.Text = string.Empty;
            // Control has no ReadOnly property, so it is looked up by reflection, including
            // non-public members. A control without one silently ignores the attribute, and
            // SetValue throws if the attribute's type does not match the property.
            if (attrs.Contains("ReadOnly"))
            {
                System.Reflection.PropertyInfo readOnlyProperty = Control.GetType().GetProperty("ReadOnly", 
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic);
                if (readOnlyProperty != null)
                    readOnlyProperty.SetValue(Control, attrs["ReadOnly"], null);
            }
		}

        public virtual void C1EditorSetFormat(string format)
        {
            
        }
        public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            Keys key = e.KeyData;
            // KeyData includes modifier keys, so Shift+Enter or Ctrl+Escape does not match and
            // does not end the edit.
            if (key == Keys.Return || key == Keys.Escape)
            {
                return true;
            }
            return false;
        }

        public void C1EditorUpdateBounds(System.Drawing.Rectangle rc)
        {
            Control.Bounds = rc;
        }

		public virtual bool C1EditorValueIsValid()
		{
			return true;
		}

		#endregion
	}
}
