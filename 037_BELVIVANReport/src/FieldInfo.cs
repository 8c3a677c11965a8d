/*
 * Describes one data field by its bracketed name, its .NET type and an optional maximum length.
 */
using System;
using System.ComponentModel;

namespace BELVIVAN.Report
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FieldInfo
	{
        private string _name;
        private Type _dataType;
        private int _maxLength;

		public FieldInfo(string name, Type dataType)
		{
            // Name keeps the result of StringParser.Bracket, so it may differ from the string
            // passed in.
            _name = StringParser.Bracket(name);
			_dataType = dataType;
			// -1 is stored when no length is given; the other constructor keeps the caller's value
			// unchanged.
			_maxLength = -1;
		}

		public FieldInfo(string name, Type dataType, int maxLength)
		{
            _name = StringParser.Bracket(name);
			_dataType = dataType;
			_maxLength = maxLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string Name { get { return _name; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Type DataType { get { return _dataType; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int MaxLength { get { return _maxLength; } }
	}
}
