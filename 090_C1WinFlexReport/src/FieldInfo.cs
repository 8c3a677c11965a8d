using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// <see cref="FieldInfo"/> provides information about query/table field.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
	public class FieldInfo
	{
		private string _name;
		private Type _dataType;
		private int _maxLength;

		/// <summary>
		/// Creates a new instance of <see cref="FieldInfo"/>.
		/// </summary>
		/// <param name="name">
		/// Property value: <see cref="Name"/>.
		/// </param>
		/// <param name="dataType">
		/// Property value: <see cref="DataType"/>.
		/// </param>
		public FieldInfo(string name, Type dataType)
		{
			// The name is stored as passed through StringParser.Bracket, so Name may differ from
			// the name given here.
			_name = StringParser.Bracket(name);
			_dataType = dataType;
			// MaxLength of -1 means no length is known for this field.
			_maxLength = -1;
		}

		/// <summary>
		/// Creates a new instance of <see cref="FieldInfo"/>.
		/// </summary>
		/// <param name="name">
		/// Property value: <see cref="Name"/>.
		/// </param>
		/// <param name="dataType">
		/// Property value: <see cref="DataType"/>.
		/// </param>
		/// <param name="maxLength">
		/// Property value: <see cref="MaxLength"/>.
		/// </param>
		public FieldInfo(string name, Type dataType, int maxLength)
		{
			_name = StringParser.Bracket(name);
			_dataType = dataType;
			// The value is stored as given, with no check against DataType.
			_maxLength = maxLength;
		}


		/// <summary>
		/// Gets the name of the field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the <see cref="Type"/> of the field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Type DataType
		{
			get { return _dataType; }
		}

		/// <summary>
		/// Gets maximum length of string value of the field.
		/// </summary>
		/// <remarks>
		/// It has sense for string fields (<see cref="DataType"/> is <see cref="String"/>).
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int MaxLength
		{
			get { return _maxLength; }
		}
	}
}
