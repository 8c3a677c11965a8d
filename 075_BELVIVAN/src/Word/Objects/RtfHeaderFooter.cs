/*
 * Base for header and footer sections. Each holds an RtfInnerContent created with itself as owner,
 * and forwards enumeration, counting, adding, clearing and pre-write preparation to it. Subclasses
 * write the opening group and the control word, then call Write here for the content.
 */
using System.Collections;
using System.Xml;

namespace BELVIVAN.Word.Objects
{
    /// <summary>
    /// Base class of header and footer objects.
    /// </summary>
    internal abstract class RtfHeaderFooter : RtfObject, IRtfContainer, IRtfContent, IEnumerable, IDocumentContent, IContent
    {
        private RtfInnerContent _content;

        internal RtfHeaderFooter(RtfObject owner)
            : base(owner)
        {
            _content = new RtfInnerContent(this);
        }

        public IEnumerator GetEnumerator()
        {
            return _content.GetEnumerator();
        }

        public RtfObject Current
        {
            get { return _content.Current; }
        }

        public int Count
        {
            get { return _content.Count; }
        }

        internal RtfInnerContent Content
        {
            get { return _content; }
        }

        public void Add(RtfObject obj)
        {
            _content.Add(obj);
        }

        bool IRtfContainer.IsAttribure(RtfReader reader)
        {
            return false;
        }

        #region internal methods

        internal override void Read(RtfReader reader)
        {
            // Elements that RtfContent.Read does not take as content are passed on to
            // RtfInnerDocument.RtfFormat.
            if (!RtfContent.Read(reader, (IRtfContent)this))
            {
                RtfInnerDocument.RtfFormat(reader);
            }
        }

        internal override void Write(RtfWriter writer)
        {
            // A space after the subclass's control word ends it, so the first text of the content
            // is not read as part of the keyword.
            writer.WriteSpace();
            _content.Write(writer);
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
        }

        internal override void Reset()
        {
            base.Reset();
            // Clears the content after the base reset; the content object itself is kept.
            _content.Clear();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            _content.BeforeWrite(document);
        }

        #endregion
    }
}
