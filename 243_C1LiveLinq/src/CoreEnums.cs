using System;
using SmartAssembly.Attributes;

namespace C1.LiveLinq
{
	/// <summary>
	/// Unlike IndexingHintAction, this also covers NotIndexed and None.
	/// </summary>
	internal enum IndexingHint
	{
		Mandatory,
		Optional,
		UseExistingIndex,
		NotIndexed,
		None
	}

	/// <summary>
	/// Describes the action taken for an indexing hint.
	/// </summary>
	public enum IndexingHintAction
	{
		Mandatory,
		Optional,
		UseExistingIndex
	}

	/// <summary>
	/// Describes a sort order.
	/// </summary>
	public enum Order
	{
		Unordered,
		Ascending,
		Descending
	}

	/// <summary>
	/// Describes the type of a change in a source.
	/// </summary>
	public enum SourceChangeType
	{
		Add,
		Modify,
		Remove,
		Reset
	}

	/// <summary>
	/// Flags whose values overlap: Default equals ShowCallingMethodName (2).
	/// </summary>
	[Flags]
	[DoNotObfuscate]
	internal enum TraceMessageParameters
	{
		None = 0,
		Default = 2,
		[DoNotObfuscate]
		ShowTime = 1,
		ShowCallingMethodName = 2
	}

	/// <summary>
	/// Describes the state of a transaction.
	/// </summary>
	public enum TransactionState
	{
		Open,
		Committing,
		Committed,
		RollingBack,
		RolledBack
	}
}
