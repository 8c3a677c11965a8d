// C1PdfDocumentSource's context members, in no part: C1DocumentSource's GetContext/SetContext are abstract in this
// edition, and the PDF source (written for an edition where they were not) does not implement them. A context lets a
// source be set up again as it was (the SSRS source gives its server session); the PDF source is set up only by its
// DocumentLocation or Stream, so it has no context to give or take.
using System;

namespace C1.Win.Document
{
    public partial class C1PdfDocumentSource
    {
        /// <summary>
        /// The PDF source has no context: null.
        /// </summary>
        public override C1DocumentSourceContext GetContext()
        {
            return null;
        }

        /// <summary>
        /// Only the empty (null) context applies to the PDF source; a context of another source is refused.
        /// </summary>
        public override void SetContext(C1DocumentSourceContext context)
        {
            if (context != null)
                throw new ArgumentException(string.Format("{0} is not a context of the PDF document source.", context.GetType().Name), "context");
        }
    }
}
