using System.Windows;
using System.ComponentModel;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Initializes a new instance of the DocumentBody class.
    /// </summary>
    /// <remarks>
    /// The DocumentBody contains a collection of <see cref="RenderSection"/> objects.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DocumentBody : RenderObject, IDocumentObjectOwner
    {
        RenderSectionCollection _sections;

        /// <summary>
        /// Initializes the DocumentBody.
        /// </summary>
        protected override void Init()
        {
            _sections = new RenderSectionCollection { Owner = this };

            base.Init();
        }

        /// <summary>
        /// Gets clone copy of the DocumentBody.
        /// </summary>
        override public object CreateSame()
        {
            return new DocumentBody();
        }

        /// <summary>
        /// Makes this object to be a true-copy of the source object.
        /// </summary>
        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);

            DocumentBody db = source as DocumentBody;

            if (db != null)
            {
                // A source without sections leaves this body with null sections. Clear and other
                // members that use _sections then throw.
                if (db._sections == null)
                {
                    _sections = null;
                }
                else
                {
                    Sections.AssignFrom(db.Sections);
                }
            }
        }

        /// <summary>
        /// Clears the DocumentBody.
        /// </summary>
        public override void Clear()
        {
            base.Clear();

            _sections.Clear();
        }

        /// <summary>
        /// Gets/sets owner nstance of the DocumentBody, provides DocumentBody reference to the upper level objects.
        /// </summary>
        public new C1Document Owner
        {
            get { return (C1Document)base.Owner; }
            internal set { base.Owner = value; }
        }

        /// <summary>
        /// Gets a collection of <see cref="RenderSection"/> objects.
        /// </summary>
        public RenderSectionCollection Sections
        {
            get
            {
                return _sections;
            }
        }

        ///<inheritdoc />
        public override bool HasChildObjects
        {
            get { return _sections != null && _sections.Count > 0; }
        }

        ///<inheritdoc />
        public override RenderObjectCollection ChildObjects
        {
            get { return _sections; }
        }

        C1Document IDocumentObjectOwner.Document
        {
            get { return Owner; }
        }
    }
}
