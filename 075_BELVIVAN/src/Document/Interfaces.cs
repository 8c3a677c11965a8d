/*
 * Declares the shared contracts of the document model: naming, parent links and cloning for page
 * objects, style and dictionary lookup, change notification for objects and collections, keyed
 * items, and text operations on render fragments. IPageObject extends ICloneableObject, so each
 * page object also carries CreateSame and AssignFrom. Warning CS0108, which reports a member that
 * hides an inherited one, is switched off for these declarations and restored at the end.
 */
using BELVIVAN.Document.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace BELVIVAN.Document
{
#pragma warning disable CS0108 

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INamedObject
    {
        string Name { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPageObject : ICloneableObject
    {
        IPageObject Parent { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IStyleOwner
    {
        Style GetAmbientParentStyle();
        Style Style { get; }
        Dictionary Dictionary { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INamedObjectOwner
    {
        /// <summary>
        /// Receives the object together with its old and new names, so the owner sees the rename as
        /// a pair and not only its result.
        /// </summary>
        void CheckName(INamedObject obj, string oldName, string newName);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDocumentObjectOwner
    {
        C1Document Document { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ICloneableObject
    {
        object CreateSame();
        /// <summary>
        /// The source is typed as object, so each implementer must check or cast the argument
        /// itself.
        /// </summary>
        void AssignFrom(object source);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDictionaryItemLinkOwner
    {
        Dictionary Dictionary { get; }
    }

    #region INotifyObject
    public delegate void PropertyNotifyEventHandler(object sender, PropertyNotifyEventArgs e);

    public interface INotifyObject
    {
        /// <summary>
        /// Both events share one handler type and one kind of argument, so a single handler method
        /// can subscribe to either.
        /// </summary>
        event PropertyNotifyEventHandler PropertyChanging;
        event PropertyNotifyEventHandler PropertyChanged;
    }
    #endregion INotifyObject

    #region INotifyCollection
    public delegate void NotifyCollectionEventHandler(object sender, NotifyCollectionEventArgs e);

    public interface INotifyCollection
    {
        event NotifyCollectionEventHandler CollectionChanging;
        event NotifyCollectionEventHandler CollectionChanged;
    }
    #endregion INotifyCollection

    public interface IC1KeyedItem<TKey>
    {
        /// <summary>
        /// Lets a keyed collection get an item's key through a method, generic over the key type.
        /// </summary>
        TKey GetKey();
    }

    public delegate void LongOperationEventHandler(object sender, LongOperationEventArgs e);

    public delegate void PagesLoadedEventHandler(object sender, PagesLoadedEventArgs e);

    public delegate void SecurityErrorEventHandler(object sender, SecurityErrorEventArgs e);

    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate void FindTextCallback(C1FoundPosition fp);

    /// <summary>
    /// Internal callback that receives each fragment with its x and y offsets and returns a bool.
    /// It is constrained to reference-type fragments.
    /// </summary>
    internal delegate bool EnumerateFragmentsCallback<TFragment>(TFragment fragment, double offsX, double offsY) where TFragment : class;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1HighlightingManager
    {
        /// <summary>
        /// Returns a list, so several highlights can apply to one fragment at once.
        /// </summary>
        IList<C1FragmentHighlight> GetFragmentHighlight(RenderFragment fragment);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IC1TextFragment
    {
        RenderFragment Fragment { get; }

        /// <summary>
        /// Each text operation takes a measurement context, which supplies the text layout and the
        /// X and Y DPI used for measuring.
        /// </summary>
        bool HasText(Util.IC1TextMeasurementContext tmc);
        C1DocumentTextPosition GetNearestTextPosition(Util.IC1TextMeasurementContext tmc, Point ptPage, double xOffs, double yOffs);
        /// <summary>
        /// Returns a plain object and reports each match through the callback as a C1FoundPosition.
        /// </summary>
        object FindText(Util.IC1TextMeasurementContext tmc, C1FindTextParams findTextParams, FindTextCallback callback);
        C1DocumentRange GetDocumentRange(C1DocumentTextPosition start, C1DocumentTextPosition end, Util.IC1TextMeasurementContext tmc);
        C1DocumentRange GetWordDocumentRange(C1DocumentTextPosition position, Util.IC1TextMeasurementContext tmc);
        /// <summary>
        /// Both selection methods add to the builder instead of returning a value, so the builder
        /// gathers text blocks and highlights across calls.
        /// </summary>
        void SelectAllText(Util.IC1TextSelectionBuilder selectionBuilder);
        void SelectText(Util.IC1TextSelectionBuilder selectionBuilder);
    }
#pragma warning restore CS0108
}
