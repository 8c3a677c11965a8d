using System;
using System.Collections;
using System.Text;

namespace C1.Framework.Text.Lexicons
{
	/// <summary>
	/// Provides the definitions for a Lexicon to control lexical parsing.
	/// </summary>
	public class Lexicon
	{
		/// <summary>
		/// Identifies the identifier of the literals.
		/// </summary>
		public static readonly object LiteralsID = new object();
		/// <summary>
		/// Identifies the identifier of assertions.
		/// </summary>
		public static readonly object AssertionID = new object();

		/// <summary>
		/// A constant string to identify the escape character.
		/// </summary>
		public const char ESCAPE = '\\';

		#region Fields.

		private char _escape = ESCAPE;
		/// <summary>
		/// Bumped on every Add and used by LiteralsMatch to see whether the item list changed since
		/// it was built; Remove and the indexer setter do not bump it.
		/// </summary>
		private int _version = int.MinValue;
		private IList _innerList = new ArrayList();
		/// <summary>
		/// Reported as the ID of runs of plain text that no item matched.
		/// </summary>
		private object _literalsID = LiteralsID;
		private RelationSet _repellency = new RelationSet();
		private RelationSet _dependency = new RelationSet();

		#endregion

		#region Constructors.

		/// <summary>
		/// Initializes a new instance of the Lexicon class.
		/// </summary>
		public Lexicon()
		{
		}

		/// <summary>
		/// Initializes a new instance of the Lexicon class.
		/// </summary>
		/// <param name="escape">The escape indentifier.</param>
		/// <param name="literalsID">The identifier that stands for the literal character collections.</param>
		public Lexicon(char escape, object literalsID)
		{
			_escape = escape;
			_literalsID = literalsID;
		}

		#endregion

		#region Indexers.

		/// <summary>
		/// Gets the item at the specified index.
		/// </summary>
		public LexiconItem this[int index]
		{
			get
			{
				return (LexiconItem)_innerList[index];
			}
			set
			{
				// Replacing an item does not change the version, so a pending LiteralsMatch may
				// still reuse the old item.
				_innerList[index] = value;
			}
		}

		#endregion

		#region Properties.

		/// <summary>
		/// Gets the number of items held by the current lexicon.
		/// </summary>
		public int Count
		{
			get { return _innerList.Count; }
		}

		/// <summary>
		/// Returns the repellency set.
		/// </summary>
		public RelationSet Repellency
		{
			get
			{
				return _repellency;
			}
		}

		/// <summary>
		/// Returns the dependency set.
		/// </summary>
		public RelationSet Dependency
		{
			get
			{
				return _dependency;
			}
		}

		#endregion

		#region Methods.

		/// <summary>
		/// Adds a lexicon item to the end of the lexicon.
		/// </summary>
		/// <param name="item">The item to be added.</param>
		public void Add(LexiconItem item)
		{
			_version ++;
			_innerList.Add(item);
		}

		/// <summary>
		/// Removes an item from the lexicon.
		/// </summary>
		/// <param name="item">The item you want to romove.</param>
		public void Remove(LexiconItem item)
		{
			_innerList.Remove(item);
		}

		/// <summary>
		/// Builds the matching for the specified text.
		/// </summary>
		/// <param name="text">The text you want to match.</param>
		/// <returns>The first match object.</returns>
		public Match BuildMatch(string text)
		{
			Match m = new Match(this, text);
			// Starts from an empty match at index 0 so the first NextMatch scans from the
			// beginning.
			return m.NextMatch();
		}

		/// <summary>
		/// Builds the matching for the specified text.
		/// </summary>
		/// <param name="text">The text you want to match.</param>
		/// <returns>The collection holding all the match objects.</returns>
		public MatchCollection BuildMatches(string text)
		{
			ArrayList results = new ArrayList();
			// Stops at the first unsuccessful match, which is the end-of-text match or an empty
			// run.
			for (Match match = BuildMatch(text) ; match.Success ; match = match.NextMatch())
			{
				results.Add(match);
			}
			return new MatchCollection(results);
		}

		#endregion

		#region Inner classes.

		/// <summary>
		/// Provides the definition for matched text.
		/// </summary>
		public class Match
		{
			private class LiteralsMatch : Match
			{
				private int _nextMatchedLength = 0;
				private bool _exitEscapes = false;
				private int _version;

				/// <summary>
				/// Remembers the length of the item that ended this run of literals, so the next
				/// call can return that item without scanning again.
				/// </summary>
				public LiteralsMatch(Lexicon owner, string text, bool exitEscapes, int nexMatchedLength) : base(owner, text)
				{
					_owner = owner;
					_exitEscapes = exitEscapes;
					_version = owner._version;
					_nextMatchedLength = nexMatchedLength;
				}

				public override string Text
				{
					get
					{
						// Without escapes the raw slice is returned; otherwise every escape
						// character is dropped and the character after it kept, e.g. "a\\b"
						// becomes "ab".
						if (!_exitEscapes)
						{
							return base.Text;
						}
						if (!Success)
						{
							return string.Empty;
						}
						if (_length <= 0)
						{
							return string.Empty;
						}
						StringBuilder sb = new StringBuilder();
						string text = base.Text;
						for (int i = 0 ; i < text.Length ; i++)
						{
							if (text[i] == _owner._escape)
							{
								i ++;
							}
							sb.Append(text[i]);
						}
						return sb.ToString();
					}
				}

				public override object ID
				{
					get
					{
						if (!Success)
						{
							return null;
						}
						return _owner._literalsID;
					}
				}

				public override Match NextMatch()
				{
					// At or past the end of text, returns a match with zero length, which reports
					// Success as false.
					if (_index + _length >= _text.Length)
					{
						return new Match(_owner, _text){_index = _text.Length , _previous = this};
					}
					// Reuses the item found while scanning the literals only if the lexicon is
					// unchanged and that item still matches at the run's end.
					if (_version == _owner._version && _item.Pattern.Match(_text, _index + _length) != 0)
					{
						// The chained item is returned without RelationCheck; it was checked when
						// the scan found it.
						return new Match(_owner, _text){_index = _index + _length , _length = _nextMatchedLength, _item = _item, _previous = this};
					}
					return base.NextMatch();
				}
			}

			private Lexicon _owner;
			private int _index = 0;
			private int _length = 0;
			private LexiconItem _item;
			private Match _previous = null;
			private string _text;

			/// <summary>
			/// Initializes a new instance of the Lexicon.Match class.
			/// </summary>
			public Match(Lexicon owner, string text)
			{
				if (owner == null)
				{
					throw new ArgumentNullException("Match Must have a valid owner.");
				}
				_owner = owner;
				_text = text;
			}

			/// <summary>
			/// Gets a value indicating whether the regular expression finds a match.
			/// </summary>
			public virtual bool Success
			{
				get
				{
					// Success requires a non-empty span fully inside the text; an index at the end
					// or a zero length means no match.
					return _index >= 0 && _index < _text.Length &&
						_length > 0 && !(_index + _length > _text.Length);
				}
			}

			/// <summary>
			/// Gets the identifier of the recognized lexicon item.
			/// </summary>
			public virtual object ID
			{
				get
				{
					if (!Success)
					{
						return null;
					}
					if (_item == null)
					{
						return _owner._literalsID;
					}
					return _item.ID;
				}
			}

			/// <summary>
			/// Returns the captured text for this match.
			/// </summary>
			public virtual string Text
			{
				get
				{
					if (!Success)
					{
						return string.Empty;
					}
					string ret = _text.Substring(_index, _length);
					// The literal subclass is excluded because its _item is the item that follows
					// the run, not the text of the run itself.
					if (!(this is LiteralsMatch) && _item != null && _item.Pattern is ITextFilter)
					{
						ret = (_item.Pattern as ITextFilter).Filter(ret);
					}
					return ret;
				}
			}

			/// <summary>
			/// Returns a new Match instance with the results for the next match, starting at the position at which the last match ended (at the character after the last matched character).
			/// </summary>
			/// <returns>A new matched instance.</returns>
			public virtual Match NextMatch()
			{
				string text = _text;
				int index = _index + _length;
				bool exitEscapes = false;
				int nextMatchIndex;
				int nextMatchedLength = 0;
				LexiconItem itemMatched = null;

				// Ends the chain; the returned match links back so relation checks can still walk
				// history.
				if (index >= text.Length)
				{
					return new Match(_owner, text){_index = text.Length , _previous = this};
				}
			
				int count = _owner.Count;
				nextMatchIndex = index;
				// To match the next match.
				for (; nextMatchIndex < text.Length ; nextMatchIndex++)
				{
					for (int i = 0 ; i < count ; i++)
					{
						LexiconItem item = _owner[i];
						// Priority items are tried first at every position, even on an escape
						// character, so they win over escaping and over ordinary items.
						if ((item.Switches & MatchingSwitches.Priority) != 0)
						{
							int l = item.Pattern.Match(text, nextMatchIndex);
							if (l > 0 && RelationCheck(item.ID))
							{
								nextMatchedLength = l;
								itemMatched = item;
								break;
							}
						}
					}
					if (itemMatched != null)
					{
						break;
					}
					// An escaped character is skipped as plain literal text, so no ordinary item
					// can start on it.
					if (text[nextMatchIndex] == _owner._escape)
					{
						exitEscapes = true;
						// It's must have a character after an escape.
						nextMatchIndex ++;
						// A trailing escape with nothing after it is a format error.
						if (nextMatchIndex == text.Length)
						{
							throw new FormatException("There would have a character after escape.");
						}
					}
					else
					{
						for (int i = 0 ; i < count ; i++)
						{
							LexiconItem item = _owner[i];
							// Items are tried in list order and the first that matches and passes
							// the relation check wins, so earlier items take precedence.
							if ((item.Switches & MatchingSwitches.Priority) != MatchingSwitches.Priority)
							{
								int l = item.Pattern.Match(text, nextMatchIndex);
								if (l > 0 && RelationCheck(item.ID))
								{
									nextMatchedLength = l;
									itemMatched = item;
									break;
								}
							}
						}
						if (itemMatched != null)
						{
							break;
						}
					}
				}
				if (nextMatchIndex > text.Length)
				{
					nextMatchIndex = text.Length;
				}
				if (itemMatched != null)
				{
					// An item matching right at the start becomes the match; otherwise the text
					// before it is returned first as a literal run.
					if (nextMatchIndex == index)
					{
						return new Match(_owner, _text){_index = index, _length = nextMatchedLength, _item = itemMatched , _previous = this};
					}
					
					return new LiteralsMatch(_owner, _text, exitEscapes, nextMatchedLength){_index = index, _length = nextMatchIndex - index, _item = itemMatched , _previous = this};
				}
				// No item matched anywhere, so the rest of the text is one literal run; it is not
				// linked to the previous match.
				return new LiteralsMatch(_owner, _text, exitEscapes, nextMatchedLength){_index = index, _length = nextMatchIndex - index, _item = itemMatched};
			}

			private bool RelationCheck(object id)
			{
				// Any earlier match whose ID repels this ID rejects the item, walking back through
				// the whole chain of previous matches.
				object[] repels = _owner.Repellency.Form(new object[]{id});
				if (repels.Length != 0)
				{
					for (Match match = this ; match != null ; match = match._previous)
					{
						if (match.ID != null && ((IList)repels).Contains(match.ID))
						{
							return false;
						}
					}
				}
				// An item with dependencies is accepted only if an earlier match carries one of
				// the required IDs.
				object[] deps = _owner.Dependency.To(new object[]{id});
				if (deps.Length != 0)
				{
					for (Match match = this ; match != null ; match = match._previous)
					{
						if (match.ID != null && (((IList)deps).Contains(match.ID)))
						{
							return true;
						}
					}
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Provides a collect of matches.
		/// </summary>
		public class MatchCollection : CollectionBase
		{
			/// <summary>
			/// Initialize a new instance of the Lexicon.MatchCollection class.
			/// </summary>
			/// <param name="matches">The matches held by the collection.</param>
			public MatchCollection(ICollection matches)
			{
				if (matches == null)
				{
					// A null collection becomes empty rather than throwing.
					matches = new Lexicon.Match[0];
				}
				InnerList.AddRange(matches);
			}

			/// <summary>
			/// Gets the element at the specified index.
			/// </summary>
			public Lexicon.Match this[int index]
			{
				get
				{
					return InnerList[index] as Lexicon.Match;
				}
			}
		}

		#endregion
	}
}
