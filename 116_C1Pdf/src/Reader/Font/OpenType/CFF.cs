/*
 * Abstract base for a font source member that records the stream offset where its data begins.
 */
using C1.Pdf.Reader.Font;

namespace C1.Pdf.Reader.Font.OpenType
{
    internal abstract class CFF : FontSourceMember
    {
        public long StartOffset
        {
            get;
            set;
        }

        public CFF(long startOffset)
        {
            this.StartOffset = startOffset;
        }
    }
}
