using System.ComponentModel;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{

	/// <summary>
	/// Represents a slice of pie in a pie chart.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class FlexPieSlice : INotifyPropertyChanged
	{
		// Ctor.

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexPieSlice"/> class.
		/// </summary>
		public FlexPieSlice() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexPieSlice"/> class.
		/// </summary>
		/// <param name="value">The value of the slice.</param>
		/// <param name="name">The label of the slice.</param>
		public FlexPieSlice(double value, string name)
		{
			_name = name;
			_value = value;
		}

		// Fields.
		string _name;
		// Field for 'name' property.

		double _value;
		// Field for 'value' property.

		/// <summary>
		/// Gets or sets the label of slice.
		/// </summary>
		[C1Description("FlexPieSlice.Name", "Gets or sets the value of Name property.")]
		[DefaultValue(null)]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Setting an equal value raises no event, which keeps bound listeners from
				// refreshing for nothing.
				if (_name != value)
				{
					_name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of slice.
		/// </summary>
		[C1Description("FlexPieSlice.Value", "Gets or sets the value of Value property.")]
		[DefaultValue(0.0)]
		public double Value
		{
			get
			{
				return _value;
			}
			set
			{
				// Exact double comparison: NaN never equals itself, so assigning NaN again still
				// raises the event.
				if (_value != value)
				{
					_value = value;
					OnPropertyChanged("Value");
				}
			}
		}

		/// <summary>
		/// Fires when property has been changed.
		/// </summary>
		[C1Description("FlexPieSlice.PropertyChanged", "Fires when property has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// Null when there are no subscribers; raising the event then would throw.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
