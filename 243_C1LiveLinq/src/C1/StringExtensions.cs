using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace C1 {
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal static class StringExtensions {

		/// <summary>
		/// Appends the elements of given collection to the string builder.
		/// </summary>
		/// <param name="builder">The string builder.</param>
		/// <param name="elements">The elements.</param>
		/// <returns>Same string builder.</returns>
		public static StringBuilder AppendAll<T>(this StringBuilder builder, IEnumerable<T> elements) {
			Argument.NotNull(builder, "builder");
			// A null collection appends nothing.
			if (elements != null) {
				foreach (var e in elements) {
					builder.Append(e);
				}
			}
			return builder;
		}

		/// <summary>
		/// Returns the formatted string, using the invariant culture and given arguments.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="args">The arguments.</param>
		/// <returns>Formatted string.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[SmartAssembly.Attributes.DoNotPrune]
		public static string InvariantFormat(this string format, params object[] args) {
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}

		/// <summary>
		/// Returns the formatted string, using the invariant culture and given arguments.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="arg1">The arg1.</param>
		/// <param name="arg2">The arg2.</param>
		/// <param name="arg3">The arg3.</param>
		/// <param name="arg4">The arg4.</param>
		/// <returns>Formatted string.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[SmartAssembly.Attributes.DoNotPrune]
		public static string InvariantFormat(this string format, object arg1, object arg2, object arg3, object arg4) {
			// Packs the four arguments into an array for the params overload of string.Format.
			return string.Format(CultureInfo.InvariantCulture, format, new[] { arg1, arg2, arg3, arg4 });
		}

		/// <summary>
		/// Returns the formatted string, using the invariant culture and given arguments.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="arg1">The arg1.</param>
		/// <param name="arg2">The arg2.</param>
		/// <param name="arg3">The arg3.</param>
		/// <returns>Formatted string.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[SmartAssembly.Attributes.DoNotPrune]
		public static string InvariantFormat(this string format, object arg1, object arg2, object arg3) {
			return string.Format(CultureInfo.InvariantCulture, format, arg1, arg2, arg3);
		}

		/// <summary>
		/// Returns the formatted string, using the invariant culture and given arguments.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="arg1">The arg1.</param>
		/// <param name="arg2">The arg2.</param>
		/// <returns>Formatted string.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[SmartAssembly.Attributes.DoNotPrune]
		public static string InvariantFormat(this string format, object arg1, object arg2) {
			return string.Format(CultureInfo.InvariantCulture, format, arg1, arg2);
		}

		/// <summary>
		/// Returns the formatted string, using the invariant culture and given arguments.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="arg1">The arg1.</param>
		/// <returns>Formatted string.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[SmartAssembly.Attributes.DoNotPrune]
		public static string InvariantFormat(this string format, object arg1) {
			return string.Format(CultureInfo.InvariantCulture, format, arg1);
		}

		public static IEnumerable<string> LinqSplit(this string text, string separator) {
			return LinqSplit(text, separator, 0);
		}

		/// <summary>
		/// Runs lazily, so nothing is searched until the result is enumerated. Empty pieces from
		/// leading or repeated separators are skipped, and a trailing separator adds no empty
		/// piece: "a,,b," split by "," yields "a" and "b".
		/// </summary>
		public static IEnumerable<string> LinqSplit(this string text, string separator, int startIndex) {
			int pos;
			do {
				pos = text.IndexOf(separator, startIndex);
				// The rest after the last separator is always returned, even when it is empty.
				if (pos == -1) {
					yield return text.Substring(startIndex);
					yield break;
				}
				if (pos > startIndex) {
					yield return text.Substring(startIndex, pos - startIndex);
				}
				startIndex = pos + separator.Length;
			} while (startIndex < text.Length);
		}

		/// <summary>
		/// char.ToLower uses the current culture. The length check keeps an empty string from being
		/// indexed.
		/// </summary>
		public static string MakeFirstLetterLower(this string text) {
			if (text.Length == 0 || char.IsLower(text[0])) return text;
			return char.ToLower(text[0]) + text.Substring(1);
		}

		public static int IndexOf(this StringBuilder sb, string value) {
			return IndexOf(sb, value, 0);
		}

		public static int IndexOf(this StringBuilder sb, string value, int startAt) {
			return IndexOf(sb, value, startAt, sb.Length - startAt);
		}

		/// <summary>
		/// count is the number of start positions tried, not the length searched. A match that
		/// would run past the end of the builder counts as no match.
		/// </summary>
		public static int IndexOf(this StringBuilder sb, string value, int startAt, int count) {
			// Checked before the empty-value case, so an empty builder gives -1 even for an empty
			// value.
			if (sb.Length == 0) return -1;
			if (value.Length == 0) return startAt;
			for (int pos = 0; pos < count; pos++) {
				bool found = true;
				for (int i = 0; i < value.Length; i++) {
					if (startAt + pos + i >= sb.Length || sb[startAt + pos + i] != value[i])
					{
						found = false;
						break;
					}
				}
				if (found) {
					return startAt + pos;
				}
			}
			return -1;
		}

		/// <summary>
		/// Scanning starts with one bracket already open, so startAt must point just past the
		/// opening bracket. In "f(a(b)c)" startAt 2 returns 7. Returns -1 when the text ends before
		/// the brackets balance.
		/// </summary>
		public static int FindClosingBracket(this StringBuilder text, int startAt) {
			return FindClosingBracket(text, startAt, '(', ')');
		}

		public static int FindClosingBracket(this StringBuilder text, int startAt, char openingBracket, char closingBracket) {
			int pos = startAt - 1;
			int count = 1;
			do {
				if (++pos >= text.Length) return -1;
				if (text[pos] == openingBracket) {
					++count;
				} else if (text[pos] == closingBracket) {
					--count;
				}
			} while (count > 0);
			return pos;
		}
	}
}
