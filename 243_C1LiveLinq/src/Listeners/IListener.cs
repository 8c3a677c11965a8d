/*
 * Declares listeners that start and stop tracking single items and can be cleared, plus a switch
 * to suspend and resume listener tracking.
 */
using System.Dynamic;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Listeners
{
	[DoNotObfuscateType]
	internal interface IListener
	{
		void Clear();
	}

	[DoNotObfuscateType]
	internal interface IListener<in T> : IListener
	{
		void StartListening(T item);
		void StopListening(T item);
	}

	internal interface IWithDeferredMode
	{
		void SuspendListenerTracking();
		void ResumeListenerTracking();
	}
}
