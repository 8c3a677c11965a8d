using System.Text;
using System.Globalization;

namespace C1.Olap.SSAS
{
	/// <summary>
	/// Builds text such as MDX query fragments.
	/// </summary>
	internal sealed class TextBuilder
	{
		readonly StringBuilder _text = new StringBuilder();

		/// <summary>
		/// Returns the text written so far.
		/// </summary>
		public override string ToString()
		{
			return _text.ToString();
		}

		/// <summary>
		/// Gets the number of characters to be written out by .ToString()
		/// </summary>
		public int Length
		{
			get
			{
				return _text.Length;
			}
		}

		/// <summary>
		/// Gets whether the text written into this queue is empty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return _text.Length == 0;
			}
		}
		


		/// <summary>
		/// Appends a list of items, separating them using the given separator.
		/// </summary>
		public TextBuilder JoinToList(string separator, params string[] parts)
		{
			int oldLength = _text.Length;
			foreach (string part in parts)
			{
				_text.Append(part);
			}
			// The separator is inserted after the parts only when there was earlier text and
			// something new was added. So an empty part never leaves a stray comma, and the first
			// item never gets a leading one.
			if (oldLength > 0 && oldLength < _text.Length)
			{
				_text.Insert(oldLength, separator);
			}
			return this;
		}

		/// <summary>
		/// Appends an item to the end of this queue, using comma of as separator.
		/// </summary>
		/// <param name="item">The item to append.</param>
		public TextBuilder JoinToList(string item)
		{
			JoinToList(",", item);
			return this;
		}


		/// <summary>
		/// Joins the <paramref name="item"/> to the <paramref name="list"/>, using comma as separator.
		/// </summary>
		public static string AppendToList(string list, string item)
		{
			// An empty item leaves the list unchanged, so callers can pass optional fragments
			// without checking them first.
			if (item.Length > 0)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(list);
				if (list.Length > 0)
				{
					sb.Append(',');
				}
				sb.Append(item);
				return sb.ToString();
			}

			return list;
		}

		/// <summary>
		/// Joins the <paramref name="item"/> to the <paramref name="list"/>, using the given separator.
		/// </summary>
		public static string AppendToList(string list, string item, string separator)
		{
			if (item.Length > 0)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(list);
				if (list.Length > 0)
				{
					sb.Append(separator);
				}
				sb.Append(item);
				return sb.ToString();
			}

			return list;
		}
		

		/// <summary>
		/// Appends zero or more items.
		/// </summary>
		public TextBuilder Append(params  string[] items)
		{
			foreach (string item in items)
			{
				_text.Append(item);
			}
			return this;
		}

		/// <summary>
		/// Appends a formatted string.
		/// </summary>
		/// <remarks>Formatting uses the InvariantCulture.</remarks>
		public TextBuilder AppendFormat(string format, params object[] args)
		{
			return Append(string.Format(CultureInfo.InvariantCulture, format, args));
		}


		/// <summary>
		/// Concatenates the given items.
		/// </summary>
		public static string Concatenate(params string[] items)
		{
			StringBuilder result = new StringBuilder();
			foreach (string item in items)
			{
				result.Append(item);
			}
			return result.ToString();
		}

		/// <summary>
		/// Appends zero or more items, separating them using the given separator.
		/// </summary>
		public TextBuilder AppendList(char separator, params  string[] items)
		{
			bool first = true;
			foreach (string item in items)
			{
				// Empty items are skipped entirely, so they never produce double separators such
				// as "a,,b".
				if (item.Length > 0)
				{
					if (!first)
					{
						_text.Append(separator);
					}
					_text.Append(item);
					first = false;
				}
			}
			return this;
		}

		/// <summary>
		/// Appends zero or more items, using comma as the list separator.
		/// </summary>
		public TextBuilder AppendList(params  string[] items)
		{
			bool first = true;
			foreach (string item in items)
			{
				if (item.Length > 0)
				{
					if (!first)
					{
						_text.Append(",");
					}
					_text.Append(item);
					first = false;
				}
			}
			return this;
		}

		/// <summary>
		/// Concatenates the given items using comma as list separator.
		/// </summary>
		public static string BuildList(params string[] items)
		{
			StringBuilder text = new StringBuilder();
			bool first = true;
			foreach (string item in items)
			{
				if (item.Length > 0)
				{
					if (!first)
					{
						text.Append(',');
					}
					text.Append(item);
					first = false;
				}
			}
			return text.ToString();
		}


		/// <summary>
		/// Appends zero or more items using comma as separator, wrapping them in the given prefix and suffix.
		/// </summary>
		public TextBuilder AppendWrappedList(string prefix, string suffix, params string[] items)
		{
			int pos = _text.Length;
			int count = 0;
			foreach (string item in items)
			{
				if (item.Length > 0)
				{
					if (count > 0)
					{
						_text.Append(',');
					}
					_text.Append(item);
					count++;
				}
			}
			if (count > 0)
			{
				// The prefix goes in front of only the items appended in this call, starting at
				// pos, and not in front of earlier content.
				_text.Insert(pos, prefix);
				_text.Append(suffix);
			}
			return this;
		}

		/// <summary>
		/// Concatenates the given items using comma as list separator, and wrapping the result with the given prefix and suffix.
		/// </summary>
		public static string BuildWrappedList(string prefix, string sufix, params string[] items)
		{
			StringBuilder text = new StringBuilder();
			int count = 0;
			foreach (string item in items)
			{
				if (item.Length > 0)
				{
					if (count > 0)
					{
						text.Append(',');
					}
					text.Append(item);
					count++;
				}
			}
			if (count > 0)
			{
				text.Insert(0, prefix);
				text.Append(sufix);
			}
			return text.ToString();
		}
		

		/// <summary>
		/// Wraps the existing content in the given prefix and suffix.
		/// </summary>
		/// <param name="prefix">The text to insert before the current content.</param>
		/// <param name="suffix">The text to append after the current content.</param>
		public TextBuilder Wrap(string prefix, string suffix)
		{
			// Wrapping an empty builder does nothing. The query code relies on this so that absent
			// sections leave no "()" or "{}".
			if (_text.Length > 0)
			{
				_text.Insert(0, prefix);
				_text.Append(suffix);
			}
			return this;
		}

		/// <summary>
		/// Wraps the given text in the given prefix and suffix.
		/// </summary>
		/// <param name="prefix">The text to insert before the given text.</param>
		/// <param name="suffix">The text to append after the given text.</param>
		/// <param name="text">The text to wrap.</param>
		/// <returns>The wrapped text.</returns>
		/// <remarks>If the given text is empty, returns an empty text instead of <paramref name="prefix">prefix</paramref> + <paramref name="suffix">suffix</paramref>.</remarks>
		public static string Wrap(string prefix, string text, string suffix)
		{
			if (text.Length == 0)
			{
				return string.Empty;
			}
			return prefix + text + suffix;
		}


		/// <summary>
		/// Adds repetitions of the given quoteChar to quote special characters.
		/// </summary>
		public static string Enquote(string text, string quoteChar)
		{
			return text == null
				? null
				: quoteChar + text.Replace(quoteChar, quoteChar + quoteChar) + quoteChar;
		}


		/// <summary>
		/// Converts this instance to a string.
		/// </summary>
		public static implicit operator string(TextBuilder textBuilder)
		{
			return textBuilder.ToString();
		}
	}
}
