using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.Document
{
	/// <summary>
	/// Called once for each fragment during enumeration. The offsets place the fragment on the
	/// page, and the bool return value is the callback's signal back to the enumerator.
	/// </summary>
	internal delegate bool EnumerateFragmentsCallback<TFragment>(TFragment fragment, double offsX, double offsY) where TFragment : class;

	/// <summary>
	/// Represents data used for text highlighting.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct FragmentDrawParams
	{
		/// <summary>
		/// Text highlighter.
		/// </summary>
		public IC1HighlightingManager HighlightingManager;

		/// <summary>
		/// Bounds rectangle.
		/// </summary>
		public C1.Win.Interop.Rect BoundsPx;

		/// <summary>
		/// The visibility region, width, and height.
		/// </summary>
		public C1.Win.Interop.Rect? VisibilityRectPx;

		/// <summary>
		/// Has drawing offset.
		/// </summary>
		public bool HasDrawOffset;

		/// <summary>
		/// Drawing rectangle svizability.
		/// </summary>
		public C1.Win.Interop.Rect DrawingBoundsPx;

		/// <summary>
		/// Background rectangle visibility.
		/// </summary>
		public C1.Win.Interop.Rect BackgroundBoundsPx;

		/// <summary>
		/// Background rectangle clip region.
		/// </summary>
		public C1.Win.Interop.Rect? BackgroundClipRectPx;

		/// <summary>
		/// Content rectangle visibility.
		/// </summary>
		public C1.Win.Interop.Rect ContentBoundsPx;

		/// <summary>
		/// Content rectangle clip region.
		/// </summary>
		public C1.Win.Interop.Rect? ContentClipRectPx;

		/// <summary>
		/// Borders were painted.
		/// </summary>
		public BorderParams Borders;
	}

	/// <summary>
	/// Provides access to the document text highlighting.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1HighlightingManager
	{
		/// <summary>
		/// Gets the list of <see cref="C1FragmentHighlight"/>.
		/// </summary>
		/// <param name="fragment"><see cref="RenderFragment"/> instance</param>
		/// <returns>List of <see cref="C1FragmentHighlight"/>.</returns>
		IList<C1FragmentHighlight> GetFragmentHighlight(RenderFragment fragment);
	}
}
