/*
 * Builds four static lexicons that split a mask format string into tokens: one for the mask
 * itself, and one each for the bodies of bracketed character subsets, braced quantifiers and
 * parenthesised enumeration groups. The static constructor fills all four once, before any of the
 * read-only properties can be used. Each pattern gives two operations to the Lexicon: Match
 * returns the length of a token starting at an index (0 for no token), and Filter turns the
 * matched text into its replacement, such as a decoded character or a range string. Keywords
 * provides the escape and separator characters, the letters used after escapes with their
 * counterparts from CharHelper.ToFullWidth, and plain objects whose identity tags each token's
 * kind.
 */
using System;
using C1.Framework.Text.Lexicons;

namespace C1.Win.Input.GrapeCity.Editors.Fields
{

	#region Mask Pattern
	/// <summary>
	/// Holds only static state. Each pattern used by the lexicons is a nested class here.
	/// </summary>
	internal abstract class MaskFormatLexicons
	{
		/// <summary>
		/// All four lexicons stay null until the static constructor has run CreateLexicons.
		/// </summary>
		static private Lexicon _lexicon = null;
		static private Lexicon _charSubsetLexicon = null;
		static private Lexicon _quantifierLexicon = null;
		static private Lexicon _enumGroupLexicon = null;


		/// <summary>
		/// Runs before the first access to any static member, so the properties never expose a null
		/// lexicon. If CreateLexicons throws, later accesses fail with TypeInitializationException.
		/// </summary>
		static MaskFormatLexicons()
		{
			CreateLexicons();
		}

		static public Lexicon Lexicon
		{
			get {return _lexicon;}
		}
		static public Lexicon CharSubsetLexicon
		{
			get {return _charSubsetLexicon;}
		}
		static public Lexicon QuantifierLexicon
		{
			get {return _quantifierLexicon;}
		}
		static public Lexicon EnumGroupLexicon
		{
			get {return _enumGroupLexicon;}
		}
		static private void CreateLexicons()
		{
			// The keyword arrays below are read index by index against a matching text array, so
			// each pair must stay aligned. Here each half-width and full-width escape pair sits at
			// even and odd indexes, and QuotedChars follows the same order.
			string[] ASCII = new string[]{
											 string.Empty + Keywords.EscapeChar + Keywords.UNICODE_A,
											 string.Empty + Keywords.EscapeChar + Keywords.DBCS_A,
											 string.Empty + Keywords.EscapeChar + Keywords.UNICODE_a,
											 string.Empty + Keywords.EscapeChar + Keywords.DBCS_a,
											 string.Empty + Keywords.EscapeChar + Keywords.UNICODE_D,
											 string.Empty + Keywords.EscapeChar + Keywords.DBCS_D,
											 string.Empty + Keywords.EscapeChar + Keywords.UNICODE_B,
											 string.Empty + Keywords.EscapeChar + Keywords.DBCS_B,
											 string.Empty + Keywords.EscapeChar + Keywords.UNICODE_X,
											 string.Empty + Keywords.EscapeChar + Keywords.DBCS_X,
											 string.Empty + Keywords.EscapeChar + Keywords.UNICODE_W,
											 string.Empty + Keywords.EscapeChar + Keywords.DBCS_W
										 };
			// Range strings that replace the ASCII escapes inside a character subset. Worked by
			// index: "\A" gives "A-Z", "\a" gives "a-z", "\D" gives "0-9", "\B" gives "0-1", "\X"
			// gives "0-9A-Fa-f", and "\W" gives "a-zA-Z_0-9". The full-width rows repeat the same
			// ranges with full-width characters.
			string[] QuotedChars = new string[]{
												   string.Empty + Keywords.UNICODE_A + Keywords.HyphenChar + Keywords.UNICODE_Z,
												   string.Empty + Keywords.DBCS_A    + Keywords.HyphenChar + Keywords.DBCS_Z,
												   string.Empty + Keywords.UNICODE_a + Keywords.HyphenChar + Keywords.UNICODE_z,
												   string.Empty + Keywords.DBCS_a    + Keywords.HyphenChar + Keywords.DBCS_z,
												   string.Empty + Keywords.UNICODE_0 + Keywords.HyphenChar + Keywords.UNICODE_9,
												   string.Empty + Keywords.DBCS_0    + Keywords.HyphenChar + Keywords.DBCS_9,
												   string.Empty + Keywords.UNICODE_0 + Keywords.HyphenChar + Keywords.UNICODE_1,
												   string.Empty + Keywords.DBCS_0    + Keywords.HyphenChar + Keywords.DBCS_1,
												   string.Empty + Keywords.UNICODE_0 + Keywords.HyphenChar + Keywords.UNICODE_9 + string.Empty + Keywords.UNICODE_A + Keywords.HyphenChar + Keywords.UNICODE_F + string.Empty + Keywords.UNICODE_a + Keywords.HyphenChar + Keywords.UNICODE_f,
												   string.Empty + Keywords.DBCS_0    + Keywords.HyphenChar + Keywords.DBCS_9    + string.Empty + Keywords.DBCS_A    + Keywords.HyphenChar + Keywords.DBCS_F    + string.Empty + Keywords.DBCS_a    + Keywords.HyphenChar + Keywords.DBCS_f,
												   string.Empty + Keywords.UNICODE_a + Keywords.HyphenChar + Keywords.UNICODE_z + string.Empty + Keywords.UNICODE_A + Keywords.HyphenChar + Keywords.UNICODE_Z + string.Empty + Keywords.UNICODE__    + string.Empty + Keywords.UNICODE_0 + Keywords.HyphenChar + Keywords.UNICODE_9,
												   string.Empty + Keywords.DBCS_a    + Keywords.HyphenChar + Keywords.DBCS_z    + string.Empty + Keywords.DBCS_A    + Keywords.HyphenChar + Keywords.DBCS_Z    + string.Empty + Keywords.DBCS__       + string.Empty + Keywords.DBCS_0    + Keywords.HyphenChar + Keywords.DBCS_9
											   };
			// Escapes for the defined character sets, in both half-width and full-width letters.
			// Inside a subset, each one maps to the bare letter at the same index in
			// DefinedCharsType2.
			string[] DefinedChars = new string[]{
													string.Empty + Keywords.EscapeChar + Keywords.UNICODE_K,
													string.Empty + Keywords.EscapeChar + Keywords.DBCS_K,
													string.Empty + Keywords.EscapeChar + Keywords.DBCS_J,
													string.Empty + Keywords.EscapeChar + Keywords.DBCS_Z,
													string.Empty + Keywords.EscapeChar + Keywords.UNICODE_H,
													string.Empty + Keywords.EscapeChar + Keywords.UNICODE_N,
													string.Empty + Keywords.EscapeChar + Keywords.DBCS_N,
													string.Empty + Keywords.EscapeChar + Keywords.DBCS_G,
													string.Empty + Keywords.EscapeChar + Keywords.DBCS_T,
													string.Empty + Keywords.EscapeChar + Keywords.DBCS_M,
													string.Empty + Keywords.EscapeChar + Keywords.DBCS_I,
													string.Empty + Keywords.EscapeChar + Keywords.DBCS_V
												};
			// Same letters as DefinedChars without the escape, so "\K" filters to "K".
			string[] DefinedCharsType2 = new string[]{
														 string.Empty + Keywords.UNICODE_K,
														 string.Empty + Keywords.DBCS_K,
														 string.Empty + Keywords.DBCS_J,
														 string.Empty + Keywords.DBCS_Z,
														 string.Empty + Keywords.UNICODE_H,
														 string.Empty + Keywords.UNICODE_N,
														 string.Empty + Keywords.DBCS_N,
														 string.Empty + Keywords.DBCS_G,
														 string.Empty + Keywords.DBCS_T,
														 string.Empty + Keywords.DBCS_M,
														 string.Empty + Keywords.DBCS_I,
														 string.Empty + Keywords.DBCS_V
													 };

			// For Mask
			_lexicon = new Lexicon(Keywords.EscapeChar, Keywords.Literials);
			_lexicon.Add(new LexiconItem(Keywords.Literials, new HexAscIIPattern(),				  MatchingSwitches.Priority));
			_lexicon.Add(new LexiconItem(Keywords.Literials, new HexUnicodePattern(),			  MatchingSwitches.Priority));
			_lexicon.Add(new LexiconItem(Keywords.Literials, new OctalAscIIPattern(),			  MatchingSwitches.Priority));
			// Keywords and texts are the same array, so in the top-level mask Filter returns the
			// escape unchanged. For example, "\D" stays "\D", and expansion into a range happens
			// only in the subset lexicon.
			_lexicon.Add(new LexiconItem(Keywords.CharSubset, new CharacterSetPattern(ASCII, ASCII), MatchingSwitches.Priority));
			// Defined-set escapes are likewise kept verbatim at the top level.
			_lexicon.Add(new LexiconItem(Keywords.DefinedCharacterSet, new CharacterSetPattern(DefinedChars, DefinedChars), MatchingSwitches.Priority));
			// Quoted regions are tagged by kind only here. Their bodies are later tokenized with
			// QuantifierLexicon, CharSubsetLexicon or EnumGroupLexicon.
			_lexicon.Add(new LexiconItem(Keywords.Quantifier, new CharacterQuotationPattern(Keywords.EscapeChar, '{', '}', false, true) ));
			_lexicon.Add(new LexiconItem(Keywords.CharSubset, new CharacterQuotationPattern(Keywords.EscapeChar, '[', ']', false, true) ));
			_lexicon.Add(new LexiconItem(Keywords.EnumGroup, new CharacterQuotationPattern(Keywords.EscapeChar, '(', ')', false, true) ));
			// Filter yields only the text that would sit between braces, with no braces, so "+"
			// becomes "1,". That is the same form as a braced quantifier body.
			_lexicon.Add(new LexiconItem(Keywords.Quantifier, new CharacterSetPattern(new string[]{"*", "+", "?"}, new string[]{"0,", "1,", "0,1"}), MatchingSwitches.Priority));
											// * -> {0,}, + -> {1,}, ? -> {0,1}

			// For CharSubset 
			_charSubsetLexicon = new Lexicon(Keywords.EscapeChar, Keywords.Literials);
			_charSubsetLexicon.Add(new LexiconItem(Keywords.Literials, new HexAscIIPattern(),	 MatchingSwitches.Priority));
			_charSubsetLexicon.Add(new LexiconItem(Keywords.Literials, new HexUnicodePattern(),  MatchingSwitches.Priority));
			_charSubsetLexicon.Add(new LexiconItem(Keywords.Literials, new OctalAscIIPattern(),  MatchingSwitches.Priority));
			// Expands subset escapes into ranges. For example, "[\X]" contributes "0-9A-Fa-f",
			// which the Hyphen tokens below can then split.
			_charSubsetLexicon.Add(new LexiconItem(Keywords.CharSubset, new CharacterSetPattern(ASCII, QuotedChars), MatchingSwitches.Priority));
			_charSubsetLexicon.Add(new LexiconItem(Keywords.DefinedCharacterSet, new CharacterSetPattern(DefinedChars, DefinedCharsType2), MatchingSwitches.Priority));
			// A lone hyphen becomes its own token, so "a-z" yields a literal, a hyphen and a
			// literal.
			_charSubsetLexicon.Add(new LexiconItem(Keywords.Hyphen, new StringPattern(Keywords.HyphenChar.ToString())) );
			// The caret is tagged as a Separator token inside subsets.
			_charSubsetLexicon.Add(new LexiconItem(Keywords.Separator, new StringPattern(Keywords.ArrowChar.ToString())) );

			// For Quantifier
			_quantifierLexicon = new Lexicon(Keywords.EscapeChar, Keywords.Literials);
			// The comma separates the bounds of a quantifier body. For example, "2,5" gives 2, a
			// separator and 5, and "0," from "*" leaves the upper bound empty.
			_quantifierLexicon.Add(new LexiconItem(Keywords.Separator, new StringPattern(Keywords.CommaChar.ToString()), MatchingSwitches.Priority));
			// Tags the escape character in a quantifier as Unknow and carries the error text given
			// here.
			_quantifierLexicon.Add(new LexiconItem(Keywords.Unknow, new ExcludeStringsPattern(new string[]{Keywords.EscapeChar.ToString()}, "Not supports '\\' in the quantifier"), MatchingSwitches.Priority));

			// For Enumerate Group
			_enumGroupLexicon = new Lexicon(Keywords.EscapeChar, Keywords.Literials);
			_enumGroupLexicon.Add(new LexiconItem(Keywords.Literials, new HexAscIIPattern(),	  MatchingSwitches.Priority));
			_enumGroupLexicon.Add(new LexiconItem(Keywords.Literials, new HexUnicodePattern(),	 MatchingSwitches.Priority));
			_enumGroupLexicon.Add(new LexiconItem(Keywords.Literials, new OctalAscIIPattern(),	 MatchingSwitches.Priority));
			// The vertical bar separates the alternatives of an enumeration group, as in
			// "(ab|cd)". Escaped hex and octal literals are still decoded inside it.
			_enumGroupLexicon.Add(new LexiconItem(Keywords.Separator, new StringPattern(Keywords.VerticalBarChar.ToString())));
		}

		#region CharacterSetPattern
		/// <summary>
		/// Recognises a fixed list of keywords and maps each one to the text at the same index.
		/// Null arrays become empty, which makes Match always return 0 and Filter always return
		/// empty.
		/// </summary>
		internal class CharacterSetPattern : IPattern,C1.Framework.Text.Lexicons.ITextFilter
		{
			string[] _keywords;
			string[] _texts;

			public CharacterSetPattern(string[] keywords,string[] texts)
			{
				if(keywords == null)
				{
					keywords = new string[]{};
				}
				if(texts == null)
				{
					texts = new string[]{};
				}
				// The arrays must be the same length, because Filter indexes _texts with a
				// position found in _keywords.
				if(keywords.Length != texts.Length)
				{
					throw new ArgumentException("keywords is invalid.");
				}
				_keywords = keywords;
				_texts    = texts;
			}
			public int Match(string text,int startIndex)
			{
				// The first keyword in array order that matches wins, so a keyword that is a
				// prefix of a later one would hide it.
				for(int i=0;i<_keywords.Length;i++)
				{
					// The length check keeps the comparison inside the text. The comparison is
					// case-sensitive and culture-invariant, so "\a" and "\A" stay distinct.
					if(_keywords[i].Length <= text.Length - startIndex && 
						string.Compare(text, startIndex, _keywords[i], 0, _keywords[i].Length, false, System.Globalization.CultureInfo.InvariantCulture)==0)
					{
						return _keywords[i].Length;
					}
				}
				// 0 means no token starts at startIndex.
				return 0;
			}
			/// <summary>
			/// Needs the whole token text, not a prefix. Text that is not a keyword filters to an
			/// empty string.
			/// </summary>
			public string Filter(string text)
			{
				for(int i=0;i<_keywords.Length;i++)
				{
					if(_keywords[i] == text)
					{
						return _texts[i];
					}
				}
				return string.Empty;
			}
		}
		#endregion
		#region HexAscIIPattern
		/// <summary>
		/// Accepts exactly four characters: a backslash, a lowercase x and two hex digits of either
		/// case.
		/// </summary>
		internal class HexAscIIPattern : IPattern,C1.Framework.Text.Lexicons.ITextFilter
		{
			public int Match(string text,int startIndex)
			{
				// Guards the indexed reads below, so text that is too short or null is simply no
				// match.
				if(text == null || text.Length < startIndex + 4)
				{
					return 0;
				}
				if(text[startIndex] != '\\' || text[startIndex+1] != 'x')
				{
					return 0;
				}
				if( !IsHexChar(text[startIndex+2]) || !IsHexChar(text[startIndex+3]))
				{
					return 0;
				}
				return 4;
			}
			public string Filter(string text)
			{
				try
				{
					// Drops the "\x" prefix and parses the rest as base 16. For example, "\x41"
					// gives 0x41 = 65, which is 'A'.
					return ((char)System.Convert.ToInt16(text.Substring(2),16)).ToString();
				}
				catch
				{
					// Any parse failure, including text that never matched, is reported as
					// ArgumentException.
					throw new ArgumentException("HexAscIIPattern");
				}
			}
			internal bool IsHexChar(char c)
			{
				return (c>='0' && c<='9') || (c>='a' && c<='f') || (c>='A' && c<='F');
			}
		}
		#region HexUnicodePattern
		/// <summary>
		/// Accepts exactly six characters: a backslash, a lowercase u and four hex digits.
		/// </summary>
		internal class HexUnicodePattern : IPattern,C1.Framework.Text.Lexicons.ITextFilter
		{
			public int Match(string text,int startIndex)
			{
				if(text == null || text.Length < startIndex + 6)
				{
					return 0;
				}
				if(text[startIndex] != '\\' || text[startIndex+1] != 'u')
				{
					return 0;
				}
				if(!IsHexChar(text[startIndex+2]) || !IsHexChar(text[startIndex+3]) || !IsHexChar(text[startIndex+4]) || !IsHexChar(text[startIndex+5]))
				{
					return 0;
				}
				return 6;
			}
			public string Filter(string text)
			{
				try
				{
					return ((char)System.Convert.ToInt16(text.Substring(2),16)).ToString();
				}
				catch
				{
					throw new ArgumentException("HexUnicodePattern");
				}
			}
			internal bool IsHexChar(char c)
			{
				return (c>='0' && c<='9') || (c>='a' && c<='f') || (c>='A' && c<='F');
			}
		}
		#endregion
		#region OctalAscIIPattern
		/// <summary>
		/// Accepts a backslash followed by three octal digits, giving a 4-character token. No
		/// letter follows the backslash.
		/// </summary>
		internal class OctalAscIIPattern : IPattern,C1.Framework.Text.Lexicons.ITextFilter
		{
			public int Match(string text,int startIndex)
			{
				if(text == null || text.Length < startIndex + 4)
				{
					return 0;
				}
				if(text[startIndex] != '\\')
				{
					return 0;
				}
				if(!IsOctalChar(text[startIndex+1]) || !IsOctalChar(text[startIndex+2]) || !IsOctalChar(text[startIndex+3]) )
				{
					return 0;
				}
				// A leading digit of 4 to 7 is rejected so the value stays within 0 to 255. The
				// largest token, "\377", is 255, while "\400" would be 256.
				if(text[startIndex+1] >= '4')
				{
					return 0;
				}
				return 4;
			}
			public string Filter(string text)
			{
				try
				{
					// Drops the backslash and parses base 8. For example, "\101" gives 1*64 + 0*8
					// + 1 = 65, which is 'A'.
					return ((char)System.Convert.ToInt16(text.Substring(1),8)).ToString();
				}
				catch
				{
					// Failures become FormatException, and the offending text is included in the
					// message.
					throw new FormatException(string.Format("Format is not valid. {0}",text));
				}
			}
			internal bool IsOctalChar(char c)
			{
				return c>='0' && c<='7';
			}
		}
		#endregion
		#endregion
		#region Keywords
		/// <summary>
		/// Shared constants used to build the lexicon keywords. Its static fields are initialized
		/// before MaskFormatLexicons reads them.
		/// </summary>
		public sealed class Keywords
		{
			// Literial
			public static readonly char EscapeChar      = '\\';
			public static readonly char HyphenChar      = '-';
			public static readonly char VerticalBarChar = '|';
			public static readonly char CommaChar       = ',';
			public static readonly char ArrowChar		= '^';

			// Single-byte
			public static readonly char UNICODE_A       = 'A';
			public static readonly char UNICODE_a       = 'a';
			public static readonly char UNICODE_B       = 'B';
			public static readonly char UNICODE_D       = 'D';
			public static readonly char UNICODE_J       = 'J';
			public static readonly char UNICODE_K       = 'K';
			public static readonly char UNICODE_W       = 'W';
			public static readonly char UNICODE_X       = 'X';
			public static readonly char UNICODE_Z       = 'Z';
			public static readonly char UNICODE_N       = 'N';
			public static readonly char UNICODE_G       = 'G';
			public static readonly char UNICODE_z       = 'z';
			public static readonly char UNICODE_0       = '0';
			public static readonly char UNICODE_1       = '1';
			public static readonly char UNICODE_9       = '9';
			public static readonly char UNICODE_F       = 'F';
			public static readonly char UNICODE_f       = 'f';
			public static readonly char UNICODE__       = '_';
			public static readonly char UNICODE_H       = 'H';

			// Multi-byte
			public static readonly char DBCS_A          = CharHelper.ToFullWidth('A');
			/// <summary>
			/// Each DBCS field holds whatever CharHelper.ToFullWidth returns for the matching
			/// letter, digit or underscore. Escapes typed with these characters match the same way
			/// as the half-width ones.
			/// </summary>
			public static readonly char DBCS_a          = CharHelper.ToFullWidth('a');
			public static readonly char DBCS_B          = CharHelper.ToFullWidth('B');
			public static readonly char DBCS_D          = CharHelper.ToFullWidth('D');
			public static readonly char DBCS_J          = CharHelper.ToFullWidth('J');
			public static readonly char DBCS_K          = CharHelper.ToFullWidth('K');
			public static readonly char DBCS_W          = CharHelper.ToFullWidth('W');
			public static readonly char DBCS_X          = CharHelper.ToFullWidth('X');
			public static readonly char DBCS_Z          = CharHelper.ToFullWidth('Z');
			public static readonly char DBCS_T          = CharHelper.ToFullWidth('T');
			public static readonly char DBCS_N          = CharHelper.ToFullWidth('N');
			public static readonly char DBCS_G          = CharHelper.ToFullWidth('G');
			public static readonly char DBCS_M          = CharHelper.ToFullWidth('M');
			public static readonly char DBCS_I          = CharHelper.ToFullWidth('I');
			public static readonly char DBCS_V          = CharHelper.ToFullWidth('V');
			public static readonly char DBCS_z          = CharHelper.ToFullWidth('z');
			public static readonly char DBCS_0          = CharHelper.ToFullWidth('0');
			public static readonly char DBCS_1          = CharHelper.ToFullWidth('1');
			public static readonly char DBCS_9          = CharHelper.ToFullWidth('9');
			public static readonly char DBCS_F          = CharHelper.ToFullWidth('F');
			public static readonly char DBCS_f          = CharHelper.ToFullWidth('f');
			public static readonly char DBCS__          = CharHelper.ToFullWidth('_');

			// ItemType
			public static readonly object Literials     = new object();
			/// <summary>
			/// Kind tags are plain object instances, so they are told apart by reference only and
			/// carry no value of their own.
			/// </summary>
			public static readonly object Separator     = new object();
			public static readonly object Hyphen        = new object();
			public static readonly object CharSubset    = new object();
			public static readonly object Quantifier    = new object();
			public static readonly object EnumGroup     = new object();
			public static readonly object DefinedCharacterSet = new object();
			public static readonly object Unknow        = new object();
		}
		#endregion


	}

	#endregion

	/// <summary>
	/// Static character constants only. The protected constructor and the abstract modifier leave
	/// nothing to instantiate directly.
	/// </summary>
	internal abstract class MaskPatterns
	{
		protected MaskPatterns(){}
		
		/// <summary>
		/// SBCS letters are the plain half-width characters named in each field.
		/// </summary>
		public static readonly char SBCS_A      = 'A';
		public static readonly char SBCS_a      = 'a';
		public static readonly char SBCS_B      = 'B';
		public static readonly char SBCS_D      = 'D';
		public static readonly char SBCS_K      = 'K';
		public static readonly char SBCS_W      = 'W';
		public static readonly char SBCS_X      = 'X';
		public static readonly char SBCS_H      = 'H';
		public static readonly char SBCS_N      = 'N';
		/// <summary>
		/// The DBCS letters come from CharHelper.ToFullWidth, in the same way as the matching
		/// fields in Keywords.
		/// </summary>
		public static readonly char DBCS_A      = CharHelper.ToFullWidth('A');
		public static readonly char DBCS_a      = CharHelper.ToFullWidth('a');
		public static readonly char DBCS_B      = CharHelper.ToFullWidth('B');
		public static readonly char DBCS_D      = CharHelper.ToFullWidth('D');
		public static readonly char DBCS_J      = CharHelper.ToFullWidth('J');
		public static readonly char DBCS_K      = CharHelper.ToFullWidth('K');
		public static readonly char DBCS_W      = CharHelper.ToFullWidth('W');
		public static readonly char DBCS_X      = CharHelper.ToFullWidth('X');
		public static readonly char DBCS_Z      = CharHelper.ToFullWidth('Z');
		public static readonly char DBCS_N      = CharHelper.ToFullWidth('N');
		public static readonly char DBCS_G      = CharHelper.ToFullWidth('G');
		public static readonly char DBCS_M      = CharHelper.ToFullWidth('M');
		public static readonly char DBCS_I      = CharHelper.ToFullWidth('I');
		public static readonly char DBCS_V      = CharHelper.ToFullWidth('V');
	}
}
