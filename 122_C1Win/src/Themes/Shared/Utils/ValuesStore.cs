/*
 * Packs a sequence of strings into one text separated by '\r' and reads them back in order through
 * Next and Value.
 */
using System.Linq;
using System.Text;

namespace C1.Win.Themes.Shared.Utils
{
	internal class ValuesStore
	{
		#region Fields

		private StringBuilder _sb;
		private string _value;
		private bool _added;
		private int _pos = -1;

		#endregion

		#region Construction

		public ValuesStore()
		{
			_sb = new StringBuilder();
		}

		public ValuesStore(string data)
		{
			_sb = new StringBuilder(data);
		}

		#endregion

		#region Public methods

		public string GetData()
		{
			return _sb.ToString();
		}

		public void Add(string s)
		{
			// A separator goes before every value after the first, and also after non-empty
			// constructor data; a null value adds an empty entry.
			if (_added || _sb.Length > 0)
				_sb.Append("\r");
			_added = true;
			if (s != null)
				_sb.Append(s);
		}

		/// <summary>
		/// Starting from _pos -1, each call steps over one separator and reads up to the next.
		/// Example: 'a\r\rb' yields 'a', '' and 'b', then false. An empty store yields one empty
		/// value before returning false.
		/// </summary>
		public bool Next()
		{
			if (_pos >= _sb.Length)
			{
				_value = null;
				return false;
			}
			_pos++;
			int beg = _pos;
			while (_pos < _sb.Length && _sb[_pos] != '\r')
				_pos++;
			if (beg == _pos)
				_value = string.Empty;
			else
				_value = _sb.ToString(beg, _pos - beg);
			return true;
		}

		#endregion

		#region Public properties

		public string Value
		{
			get { return _value; }
		}

		#endregion
	}
}
