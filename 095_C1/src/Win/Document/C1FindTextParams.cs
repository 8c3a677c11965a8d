namespace C1.Win.Document
{
	/// <summary>
	/// Input parameters for text search operation.
	/// See the <see cref="C1DocumentSource.AsychronousFindText(C1FindTextParams)"/> method for details.
	/// </summary>
	public class C1FindTextParams
	{
		/// <summary>
		/// Creates a new instance of the <see cref="C1FindTextParams"/> with the string to
		/// search for and flags that control the search operation.
		/// </summary>
		/// <param name="text">Text string to search for.</param>
		/// <param name="wholeWord">Match string only as a whole word.</param>
		/// <param name="matchCase">Perform case-sensitive search.</param>
		public C1FindTextParams(string text, bool wholeWord, bool matchCase)
		{
			// Stored as given; no null or empty check is made here.
			_text = text;
			_wholeWord = wholeWord;
			_matchCase = matchCase;
		}

		/// <summary>
		/// Gets the text string to search for.
		/// </summary>
		public string Text { get { return _text; } }

		/// <summary>
		/// Gets whether to match the string as a whole word only.
		/// </summary>
		public bool WholeWord { get { return _wholeWord; } }

		/// <summary>
		/// Gets whether to perform case-sensitive search.
		/// </summary>
		public bool MatchCase { get { return _matchCase; } }

		private string _text;
		private bool _wholeWord;
		private bool _matchCase;
	}
}
