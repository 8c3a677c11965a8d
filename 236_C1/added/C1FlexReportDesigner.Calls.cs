using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport
{
    // Overloads the designer's files call in the short forms of another edition of the control.
    public partial class C1FlexReportDesigner
    {
        /// <summary>Redraws the content (not the whole surface).</summary>
        internal void InvalidateRT()
        {
            InvalidateRT(false);
        }

        /// <summary>Hit-tests a client point exactly (no pixels of sensitivity around the bricks).</summary>
        HitTestInfo HitTest(int clientX, int clientY, bool forceContentHit)
        {
            return HitTest(clientX, clientY, forceContentHit, 0);
        }
    }
}
