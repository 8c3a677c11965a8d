using System.Collections.Generic;

namespace BELVIVAN.Document
{
	/// <summary>
	/// Represents a value with an associated label.
	/// </summary>
	public class LabeledValue
	{
		private object _value;
		private string _label;

		/// <summary>
		/// Initializes a new instance of the <see cref="LabeledValue"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="label">The label.</param>
		public LabeledValue(object value, string label)
		{
			_value = value;
			_label = label;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		public object Value
		{
			get { return _value; }
		}

		/// <summary>
		/// Gets the label.
		/// </summary>
		/// <value>
		/// The label.
		/// </value>
		public string Label
		{
			get { return _label; }
		}
	}

	/// <summary>
	/// Represents a read only list of <see cref="LabeledValue"/> objects.
	/// </summary>
    public class LabeledValues : System.Collections.ObjectModel.ReadOnlyCollection<LabeledValue>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LabeledValues"/> class.
		/// </summary>
		/// <param name="items">The items.</param>
		public LabeledValues(IList<LabeledValue> items) : base(items) { }

		/// <summary>
		/// Searches for the specified value and returns the zero-based index of the first occurrence within the entire
		/// <see cref="T:BELVIVAN.Document.LabeledValues"/>.
		/// </summary>
		/// <param name="value">The value to locate.</param>
		/// <returns>
		/// The zero-based index of the first occurrence of <paramref name="value"/> in the entire <see cref="T:BELVIVAN.Document.LabeledValues"/>, if found; otherwise, -1.
		/// </returns>
		public int IndexOfValue(object value)
		{
			// This is a linear scan that returns the first match. When values are duplicated,
			// later entries are never found by this method.
			for (int i = 0; i < Count; i++)
			{
				// Values are compared with Utils.AreObjectsEqual rather than ==, so boxed values
				// with equal contents match.
				if (Utils.AreObjectsEqual(this[i].Value, value))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Gets an empty labeled values instance.
		/// </summary>
		/// <value>
		/// The empty labeled values instance.
		/// </value>
		public static readonly LabeledValues Empty = new LabeledValues(new LabeledValue[] { });
	}
}
