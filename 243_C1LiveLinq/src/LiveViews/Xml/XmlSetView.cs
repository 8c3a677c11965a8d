/*
 * Unordered XML view that groups result rows by the source row that produced them, in a dictionary
 * of per-source lists, and keeps a running total in _count. A rebuild reruns the operator over
 * every source row. Rows added by the base class land in the list that RowsOf returns and raise
 * _count through OnNodeAdded, while the removal methods lower it directly.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace C1.LiveLinq.LiveViews.Xml
{
	internal class XmlSetView<TSource, TResult> : XmlView<TSource, TResult> 
		where TSource : XContainer
		where TResult : XObject
	{
		private int _count;
		private Dictionary<ViewRow<TSource>, List<XmlRow<TSource, TResult>>> _rows;

		public XmlSetView(UnaryViewArguments<TSource> args, XmlOperator<TSource, TResult> op)
			: base(args, op)
		{ }

		protected override void Initialize()
		{
			_rows = new Dictionary<ViewRow<TSource>, List<XmlRow<TSource, TResult>>>(Source.View.Count);
			base.Initialize();
		}

		protected override UnaryView<TSource, TResult> Clone(UnaryViewArguments<TSource> args)
		{
			return new XmlSetView<TSource, TResult>(args, _op.Clone());
		}

		protected override void OnNodeAdded()
		{
			base.OnNodeAdded();
			_count++;
		}

		internal override IList<XmlRow<TSource, TResult>> RowsOf(ViewRow<TSource> sourceRow)
		{
			List<XmlRow<TSource, TResult>> list;
			// Creates an empty list on first access, so AddNode always has a target list.
			if (!_rows.TryGetValue(sourceRow, out list))
				_rows[sourceRow] = list = new List<XmlRow<TSource, TResult>>();
			return list;
		}

		public override bool RemoveNode(ViewRow<TSource> sourceRow, TResult node)
		{
			// Matches by reference, removes only the first matching row and raises Remove; the
			// source row must already have an entry in the dictionary.
			var list = _rows[sourceRow];
			for (int i = 0; i < list.Count; i++)
			{
				var row = list[i];
				if (row.Item == node)
				{
					list.RemoveAt(i);
					_count--;
					OnChanged(row, RowChangeType.Remove);
					return true;
				}
			}
			return false;
		}

		internal override void RemoveAll(ViewRow<TSource> sourceRow, System.Predicate<XmlRow<TSource, TResult>> predicate)
		{
			var removedRows = new List<XmlRow<TSource, TResult>>();
			// Removed rows are collected inside the predicate so that Remove events are raised
			// only after the list has changed; the count returned by List.RemoveAll lowers _count.
			_count -= _rows[sourceRow].RemoveAll(row =>
			{
				if (!predicate(row)) return false;
				removedRows.Add(row);
				return true;
			});
			foreach (var row in removedRows)
				OnChanged(row, RowChangeType.Remove);
		}

		public override ViewType Type
		{
			get { return ViewType.Set; }
		}

		protected override void RebuildCore()
		{
			_rows.Clear();
			_count = 0;
			foreach (var sourceRow in Source.View)
			{
				var rows = new List<XmlRow<TSource, TResult>>();
				foreach (var result in _op.Select(sourceRow.Item))
				{
					rows.Add(CreateRow(sourceRow, result));
					_count++;
				}
				_rows.Add(sourceRow, rows);
			}
		}

		protected override IEnumerator<ViewRow<TResult>> GetEnumeratorCore()
		{
			// Rows come out in dictionary order, grouped by source row.
			EnsureInitialized(true);
			foreach (var list in _rows.Values)
				foreach (var row in list)
					yield return row;
		}

		protected override int GetCount()
		{
			return _count;
		}
	}
}
