// What 217's own tags dialog (src/FenleVel/Forms/TagsInputForm.cs, TagsInputFormBase.cs) calls on the engine's tags and
// their input parameters (204's, read under this namespace as partial) and no part holds, written from
// that caller: the parameters a tag is asked by, its label, and for each kind of parameters the control that asks
// (a text box, a list or combo box of the items, a date picker, a check box labelled with the tag, a number box in the
// parameters' range and step), the tag's value shown in it, the check of the value
// entered and its return to the tag (converted to the tag's type).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace C1.FenleVel
{
	public partial class Tag
	{
		/// <summary>
		/// The parameters the tags dialog asks the tag's value by: its own, else a date picker for a date tag and a text
		/// box for any other.
		/// </summary>
		internal TagInputParams GetInputParams()
		{
			if (InputParams != null)
				return InputParams;
			return Type == typeof(DateTime) ? (TagInputParams)new TagDateTimeInputParams() : new TagStringInputParams();
		}

		/// <summary>The text of the tag's label in the dialog: its description, else its name.</summary>
		internal string LabelText
		{
			get { return string.IsNullOrEmpty(Description) ? Name : Description; }
		}
	}

	public abstract partial class TagInputParams
	{
		/// <summary>Whether the dialog shows the tag's label beside the control.</summary>
		internal virtual bool IsShowLabel()
		{
			return true;
		}

		/// <summary>The control that asks the value of <paramref name="tag"/>, at most <paramref name="maxWidth"/> wide.</summary>
		internal abstract Control CreateControl(Tag tag, int maxWidth);

		/// <summary>Shows the value of <paramref name="tag"/> in <paramref name="control"/>.</summary>
		internal abstract void TagValueToControl(Control control, Tag tag);

		/// <summary>Whether <paramref name="control"/> holds a value <paramref name="tag"/> takes (else why not in <paramref name="errorString"/>).</summary>
		internal abstract bool CheckValue(Control control, Tag tag, ref string errorString);

		/// <summary>Gives <paramref name="tag"/> the value of <paramref name="control"/>.</summary>
		internal abstract void ControlValueToTag(Control control, Tag tag);
	}

	public partial class TagStringInputParams
	{
		internal override Control CreateControl(Tag tag, int maxWidth)
		{
			TextBox textBox = new TextBox();
			textBox.MaxLength = _maxLength;
			textBox.Width = maxWidth;
			return textBox;
		}

		internal override void TagValueToControl(Control control, Tag tag)
		{
			control.Text = tag.Value == null ? string.Empty : Convert.ToString(tag.Value, CultureInfo.CurrentCulture);
		}

		internal override bool CheckValue(Control control, Tag tag, ref string errorString)
		{
			object value;
			return TryConvert(control.Text, tag, out value, ref errorString);
		}

		internal override void ControlValueToTag(Control control, Tag tag)
		{
			object value;
			string errorString = null;
			if (TryConvert(control.Text, tag, out value, ref errorString))
				tag.Value = value;
		}

		/// <summary><paramref name="text"/> as a value of the tag's type (text for a tag of no type or of string).</summary>
		private static bool TryConvert(string text, Tag tag, out object value, ref string errorString)
		{
			Type type = tag.Type;
			value = text;
			if (type == null || type == typeof(string) || type == typeof(object))
				return true;
			try
			{
				value = TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.CurrentCulture, text);
				return true;
			}
			catch (Exception)
			{
				errorString = string.Format(Strings.TagsInputForm.InvalidValue, tag.LabelText, type.Name);
				return false;
			}
		}
	}

	public partial class TagListInputParams
	{
		internal override Control CreateControl(Tag tag, int maxWidth)
		{
			ListControl list;
			if (_type == TagListInputParamsTypeEnum.ComboBox)
			{
				ComboBox comboBox = new ComboBox();
				comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				comboBox.MaxDropDownItems = Math.Max(1, _visibleItemCount);
				list = comboBox;
			}
			else
			{
				ListBox listBox = new ListBox();
				listBox.IntegralHeight = true;
				listBox.Height = listBox.ItemHeight * Math.Max(1, _visibleItemCount) + (listBox.Height - listBox.ClientSize.Height);
				list = listBox;
			}
			list.Width = maxWidth;
			if (HasItems)
			{
				foreach (TagListInputParamsItem item in Items)
				{
					if (list is ComboBox)
						((ComboBox)list).Items.Add(item.Text);
					else
						((ListBox)list).Items.Add(item.Text);
				}
			}
			return list;
		}

		internal override void TagValueToControl(Control control, Tag tag)
		{
			int index = -1;
			if (HasItems)
			{
				for (int i = 0; i < Items.Count; i++)
				{
					if (Equals(Items[i].Value, tag.Value))
					{
						index = i;
						break;
					}
				}
			}
			((ListControl)control).SelectedIndex = index;
		}

		internal override bool CheckValue(Control control, Tag tag, ref string errorString)
		{
			if (((ListControl)control).SelectedIndex >= 0)
				return true;
			errorString = string.Format(Strings.TagsInputForm.NoValueChosen, tag.LabelText);
			return false;
		}

		internal override void ControlValueToTag(Control control, Tag tag)
		{
			int index = ((ListControl)control).SelectedIndex;
			if (index >= 0 && HasItems && index < Items.Count)
				tag.Value = Items[index].Value;
		}
	}

	public partial class TagDateTimeInputParams
	{
		internal override Control CreateControl(Tag tag, int maxWidth)
		{
			DateTimePicker picker = new DateTimePicker();
			picker.MinDate = _minDate < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : _minDate;
			picker.MaxDate = _maxDate > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : _maxDate;
			picker.Format = _format;
			picker.CustomFormat = _customFormat;
			picker.Width = maxWidth;
			return picker;
		}

		internal override void TagValueToControl(Control control, Tag tag)
		{
			DateTimePicker picker = (DateTimePicker)control;
			if (tag.Value is DateTime)
			{
				DateTime date = (DateTime)tag.Value;
				picker.Value = date < picker.MinDate ? picker.MinDate : date > picker.MaxDate ? picker.MaxDate : date;
			}
		}

		internal override bool CheckValue(Control control, Tag tag, ref string errorString)
		{
			DateTime date = ((DateTimePicker)control).Value;
			if (date >= _minDate && date <= _maxDate)
				return true;
			errorString = string.Format(Strings.TagsInputForm.DateOutOfRange, tag.LabelText, _minDate, _maxDate);
			return false;
		}

		internal override void ControlValueToTag(Control control, Tag tag)
		{
			tag.Value = ((DateTimePicker)control).Value;
		}
	}

	public partial class TagBoolInputParams
	{
		/// <summary>The check box carries the tag's label itself.</summary>
		internal override bool IsShowLabel()
		{
			return false;
		}

		internal override Control CreateControl(Tag tag, int maxWidth)
		{
			CheckBox checkBox = new CheckBox();
			checkBox.Text = tag.LabelText;
			checkBox.AutoSize = true;
			checkBox.MaximumSize = new System.Drawing.Size(maxWidth, 0);
			return checkBox;
		}

		internal override void TagValueToControl(Control control, Tag tag)
		{
			((CheckBox)control).Checked = tag.Value is bool && (bool)tag.Value;
		}

		internal override bool CheckValue(Control control, Tag tag, ref string errorString)
		{
			return true;
		}

		internal override void ControlValueToTag(Control control, Tag tag)
		{
			tag.Value = ((CheckBox)control).Checked;
		}
	}

	public partial class TagNumericInputParams
	{
		internal override Control CreateControl(Tag tag, int maxWidth)
		{
			NumericUpDown box = new NumericUpDown();
			box.Minimum = _minimum;
			box.Maximum = _maximum;
			box.Increment = _increment;
			box.DecimalPlaces = Math.Min(28, (decimal.GetBits(_increment)[3] >> 16) & 0xFF);
			box.Width = maxWidth;
			return box;
		}

		internal override void TagValueToControl(Control control, Tag tag)
		{
			NumericUpDown box = (NumericUpDown)control;
			decimal value;
			try
			{
				value = tag.Value == null ? box.Minimum : Convert.ToDecimal(tag.Value, CultureInfo.CurrentCulture);
			}
			catch (Exception)
			{
				value = box.Minimum;
			}
			box.Value = value < box.Minimum ? box.Minimum : value > box.Maximum ? box.Maximum : value;
		}

		internal override bool CheckValue(Control control, Tag tag, ref string errorString)
		{
			decimal value = ((NumericUpDown)control).Value;
			if (value >= _minimum && value <= _maximum)
				return true;
			errorString = string.Format(Strings.TagsInputForm.NumberOutOfRange, tag.LabelText, _minimum, _maximum);
			return false;
		}

		/// <summary>The number entered, as the tag's type where the tag has a numeric one (else as a decimal).</summary>
		internal override void ControlValueToTag(Control control, Tag tag)
		{
			decimal value = ((NumericUpDown)control).Value;
			Type type = tag.Type;
			tag.Value = type != null && type != typeof(object) && type != typeof(decimal) && typeof(IConvertible).IsAssignableFrom(type)
				? Convert.ChangeType(value, type, CultureInfo.CurrentCulture)
				: (object)value;
		}
	}

	public sealed partial class Strings
	{
		/// <summary>Texts of the tags dialog.</summary>
		public class TagsInputForm
		{
			/// <summary>The text entered for a tag ({0}: its label) is no value of its type ({1}).</summary>
			public const string InvalidValue = @"The value of {0} is not a valid {1}.";
			/// <summary>No item is chosen for a tag ({0}: its label).</summary>
			public const string NoValueChosen = @"Choose a value of {0}.";
			/// <summary>The date chosen for a tag ({0}: its label) is not between its first ({1}) and last ({2}) date.</summary>
			public const string DateOutOfRange = @"The date of {0} must be between {1} and {2}.";
			/// <summary>The number entered for a tag ({0}: its label) is not between its minimum ({1}) and maximum ({2}).</summary>
			public const string NumberOutOfRange = @"The number of {0} must be between {1} and {2}.";
		}
	}
}
