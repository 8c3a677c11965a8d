/*
 * Copies a sequence into an array once, when constructed, so the debugger lists its items as
 * direct children.
 */
using System.Collections;
using System.Diagnostics;
using System.Linq;

namespace C1.LiveLinq
{
	internal class SequenceDebugView
	{
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public object[] Items;

		public SequenceDebugView(IEnumerable source)
		{
			Items = source.Cast<object>().ToArray();
		}
	}
}
