namespace BELVIVAN.Grid
{
	using System;
	using System.Collections.Generic;

	using System.Windows.Data;
	using System.Collections;
	using System.Collections.Specialized;

	using System.Globalization;
	using System.Reflection;
	using System.Windows.Controls;
	using BELVIVAN.Core;

	/// <summary>
	/// An implementation of <see cref="IValueConverter"/> and <see cref="IEditValueConverter"/>
	/// to enable dealing with foreign keys in the grid as easily as working with non-normalized tables.
	/// </summary>
	public class ColumnValueConverter : IValueConverter, IEditValueConverter
	{
		private Dictionary<object, string> _dct;
		private ICollection _values;
		private bool _exclusive;
		private INotifyCollectionChanged _ncc;
		private string _valuePath;
		private string _displayPath;

		CultureInfo _ci;

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnValueConverter"/> class.
		/// </summary>
		public ColumnValueConverter()	{			
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnValueConverter"/> class using
		/// specified dictionary.
		/// </summary>
		/// <param name="dictionary">The dictionary of value - display member pairs.</param>
		public ColumnValueConverter(IDictionary dictionary)
		{
			SetSource(dictionary);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnValueConverter"/> class,
		/// using the specified collection.
		/// </summary>
		/// <param name="values">The collection of values to use as the source of data for the editor members.</param>
		/// <param name="exclusive">A value indicating whether the values list is exclusive or not.</param>
		public ColumnValueConverter(ICollection values, bool exclusive)
		{
			SetSource(values, exclusive);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnValueConverter"/> class,
		/// using the specified collection and property names.
		/// </summary>
		/// <param name="values">The collection of values to use as the source of data for the editor members.</param>
		/// <param name="valuePath">The property path that specifies the value of the value-display pair.</param>
		/// <param name="displayMemberPath">The property path that specifies the display value of the value-display pair.</param>
		public ColumnValueConverter(IEnumerable values, string valuePath, string displayMemberPath)
		{
			SetSource(values, valuePath, displayMemberPath);
		}

		/// <summary>
		/// Sets value list with dictionary.
		/// </summary>
		/// <param name="dictionary">The dictionary of value - display member pairs.</param>
		public void SetSource(IDictionary dictionary)
		{
			// A dictionary source drops any plain collection and is always exclusive.
			_values = null;
			_dct = new Dictionary<object, string>();
			_exclusive = true;
			if (dictionary != null)
			{
				foreach (object key in dictionary.Keys)
				{
					// Display text is stored as ToString, and Lookup matches against it.
					_dct[key] = dictionary[key].ToString();
				}
			}
		}

		/// <summary>
		/// Sets value list with collection.
		/// </summary>
		/// <param name="values">The collection of values to use as the source of data for the editor members.</param>
		/// <param name="exclusive">A value indicating whether the values list is exclusive or not.</param>
		public void SetSource(ICollection values, bool exclusive)
		{
			// With no dictionary set, Lookup checks this list only when exclusive is true.
			if (_ncc != null)
			{
				_ncc.CollectionChanged -= ncc_CollectionChanged;
				_ncc = null;
			}
			_dct = null;
			_values = values;
			_exclusive = exclusive;
		}

		/// <summary>
		/// Sets the value list with collection and property names.
		/// </summary>
		/// <param name="values">The collection of values to use as the source of data for the editor members.</param>
		/// <param name="valuePath">The property path that specifies the value of the value-display pair.</param>
		/// <param name="displayMemberPath">The property path that specifies the display value of the value-display pair.</param>
		public void SetSource(IEnumerable values, string valuePath, string displayMemberPath)
		{
			// Detach first so the previous collection no longer rebuilds this dictionary.
			if (_ncc != null)
			{
				_ncc.CollectionChanged -= ncc_CollectionChanged;
			}

			_ncc = values as INotifyCollectionChanged;
			_valuePath = valuePath;
			_displayPath = displayMemberPath;

			if (_ncc != null)
			{
				_ncc.CollectionChanged += ncc_CollectionChanged;
			}

			// A Reset builds the dictionary now, since no event fires for items already present.
			ncc_CollectionChanged(values, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
		/// <summary>
		/// Rebuilds the whole dictionary on any change, whatever the action. The sender must be the
		/// enumerable itself.
		/// </summary>
		private void ncc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			PropertyInfo pi1 = null, pi2 = null;
			Dictionary<object, string> dct = new Dictionary<object, string>();

			if (sender is IEnumerable enumerable)
				foreach (var item in enumerable)
				{
					// Properties come from the first item whose type has both paths. Earlier items
					// are skipped.
					if (pi1 == null || pi2 == null)
					{
						var type = item.GetType();
						pi1 = type.GetProperty(_valuePath);
						pi2 = type.GetProperty(_displayPath);
					}
					if (pi1 != null && pi2 != null)
					{
						var value = pi1.GetValue(item, null);
						var display = pi2.GetValue(item, null);
						// A repeated value keeps the last item's display text.
						if (value != null)
						{
							dct[value] = display?.ToString();
						}
					}
				}

			// Replaces the dictionary wholesale and marks the list exclusive.
			SetSource(dct);
		}

		/// <summary>
		/// Gets display values.
		/// </summary>
		public ICollection Values
		{
			get
			{
				// A dictionary takes precedence over a plain collection.
				ICollection values = _dct != null ? _dct.Values : _values;
				return values;
			}
		}

		/// <summary>
		/// Determines whether the values are exclusive or not.
		/// </summary>
		public bool Exclusive
		{
			get { return _exclusive; }
		}

		#region IValueConverter Members

		/// <summary>
		/// Converts a value into the specified type.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="targetType">The destination type.</param>
		/// <param name="parameter">Not used.</param>
		/// <param name="culture">Not used.</param>
		/// <returns>The converted value.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only string or object targets get display text. Others receive the raw key.
			if (targetType == typeof(string) || targetType == typeof(object))
			{
				if (_dct != null && value != null && _dct.ContainsKey(value))
				{
					return _dct[value];
				}
			}

			// IFormattable values such as numbers and dates pass through unchanged. Other objects
			// become their ToString.
			if (targetType == typeof(string) && value != null && !(value is IFormattable))
			{
				value = value.ToString();
			}

			return value;
		}

		/// <summary>
		/// Converts a value into the specified type while editing.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="targetType">The destination type.</param>
		/// <param name="parameter">The column being edited.</param>
		/// <param name="culture">The culture used to parse formatted dates.</param>
		/// <returns>The converted value.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Lookup runs first so typed display text becomes its key before type conversion. It
			// throws when the text matches nothing in a dictionary or exclusive list.
			value = Lookup(value);
			GridColumn c = parameter as GridColumn;
			if (c != null && targetType == typeof(object))
			{
				// An object target is narrowed to the column's data type so the conversions below
				// get a concrete type.
				targetType = c.DataType;
			}

			// parametrized date conversion
			if (value is string && c != null && !string.IsNullOrEmpty(c.Format))
			{
				if (targetType == typeof(DateTime) || targetType == typeof(DateTime?))
				{
					DateTime date;
					var styles =
						DateTimeStyles.AllowLeadingWhite |
						DateTimeStyles.AllowTrailingWhite |
						DateTimeStyles.AllowInnerWhite |
						DateTimeStyles.AssumeLocal;
					// On a failed exact parse, the value falls through to the general conversion.
					if (DateTime.TryParseExact((string)value, c.Format, culture, styles, out date))
					{
						return date;
					}
				}
			}

			// support empty string for converter
			if (c != null && c.Grid != null)
			{
				// The success flag is ignored, so on failure the value is returned in whatever
				// form the conversion reached.
				TryChangeType(ref value, c.DataType);
			}

			return value;
		}

		#endregion

		internal CultureInfo GetCultureInfo()
		{
			// Parsing uses the UI culture, not the culture passed to ConvertBack.
			return CultureInfo.CurrentUICulture;
		}

		/// <summary>
		/// Returns false when the value can't be converted. Value may already be partly converted,
		/// e.g. text parsed to decimal before ChangeType throws.
		/// </summary>
		internal bool TryChangeType(ref object value, Type type)
		{
			// don't try this on null values
			if (type != null && type != typeof(object))
			{
				// convert empty values to null
				if (type.IsNullableType())
				{
					// convert empty strings to null
					if (value == null || Object.Equals(value, string.Empty))
					{
						// For nullable types, null or "" becomes null, so "" for int? gives null.
						value = null;
						return true;
					}

					// change binding type to underlying type (e.g. double? --> double)
					type = Nullable.GetUnderlyingType(type);
				}
				else if (type.IsValueType && value == null)
				{
					// A null can't be stored in a non-nullable value type.
					return false;
				}

				// convert strings (percentages, numbers with currency symbols,...)
				CultureInfo ci = GetCultureInfo();
				string text = value as string;
				if (!string.IsNullOrEmpty(text) && type.IsNumeric())
				{
					// A leading or trailing percent sign makes a fraction, so "25%" becomes 0.25.
					bool pct = text[0] == '%' || text[text.Length - 1] == '%';
					if (pct)
					{
						text = text.Trim('%');
					}
					decimal num;
					// NumberStyles.Any admits currency symbols, group separators and parentheses
					// of the culture, so "1,200" gives 1200 where comma groups digits.
					if (decimal.TryParse(text, NumberStyles.Any, ci, out num))
					{
						if (pct)
						{
							value = num / 100;
						}
						else
						{
							value = num;
						}
					}
					else
					{
						return false;
					}
				}

				// convert strings to Enums
				if (value != null && type.BaseType == typeof(Enum))
				{
					try
					{
						// Accepts member names or numeric text, matched case-sensitively.
						value = Enum.Parse(type, value.ToString());
						return true;
					}
					catch
					{
						return false;
					}
				}

				// convert everything else to binding type
				try
				{
					// Narrows the decimal from the numeric step to the column type, e.g. 0.25 to
					// double.
					value = System.Convert.ChangeType(value, type, ci);
				}
				catch
				{
					return false;
				}
			}

			// done
			return true;
		}
		/// <summary>
		/// Maps edited text back to a stored key, case-insensitively, matching display text before
		/// key text. With 1→"2" and 2→"One", typing "2" returns key 1.
		/// </summary>
		private object Lookup(object value)
		{
			if (_dct != null && value != null)
			{
				string v = value.ToString();
				foreach (var key in _dct.Keys)
				{
					if (string.Equals(v, _dct[key], StringComparison.OrdinalIgnoreCase))
					{
						return key;
					}
				}
				foreach (var key in _dct.Keys)
				{
					if (string.Equals(v, key.ToString(), StringComparison.OrdinalIgnoreCase))
					{
						return key;
					}
				}
				// With a dictionary, unmatched non-null text throws rather than passing through.
				throw new Exception("Value not found in converter dictionary.");
			}
			if (_values != null && _exclusive && value != null)
			{
				string v = value.ToString();
				foreach (object val in _values)
				{
					if (val != null && string.Equals(v, val.ToString(), StringComparison.OrdinalIgnoreCase))
					{
						// Returns the list item's own text and casing, not the typed text.
						return val.ToString();
					}
				}
				throw new Exception("Value not found in converter value list.");
			}
			return value;
		}
	}
}
