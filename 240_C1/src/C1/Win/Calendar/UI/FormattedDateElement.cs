/*
 * One piece of a parsed caption pattern: its element type, literal text for text pieces, and a
 * display-mode number that is -1 for text pieces.
 */
using System;
using C1.CalendarView;

namespace C1.Win.Calendar.UI
{
	internal struct FormattedDateElement
	{
		string _value;
		FormattedDateElementType _type;
		int _mode;

		public FormattedDateElement(FormattedDateElementType type, string value, int mode)
		{
			_type = type;
			_value = value;
			_mode = mode;
		}

		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public FormattedDateElementType Type
		{
			get { return _type; }
		}

		public int Mode
		{
			get { return _mode; }
		}
	}
}
