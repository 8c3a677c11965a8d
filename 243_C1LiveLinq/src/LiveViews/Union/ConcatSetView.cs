/*
 * Unordered concatenation that stores no rows of its own: enumeration streams the outer view's
 * rows and then the inner view's, and each operand's logged changes are forwarded unchanged as
 * this view's row changes.
 */
using System.Collections.Generic;

namespace C1.LiveLinq.LiveViews.Union
{
	internal class ConcatSetView<T> : ConcatView<T>
	{
		public ConcatSetView(BinaryViewArgs<T, T> args)
			: base(args.DestroyOrder())
		{}

		protected override BinaryView<T, T, T> Clone(BinaryViewArgs<T, T> args)
		{
			return new ConcatSetView<T>(args);
		}

		public override ViewType Type
		{
			get { return ViewType.Set; }
		}

		internal override bool KeepsOwnRowCollection
		{
			get { return false; }
		}

		/// <summary>
		/// There is nothing to rebuild, because rows are read from the operands on demand.
		/// </summary>
		protected override void RebuildCore()
		{}

		protected override IEnumerator<ViewRow<T>> GetEnumeratorCore()
		{
			foreach (var row in Outer.View)
				yield return row;
			foreach (var row in Inner.View)
				yield return row;
		}

		protected override void ProcessLogs(ChangeMap<T> outerChanges, ChangeMap<T> innerChanges)
		{
			if (outerChanges != null)
				foreach (var change in outerChanges.AsRowChanges())
					OnChanged(change);
			if (innerChanges != null)
				foreach (var change in innerChanges.AsRowChanges())
					OnChanged(change);
		}
	}
}
