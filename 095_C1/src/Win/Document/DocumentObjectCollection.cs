/*
 * Named collection of document objects that is itself an IDocumentObjectOwner, so it can be the
 * owner that DocumentObject.SetOwner requires, and it passes document lookups up to its own owner.
 */
using C1.FenleVel;
using System.ComponentModel;
using C1.Win.Interop;
using FC = C1.Win.Document.FloatExtensions;

namespace C1.Win.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DocumentObjectCollection<TItem> : NamedCollection<TItem>, IDocumentObjectOwner where TItem : DocumentObject
    {
        #region Owner

        public new IDocumentObjectOwner Owner
        {
            get
            {
                return (IDocumentObjectOwner)base.Owner;
            }
            internal set
            {
                base.Owner = value;
            }
        }

        #endregion

        #region IDocumentObjectOwner Members

        C1Document IDocumentObjectOwner.Document
        {
            get
            {
                // Returns null when the collection has no owner, so items in a detached collection
                // report no document.
                if (Owner != null)
                    return Owner.Document;
                return null;
            }
        }

        #endregion
    }
}
