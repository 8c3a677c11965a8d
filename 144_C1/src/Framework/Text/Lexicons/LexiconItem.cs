using System;

namespace C1.Framework.Text.Lexicons
{
	/// <summary>
	/// Provides the definition for an item of a lexicon.
	/// </summary>
	public class LexiconItem
	{
		private object _id;
		private IPattern _pattern;
		private MatchingSwitches _switches;

		/// <summary>
		/// Initializes a new instance of the LexiconItem class.
		/// </summary>
		/// <param name="id">The identifier of the item.</param>
		/// <param name="pattern">The pattern the item matches for.</param>
		public LexiconItem(object id, IPattern pattern) : this(id, pattern, MatchingSwitches.None)
		{
		}

		/// <summary>
		/// Initializes a new instance of the LexiconItem class.
		/// </summary>
		/// <param name="id">The identifier of the item.</param>
		/// <param name="pattern">The pattern the item matches for.</param>
		/// <param name="switches">The matching switches.</param>
		public LexiconItem(object id, IPattern pattern, MatchingSwitches switches)
		{
			// Both an ID and a pattern are required; the ID is what relations and matches compare
			// by reference.
			if (id == null || pattern == null)
			{
				throw new ArgumentNullException();
			}
			_id = id;
			_pattern = pattern;
			// The Priority flag makes Lexicon try this item before others and even on escape
			// characters.
			_switches = switches;
		}

		/// <summary>
		/// Gets the identifier of the item.
		/// </summary>
		public object ID
		{
			get
			{
				return _id;
			}
		}

		/// <summary>
		/// Gets the pattern to match for.
		/// </summary>
		public IPattern Pattern
		{
			get
			{
				return _pattern;
			}
		}

		/// <summary>
		/// Gets the matching switches.
		/// </summary>
		public MatchingSwitches Switches
		{
			get
			{
				return _switches;
			}
		}
	}
}
