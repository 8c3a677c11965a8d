using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.ComponentModel;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// A partial implementation of FRX StringParser.
	/// Doesn't try to build an expression tree, just finds, replaces, enumerates identifiers.
	/// Also, identifiers are stored and tested without [].
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class StringParser
	{
		/// <summary>
		/// An identifier starts with '_' or a letter; digits are allowed only after the first
		/// character.
		/// </summary>
		public static bool IsIdentStartChar(char c)
		{
			return c == '_' || char.IsLetter(c);
		}

		public static bool IsIdentChar(char c)
		{
			return c == '_' || char.IsLetterOrDigit(c);
		}

		public static bool ContainsIdent(string s, string ident)
		{
			return IndexOfIndent(s, ident, Params.DefaultIgnoreCase) >= 0;
		}

		/// <summary>
		/// Returns the index of the first whole-word match, or -1. Text inside quotes is skipped.
		/// For a bracketed match, the index points after the open bracket. For example, in "[My
		/// Field]+1" a search for "My Field" returns 1.
		/// </summary>
		public static int IndexOfIndent(string s, string ident, Params prms)
		{
			if (string.IsNullOrEmpty(s))
				return -1;
			for (int i = 0; i < s.Length; i++)
			{
				if (prms.IsQuotes(s[i]))
				{
					// Skipping a string constant
					char c = s[i];
					i++;
					while (i < s.Length && s[i] != c)
						i++;
				}
				else if (s[i] == prms.IdentOpenBracket)
				{
					int identStart = i;
					while (i < s.Length && s[i] != prms.IdentCloseBracket)
						i++;
					// An unclosed bracket ends the search with no match, even if a later plain
					// identifier would match.
					if (i >= s.Length)
						return -1;
					// The length is checked first so that a prefix does not count: "Amount" does
					// not match inside "AmountDue".
					if (i - identStart - 1 == ident.Length &&
						Document.Utils.Compare(s, identStart + 1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
					{
						return identStart + 1;
					}
				}
				else if (IsIdentStartChar(s[i]))
				{
					int identStart = i;
					while (i < s.Length && IsIdentChar(s[i]))
						i++;
					if (i - identStart == ident.Length &&
						Document.Utils.Compare(s, identStart, ident, 0, ident.Length, prms.IgnoreCase) == 0)
					{
						return identStart;
					}
					// Step back so the character that ended the identifier is checked next.
					i--;
				}
			}
			return -1;
		}

		/// <summary>
		/// Replaces identifiers in the expression
		/// </summary>
		public static string ReplaceIdent(string s, string ident, string newStr, Params prms)
		{
			if (string.IsNullOrEmpty(s))
				return s;

			int i = 0;
			StringBuilder sb = new StringBuilder(s.Length);
			for (; i < s.Length; i++)
			{
				if (prms.IsQuotes(s[i]))
				{
					// Skipping a string constant
					char c = s[i];
					// The quoted text is copied verbatim, so identifiers inside string constants
					// are never replaced.
					sb.Append(s[i++]);
					while (i < s.Length && s[i] != c)
						sb.Append(s[i++]);
					// The closing quote is appended only if it exists; an unterminated string is
					// copied as is.
					if (i < s.Length)
						sb.Append(c);
					continue;
				}
				else if (s[i] == prms.IdentOpenBracket)
				{
					int identStart = i;
					while (i < s.Length && s[i] != prms.IdentCloseBracket)
						i++;
					if (i >= s.Length)
					{
						// From an unclosed bracket onward, the rest of the text is copied
						// unchanged.
						sb.Append(s.Substring(identStart));
						break;
					}
					if (i - identStart - 1 == ident.Length &&
						Document.Utils.Compare(s, identStart + 1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
					{
						// The whole bracketed token, brackets included, is replaced by newStr.
						// newStr should therefore carry its own brackets if they are needed.
						sb.Append(newStr);
					}
					else
						sb.Append(s, identStart, i - identStart + 1);
				}
				else if (IsIdentStartChar(s[i]))
				{
					int identStart = i;
					while (i < s.Length && IsIdentChar(s[i]))
						i++;
					if (i - identStart == ident.Length &&
						Document.Utils.Compare(s, identStart, ident, 0, ident.Length, prms.IgnoreCase) == 0)
					{
						sb.Append(newStr);
					}
					else
						sb.Append(s, identStart, i - identStart);
					// The identifier loop stops one character past the identifier. Step back so
					// that character is handled by the next iteration, because the for loop's i++
					// will step over it.
					i--;
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Replaces string 'oldstr' with 'newstr' in an expression, including string constants. Not
		/// versed with brackets though..
		/// </summary>
		public static string Replace(string s, string oldStr, string newStr, Params prms)
		{
			if (string.IsNullOrEmpty(s))
				return s;

			StringBuilder sb = new StringBuilder();
			char? quotesChar = null;
			for (int i = 0; i < s.Length; )
			{
				if (quotesChar != null)
				{
					// The closing quote falls through to the append below, so it is copied too.
					if (s[i] == quotesChar.Value)
						quotesChar = null;
				}
				else if (prms.IsQuotes(s[i]))
				{
					quotesChar = s[i];
				}
				else if (Document.Utils.Compare(s, i, oldStr, 0, oldStr.Length, prms.IgnoreCase) == 0)
				{
					sb.Append(newStr);
					i += oldStr.Length;
					continue;
				}
				sb.Append(s[i]);
				i++;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Find the index of string 'str' in an expression, including string constants. Not
		/// versed with identifier syntax though..
		/// </summary>
		public static int IndexOf(string s, string str, Params prms)
		{
			if (string.IsNullOrEmpty(s))
				return -1;

			char? quotesChar = null;
			var len = str.Length;
			for (int i = 0; i < s.Length; i++)
			{
				if (quotesChar != null)
				{
					if (s[i] == quotesChar.Value)
						quotesChar = null;
				}
				else if (prms.IsQuotes(s[i]))
				{
					quotesChar = s[i];
				}
				else if (Document.Utils.Compare(s, i, str, 0, len, prms.IgnoreCase) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// A name gets brackets only if it has a character from s_NeedBrackets and none from
		/// s_NoBrackets. The second set suggests it is already an expression or already bracketed.
		/// For example, "Unit Price" becomes "[Unit Price]", but "a b+c" is returned unchanged.
		/// </summary>
		static char[] s_NeedBrackets = new char[] { ' ', '.', '-', '$', '#' };
		static char[] s_NoBrackets = new char[] { '[', ']', '(', ')', '+', '*', '/', ',' };

		public static string Bracket(string s)
		{
			if (string.IsNullOrEmpty(s))
				return s;
			if (s.IndexOfAny(s_NeedBrackets) < 0)
				return s;
			if (s.IndexOfAny(s_NoBrackets) > -1)
				return s;
			return '[' + s + ']';
		}

		public static bool IsBracket(string s)
		{
			return s != null && s.StartsWith("[") && s.EndsWith("]");
		}

		public static string Unbracket(string s)
		{
			if (IsBracket(s))
				return s.Substring(1, s.Length - 2);
			return s;
		}

		/// <summary>
		/// Each dot-separated part is trimmed and bracketed on its own. For example, "dbo.Order
		/// Details" becomes "dbo.[Order Details]". The loop always adds a trailing dot, and that
		/// dot is removed at the end.
		/// </summary>
		public static string BracketSqlObject(string s)
		{
			string[] split = s.Split('.');
			StringBuilder sb = new StringBuilder();
			foreach (string ss in split)
			{
				sb.Append(Bracket(ss.Trim()));
				sb.Append('.');
			}
			sb.Remove(sb.Length - 1, 1);
			return sb.ToString();
		}

		/// <summary>
		/// When only one side is bracketed, the other is bracketed too before an invariant,
		/// case-insensitive compare, so "[Unit Price]" equals "unit price".
		/// </summary>
		internal static bool BracketEqual(string s1, string s2)
		{
			bool b1 = s1 != null && s1.Length > 0 && s1[0] == '[';
			bool b2 = s2 != null && s2.Length > 0 && s2[0] == '[';
			if (b1 != b2)
			{
				if (!b1)
					s1 = Bracket(s1);
				if (!b2)
					s2 = Bracket(s2);

			}
			return string.Compare(s1, s2, true, CultureInfo.InvariantCulture) == 0;
		}

		/// <summary>
		/// Parameters for the parser functions:
		/// IgnoreCase - pretty self-explanatory
		/// QuotesChar - characters considered as quote symbols
		/// IdentOpenBracket/IdentCloseBracket - characters that surround expressions with spaces in them
		/// </summary>
		public struct Params
		{
			public bool IgnoreCase;
			public char[] QuotesChar;
			public char IdentOpenBracket;
			public char IdentCloseBracket;

			/// <summary>
			/// A null QuotesChar means no characters start a string constant.
			/// </summary>
			public bool IsQuotes(char c)
			{
				if (QuotesChar == null)
					return false;
				return QuotesChar.Contains(c);
			}

			public static readonly Params DefaultIgnoreCase = new Params { IgnoreCase = true, QuotesChar = new char[] { '\'', '"' }, IdentOpenBracket = '[', IdentCloseBracket = ']' };
			public static readonly Params Default = new Params { IgnoreCase = false, QuotesChar = new char[] { '\'', '"' }, IdentOpenBracket = '[', IdentCloseBracket = ']' };
		}
	}
}
