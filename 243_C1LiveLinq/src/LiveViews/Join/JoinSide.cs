/*
 * One side of a join: a view argument paired with a key selector. It computes the key of an item
 * or row and wraps any selector failure in an InvalidOperationException that names the item. The
 * view passes through DestroyOrder before it is stored, and the row key selector is built on first
 * use and then reused.
 */
using System;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Operators;

namespace C1.LiveLinq.LiveViews.Join
{
	internal class JoinSide<T, TKey> : ViewArgument<T>
	{
		#region ** fields

		private RowFunction<T, TKey> _rowKeySelector;

		#endregion

		#region ** object model

		public Function<T, TKey> KeySelector { get; private set; }

		public Func<T, TKey> AsDelegate()
		{
			return KeySelector.AsDelegate();
		}

		public RowFunction<T, TKey> RowKeySelector
		{
			get
			{
				if (_rowKeySelector == null)
				{
					// Built lazily on first access and then reused.
					_rowKeySelector = new RowFunction<T, TKey>(KeySelector);
				}
				return _rowKeySelector;
			}
		}

		#endregion

		#region ** ctor

		public JoinSide(ViewImpl<T> view, Function<T, TKey> keySelector)
			: base(view.DestroyOrder())
		{
			KeySelector = keySelector;
		}

		#endregion

		#region ** select key

		public TKey SelectKey(T item)
		{
			// use AsDelegate to allow recursive views
			var keySelector = AsDelegate();
			try
			{
				return keySelector(item);
			}
			catch (Exception ex)
			{
				// The original exception is kept as the inner exception.
				throw new InvalidOperationException(EMCommon.ExceptionInKeySelector.InvariantFormat(item), ex);
			}
		}

		public TKey SelectKey(ViewRow<T> row)
		{
			return SelectKey(row.Item);
		}

		#endregion

		#region ** cloning

		/// <summary>
		/// Keeps the same view and key selector, whereas CloneCore puts a different view with the
		/// same selector.
		/// </summary>
		public JoinSide<T, TKey> Clone()
		{
			return new JoinSide<T, TKey>(View, KeySelector);
		}

		protected override ViewArgument<T> CloneCore(ViewImpl<T> view)
		{
			return new JoinSide<T, TKey>(view, KeySelector);
		}
		#endregion

		public bool DoesKeySelectorPreserveRefToArg()
		{
			return KeySelector.DoesFuncPreserveRefToArg(View.ResultInfo);
		}
	}
}
