/*
 * Event data carrying one DesignEventIdEnum value, fixed at construction and exposed read-only.
 */
namespace C1.Win.FenleVel.Design
{
	using System;
	using System.Reflection;

	using SmartAssembly.Attributes;

	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	class DesignEventArgs : EventArgs
	{
		DesignEventIdEnum _designEventId;

		public DesignEventIdEnum DesignEventId
		{
			get
			{
				return _designEventId;
			}
		}

		public DesignEventArgs(DesignEventIdEnum designEventId)
		{
			_designEventId = designEventId;
		}

	}
}
