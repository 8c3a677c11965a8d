/*
 * Edits a multi-valued parameter as free text in a wrapping multi-line text box, one value per
 * line. Loading joins the parameter's values with the platform newline. Checking and writing split
 * the text the same way and parse each line with the base GetValue, so blank lines are ignored and
 * the parameter receives an object array.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using BELVIVAN.Input;

namespace BELVIVAN.Viewer
{
    internal class MultiValueParamSection : BaseParamSection
    {
        #region Properties
        internal C1TextBox TextBox { get { return (C1TextBox)this._inputElement; } }
        #endregion

        #region UI
        internal override FrameworkElement CreateInputElement()
        {
            C1TextBox tb = new C1TextBox()
            {
                Style = (Style)this._pView.Resources["rpText"],
                Width = this.Viewer.InputFieldWidth,
                Height = this.Viewer.MultiValueFieldHeight,
                AcceptsReturn = true,
                TextWrapping = TextWrapping.Wrap
            };

            tb.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                this.HideErrText();
            };

            return tb;
        }

        /// <summary>
        /// Keeps the box width in step with the viewer's input width.
        /// </summary>
        internal override void OnUpdateInputFieldWidth(double value)
        {
            this.TextBox.Width = value;
        }

        internal override void InternalCopyValueToSection()
        {
            bool skip = false;

            object pValue = this.CoerceValue(this._p.Value);

            if (pValue != null)
            {
                // A single value becomes a one-element array.
                object[] pValues = pValue as object[];
                if(pValues == null)
                {
                    pValues = new object[] { pValue };
                }

                StringBuilder sb = new StringBuilder();

                for (int idx = 0; idx < pValues.Length; idx++)
                {
                    string s = this.ValueToString(pValues[idx]);
                    // Null elements produce no line. Example: {1, null, 3} gives the lines "1" and
                    // "3".
                    if(s != null)
                    {
                        if (sb.Length > 0) sb.Append(System.Environment.NewLine);
                        sb.Append(s);
                    }
                }
                this.TextBox.Text = sb.ToString();
                skip = true;
            }

            // A null parameter value clears the text.
            if(!skip)
            {
                this.TextBox.Text = string.Empty;
            }
        }
        
        internal override bool IsNull { get { return this._p.Nullable && string.IsNullOrEmpty(this.TextBox.Text); } }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            string text = this.TextBox.Text;

            // Empty text for a required parameter shows the error and fails the check.
            if (!this._p.Nullable && string.IsNullOrEmpty(text))
            {
                errMsg = Resources.Resources.EmptyNotValid;
                return false;
            }

            // Splits on Environment.NewLine, the separator InternalCopyValueToSection joins with.
            // Blank lines pass because GetValue accepts empty text, and the first line that fails
            // to parse stops the check with its message.
            object obj;
            string[] lines = text.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.None);
            foreach (string line in lines)
            {
                errMsg = GetValue(line, out obj);
                if (errMsg != null)
                {
                    return false;
                }
            }
            return true;
        }

        internal override void CopyValueToParameter()
        {
            string text = this.TextBox.Text;
            // Empty text clears a nullable parameter and leaves a required one unchanged.
            if(string.IsNullOrEmpty(text))
            {
                if(this._p.Nullable)
                {
                    this._p.Value = null;
                }
                return;
            }
            List<object> list = new List<object>();
            string[] lines = text.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.None);
            for (int i = 0; i < lines.Length; i++)
            {
                object obj;
                // Parse errors are ignored here; when CheckValue calls this, the text has already
                // passed InternalCheckValue. Blank lines yield null and are dropped. Example: an
                // Integer parameter with lines "4", "", "9" gets {4, 9}.
                this.GetValue(lines[i], out obj);
                if (obj != null)
                {
                    list.Add(obj);
                }
            }
            this._p.Value = list.ToArray();
        }
        #endregion
    }
}
