/*
 * A named token whose string form is its name; in DEBUG builds it can also record an owner.
 */
using System.Diagnostics;

namespace C1.LiveLinq.LiveViews
{
	class ListenerHandle
	{
		readonly string _name;

		internal object Owner { get; private set; }

		[Conditional("DEBUG")]
		internal void SetOwner(object owner)
		{
			Owner = owner;
		}

		public ListenerHandle(string name)
		{
			_name = name;
		}

		public override string ToString()
		{
			return _name;
		}
	}
}
