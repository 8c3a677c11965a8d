using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace BELVIVAN.Document
{
	/// <summary>
	/// Represents a valid range of a page numbers.
	/// This class provides useful serialization features.
	/// </summary>
	public class OutputRange : IEnumerable<int>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OutputRange"/> class for all the pages.
		/// </summary>
		private OutputRange()
		{
		}

		/// <summary>
		/// Based on the fromPage and toPage values, returns an instance of the <see cref="OutputRange"/> class.
		/// If the fromPage value is less than the toPage, we are count in a trivial way,
		/// but in the case when fromPage value is greater than the toPage, the pages are counted in reverse,
		/// for example, from 30 down to 20.
		/// </summary>
		/// <param name="fromPage">The page number to begin with.</param>
		/// <param name="toPage">This page number is included.</param>
		public OutputRange(int fromPage, int toPage)
			: this(fromPage, toPage, fromPage > toPage)
		{
		}

		/// <summary>
		/// Based on the fromPage and toPage values, returns an instance of the <see cref="OutputRange"/> class.
		/// If the fromPage value is less than the toPage, we are count in a trivial way,
		/// but in the case when fromPage value is greater than the toPage:
		/// if <paramref name="inverted"/> is true, the pages are counted in reverse, for example, from 30 down to 20,
		/// else there are counted from 20 to 30.
		/// </summary>
		/// <param name="fromPage">The page number to begin with.</param>
		/// <param name="toPage">This page number is included.</param>
		/// <param name="inverted">If true, takes the pages in the "downward" way, i.e. in reverse.</param>
		public OutputRange(int fromPage, int toPage, bool inverted)
		{
			_inverted = inverted;

			if (toPage < fromPage)
			{
				// Bounds are stored in ascending order; the direction lives only in _inverted, so
				// (30, 20, false) lists 20 up to 30.
				_ranges = new[] {new Range(toPage, fromPage)};
			}
			else
			{
				_ranges = new[] {new Range(fromPage, toPage)};
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutputRange"/> class, representing a list of pages.
		/// </summary>
		/// <param name="pageNumbers">A list of page numbers.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="pageNumbers"/> is null or empty.</exception>
		public OutputRange(int[] pageNumbers) : this(pageNumbers, false)
		{
		}

		/// <summary>
		/// Tries to parse a string that represents a valid page range and returns the resulting object on success.
		/// </summary>
		/// <param name="pages">A string that specifies the pages in the form used on the Print method.</param>
		/// <exception cref="System.Exception"><paramref name="pages"/> is null, empty or in invalid format.</exception>
		public OutputRange(string pages)
			: this(pages, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutputRange"/> class, representing a list of pages.
		/// </summary>
		/// <param name="pageNumbers">A list of page numbers.</param>
		/// <param name="inverted">If true, the page numbers are enumerated in a downward way, i.e. in reverse.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="pageNumbers"/> is null or empty.</exception>
		public OutputRange(int[] pageNumbers, bool inverted)
		{
			if (pageNumbers == null || pageNumbers.Length == 0)
				throw new ArgumentNullException();

			_inverted = inverted;
			_ranges = new Range[pageNumbers.Length];

			for (int i = 0; i < pageNumbers.Length; i++)
			{
				// Each page becomes a one-page range in the given order, kept as is without
				// sorting or merging duplicates, so [5, 2] enumerates 5 and then 2.
				_ranges[i] = new Range(pageNumbers[i], pageNumbers[i]);
			}
		}

		/// <summary>
		/// Tries to parse a string that represents a valid page range and returns the resulting object on success.
		/// </summary>
		/// <param name="pages">A string that specifies the pages in the form used on the Print method.</param>
		/// <param name="inverted">If true, enumeration ends at the first page if the maximal page limit is known.</param>
		/// <exception cref="System.Exception"><paramref name="pages"/> is null, empty or in invalid format.</exception>
		public OutputRange(string pages, bool inverted)
		{
			if (!TryParse(pages, out Range[] ranges))
				throw new Exception(string.Format(Strings.InvalidString, pages, nameof(OutputRange)));

			_inverted = inverted;
			_ranges = ranges;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="OutputRange"/> instance.</returns>
		public override int GetHashCode()
		{
			int hashCode = 0;

			if (_ranges != null)
			{
				foreach (var r in _ranges)
				{
					hashCode = hashCode ^ r.GetHashCode();
				}
			}

			// XOR cancels pairs, so two equal ranges in the list add nothing to the hash, and
			// order is ignored here even though Equals compares ranges by position.
			return hashCode ^ (_inverted ? 1 : 0);
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object. </param>
		/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			OutputRange other = obj as OutputRange;

			if (other == null || _inverted != other._inverted)
				return false;

			// A null range list counts as equal only to another null list; an empty array and null
			// are not equal here, although both mean "all pages" elsewhere.
			if (_ranges == null && other._ranges != null)
				return false;

			if (_ranges != null && other._ranges == null)
				return false;

			if (_ranges == null && other._ranges == null)
				return true;

			if (_ranges.Length != other._ranges.Length)
				return false;

			for (int i = 0; i < _ranges.Length; i++)
			{
				if (!_ranges[i].Equals(other._ranges[i]))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			if (_ranges == null || _ranges.Length == 0)
				return Strings.PageRangeAllPages;

			if (_ranges.Length == 1)
				return _ranges[0].ToString();

			StringBuilder sb = new StringBuilder(_ranges[0].ToString());

			for (int i = 1; i < _ranges.Length; i++)
			{
				sb.Append(",");
				sb.Append(_ranges[i].ToString());
			}

			return sb.ToString();
		}

		/// <summary>
		/// Determines whether the range contains a specified page number.
		/// </summary>
		/// <param name="pageNumber">The page number.</param>
		public bool Contains(int pageNumber)
		{
			if (_ranges == null || _ranges.Length == 0)
				return true;

			foreach (var r in _ranges)
			{
				if (r.Contains(pageNumber))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns an <see cref="IEnumerator"/> that enumerates the pages in this range, excluding those that are out of the specified bounds.
		/// </summary>
		/// <param name="minPageNumber">The minimal valid page number.</param>
		/// <param name="maxPageNumber">The maximal valid page number.</param>
		public IEnumerator<int> GetEnumerator(int minPageNumber, int maxPageNumber)
		{
			return new Enumerator(this, minPageNumber, maxPageNumber);
		}

		/// <summary>
		/// Returns an <see cref="IEnumerator"/> that enumerates the pages in this range, excluding those that are out of the specified bounds.
		/// </summary>
		/// <param name="maxPageNumber">The maximal valid page number.</param>
		public IEnumerator<int> GetEnumerator(int maxPageNumber)
		{
			return GetEnumerator(1, maxPageNumber);
		}

		/// <summary>
		/// Returns an <see cref="IEnumerator"/> that enumerates the pages in this range.
		/// </summary>
		public IEnumerator<int> GetEnumerator()
		{
			return GetEnumerator(1, int.MaxValue);
		}

		/// <summary>
		/// Determines whether this range belongs to the specified range of pages.
		/// </summary>
		/// <param name="minPageNumber">The minimal valid page number.</param>
		/// <param name="maxPageNumber">The maximal valid page number.</param>
		public bool InRange(int minPageNumber, int maxPageNumber)
		{
			if (_ranges == null || _ranges.Length == 0)
				return true;

			foreach (var r in _ranges)
			{
				if (!r.InRange(minPageNumber, maxPageNumber))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Returns a page number for the page with the specified index.
		/// </summary>
		/// <param name="pageIndex">The page index.</param>
		/// <param name="minPageNumber">The minimal valid page number.</param>
		/// <param name="maxPageNumber">The maximal valid page number.</param>
		/// <returns>-1 if the pageIndex argument is out of bounds.</returns>
		public int GetPage(int pageIndex, int minPageNumber, int maxPageNumber)
		{
			// Walks the pages from the start each time, so the cost grows with pageIndex.
			var iter = GetEnumerator(minPageNumber, maxPageNumber);

			while (iter.MoveNext())
			{
				if (pageIndex == 0)
					return iter.Current;

				pageIndex--;
			}

			return -1;
		}

		/// <summary>
		/// Returns the number of pages represented by this range.
		/// </summary>
		/// <param name="minPageNumber">The minimal valid page number.</param>
		/// <param name="maxPageNumber">The maximal valid page number.</param>
		public int GetPageCount(int minPageNumber, int maxPageNumber)
		{
			if (_ranges == null || _ranges.Length == 0)
				return maxPageNumber - minPageNumber + 1;

			int pageCount = 0;

			foreach (var r in _ranges)
			{
				pageCount += r.GetRange(minPageNumber, maxPageNumber);
			}

			return pageCount;
		}

		/// <summary>
		/// Returns the minimal page number represented by this range, or minPageNumber.
		/// </summary>
		/// <param name="minPageNumber">The minimal valid page number.</param>
		public int GetMinPage(int minPageNumber)
		{
			if (_ranges == null || _ranges.Length == 0)
				return minPageNumber;

			// Each range is clamped to the limit before the minimum is taken, so an open start
			// returns minPageNumber itself.
			int min = _ranges[0].GetMin(minPageNumber);

			for (int i = 1; i < _ranges.Length; i++)
			{
				min = Math.Min(min, _ranges[i].GetMin(minPageNumber));
			}

			return min;
		}

		/// <summary>
		/// Returns the maximal page number represented by this range, or maxPageNumber.
		/// </summary>
		/// <param name="maxPageNumber">The maximal valid page number.</param>
		public int GetMaxPage(int maxPageNumber)
		{
			if (_ranges == null || _ranges.Length == 0)
				return maxPageNumber;

			int max = _ranges[0].GetMax(maxPageNumber);

			for (int i = 1; i < _ranges.Length; i++)
			{
				max = Math.Max(max, _ranges[i].GetMax(maxPageNumber));
			}

			return max;
		}

		/// <summary>
		/// Gets a value indicating what kind of range this object represents.
		/// </summary>
		public OutputRangeType Type
		{
			get
			{
				if (_ranges == null || _ranges.Length == 0)
					return OutputRangeType.All;

				// An open end, stored as int.MinValue or int.MaxValue, makes even a single range a
				// PageList, so FromPage and ToPage throw for texts such as "5-".
				if (_ranges.Length == 1 && _ranges[0].Min != int.MinValue && _ranges[0].Max != int.MaxValue)
					return OutputRangeType.PageRange;
				
				return OutputRangeType.PageList;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the page numbers are enumerated in reverse order.
		/// </summary>
		public bool Inverted
		{
			get { return _inverted; }
		}

		/// <summary>
		/// Gets a value indicating the first page number of the valid range of pages.
		/// </summary>
		/// <exception cref="System.ArgumentException">This exception is thrown if the OutputRange's type is not OutputRangeType.PageRange.</exception>
		public int FromPage
		{
			get
			{
				if (Type != OutputRangeType.PageRange)
					throw new ArgumentException();

				return _ranges[0].Min;
			}
		}

		/// <summary>
		/// Gets a value indicating the last page number of the valid range of pages.
		/// </summary>
		/// <exception cref="System.ArgumentException">This exception is thrown if the OutputRange's type is not OutputRangeType.PageRange.</exception>
		public int ToPage
		{
			get
			{
				if (Type != OutputRangeType.PageRange)
					throw new ArgumentException();

				return _ranges[0].Max;
			}
		}

		/// <summary>
		/// Gets a pre-created instance of the OutputRange class for all the pages.
		/// </summary>
		public static readonly OutputRange All = new OutputRange();

		/// <summary>
		/// Gets a pre-created instance of the OutputRange class for all pages in reverse order.
		/// </summary>
		public static readonly OutputRange AllInverted = new OutputRange {_inverted = true};
		#region Private section

		struct Range
		{
			public int Min;
			public int Max;

			public Range(int min, int max)
			{
				Min = min;
				Max = max;
			}

			public override string ToString()
			{
				if (Min != int.MinValue && Max != int.MaxValue)
				{
					if (Min != Max)
						return string.Format("{0}-{1}", Min, Max);

					return Min.ToString();
				}

				if (Min != int.MinValue)
					return Min + "-";

				if (Max != int.MaxValue)
					return "-" + Max;

				return "..";
			}

			public bool InRange(int minPageNumber, int maxPageNumber)
			{
				// An open end always fits; only a closed end is compared with the limits.
				return (Min == int.MinValue || Min >= minPageNumber)  && (Max == int.MaxValue || Max <= maxPageNumber);
			}

			public bool Contains(int pageNumber)
			{
				return pageNumber >= Min && pageNumber <= Max;
			}

			public int GetRange(int minPageNumber, int maxPageNumber)
			{
				// Open ends are replaced by the caller's limits, so "5-" with limits 1..20 counts
				// 20 - 5 + 1 = 16 pages; closed ends are clamped to the limits as well, so only
				// pages inside the limits are counted.
				int min = GetMin(minPageNumber);
				int max = GetMax(maxPageNumber);

				return Math.Max(0, max - min + 1);
			}

			public int GetMin(int min)
			{
				return Math.Max(Min, min);
			}
			
			public int GetMax(int max)
			{
				return Math.Min(Max, max);
			}
		}

		private Range[] _ranges;
		private bool _inverted;

		/// <summary>
		/// Allows you to enumerate pages contained in an OutputRange.
		/// </summary>
		public class Enumerator : IEnumerator<int>
		{
			private OutputRange _range;
			int _minPageNumber, _maxPageNumber, _delta, _rangeIndex, _rangeMin, _rangeMax, _pageNumber;

			/// <summary>
			/// Initializes a new instance of the <see cref="Enumerator"/> class.
			/// </summary>
			/// <param name="range">A range of the pages to enumerate.</param>
			/// <param name="minPageNumber">The minimal valid page number.</param>
			/// <param name="maxPageNumber">The maximal valid page number.</param>
			public Enumerator(OutputRange range, int minPageNumber, int maxPageNumber)
			{
				_range = range;
				_minPageNumber = minPageNumber;
				_maxPageNumber = maxPageNumber;
				_delta = range.Inverted ? -1 : 1;
				_rangeIndex = -1;
			}

			/// <summary>
			/// Sets the enumerator to its initial position, which is before the first element in the collection.
			/// </summary>
			public void Reset()
			{
				_rangeIndex = -1;
			}

			/// <summary>
			/// Advances the enumerator to the next element of the collection.
			/// </summary>
			/// <returns>true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.</returns>
			public bool MoveNext()
			{
				// A non-negative index means a page was already returned, so step within the
				// current range before moving to the next one.
				if (_rangeIndex >= 0)
				{
					_pageNumber += _delta;

					if (_pageNumber >= _rangeMin && _pageNumber <= _rangeMax)
						return true;

					// Ranges are walked in the same direction as pages, so an inverted enumeration
					// visits the last range first and counts each one downward.
					do
					{
						_rangeIndex += _delta;

						// Index -2 marks the end; both MoveNext and Current treat any negative index
						// as "no current page".
						if (_range._ranges == null || _range._ranges.Length == 0 || _rangeIndex < 0 || _rangeIndex >= _range._ranges.Length)
						{
							_rangeIndex = -2;
							return false;
						}

						_rangeMin = _range._ranges[_rangeIndex].GetMin(_minPageNumber);
						_rangeMax = _range._ranges[_rangeIndex].GetMax(_maxPageNumber);
						// A range clipped to the bounds can come out empty (min above max); it is
						// skipped and the walk moves on to the next range.
						_pageNumber = _delta < 0 ? _rangeMax : _rangeMin;
					}
					while (_pageNumber < _rangeMin || _pageNumber > _rangeMax);

					return true;
				}
				else if (_rangeIndex == -1)
				{
					// With no ranges the bounds themselves form the single range, so "all pages"
					// with int.MaxValue as the limit counts up without end until the caller stops.
					if (_range._ranges == null || _range._ranges.Length == 0)
					{
						_rangeIndex = 0;
						_rangeMin = _minPageNumber;
						_rangeMax = _maxPageNumber;
					}
					else
					{
						_rangeIndex = _delta < 0 ? _range._ranges.Length - 1 : 0;
						_rangeMin = _range._ranges[_rangeIndex].GetMin(_minPageNumber);
						_rangeMax = _range._ranges[_rangeIndex].GetMax(_maxPageNumber);
					}

					_pageNumber = _delta < 0 ? _rangeMax : _rangeMin;

					// An empty first range, for example a minimum of 5 and a maximum of 3, is
					// passed over and the enumeration goes on with the following ranges.
					if (_pageNumber >= _rangeMin && _pageNumber <= _rangeMax)
						return true;

					return MoveNext();
				}
				
				return false;
			}

			/// <summary>
			/// Gets the current element in the collection.
			/// </summary>
			public int Current
			{
				get
				{
					if (_rangeIndex < 0)
						throw new InvalidOperationException();

					return _pageNumber;
				}
			}

			#region Hidden stuff

			int IEnumerator<int>.Current
			{
				get { return Current; }
			}

			void IDisposable.Dispose()
			{
			}

			object IEnumerator.Current
			{
				get { return Current; }
			}

			bool IEnumerator.MoveNext()
			{
				return MoveNext();
			}

			void IEnumerator.Reset()
			{
				Reset();
			}
			#endregion
		}
		private static  bool TryParse(string s, out Range[] ranges)
		{
			ranges = null;

			if (s == null)
				return false;

			s = s.Trim();

			if (s.Length == 0)
				return false;

			List<Range> r = new List<Range>();
			string[] ss = s.Split(',');

			foreach (string t0 in ss)
			{
				string t = t0.Trim();

				// An empty item, as in "1,,3" or a trailing comma, makes the whole text invalid.
				if (string.IsNullOrEmpty(t))
					return false;

				// Only the first hyphen splits the item, so a negative number such as "-5" reads
				// as an open start up to 5, not as page -5.
				int hyph = t.IndexOf('-');

				if (hyph < 0)
				{
					int n;

					if (!int.TryParse(t, out n))
						return false;

					r.Add(new Range(n, n));
					continue;
				}

				int n1 = int.MinValue;
				int n2 = int.MaxValue;
				string t1 = t.Substring(0, hyph).Trim();
				string t2 = t.Substring(hyph + 1).Trim();

				if (!string.IsNullOrEmpty(t1) && !int.TryParse(t1, out n1))
					return false;

				if (!string.IsNullOrEmpty(t2) && !int.TryParse(t2, out n2))
					return false;

				// A lone "-" would mean every page and is rejected; an empty list of ranges stands
				// for "all pages" instead.
				if (n1 == int.MinValue && n2 == int.MaxValue) // can not use both
					return false;

				// Reversed text such as "10-3" is stored as 3..10, so the order given in the text
				// never affects enumeration; only the inverted flag does.
				if (n1 > n2)
					r.Add(new Range(n2, n1));
				else
					r.Add(new Range(n1, n2));
			}

			ranges = r.ToArray();
			return true;
		}

		/// <summary>
		/// Tries to parse a string that represents a valid page range and returns the result.
		/// </summary>
		/// <param name="s">A string that specifies the pages in the form used on the Print method.</param>
		/// <param name="range">The result.</param>
		/// <returns>True on success.</returns>
		public static bool TryParse(string s, out OutputRange range)
		{
			range = null;

			if (!TryParse(s, out Range[] ranges))
				return false;

			// No inverted argument here, so a parsed range always enumerates forwards.
			range = new OutputRange
			{
				_ranges = ranges
			};

			return true;
		}
		#endregion

		#region Hidden IEnumerator<int> implementation
		IEnumerator<int> IEnumerable<int>.GetEnumerator()
		{
			return GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
	}
}
