// The cancellation check the report's generation calls on its execution context (FlexReport.ReportRendering.cs names every type
// in full and imports no namespace, so the document engine's extension, BELVIVAN.Document.IExecutionContextExt, is not
// in sight there): passed on to that extension. Inside BELVIVAN.Report this class is found first, so files that do
// import BELVIVAN.Document call the same.
namespace BELVIVAN.Report
{
    internal static class ExecutionContextExtensions
    {
        public static void LongOperationThrowIfCancelled(this BELVIVAN.Document.IExecutionContext executionContext, double complete)
        {
            BELVIVAN.Document.IExecutionContextExt.LongOperationThrowIfCancelled(executionContext, complete);
        }
    }
}
