namespace C1.Win.Document
{
	/// <summary>
	/// Implements a highlight of a fragment keeping highlight attributes and a range 
	/// of formatted content objects.
	/// </summary>
	public class C1FragmentHighlight
	{
		/// <summary>
		/// The range is kept as an untyped object and returned unchanged by Range.
		/// </summary>
		private object _range;
		private C1HighlightAttrs _attrs;

		/// <summary>
		/// Creates an instance of the highlight for the specified range and attributes.
		/// </summary>
		/// <param name="range"> An object representing  a range of formatted content objects.</param>
		/// <param name="attrs">An attributes of the highlight.</param>
		public C1FragmentHighlight(object range, C1HighlightAttrs attrs)
		{
			// Neither argument is checked for null.
			_range = range;
			_attrs = attrs;
		}

		/// <summary>
		/// An object representing  a range of formatted content objects.
		/// </summary>
		public object Range
		{
			get { return _range; }
		}

		/// <summary>
		/// An attributes of the highlight.
		/// </summary>
		public C1HighlightAttrs Attrs
		{
			get { return _attrs; }
		}
	}
}
