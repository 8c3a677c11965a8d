using System;
using System.Linq;
using C1.Win.Document.MaterialFragments;

namespace C1.Win.Document
{
	/// <summary>
	/// Represents a text fragment found on a document page in scope of the search operation.
	/// </summary>
	/// <remarks>
	/// Instances of this class are created by the <see cref="C1DocumentSource.AsychronousFindText(C1FindTextParams)"/>
	/// method of the <see cref="C1DocumentSource"/> class. An instance may also be referred from
	/// the <see cref="FindActionCompletedEventArgs.Position"/> property.
	/// </remarks>
	public abstract class C1FoundPosition
	{
		/// <summary>
		/// Gets the page that contains the <see cref="C1DocumentTextPosition"/> instance
		/// referred from the <see cref="C1FindTextAction.Range"/> property.
		/// </summary>
		/// <returns>The page object containing the <see cref="C1DocumentTextPosition"/> object referred from this instance.</returns>
		public abstract C1Page GetPage();

		/// <summary>
		/// Returns a <see cref="C1DocumentTextPosition"/> structure at the start of the document range.
		/// </summary>
		/// <returns>A <see cref="C1DocumentTextPosition"/> structure at the start of the document range.</returns>
		public abstract C1DocumentTextPosition GetStart();

		/// <summary>
		/// Returns a <see cref="C1DocumentTextPosition"/> structure at the end of the document range.
		/// </summary>
		/// <returns>A <see cref="C1DocumentTextPosition"/> structure at the end of the document range.</returns>
		public abstract C1DocumentTextPosition GetEnd();

		/// <summary>
		/// Returns a bounds of the found text as a <see cref="C1.Win.Interop.Rect"/> value.
		/// </summary>
		/// <returns>The bounds of the found text fragment.</returns>
		public C1.Win.Interop.Rect GetBounds()
		{
			// The box spans both caret positions, so a match wrapped onto a second line gives one
			// rectangle covering both lines.
			return C1CaretCoords.GetBounds(this.GetStart().PageCoords, this.GetEnd().PageCoords);
		}

		/// <summary>
		/// Gets the nearest text to the text associated with the current object.
		/// </summary>
		/// <remarks>
		/// Note: the value of this property always contains the entire content of the RenderText fragment.
		/// </remarks>
		public abstract string NearText { get; }

		/// <summary>
		/// Gets the position in the <see cref="NearText"/> string where the found text starts.
		/// </summary>
		public abstract int PositionInNearText { get; }

		/// <summary>
		/// Finds a range within the <paramref name="fragment"/> that corresponds to the found text match.
		/// See also the remarks section.
		/// </summary>
		/// <returns>
		/// <list type="bullet">
		/// <item>
		/// A tuple that has string start index and character count of the match if the match is found
		/// but only partially intersects with the <paramref name="fragment"/>.
		/// </item>
		/// <item>
		/// null if the fragment has no intersection with the match at all.
		/// </item>
		/// <item>
		/// A nested tuple if the fragment is a <see cref="RenderMaterialGroup"/>, see remarks.
		/// </item>
		/// </list>
		/// </returns>
		/// <param name="fragment">The fragment to find the range in.</param>
		/// <remarks>
		/// <para>
		/// If the method returns a tuple of integers then the returned value corresponds to the range within
		/// the <see cref="NearText"/> string that intersects with the <paramref name="fragment"/>.
		/// </para>
		/// <para>
		/// If the <paramref name="fragment"/> is not of type <see cref="RenderMaterialGroup"/> then
		/// the range is defined using <see cref="RenderText.TextFragment"/> property of type <see cref="C1TextFragment"/>.
		/// This property provides a complete set of text measurement and formatting information about the fragment.
		/// The <see cref="C1TextFragment.StringIndex"/> refers to the <see cref="NearText"/> string;
		/// the <see cref="C1TextFragment.CharCount"/> complements it to define a range that is a subset of the
		/// <see cref="NearText"/> portion (if the result is empty then no intersection exists).
		/// </para>
		/// <para>
		/// If the <paramref name="fragment"/> is of type <see cref="RenderMaterialGroup"/> (or a derivative)
		/// then the returned value is a tuple of the tuples. The outer tuple refers to the union of the render
		/// material and its children (if the <see cref="RenderText"/> fragments produced by the material
		/// have any intersection with the <paramref name="fragment"/>). The inner tuples refer to the style
		/// groups contained within the <paramref name="fragment"/>.
		/// The outer tuple is not empty if all the inner tuples are empty but the difference between the tuples
		/// consists of a single fragment (for example, the style groups bound the <see cref="RenderText"/> fragment
		/// on both left and right sides).
		/// </para>
		/// </remarks>
		public abstract object GetFragmentRange(RenderFragment fragment);
	}
}
