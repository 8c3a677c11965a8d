/*
 * Base for font structures identified by a table tag.
 */
namespace C1.Pdf.Reader.Font
{
    internal abstract class TableMember : FontSourceMember
    {
        /// <summary>
        /// Matched against a tag when OpenTypeSourceParser looks up a table.
        /// </summary>
        public string TableName { get; set; }
    }
}
