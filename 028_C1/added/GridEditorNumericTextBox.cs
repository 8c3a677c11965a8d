// The grid's numeric cell editor (EditorTypeEnum.NumericTextBox / NumericTextBoxNullable), which
// no part holds: a text box that takes a number, or nothing when AllowNulls is set.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
	internal class GridEditorNumericTextBox : TextBox, IEmbeddedEditor
	{
		private Type _type = typeof(decimal);

		internal bool AllowNulls { get; set; }

		void IEmbeddedEditor.Initialize(object value, IDictionary attrs)
		{
			_type = value != null && value != DBNull.Value ? value.GetType() : typeof(decimal);
			Text = value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value?.ToString() ?? string.Empty;
			SelectAll();
		}

		object IEmbeddedEditor.GetValue()
		{
			if (Text.Trim().Length == 0)
				return AllowNulls ? null : (object)Convert.ChangeType(0, _type, CultureInfo.CurrentCulture);
			// text that is no number is handed on as typed; the grid's validation refuses it
			decimal value;
			if (!decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
				return Text;
			return Convert.ChangeType(value, _type, CultureInfo.CurrentCulture);
		}

		bool IEmbeddedEditor.IsValueValid()
		{
			if (Text.Trim().Length == 0)
				return AllowNulls;
			return decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out _);
		}

		void IEmbeddedEditor.UpdateBounds(Rectangle rc)
		{
			Bounds = rc;
		}

		bool IEmbeddedEditor.HandleFinishEdit(KeyEventArgs e)
		{
			return e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape || e.KeyCode == Keys.Tab
				|| e.KeyCode == Keys.Up || e.KeyCode == Keys.Down;
		}

		void IEmbeddedEditor.SetFormat(string format)
		{
		}

		UITypeEditorEditStyle IEmbeddedEditor.GetEditStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		// Only digits, signs and the culture's separators are typed in.
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			var nf = CultureInfo.CurrentCulture.NumberFormat;
			string c = e.KeyChar.ToString();
			if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && c != nf.NegativeSign && c != nf.PositiveSign
				&& c != nf.NumberDecimalSeparator && c != nf.NumberGroupSeparator)
				e.Handled = true;
			base.OnKeyPress(e);
		}
	}
}
