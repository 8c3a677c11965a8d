/*
 * Reports progress through an execution context and throws OperationCanceledException when
 * OnLongOperation answers false, so long loops stop by throwing.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace BELVIVAN.Document
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal static class IExecutionContextExt
    {
        public static void LongOperationThrowIfCancelled(this IExecutionContext executionContext, double complete)
        {
            if (!executionContext.OnLongOperation(complete, true)) throw new OperationCanceledException();
        }
    }
}
