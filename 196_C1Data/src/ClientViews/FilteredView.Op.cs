/*
 * Filters the items of a source client view by comparing a key taken from each item with a filter
 * key, using a chosen operator and case sensitivity. The key lives in a dependency object, so it
 * can be set directly or bound through a WPF Binding. Each change to the key, the operator or the
 * case flag goes through UpdateCurrentFilter. That method rebuilds the item filter that
 * GenerateQuery adds to queries, and it rebuilds the live in-memory selection, which calls
 * PassesFilter for each item. Assigning the Unfiltered key turns filtering off on both paths.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Data;
using C1.Data.Collections;
using C1.Data.ClientDb;
using C1.Data.DataSource;
using C1.LiveLinq;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews;

namespace C1.Data.ClientViews
{
	internal class FilteredViewOp<T> : UnaryClientViewOp<T>
	{
		/// <summary>
		/// The body type of this lambda defines FilterKeyType, and its parameters are reused by
		/// every predicate built here.
		/// </summary>
		internal readonly LambdaExpression _keySelector;
		/// <summary>
		/// Compiled form of the key selector, used by the delegate half of the filter factory and
		/// passed on to clones.
		/// </summary>
		private Func<T, object> _keySelectorFunc;
		private FilterKeyContainer _filterKey;
		private bool _isCaseSensitive;
		/// <summary>
		/// Null while the key is Unfiltered; otherwise GenerateQuery adds it to the query.
		/// </summary>
		private IItemFilter<T> _currentFilter;
		private Func<FilterArgs, IItemFilter<T>> _filterFactory;

		public override ClientViewOperatorType ClientOpType
		{
			get
			{
				return ClientViewOperatorType.Filter;
			}
		}

		/// <summary>
		/// Returns a factory whose filters carry both an expression predicate and a delegate
		/// predicate for the same comparison. The key constant is typed as the selector's body
		/// type, so an int selector with Key 5 yields Constant(5, typeof(int)) and the comparison
		/// expression type-checks.
		/// </summary>
		private Func<FilterArgs, IItemFilter<T>> CreateItemFilterFactory(LambdaExpression keySelector, Func<T, object> keySelectorFunc)
		{
			var propertyType = keySelector.Body.Type;

			return ItemFilter.CreateFactory<FilterArgs, T>(

				args => {
					var predicate = ClientViewSourceHelper.ApplyFilterToExpression(
						keySelector.Body,
						args.Op,
						args.CaseSensitive,
						Expression.Constant(args.Key, propertyType));

					// A null predicate becomes constant false, so the query matches no items
					// instead of failing.
					if (predicate == null)
						predicate = Expression.Constant(false);

					return Expression.Lambda<Func<T, bool>>(predicate, keySelector.Parameters);
				},

				args => {
					// The delegate path evaluates the selector on each item and compares the
					// result with the key through the same helper that PassesFilter uses.
					return item => {
						return ClientViewSourceHelper.ApplyFilterOperator(
							args.Op,
							args.CaseSensitive,
							keySelectorFunc(item),
							args.Key);
					};
				}

			);
		}

		/// <summary>
		/// The expression built in CreateSelection calls this method by its name, so renaming it
		/// breaks that lookup at runtime. It reads the current key on each call, so a rebuild picks
		/// up the new key without recreating the selection.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool PassesFilter(object value)
		{
			var key = GetCoercedFilterKey();
			if (key is UnfilteredKey)
				return true;

			return ClientViewSourceHelper.ApplyFilterOperator(Operator, IsCaseSensitive, value, key);
		}

		/// <summary>
		/// Builds the live selection over the source's base view, with the predicate item =&gt;
		/// this.PassesFilter((object)keySelectorBody).
		/// </summary>
		private LiveLinq.LiveViews.ViewImpl<T> CreateSelection()
		{
			var body = _keySelector.Body;
			var call = Expression.Call(
				Expression.Constant(this),
				"PassesFilter",
				null,
				Expression.Convert(body, typeof(object))
			);
			// The body is converted to object because PassesFilter takes object, which boxes
			// value-type keys.
			var predicate = Expression.Lambda<Func<T, bool>>(call, _keySelector.Parameters.ToArray());
			return new C1.LiveLinq.LiveViews.Selection.SelectionSetView<T>(Source.BaseOp.MakeUnaryViewArgs(), Lambda.ToFunc(predicate));
		}

		internal FilteredViewOp(ClientViewOperator<T> source, LambdaExpression keySelector, Func<T, object> keySelectorFunc)
			: this(source, keySelector, keySelectorFunc, new FilterKeyContainer())
		{
		}

		/// <summary>
		/// The main constructor runs first with no base view, so its UpdateCurrentFilter skips
		/// Rebuild. After Real is set here, the filter is recomputed again so the selection is
		/// built.
		/// </summary>
		private FilteredViewOp(ClientViewOperator<T> source, LambdaExpression keySelector, Func<T, object> keySelectorFunc, FilterKeyContainer filterKey)
			: this(source, null, keySelector, keySelectorFunc, filterKey)
		{
			this.Real = CreateSelection();
			this.UpdateCurrentFilter();
		}

		private FilteredViewOp(ClientViewOperator<T> source, LiveLinq.LiveViews.ViewImpl<T> baseOp, LambdaExpression keySelector, Func<T, object> keySelectorFunc, FilterKeyContainer filterKey)
			: base(source, baseOp)
		{
			_filterKey = filterKey;
			// The container refers back to this view only weakly, so a binding that keeps the
			// container alive does not keep the view alive.
			_filterKey._owner = new WeakReference(this);
			_keySelectorFunc = keySelectorFunc;
			_keySelector = keySelector;
			// The factory must exist before UpdateCurrentFilter runs on the next line.
			this._filterFactory = CreateItemFilterFactory(keySelector, keySelectorFunc);
			this.UpdateCurrentFilter();
		}

		public object FilterKey
		{
			get { return _filterKey.Value; }
			set { _filterKey.Value = value; }
		}

		/// <summary>
		/// A null key for a value-type selector becomes the type's default value. For example, null
		/// with int keys becomes 0, which under IsEqualTo keeps only items whose key is 0.
		/// </summary>
		private object GetCoercedFilterKey()
		{
			var key = this.FilterKey;
			if (key == null && FilterKeyType.IsValueType)
				key = FilterKeyType.GetDefaultValue();

			return key;
		}

		public Type FilterKeyType
		{
			get { return _keySelector.Body.Type; }
		}

		public bool BindFilterKey(Binding binding)
		{
			return _filterKey.Bind(binding);
		}

		/// <summary>
		/// Runs from the container's change callback, so the ArgumentException for a key that is
		/// invalid for FilterKeyType comes out of the FilterKey setter or the binding update. The
		/// Unfiltered key is always accepted.
		/// </summary>
		void OnFilterKeyChanged()
		{
			var key = GetCoercedFilterKey();
			if (!FilterKeyType.IsValidValue(key) && !(key is UnfilteredKey))
				throw new ArgumentException(EMData.FilteredView_BadFilterKey.InvariantFormat(FilterKeyType, key.GetType()));

			UpdateCurrentFilter();
		}

		private C1.Data.DataSource.FilterOperator _op = FilterOperator.IsEqualTo;

		public C1.Data.DataSource.FilterOperator Operator
		{
			get
			{
				return _op;
			}
			set
			{
				// Setting the same value returns early, so no rebuild happens.
				if (_op == value)
					return;

				_op = value;
				UpdateCurrentFilter();
			}
		}

		public bool IsCaseSensitive
		{
			get
			{
				return this._isCaseSensitive;
			}
			set
			{
				if (_isCaseSensitive == value)
					return;

				_isCaseSensitive = value;
				UpdateCurrentFilter();
			}
		}

		/// <summary>
		/// The filter is replaced first and query listeners are told second. The live view is
		/// rebuilt last, and only once Real exists.
		/// </summary>
		private void UpdateCurrentFilter()
		{
			var key = this.GetCoercedFilterKey();

			_currentFilter =
				key is UnfilteredKey
					? null
					: _filterFactory(new FilterArgs { Key = key, Op = Operator, CaseSensitive = IsCaseSensitive });

			OnQueryChanged();
			if (this.Real != null)
				this.Rebuild();
		}

		internal override ClientQuery<T> GenerateQuery()
		{
			var query = base.GenerateQuery();

			if (_currentFilter != null)
				query = query.Where(_currentFilter);

			return query;
		}

		internal override View<T> CreateWrapper()
		{
			return new FilteredView<T>(this);
		}

		protected override LiveLinq.LiveViews.ViewImpl<T> Clone(LiveLinq.LiveViews.ViewImpl<T> baseOp)
		{
			// A clone gets its own key container, so it copies the key value but no binding
			// from this view.
			var clone = new FilteredViewOp<T>(Source, baseOp, _keySelector, _keySelectorFunc, new FilterKeyContainer());
			// Each setter on the clone runs UpdateCurrentFilter. The key is assigned last, so
			// OnFilterKeyChanged validates it against the already-configured clone.
			clone.Operator = Operator;
			clone.IsCaseSensitive = IsCaseSensitive;
			clone.FilterKey = FilterKey;
			return clone;
		}

		/// <summary>
		/// Sentinel key that turns filtering off. It is recognised by type through "is
		/// UnfilteredKey".
		/// </summary>
		public static readonly object Unfiltered = new UnfilteredKey();

		private class FilterKeyContainer : DependencyObject
		{
			/// <summary>
			/// OnChanged runs on every change of Value, whether the value comes from a local set or
			/// from a binding.
			/// </summary>
			private static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(FilterKeyContainer), new PropertyMetadata(OnChanged));

			public object Value
			{
				get { return GetValue(ValueProperty); }
				set { SetValue(ValueProperty, value); }
			}

			static void OnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs prop)
			{
				var @this = (FilterKeyContainer)obj;
				// Once the owning view has been collected, the value is cleared instead of
				// notifying anyone.
				if (!@this._owner.IsAlive)
				{
					@this.ClearValue(ValueProperty);
					return;
				}

				var filteredView = @this._owner.Target as FilteredViewOp<T>;
				if (filteredView != null)
					filteredView.OnFilterKeyChanged();
			}

			internal WeakReference _owner;

			/// <summary>
			/// A null binding clears Value, which also removes any existing binding, and returns
			/// true. Otherwise the method returns false only when the binding reports a path error
			/// right after it is attached.
			/// </summary>
			internal bool Bind(Binding binding)
			{
				if (binding == null)
				{
					ClearValue(ValueProperty);
					return true;
				}

				var bindingOperations = BindingOperations.SetBinding(this, ValueProperty, binding);

				return bindingOperations.Status != BindingStatus.PathError;
			}
		}

		class UnfilteredKey
		{
			public override string ToString()
			{
				return String.Format("FilterView<{0}>.Unfiltered", typeof(T).Name);
			}
		}

		/// <summary>
		/// Inputs for one filter built by the factory: the coerced key, the operator and the case
		/// flag.
		/// </summary>
		private struct FilterArgs
		{
			public object Key;
			public FilterOperator Op;
			public bool CaseSensitive;
		}
	}
}
