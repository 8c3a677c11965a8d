using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the data value.
	/// </summary>
	public partial class ChartDataValue : ChartObject
    {
		#region constants
		private const string c_Name = "Name";
		private const string c_ValueExpression = "ValueExpression";
		private const string c_DefName = "";
		private const string c_DefValueExpression = "";
		#endregion

		/// <summary>
		/// Both strings start empty, and these empty values are what IsDefault and the DefaultValue
		/// attributes compare against.
		/// </summary>
		private string _name = c_DefName;
		private string _valueExpression = c_DefValueExpression;

		/// <summary>
		/// Set only by the owning collection on insert and cleared on removal or clear; it marks
		/// which collection owns the value.
		/// </summary>
		internal ChartDataValuesCollection Parent { get; set; }

        /// <summary>
        /// Gets the name of data value.
        /// </summary>
        [DefaultValue(c_DefName)]
        [C1Description("ChartDataValue.Name", "The name of the data value.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                {
                    return;
                }
                _name = value;
                OnPropertyChanged(c_Name);
            }
        }

        /// <summary>
        /// Gets or sets the expression of data value.
        /// </summary>
        [DefaultValue(c_DefValueExpression)]
        [C1Description("ChartDataValue.ValueExpression", "The expression of the data value.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string ValueExpression
        {
            get { return _valueExpression; }
            set
            {
                if (_valueExpression == value)
                {
                    return;
                }
                _valueExpression = value;
                OnPropertyChanged(c_ValueExpression);
            }
        }

		internal override bool IsDefault
		{
			get
			{
				// A value with a null name or expression is not default, because null is not equal
				// to the empty default.
				return
					base.IsDefault && 
					_name == c_DefName && _valueExpression == c_DefValueExpression;
			}
		}

		/// <summary>
		/// Assigns new values for the data value from the specified source.
		/// </summary>
		/// <param name="source">The object from which the new values will be copied.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			var dataValue = source as ChartDataValue;
			if (dataValue == null)
			{
				return;
			}
			// The fields are written directly, so copying raises no change notifications, and the
			// source's Parent is not copied.
			_name = dataValue._name;
			_valueExpression = dataValue._valueExpression;
		}
    }
}
