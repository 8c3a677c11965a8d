/*
 * Footer section of a document. For RTF output, Write wraps the content written by RtfHeaderFooter
 * in a {\footer ...} group.
 */
using System.IO;
using System.Xml;

namespace BELVIVAN.Word.Objects
{
    internal class RtfFooter : RtfHeaderFooter
    {
        internal RtfFooter(RtfObject owner)
            : base(owner)
        {
        }

        #region internal methods

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();

            writer.WriteName("footer");
            // The base call writes a space before the content, which ends the \footer control
            // word.
            base.Write(writer);

            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }

        #endregion
    }
}
