// C1FlexReport's context members, in no edition: C1DocumentSource's GetContext/SetContext are abstract. A context
// lets a source be set up again as it was (the SSRS source gives its server session, which the viewer reads only
// in SSRS mode); the report is set up by its own definition and data, so it has no context to give or take.
using System;
using C1.Win.Document;

namespace C1.Win.FlexReport
{
    public partial class C1FlexReport
    {
        /// <summary>
        /// The report has no context: null.
        /// </summary>
        public override C1DocumentSourceContext GetContext()
        {
            return null;
        }

        /// <summary>
        /// Only the empty (null) context applies to the report; a context of another source is refused.
        /// </summary>
        public override void SetContext(C1DocumentSourceContext context)
        {
            if (context != null)
                throw new ArgumentException(string.Format("{0} is not a context of the report.", context.GetType().Name), "context");
        }
    }
}
