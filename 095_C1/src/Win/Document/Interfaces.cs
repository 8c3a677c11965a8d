using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel; 
using C1.Win.Document.Serialization; 
using C1.Win.Document.Util;

namespace C1.Win.Document
{
	/// <summary>
	/// Provides access to the notify object events.
	/// </summary>
	public interface INotifyObject
	{
		/// <summary>
		/// Raised when a property of the object is changing.
		/// </summary>
		event PropertyNotifyEventHandler PropertyChanging;

		/// <summary>
		/// Raised when a property of the object is changed.
		/// </summary>
		event PropertyNotifyEventHandler PropertyChanged;
	}

    /// <summary>
    /// Provides access to the notify collection events.
    /// </summary>
    public interface INotifyCollection
    {
        /// <summary>
        /// Raised when a item of the collection is changing.
        /// </summary>
        event NotifyCollectionEventHandler CollectionChanging;

        /// <summary>
        /// Raised when a item of the collection is changed.
        /// </summary>
        event NotifyCollectionEventHandler CollectionChanged;
    }

	/// <summary>
	/// Provides access to the named object of the C1Document and all its sub-objects.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface INamedObject
	{
		/// <summary>
		/// Gets or sets the name of the object.
		/// </summary>
		string Name { get; set; }
	}

	/// <summary>
	/// Provides access to the owner of the object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IOwnedObject
	{
		/// <summary>
		/// Gets or sets the owner of the object.
		/// </summary>
		object Owner { get; set; }
	}

	/// <summary>
	/// Provides access to the image alignment properties of the C1Document.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IImageAlign
	{
		/// <summary>
		/// Gets or sets the horizontal alignment of an image on a page.
		/// </summary>
		ImageAlignHorzEnum AlignHorz { get; set; }
		/// <summary>
		/// Gets or sets the vertical alignment of an image on a page.
		/// </summary>
		ImageAlignVertEnum AlignVert { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to stretch the image to the right to fill the horizontal area of a page.
		/// </summary>
		bool StretchHorz { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether to stretch the image down to fill the vertical area of a page.
		/// </summary>
		bool StretchVert { get; set; }

		/// <summary>
		/// Gets or sets a value indicating if the vertical and horizontal proportions of the image should
		/// be retained when the image is stretched to fill a new area.
		/// </summary>
		bool KeepAspectRatio { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to tile the image horizontally across a page.
		/// </summary>
		bool TileHorz { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether to tile the image vertically down a page.
		/// </summary>
		bool TileVert { get; set; }
			
		/// <summary>
		/// Gets or sets a value indicating whether to render the image with the best quality regardless of the original size and aspect ratio.
		/// </summary>
		bool BestFit { get; set; }
	}

	/// <summary>
	/// Provides access to the line properties of the C1Document and all its sub-objects.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ILine
	{
		/// <summary>
		/// Gets or sets the dashing style of the line.
		/// </summary>
		DashStyle Style { get; set; }

		/// <summary>
		/// Gets or sets the width of the line.
		/// </summary>
		double Width { get; set; }

		/// <summary>
		/// Gets or sets the color of the line.
		/// </summary>
		Color Color { get; set; }
	}

	/// <summary>
	/// Defines a data border object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IBorder
	{
		/// <summary>
		/// Gets or sets the line style on the left side of the border.
		/// </summary>
		ILine Left { get; set; }

		/// <summary>
		/// Gets or sets the line style on the top of the border.
		/// </summary>
		ILine Top { get; set; }

		/// <summary>
		/// Gets or sets the line style on the right side of the border.
		/// </summary>
		ILine Right { get; set; }

		/// <summary>
		/// Gets or sets the line style on the bottom of the border.
		/// </summary>
		ILine Bottom { get; set; }

		/// <summary>
		/// Gets or sets the border corner radius.
		/// </summary>
		CornerRadius CornerRadius { get; set; }
	}

	/// <summary>
	/// Represents an item that has a key.
	/// </summary>
	/// <typeparam name="TKey">The type of the key.</typeparam>
	public interface IC1KeyedItem<TKey>
	{
		/// <summary>
		/// Gets the key of the item.
		/// </summary>
		/// <returns>The key.</returns>
		TKey GetKey();
	}

	/// <summary>
	/// Provides a predefined list of possible actions.
	/// </summary>
	public enum CollectionAction
	{
		/// <summary>
		/// Insert an item in a collection.
		/// </summary>
		Insert = 0,

		/// <summary>
		/// Remove an item from a collection.
		/// </summary>
		Remove = 1,

		/// <summary>
		/// Assign an item a different value.
		/// </summary>
		Set = 2,

		/// <summary>
		/// Clear a collection.
		/// </summary>
		Clear = 3,
	}

	// abstract interfaces
	/// <summary>
	/// Interface for objects supporting parent/child relationships.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IPageObject : ICloneableObject
	{
		/// <summary>
		/// Gets the page object's parent.
		/// </summary>
		IPageObject Parent { get; }
	}

	/// <summary>
	/// Interface for objects supporting Dictionary/Style management.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IStyleOwner
    {
		/// <summary>
		/// Gets the style of the object owner.
		/// </summary>
		/// <returns>The <see cref="Style"/> object.</returns>
		Style GetAmbientParentStyle();
		
		/// <summary>
		/// Gets the style of the object owner.
		/// </summary>
		Style Style { get; }

		/// <summary>
		/// Gets the object dictionary.
		/// </summary>
		Dictionary Dictionary { get; }
	}


	/// <summary>
	/// Interface to determine whether an object is associated with a report part.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IDictionaryItemLinkOwner
	{
		/// <summary>
		/// Gets the object dictionary.
		/// </summary>
		Dictionary Dictionary { get; }
	}

	/// <summary>
	/// Interface to determine whether an object is associated with a report.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IDocumentObjectOwner
	{
		/// <summary>
		/// Gets the report.
		/// </summary>
		C1Document Document { get; }
	}

	/// <summary>
	/// Interface for objects that have object names.
	/// </summary>
	/// <remarks>
	/// <para>This interface is used by the report designer to validate the name of
	/// report elements.</para>
	/// <para>The report object is responsible for checking both its immediate children and all
	/// nested children to make sure that no two objects controlled by this object have the 
	/// same name.</para>
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface INamedObjectOwner
	{
		/// <summary>
		/// Verifies that the object name or parameter name is valid.
		/// </summary>
		/// <param name="obj">The object that is being renamed.</param>
		/// <param name="oldName">Previous object name.</param>
		/// <param name="newName">New object name.</param>
		/// <remarks>
		/// <para>The owner may raise an exception if new name cannot be applied to the object.</para>
		/// <para>Implementers should ensure that <b>oldName</b> matches the current value of
		/// <b>obj.Name</b>.  To set the object to a new name, implementers may need to set
		/// <b>obj.Name</b> to a temporary value in order to avoid name conflict exceptions.</para>
		/// <para>As a minimum, implementers should make sure the <b>newName</b> is not a duplicate
		/// of an existing name, and throw an appropriate exception if this is true.</para>
		/// </remarks>
		void CheckName(INamedObject obj, string oldName, string newName);
	}

	/// <summary>
	/// Allows cloning of the object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ICloneableObject
	{
		/// <summary>
		/// Creates a copy of the object.
		/// </summary>
		/// <returns>A copy of the object.</returns>
		object CreateSame();

		/// <summary>
		/// Copies improtant properties from specified report object into the object from which this methos is called.
		/// </summary>
		/// <param name="source">The object from which values are copied.</param>
		void AssignFrom(object source);
	}

	/// <summary>
	/// Represents a document fragment that contains text.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IC1TextFragment
	{
		/// <summary>
		/// Represents a rendered document fragment that holds text, with the operations the viewer
		/// needs for hit testing, searching and selecting inside it. Every member that measures
		/// text takes an IC1TextMeasurementContext, so results depend on the layout and DPI that
		/// context supplies.
		/// </summary>
		RenderFragment Fragment { get; }

		/// <summary>
		/// Reports whether the fragment holds any text under the given measurement context, which
		/// lets callers skip fragments that would give no position, match or selection.
		/// </summary>
		bool HasText(IC1TextMeasurementContext tmc);

		/// <summary>
		/// Maps a page point to the nearest text position in this fragment. The offsets shift the
		/// fragment into page coordinates, so a caller walking nested fragments has to pass the
		/// accumulated offset of the parent chain, not just the fragment's own position.
		/// </summary>
		C1DocumentTextPosition GetNearestTextPosition(IC1TextMeasurementContext tmc, C1.Win.Interop.Point ptPage, double xOffs, double yOffs);

		/// <summary>
		/// Searches the fragment's text using the given parameters and reports each match through
		/// the callback. The returned object is left untyped by this contract, so callers should
		/// treat it as opaque state.
		/// </summary>
		object FindText(IC1TextMeasurementContext tmc, C1FindTextParams findTextParams, FindTextCallback callback);

		/// <summary>
		/// Builds the document range between two text positions inside this fragment. Both
		/// positions are expected to come from the same measurement context that is passed here.
		/// </summary>
		C1DocumentRange GetDocumentRange(C1DocumentTextPosition start, C1DocumentTextPosition end, IC1TextMeasurementContext tmc);

		/// <summary>
		/// Returns the range of the word that contains the given position, as used when a word is
		/// selected by double-clicking.
		/// </summary>
		C1DocumentRange GetWordDocumentRange(C1DocumentTextPosition position, IC1TextMeasurementContext tmc);

		/// <summary>
		/// Adds all of this fragment's text to the selection builder, whatever range is currently
		/// selected.
		/// </summary>
		void SelectAllText(IC1TextSelectionBuilder selectionBuilder);

		/// <summary>
		/// Adds this fragment's part of the current selection to the builder, in contrast to
		/// SelectAllText, which adds the whole fragment.
		/// </summary>
		void SelectText(IC1TextSelectionBuilder selectionBuilder);
	}
}
