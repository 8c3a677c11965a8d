/*
 * Wraps an expression editor model for the editor UI. It caches the model's expression items and
 * serves them as lists filtered by category and sorted, while the expression text itself stays in
 * the model. When the model's data source changes, or an alias or function is added, the cache is
 * rebuilt. The rebuild raises ItemsUpdated, then a property notification for each category whose
 * contents differ. The constructor subscribes to three model events, so Dispose must be called to
 * detach them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.ExpressionEditor.Model;
using C1.ExpressionEditor.Engine;


namespace C1.Win.ExpressionEditor.Model
{
	internal class ExpressionEditorViewModel : IDisposable
	{
		#region ctors

		/// <summary>
		/// Snapshots the items before subscribing, so the cache is filled even if no model event
		/// ever fires; Dispose removes exactly these three handlers.
		/// </summary>
		public ExpressionEditorViewModel(ExpressionEditorModel model)
		{
			_model = model;
			_items = model.GetExpressionItems();

			this._model.PropertyChanged += _model_PropertyChanged;
			this._model.AliasAdded += _model_ItemsAdded;
			this._model.FunctionAdded += _model_ItemsAdded;
		}

		public void Dispose()
		{
			this._model.PropertyChanged -= _model_PropertyChanged;
			this._model.AliasAdded -= _model_ItemsAdded;
			this._model.FunctionAdded -= _model_ItemsAdded;
		}

		#endregion

		#region events

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Copies the delegate to a local first, so a subscriber removed between the null check and
		/// the call cannot cause a null invocation.
		/// </summary>
		protected void OnPropertyChanged(string name)
		{
			var evh = this.PropertyChanged;
			if (evh != null)
				evh(this, new PropertyChangedEventArgs(name));
		}

		public event EventHandler ItemsUpdated;

		protected void OnItemsUpdated()
		{
			if (ItemsUpdated != null)
			{
				ItemsUpdated(this, EventArgs.Empty);
			}
		}

		#endregion

		#region properties

		internal ExpressionEditorModel Model
		{
			get { return _model; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the panel underlines errors in the expression using
		/// red squiggly lines.
		/// </summary>
		public bool UnderlineErrors
		{
			get { return _underlineErrors; }
			set
			{
				if (_underlineErrors != value)
				{
					_underlineErrors = value;
					OnPropertyChanged("UnderlineErrors");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the panel highlights the expression syntax using
		/// adaptive IntelliSence colors.
		/// </summary>
		public bool SyntaxHighlighting
		{
			get { return _syntaxHighlighting; }
			set
			{
				if (_syntaxHighlighting != value)
				{
					_syntaxHighlighting = value;
					OnPropertyChanged("SyntaxHighlighting");
				}
			}
		}

		/// <summary>
		/// Moves the cursor past the inserted text and then splices the text in at the old
		/// position. For example, Expression "a+b" with CursorPosition 2 and str "x" gives cursor 3
		/// and "a+xb". A null Expression becomes str itself. Insert accepts positions 0 through
		/// Length only, and the cursor is not clamped.
		/// </summary>
		public void InsertStringToExpression(string str)
		{
			var oldPos = CursorPosition;
			CursorPosition += str.Length;
			if (Expression != null)
			{
				Expression = Expression.Insert(oldPos, str);
			}
			else
				Expression = str;
		}

		/// <summary>
		/// Plain storage with no range check and no change notification; callers keep it in step
		/// with Expression.
		/// </summary>
		public int CursorPosition
		{
			get
			{
				return _cursorPosition;
			}
			set
			{
				_cursorPosition = value;
			}
		}

		/// <summary>
		/// Each category getter builds a new list on every read, ordered by ExpressionItem's
		/// default comparison.
		/// </summary>
		public List<ExpressionItem> ConvertFunctions
		{
			get
			{
				return _items.Where(x => x.ItemType == ItemType.ConvertFuncs).OrderBy(x => x).ToList();
			}
		}

		public List<ExpressionItem> MathFunctions
		{
			get
			{
				return _items.Where(x => x.ItemType == ItemType.MathFuncs).OrderBy(x => x).ToList();
			}
		}

		public List<ExpressionItem> TextFunctions
		{
			get
			{
				return _items.Where(x => x.ItemType == ItemType.TextFuncs).OrderBy(x => x).ToList();
			}
		}

		public List<ExpressionItem> LogicalFunctions
		{
			get
			{
				return _items.Where(x => x.ItemType == ItemType.LogicalFuncs).OrderBy(x => x).ToList();
			}
		}

		public List<ExpressionItem> DateTimeFunctions
		{
			get
			{
				return _items.Where(x => x.ItemType == ItemType.DateTimeFuncs).OrderBy(x => x).ToList();
			}
		}

		public List<ExpressionItem> AgregateFunctions
		{
			get
			{
				return _items.Where(x => x.ItemType == ItemType.AggregateFuncs).OrderBy(x => x).ToList();
			}
		}

		public List<ExpressionItem> Fields
		{
			get
			{
				return _items.Where(x => x.ItemType == ItemType.Field).OrderBy(x => x).ToList();
			}
		}

		public List<ExpressionItem> Operators
		{
			get
			{
				return _items.Where(x => x.ItemType == ItemType.Operator).OrderBy(x => x).ToList();
			}
		}

		public List<ExpressionItem> Constants
		{
			get
			{
				return _items.Where(x => x.ItemType == ItemType.Constant).OrderBy(x => x).ToList();
			}
		}

		public List<ExpressionItem> Functions
		{
			get
			{
				return _items.
					Where(x => (x.ItemType & (ItemType.ConvertFuncs | ItemType.MathFuncs | ItemType.TextFuncs | ItemType.LogicalFuncs | ItemType.DateTimeFuncs | ItemType.AggregateFuncs)) != 0).
					OrderBy(x => x).ToList();
			}
		}

		/// <summary>
		/// The text lives only in the model; the view model holds no copy of it.
		/// </summary>
		public string Expression
		{
			get
			{
				return _model.Expression;
			}
			set
			{
				_model.Expression = value;
			}
		}

		public List<ExpressionItem> FieldsHonorAliases
		{
			get
			{
				// Groups fields by Description and keeps the last item in each group. For example,
				// if two fields both describe themselves as "Price", only the one the model lists
				// later remains.
				var items = _items.Where(x => x.ItemType == ItemType.Field).GroupBy(x => x.Description);
				var items2 = items.Select(x => x.LastOrDefault());

				return items2.OrderBy(x => x).ToList();
			}
		}

		public List<ExpressionItem> ExpressionItemsHonorAliases
		{
			get
			{
				var by = _items.Where(x => x.ItemType != ItemType.Field);
				// Union drops duplicates by equality and adds the deduplicated fields after the
				// other items; unlike the category lists, this result is not sorted.
				return by.Union(FieldsHonorAliases).ToList();
			}
		}

		#endregion

		#region methods

		void _model_ItemsAdded(object sender, EventArgs e)
		{
			UpdateItems();
		}

		/// <summary>
		/// Only a DataSource change refreshes the cache; "Expression" is matched so that it does
		/// nothing here.
		/// </summary>
		void _model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "Expression":
					break;

				case "DataSource":
					
					UpdateItems();
					break;
			}
		}

		/// <summary>
		/// Fires ItemsUpdated every time, then notifies each category list only when its members
		/// changed. Operators, Constants and Functions get no per-property notification.
		/// </summary>
		internal void UpdateItems()
		{
			var oldItems = _items;
			_items = _model.GetExpressionItems();

			OnItemsUpdated();

			// The filters run over the old snapshot and the new list, so the comparison needs
			// oldItems captured before the reassignment above.
			if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.Field), _items.Where(x => x.ItemType == ItemType.Field)))
				OnPropertyChanged("Fields");
			if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.ConvertFuncs), _items.Where(x => x.ItemType == ItemType.ConvertFuncs)))
				OnPropertyChanged("ConvertFunctions");
			if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.MathFuncs), _items.Where(x => x.ItemType == ItemType.MathFuncs)))
				OnPropertyChanged("MathFunctions");
			if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.TextFuncs), _items.Where(x => x.ItemType == ItemType.TextFuncs)))
				OnPropertyChanged("TextFunctions");
			if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.LogicalFuncs), _items.Where(x => x.ItemType == ItemType.LogicalFuncs)))
				OnPropertyChanged("LogicalFunctions");
			if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.DateTimeFuncs), _items.Where(x => x.ItemType == ItemType.DateTimeFuncs)))
				OnPropertyChanged("DateTimeFunctions");
			if (!CheckItems(oldItems.Where(x => x.ItemType == ItemType.AggregateFuncs), _items.Where(x => x.ItemType == ItemType.AggregateFuncs)))
				OnPropertyChanged("AgregateFunctions");
		}

		/// <summary>
		/// Returns true when both sequences have the same count and every item of the first is
		/// contained in the second; order is ignored, so {a,b} and {b,a} compare equal.
		/// </summary>
		bool CheckItems(IEnumerable<ExpressionItem> fields1, IEnumerable<ExpressionItem> fields2)
		{
			if (fields1.Count() == fields2.Count())
			{
				foreach (var item in fields1)
					if (!fields2.Contains(item))
						return false;
			}
			else
				return false;
			return true;
		}

		#endregion

		#region fields and variables

		private int _cursorPosition;
		/// <summary>
		/// Both display options start enabled.
		/// </summary>
		private bool _underlineErrors = true;
		private bool _syntaxHighlighting = true;
		ExpressionEditorModel _model;
		List<ExpressionItem> _items;

		#endregion
	}
}
