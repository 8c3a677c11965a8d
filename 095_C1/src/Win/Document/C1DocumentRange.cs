/*
 * Abstract range over document text: implementers map it onto a render fragment, return its text
 * and report its start and end positions.
 */
using C1.Win.Interop;
using System.ComponentModel;

namespace C1.Win.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class C1DocumentRange
    {
        public abstract object GetFragmentRange(RenderFragment fragment);
        public abstract string GetText();
        public abstract void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end);
    }
}
