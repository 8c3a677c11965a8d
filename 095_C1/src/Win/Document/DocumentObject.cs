/*
 * Base for styled document elements that sit in an owner chain. Each instance gets its own Style
 * through the virtual Init that the constructor calls, and ambient style lookups climb the owner
 * chain to the nearest IStyleOwner. Owners must implement IDocumentObjectOwner, which is how
 * Document and the style dictionary are reached. AssignFrom copies only non-inherited style
 * settings.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;
using System.ComponentModel;
using C1.Win.Interop;
using FC = C1.Win.Document.FloatExtensions;
using DW = GrapeCity.Documents.Drawing;

namespace C1.Win.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class DocumentObject : NamedObject, IStyleOwner
    {
        private Style _style;

        /// <summary>
        /// Init is virtual and is called here, so an override runs before the derived class's
        /// constructor body.
        /// </summary>
        public DocumentObject()
        {
            Init();
        }

        /// <summary>
        /// Walks up from the owner: returns the style of the first IStyleOwner found and passes
        /// through IOwnedObject links. It returns null at a missing owner or at a link that is
        /// neither.
        /// </summary>
        protected virtual Style GetAmbientParentStyle()
        {
            object ownr = base.Owner;
            while (ownr != null)
            {
                IStyleOwner styleOwner = ownr as IStyleOwner;
                if (styleOwner != null)
                {
                    return styleOwner.Style;
                }

                IOwnedObject ownedObject = ownr as IOwnedObject;
                if (ownedObject == null)
                {
                    break;
                }
                ownr = ownedObject.Owner;
            }
            return null;
        }

        protected override void SetOwner(object value)
        {
            // A null value also fails this test, so SetOwner throws ArgumentException rather than
            // detaching the object.
            if (!(value is IDocumentObjectOwner))
                throw new ArgumentException();
            base.SetOwner(value);
        }


        protected virtual void Init()
        {
            _style = new Style();
            _style.Owner = this;
        }



        /// <summary>
        /// Copies all the fields of the specified object to the current object.
        /// </summary>
        /// <param name="source">The object whose fields data will be copied.</param>
        public override void AssignFrom(object source)
        {
            DocumentObject docObject = source as DocumentObject;
            if (docObject != null)
            {
                // A null source style makes this style null too; otherwise the existing Style
                // object is reused and given the source's non-inherited values. Base AssignFrom is
                // not called, so the name and owner stay as they are.
                if (docObject._style == null)
                    _style = null;
                else
                    _style.AssignNonInheritedFrom(docObject._style);
            }
        }

        public virtual void Clear()
        {
            if (this._style != null)
                this._style.Clear();
        }

        /// <summary>
        /// A document that contains this RenderObject object or contains a parent for this RenderObject.
        /// </summary>
        public virtual C1Document Document
        {
            get
            {
                IDocumentObjectOwner owner = this.Owner;
                if (owner != null)
                {
                    return owner.Document;
                }
                return null;
            }
        }

        public new IDocumentObjectOwner Owner
        {
            get { return (IDocumentObjectOwner)base.Owner; }
            internal set { base.Owner = value; }
        }

        /// <summary>
        /// A <see cref="Style">Style</see> object that specifies text and border properties of document elements.
        /// </summary>
        public Style Style
        {
            get
            {
                return _style;
            }
        }


        #region IStyleOwner Members

        Style IStyleOwner.GetAmbientParentStyle()
        {
            return this.GetAmbientParentStyle();
        }

        Style IStyleOwner.Style
        {
            get { return this.Style; }
        }

        Dictionary IStyleOwner.Dictionary
        {
            get
            {
                // Yields null while the object is not attached to a document, so callers of the
                // style dictionary must handle a missing dictionary.
                C1Document doc = Document;
                if (doc != null)
                    return doc.Dictionary;
                return null;
            }
        }

        #endregion
    }
}
