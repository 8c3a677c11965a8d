/*
 * Turns mask pattern text into CharacterFilter objects and defines the mask field types that hold
 * them. A two-character pattern made of a backslash and a defined character maps straight to a
 * built-in filter. Any other pattern is parsed as a character subset, where
 * CharSubsetParsingHelper collects single characters, hyphen ranges, nested subsets and defined
 * sets. A separator splits the subset into two parts, which are combined as an intersection of two
 * unions. MaskPatternField builds its filter in its constructor, so an invalid pattern fails when
 * the field is created.
 */
using System;
using System.ComponentModel;
using C1.Win.Input.GrapeCity.Text.Filters;

namespace C1.Win.Input.GrapeCity.Editors.Fields
{
	internal abstract class CharacterFilterBuilder
	{
		public static CharacterFilter BuildCharacterFilter(string pattern)
		{
			if (pattern == null)
			{
				throw new FormatException(C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>.GetString("FormatException.ValueIsNotValid", new object[2] { "Pattern", pattern }));
			}
			CharacterFilter characterFilter = null;
			// Falls through to subset parsing when the escaped character is not a known defined
			// character.
			if (pattern.Length == 2 && pattern[0] == '\\')
			{
				characterFilter = CreateFilterByDefinedChar(pattern[1]);
				if (characterFilter != null)
				{
					return characterFilter;
				}
			}
			characterFilter = CreateFilterByCharSubset(pattern);
			if (characterFilter != null)
			{
				return characterFilter;
			}
			throw new FormatException(C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>.GetString("FormatException.ValueIsNotValid", new object[2] { "Pattern", pattern }));
		}

		/// <summary>
		/// Splits the tokens at no more than one separator. Filters before the separator form one
		/// union, and filters after it form a second union flagged Include = false; both go into an
		/// IntersectFilter. An empty part becomes the union of the full-width and half-width
		/// filters. Without a separator, the result is an intersection holding only the first
		/// union.
		/// </summary>
		private static CharacterFilter CreateFilterByCharSubset(string charSubset)
		{
			CharacterFilter[] array = null;
			CharacterFilter[] array2 = null;
			bool flag = false;
			CharSubsetParsingHelper charSubsetParsingHelper = new CharSubsetParsingHelper();
			C1.Framework.Text.Lexicons.Lexicon.MatchCollection matchCollection = MaskFormatLexicons.CharSubsetLexicon.BuildMatches(charSubset);
			charSubsetParsingHelper.BeginParsing();
			for (int i = 0; i < matchCollection.Count; i++)
			{
				if (matchCollection[i].ID == MaskFormatLexicons.Keywords.Separator)
				{
					if (flag)
					{
						throw new FormatException(C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>.GetString("FormatException.ValueIsNotValid", new object[2] { "CharSubSet", charSubset }));
					}
					flag = true;
					// The first part ends here, and the helper is restarted for the part after the
					// separator.
					array = charSubsetParsingHelper.EndParsing();
					charSubsetParsingHelper.BeginParsing();
				}
				else if (matchCollection[i].ID == MaskFormatLexicons.Keywords.Hyphen)
				{
					charSubsetParsingHelper.FeedHyphen();
				}
				else if (matchCollection[i].ID == MaskFormatLexicons.Keywords.Literials)
				{
					for (int j = 0; j < matchCollection[i].Text.Length; j++)
					{
						charSubsetParsingHelper.FeedCharacter(matchCollection[i].Text[j]);
					}
				}
				else
				{
					if (matchCollection[i].ID == MaskFormatLexicons.Keywords.CharSubset)
					{
						// Parses a nested subset recursively and feeds the result as one filter.
						CharacterFilter characterFilter = CreateFilterByCharSubset(matchCollection[i].Text);
						if (characterFilter == null)
						{
							throw new FormatException(C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>.GetString("FormatException.ValueIsNotValid", new object[2] { "CharSubSet", charSubset }));
						}
						charSubsetParsingHelper.FeedFilter(characterFilter);
						continue;
					}
					if (matchCollection[i].ID == MaskFormatLexicons.Keywords.DefinedCharacterSet)
					{
						CharacterFilter filter = CreateFilterByDefinedChar(matchCollection[i].Text[0]);
						charSubsetParsingHelper.FeedFilter(filter);
						continue;
					}
					throw new FormatException(C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>.GetString("FormatException.ValueIsNotValid", new object[2] { "CharSubSet", charSubset }));
				}
			}
			if (flag)
			{
				array2 = charSubsetParsingHelper.EndParsing();
			}
			else
			{
				array = charSubsetParsingHelper.EndParsing();
				return new IntersectFilter(new CharacterFilter[1] { (array == null) ? new UnionFilter(new CharacterFilter[2]
				{
					new FullWidthFilter(),
					new HalfWidthFilter()
				}) : new UnionFilter(array) });
			}
			UnionFilter unionFilter = ((array == null) ? new UnionFilter(new CharacterFilter[2]
			{
				new FullWidthFilter(),
				new HalfWidthFilter()
			}) : new UnionFilter(array));
			UnionFilter unionFilter2 = ((array2 == null) ? new UnionFilter(new CharacterFilter[2]
			{
				new FullWidthFilter(),
				new HalfWidthFilter()
			}) : new UnionFilter(array2));
			unionFilter2.Include = false;
			return new IntersectFilter(new CharacterFilter[2] { unionFilter, unionFilter2 });
		}

		/// <summary>
		/// Maps a defined character to its built-in filter. For the UNICODE_N, DBCS_N and DBCS_G
		/// keywords, it intersects a width or script filter with UpperKanaFilter. Returns null for
		/// any other character, which BuildCharacterFilter takes as a sign to parse the pattern as
		/// a subset.
		/// </summary>
		private static CharacterFilter CreateFilterByDefinedChar(char definedChar)
		{
			if (definedChar == MaskFormatLexicons.Keywords.UNICODE_K)
			{
				return new HalfWidthKatakanaFilter();
			}
			if (definedChar == MaskFormatLexicons.Keywords.UNICODE_H)
			{
				return new HalfWidthFilter();
			}
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_K)
			{
				return new FullWidthKatakanaFilter();
			}
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_J)
			{
				return new HiraganaFilter();
			}
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_T)
			{
				return new SurrogateCharFilter();
			}
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_Z)
			{
				return new FullWidthFilter();
			}
			if (definedChar == MaskFormatLexicons.Keywords.UNICODE_N)
			{
				return new IntersectFilter(new CharacterFilter[2]
				{
					new HalfWidthKatakanaFilter(),
					new UpperKanaFilter()
				});
			}
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_N)
			{
				return new IntersectFilter(new CharacterFilter[2]
				{
					new FullWidthKatakanaFilter(),
					new UpperKanaFilter()
				});
			}
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_G)
			{
				return new IntersectFilter(new CharacterFilter[2]
				{
					new HiraganaFilter(),
					new UpperKanaFilter()
				});
			}
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_M)
			{
				return new TextFilterEx2012
				{
					Format = MaskFormatLexicons.Keywords.DBCS_M.ToString()
				};
			}
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_I)
			{
				return new TextFilterEx2012
				{
					Format = MaskFormatLexicons.Keywords.DBCS_I.ToString()
				};
			}
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_V)
			{
				return new TextFilterForUnicode6_0
				{
					Format = MaskFormatLexicons.Keywords.DBCS_V.ToString()
				};
			}
			return null;
		}
		/// <summary>
		/// Collects the filters for one part of a subset between BeginParsing and EndParsing; feed
		/// calls outside that window are ignored. The last character is held back so that a
		/// following hyphen can turn it into a range.
		/// </summary>
		private class CharSubsetParsingHelper
		{
			private System.Collections.ArrayList _filters;

			private System.Text.StringBuilder _includes;

			private bool _isWorking;

			/// <summary>
			/// The last character fed, kept until the next token shows whether it starts a range.
			/// </summary>
			private char _character;

			private bool _hasCachedCharacter;

			private bool _hasHyphen;

			/// <summary>
			/// A repeated call while already working keeps the current state instead of clearing
			/// it.
			/// </summary>
			public void BeginParsing()
			{
				if (_isWorking)
				{
					return;
				}
				_filters = new System.Collections.ArrayList();
				_includes = new System.Text.StringBuilder();
				_hasCachedCharacter = false;
				_hasHyphen = false;
				_isWorking = true;
			}

			/// <summary>
			/// A hyphen needs a held character and may appear only once per range, so a leading
			/// hyphen, or two hyphens in a row, throws.
			/// </summary>
			public void FeedHyphen()
			{
				if (_isWorking)
				{
					if (!_hasCachedCharacter)
					{
						throw new FormatException("CharSubsetParsingHelper.FeedHyphen");
					}
					if (!_hasHyphen)
					{
						_hasHyphen = true;
						return;
					}
					throw new FormatException("CharSubsetParsingHelper.FeedHyphen");
				}
			}

			/// <summary>
			/// For "a-cx", 'a' is held, the hyphen is noted, and 'c' closes RangeFilter('a','c').
			/// Then 'x' is held until the end, when it joins the single-character list.
			/// </summary>
			public void FeedCharacter(char character)
			{
				if (!_isWorking)
				{
					return;
				}
				if (!_hasCachedCharacter)
				{
					_character = character;
					_hasCachedCharacter = true;
				}
				else if (!_hasHyphen)
				{
					ProcessCharacterCache();
					_character = character;
					_hasCachedCharacter = true;
				}
				else
				{
					// Orders the bounds, so "z-a" gives the same range as "a-z".
					_filters.Add((_character < character) ? new RangeFilter(_character, character) : new RangeFilter(character, _character));
					_hasHyphen = false;
					_hasCachedCharacter = false;
				}
			}

			/// <summary>
			/// Moves a held character into the single-character list. A pending hyphen at this
			/// point means a range was left open, as with "a-" at the end or before a filter, so it
			/// throws.
			/// </summary>
			private void ProcessCharacterCache()
			{
				if (_hasCachedCharacter)
				{
					AddIncludeCharacter(_character);
					_hasCachedCharacter = false;
					if (_hasHyphen)
					{
						throw new FormatException("CharSubsetParsingHelper.ProcessCharacterCache");
					}
				}
			}

			/// <summary>
			/// Keeps the list free of duplicates, so "aa" lists 'a' once.
			/// </summary>
			private void AddIncludeCharacter(char character)
			{
				for (int i = 0; i < _includes.Length; i++)
				{
					if (_includes[i] == character)
					{
						return;
					}
				}
				_includes.Append(character);
			}

			public void FeedFilter(CharacterFilter filter)
			{
				if (_isWorking)
				{
					ProcessCharacterCache();
					_filters.Add(filter);
				}
			}

			/// <summary>
			/// Combines all single characters into one LimitedFilter, placed after the ranges and
			/// filters, then clears the state for reuse. Returns null when not working or when
			/// nothing was collected, and CreateFilterByCharSubset replaces that null with the
			/// full-width and half-width union.
			/// </summary>
			public CharacterFilter[] EndParsing()
			{
				if (!_isWorking)
				{
					return null;
				}
				_isWorking = false;
				ProcessCharacterCache();
				if (_includes.Length != 0)
				{
					_filters.Add(new LimitedFilter(_includes.ToString(), string.Empty));
				}
				var characterFilters = (CharacterFilter[])_filters.ToArray(typeof(CharacterFilter));
				_filters = null;
				_includes = null;
				_isWorking = false;
				_character = '\0';
				_hasCachedCharacter = false;
				_hasHyphen = false;
				if (characterFilters.Length != 0)
				{
					return characterFilters;
				}
				return null;
			}
		}
	}
	internal abstract class MaskField : Field
	{
		/// <summary>
		/// Pattern and literal fields can take focus unless a subclass overrides this.
		/// </summary>
		internal virtual bool CanFocus => true;
	}

	internal class MaskPatternField : MaskField
	{
		/// <summary>
		/// DefaultValue is only metadata for designers and serialization. A field made with the
		/// parameterless constructor starts at 0 here.
		/// </summary>
		[DefaultValue(1)]
		public int MinLength
		{
			get;
			set;
		}

		[DefaultValue(ushort.MaxValue)]
		public int MaxLength
		{
			get;
			set;
		}

		public bool AutoConvert
		{
			get;
			set;
		}

		[DefaultValue("")]
		public string Pattern
		{
			get;
			set;
		}

		public CharacterFilter Filter
		{
			get;
			set;
		}

		public MaskPatternField()
		{
		}

		public MaskPatternField(string pattern, int minLength, int maxLength)
		{
			Pattern = pattern;
			MinLength = minLength;
			MaxLength = maxLength;
			// Throws FormatException for a pattern the builder cannot parse, so this constructor
			// never leaves Filter null.
			Filter = CharacterFilterBuilder.BuildCharacterFilter(pattern);
		}
	}

	internal class MaskLiteralField : MaskField
	{
		public MaskLiteralField()
		{
		}

		public MaskLiteralField(string literalText)
		{
			this.Text = literalText;
		}

		[Browsable(true)]
		[DefaultValue(" ")]
		public virtual string Text
		{
			get;
			set;
		}
	}
}
