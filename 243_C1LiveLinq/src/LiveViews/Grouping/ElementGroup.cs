/*
 * A single group whose rows each pair one source row with the element that the owner's element
 * transformation makes from that source item. Rows are built from source rows, found again by the
 * identity of their source row, and updated in place when the owner reports that a source row was
 * edited.
 */
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.LiveViews.Source;
using System.Collections.Generic;
using System;

namespace C1.LiveLinq.LiveViews.Grouping
{
	internal sealed class ElementGroup<TSource, TKey, TElement> : Group<TSource, TKey, TElement, ElementGroup<TSource, TKey, TElement>.ElementRow>
	{
		public ElementGroup(IGroupingView<TSource, TKey, TElement> owner, TKey key)
			: base(owner, key)
		{
		}

		protected override IEnumerator<ViewRow<TElement>> GetEnumeratorCore()
		{
			return _rows.GetRowEnumerator();
		}

		public override Transformation<TElement> Transformation
		{
			get { return _owner.ElementTransformation; }
		}

		protected override ElementRow CreateRow(ViewRow<TSource> source)
		{
			return new ElementRow(source, SelectElement(source), this);
		}

		protected override ViewRow<TSource> GetSource(ElementRow arg)
		{
			return arg.Source;
		}

		/// <summary>
		/// A linear scan that compares source rows by reference. It returns -1 when no row of this
		/// group wraps the given source row.
		/// </summary>
		public override int IndexOf(ViewRow<TSource> sourceRow)
		{
			return _rows.IndexOf(r => r.Source == sourceRow);
		}

		protected override TElement CreateNewElement()
		{
			// New elements are made by asking the source view for a new item and transforming it.
			// Without a source factory there is nothing to transform, so this throws.
			if (SourceView.CreateNewItem == null)
			{
				throw new InvalidOperationException(EMCommon.CreateNew_IsDirty);
			}

			return SelectElement(SourceView.CreateNewItem());
		}

		public override void OnSourceRowEdited(ViewRow<TSource> sourceRow, bool itemReplaced, TSource oldItem)
		{
			var index = IndexOf(sourceRow);
			// An edited source row must already belong to this group. If it does not, the group
			// and its owner are out of step, and this throws.
			if (index == -1)
			{
				throw new InvalidOperationException(EMCommon.ObservableSource_ItemWasNotAdded.InvariantFormat(sourceRow));
			}

			var transform = _owner.ElementTransformation;
			// The transformation is shared through the owner, so it is pointed at this group only
			// for the update. The finally block clears it even when UpdateRow throws.
			transform.Owner = this;
			try
			{
				transform.UpdateRow(_rows[index], index, !itemReplaced);
			}
			finally
			{
				transform.Owner = null;
			}
		}

		#region ElementRow

		public class ElementRow : UnaryRow<TSource, TElement>
		{
			internal ElementRow(ViewRow<TSource> source, TElement result, ElementGroup<TSource, TKey, TElement> owner)
				: base(source, result, owner)
			{
			}
		}

		#endregion
	}
}
