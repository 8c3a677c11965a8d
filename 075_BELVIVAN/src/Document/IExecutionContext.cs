/*
 * Lets long-running work watch for cancellation through a token and report progress through
 * OnLongOperation.
 */
using SmartAssembly.Attributes;

namespace BELVIVAN.Document
{
    [DoNotObfuscateType]
    internal interface IExecutionContext
    {
        System.Threading.CancellationToken CancellationToken { get; }

        bool OnLongOperation(double complete, bool canCancel);
    }
}
