/*
 * Header section of a document. Write opens a group, emits the \header control word, lets
 * RtfHeaderFooter write the shared content and then closes the group.
 */
using System.IO;
using System.Xml;

namespace BELVIVAN.Word.Objects
{
    internal class RtfHeader : RtfHeaderFooter
    {
        /// <summary>
        /// Constructs Header.
        /// </summary>
        internal RtfHeader(RtfObject owner)
            : base(owner)
        {
        }

        #region internal methods

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();

            writer.WriteName("header");
            // The space written by the base ends \header before the content begins.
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
