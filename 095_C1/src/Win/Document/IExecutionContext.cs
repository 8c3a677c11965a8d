/*
 * Gives long-running work a cancellation token and a progress callback that also states whether
 * cancelling is allowed.
 */
using System.Threading;
using SmartAssembly.Attributes;

namespace C1.Win.Document
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal interface IExecutionContext
	{
		CancellationToken CancellationToken { get; }

		bool OnLongOperation(double complete, bool canCancel);
	}
}
