/*
 * Render object owned by a C1Document that holds the document's RenderSectionCollection. Sections
 * are created in Init, copied by AssignFrom and emptied by Clear. The body reports its own owner
 * as the document for everything it owns.
 */
using C1.FenleVel;
using System.ComponentModel;
using C1.Win.Interop;
using FC = C1.Win.Document.FloatExtensions;
using System.Drawing.Drawing2D;

namespace C1.Win.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DocumentBody : RenderObject, IDocumentObjectOwner
    {
        private RenderSectionCollection _sections;

        #region RenderDocument Members

        protected override void Init()
        {
            // The collection is created and owned by this body before base.Init runs.
            _sections = new RenderSectionCollection();
            _sections.Owner = this;
            base.Init();
        }

        public override object CreateSame()
        {
            return new DocumentBody();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);

            DocumentBody rendDoc = source as DocumentBody;
            if (rendDoc != null)
            {
                // A source with no sections leaves this body with none; otherwise the current
                // collection object is reused and filled from the source's collection.
                if (rendDoc._sections == null)
                    _sections = null;
                else
                    Sections.AssignFrom(rendDoc.Sections);
            }
        }

        public override void Clear()
        {
            base.Clear();

            _sections.Clear();
        }

        #endregion

        /// <summary>
        /// A document that contains this element.
        /// </summary>
        public new C1Document Owner
        {
            get
            {
                return (C1Document)base.Owner;
            }
            internal set
            {
                base.Owner = value;
            }
        }


        /// <summary>
        /// A collection of sections in the document.
        /// </summary>
        public RenderSectionCollection Sections
        {
            get { return _sections; }
        }


        public override bool HasChildObjects
        {
            // Returns false both when there is no collection and when the collection is empty.
            get { return _sections != null && _sections.Count > 0; }
        }

        public override RenderObjectCollection ChildObjects
        {
            get { return _sections; }
        }


        #region IDocumentObjectOwner Members

        C1Document IDocumentObjectOwner.Document
        {
            // The body's own owner is the document, so sections owned by the body resolve Document
            // in one step.
            get { return Owner; }
        }

        #endregion
    }
}
