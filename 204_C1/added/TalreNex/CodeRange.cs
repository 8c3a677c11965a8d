// A range of character codes (the glyph ranges of an embedded font), which no part holds, written from its one caller,
// src/TalreNex/NativeSerialization/CodeRangeSerializer.cs (which stores First and Last as 16-bit codes).
namespace C1.Util
{
	internal struct CodeRange
	{
		private readonly int _first;
		private readonly int _last;

		public CodeRange(int first, int last)
		{
			_first = first;
			_last = last;
		}

		public int First { get { return _first; } }

		public int Last { get { return _last; } }

		public bool Contains(int code)
		{
			return code >= _first && code <= _last;
		}
	}
}
