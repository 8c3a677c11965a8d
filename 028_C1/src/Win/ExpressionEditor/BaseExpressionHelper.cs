/*
 * Bridges a grid-like control to an expression-editor collection that is loaded at run time and
 * reached only through reflected members, never through a compile-time type. BaseExpressionHelper
 * owns that collection object and pushes the control's DataSource and DataMember into it. It
 * caches the reflected methods and properties, dropping the cache whenever the collection object
 * changes. GridExpressionHelper adds per-column expressions: it attaches the collection on first
 * need, forwards expression, rename, alias and remove operations, and evaluates a row by setting
 * the collection's ItemContext before calling Evaluate. Results for unbound columns are kept in an
 * UnboundData table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using C1.Reflection;

namespace C1.Win.ExpressionEditor
{
	abstract class BaseExpressionHelper : IDisposable
	{
		private object _editors;
		private bool _innerCollection = true;
		private Dictionary<string, PropertyInfo> _propertyInfos = new Dictionary<string, PropertyInfo>();

		private MethodInfo _updateInfo;
		private MethodInfo _removeInfo;
		private MethodInfo _renameInfo;
		private MethodInfo _evaluateInfo;
		private MethodInfo _themeChangedInfo;
		private MethodInfo _addAliasInfo;

		/// <summary>
		/// Setting a different object discards every cached MethodInfo and PropertyInfo, since they
		/// belong to the previous object's type. It then re-pushes source and member when both the
		/// collection and DataSource exist. _innerCollection starts true and is cleared on the
		/// first change, so only that change attempts to dispose the previous value.
		/// </summary>
		public object ExpressionEditors
		{
			get { return _editors; }
			private set
			{
				if (_editors != value)
				{
					ClearInfos();
					if(_innerCollection)
					{
						(_editors as IDisposable)?.Dispose();
						_innerCollection = false;
					}
					_editors = value;
					if (IsExpressionSupported)
					{
						UpdateSource();
						UpdateDataMember();
					}
				}
			}
		}

		protected abstract object DataSource { get; }

		protected abstract string DataMember { get; }

		public bool IsExpressionSupported
		{
			get
			{
				return ExpressionEditors != null && DataSource != null;
			}
		}

		public virtual ICollection<string> ReservedNames { get; protected set; }

		/// <summary>
		/// Loads the editor assembly with the caller's version suffix and creates its collection
		/// type. A failed assembly load throws AssemblyLoadingException, and a missing type leaves
		/// ExpressionEditors unchanged. The second UpdateSource and UpdateDataMember pair does not
		/// fire the hooks twice, because SetProperty reports no change when the value is already
		/// set.
		/// </summary>
		public void AttachExpressionEditor()
		{
			var factory = new AssemblyLoader("C1.Win.ExpressionEditor", Assembly.GetExecutingAssembly());
			var collection = factory?.CreateInstance("C1.Win.ExpressionEditor.ExpressionEditorCollection", null);
			if (collection != null)
			{
				ExpressionEditors = collection;
				if (IsExpressionSupported)
				{
					UpdateSource();
					UpdateDataMember();
				}
			}
		}

		/// <summary>
		/// Returns true and runs OnUpdateSource only when the collection has a DataSource property
		/// and its value actually changed; UpdateDataMember follows the same rule.
		/// </summary>
		public bool UpdateSource()
		{
			if (SetProperty("DataSource", DataSource))
			{
				OnUpdateSource();
				return true;
			}
			return false;
		}

		public bool UpdateDataMember()
		{
			if (SetProperty("DataMember", DataMember))
			{
				OnUpdateDataMember();
				return true;
			}
			return false;
		}

		public virtual void OnExpressionEditorCollectionChanged(object collection)
		{
			ExpressionEditors = collection;
		}

		/// <summary>
		/// Each MethodInfo is looked up lazily by name on the current collection's runtime type. A
		/// null result is not stored, so the lookup repeats on the next call.
		/// </summary>
		private MethodInfo UpdateMethodInfo
		{
			get 
			{
				if(_updateInfo == null)
				{
					_updateInfo = ExpressionEditors?.GetType().GetMethod("Update");
				}
				return _updateInfo;
			}
		}

		private MethodInfo RemoveMethodInfo
		{
			get
			{
				if (_removeInfo == null)
				{
					_removeInfo = ExpressionEditors?.GetType().GetMethod("Remove");
				}
				return _removeInfo;
			}
		}

		private MethodInfo RenameMethodInfo
		{
			get
			{
				if (_renameInfo == null)
				{
					_renameInfo = ExpressionEditors?.GetType().GetMethod("Rename");
				}
				return _renameInfo;
			}
		}

		private MethodInfo EvaluateMethodInfo
		{
			get
			{
				if (_evaluateInfo == null)
				{
					// This lookup is pinned to the single-string overload; Update, Remove, Rename
					// and ThemeChanged are found by name alone.
					_evaluateInfo = ExpressionEditors?.GetType().GetMethod("Evaluate", new Type[] { typeof(string) });
				}
				return _evaluateInfo;
			}
		}

		private MethodInfo ThemeChangedMethodInfo
		{
			get
			{
				if (_themeChangedInfo == null)
				{
					_themeChangedInfo = ExpressionEditors?.GetType().GetMethod("ThemeChanged");
				}
				return _themeChangedInfo;
			}
		}

		private MethodInfo AddAliasMethodInfo
		{
			get
			{
				if (_addAliasInfo == null)
				{
					_addAliasInfo = ExpressionEditors?.GetType().GetMethod("AddAlias", new[] { typeof(string), typeof(string) });
				}
				return _addAliasInfo;
			}
		}

		private void ClearInfos()
		{
			_updateInfo = null;
			_removeInfo = null;
			_renameInfo = null;
			_evaluateInfo = null;
			_themeChangedInfo = null;
			_addAliasInfo = null;
			_propertyInfos.Clear();
		}

		protected void UpdateMethod(string columnName, string expression)
		{
			UpdateMethodInfo?.Invoke(ExpressionEditors, new object[] { columnName, expression });
		}

		protected void AddAliasMethod(string columnName, string alias)
		{
			if (!string.IsNullOrEmpty(alias))
			{
				AddAliasMethodInfo?.Invoke(ExpressionEditors, new object[] { columnName, alias });
			}
		}

		/// <summary>
		/// The reflected Remove and Rename must return bool, because the result is unboxed
		/// directly; a missing method yields false.
		/// </summary>
		protected bool RemoveMethod(string columnName)
		{
			var method = RemoveMethodInfo;
			return method != null && (bool)method.Invoke(ExpressionEditors, new object[] { columnName });
		}

		protected bool RenameMethod(string oldName, string newName)
		{
			var method = RenameMethodInfo;
			return method != null && (bool)method.Invoke(ExpressionEditors, new object[] { oldName, newName });
		}

		protected object EvaluateMethod(string columnName)
		{
			return EvaluateMethodInfo?.Invoke(ExpressionEditors, new object[] { columnName });
		}

		internal void ThemeChanged(object theme)
		{
			if(IsExpressionSupported)
			{
				ThemeChangedMethodInfo?.Invoke(ExpressionEditors, new[] { theme });
			}
		}

		/// <summary>
		/// Only properties that exist are cached. A missing one is looked up again on each call
		/// until ClearInfos empties the cache.
		/// </summary>
		private PropertyInfo GetPropertyInfo(string propertyName)
		{
			if (_propertyInfos.ContainsKey(propertyName))
			{
				return _propertyInfos[propertyName];
			}
			var pi = ExpressionEditors?.GetType().GetProperty(propertyName);
			if (pi == null)
			{
				return null;
			}
			_propertyInfos.Add(propertyName, pi);
			return pi;
		}

		protected object GetProperty(string propertyName)
		{
			if (IsExpressionSupported)
			{
				return GetPropertyInfo(propertyName)?.GetValue(ExpressionEditors, null);
			}
			return null;
		}

		/// <summary>
		/// Values are compared as objects, by reference, and written only when they differ. A false
		/// result means expressions are unsupported, the property is missing, or nothing changed.
		/// </summary>
		protected bool SetProperty(string propertyName, object value)
		{
			if (!IsExpressionSupported)
			{
				return false;
			}
			var pi = GetPropertyInfo(propertyName);
			if (pi != null && pi.GetValue(ExpressionEditors, null) != value)
			{
				pi.SetValue(ExpressionEditors, value, null);
				return true;
			}
			return false;
		}

		protected virtual void OnUpdateSource() { }

		protected virtual void OnUpdateDataMember() { }

		/// <summary>
		/// Clearing ExpressionEditors goes through its setter, which also empties the reflection
		/// caches.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				ExpressionEditors = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	abstract class GridExpressionHelper : BaseExpressionHelper
	{
		/// <summary>
		/// Must be assigned by the subclass before expressions become supported. ClearCalcData,
		/// UpdateCalcData, GetCalcData and the single-argument Evaluate dereference it without a
		/// null check.
		/// </summary>
		protected UnboundData UnboundCalcData { get; set; }

		protected abstract void SetGridData(int row, string columnName, object value);

		protected abstract bool TryGetGridRowData(int row, out object value);

		protected abstract string GetColumnExpression(string column);

		protected abstract bool IsExpressionColumn(string column);

		protected abstract bool IsUnboundColumn(string column);
		/// <summary>
		/// Inserts one blank cached row per index from top to bot inclusive, each at its own
		/// position. For example, top 2 and bot 4 insert three rows at 2, 3 and 4, shifting later
		/// rows down.
		/// </summary>
		public void InsertRows(int top, int bot)
		{
			if (UnboundCalcData != null && !UnboundCalcData.IsEmpty && IsExpressionSupported)
			{
				for (var i = top; i <= bot; i++)
				{
					UnboundCalcData.InsertAt(i);
				}
			}
		}

		public void ClearCalcData()
		{
			if (IsExpressionSupported)
			{
				UnboundCalcData.Clear();
			}
		}

		public void UpdateCalcData(System.ComponentModel.ListChangedEventArgs e)
		{
			if (IsExpressionSupported)
			{
				UnboundCalcData.Update(e);
			}
		}

		public abstract void UpdateExpressions();

		public bool IsValidColumnName(string name)
		{
			return !string.IsNullOrEmpty(name);
		}

		/// <summary>
		/// Returns the cached value of an unbound cell as a string. A DBNull cell, as in rows newly
		/// added by UnboundData, is evaluated on the spot, and that result is returned without
		/// being stored.
		/// </summary>
		public object GetCalcData(int row, string columnName)
		{
			return IsExpressionSupported && !UnboundCalcData.IsEmpty && IsValidColumnName(columnName) ?
				UnboundCalcData[row, columnName] is DBNull ? Evaluate(row, columnName) : UnboundCalcData[row, columnName].ToString() :
				null;
		}

		/// <summary>
		/// Recomputes every column the collection lists for one grid row, skipping reserved names.
		/// Columns cached in UnboundCalcData receive the value in the table; all others are written
		/// into the grid through SetGridData.
		/// </summary>
		public void Evaluate(int gridRowIndex)
		{
			if (IsExpressionSupported)
			{
				if (GetProperty("Columns") is List<string> columns)
				{
					foreach (var column in columns)
					{
						if (ReservedNames == null || !ReservedNames.Contains(column))
						{
							if (UnboundCalcData.Contains(column))
							{
								UnboundCalcData[gridRowIndex, column] = Evaluate(gridRowIndex, column);
							}
							else
							{
								SetGridData(gridRowIndex, column, Evaluate(gridRowIndex, column));
							}
							OnEvaluated(gridRowIndex, column);
						}
					}
				}
			}
		}

		/// <summary>
		/// Order matters here: ItemContext must point at the row's data before Evaluate runs,
		/// because the collection evaluates against that context. Returns null when the row has no
		/// data.
		/// </summary>
		public object Evaluate(int gridRowIndex, string columnName)
		{
			if (IsExpressionSupported)
			{
				if (TryGetGridRowData(gridRowIndex, out var data))
				{
					SetProperty("ItemContext", data);
					return EvaluateMethod(columnName);
				}
			}
			return null;
		}

		/// <summary>
		/// The collection is attached lazily, and only for a column that carries an expression. An
		/// unbound column gets its own table column, or has its values reset if the column already
		/// exists. For any other column, the table is only resized to the row count. An empty name
		/// raises OnError(0).
		/// </summary>
		public void UpdateExpression(string columnName)
		{
			if (ExpressionEditors == null)
			{
				if (IsExpressionColumn(columnName))
				{
					AttachExpressionEditor();
				}
			}
			if (IsExpressionSupported)
			{
				if (IsValidColumnName(columnName))
				{
					var value = GetColumnExpression(columnName);
					if (IsUnboundColumn(columnName))
					{
						UnboundCalcData.Update(columnName, true);
					}
					else
					{
						UnboundCalcData.Update();
					}
					UpdateMethod(columnName, value);
					OnExpressionUpdated(columnName);
				}
				else
				{
					OnError(0);
				}
			}
		}

		protected virtual void OnEvaluated(int row, string columnName) { }

		protected virtual void OnExpressionUpdated(string columnName) { }

		protected virtual void OnError(int errorCode) { }

		/// <summary>
		/// An empty oldName treats newName as a new column, and an empty newName removes oldName.
		/// Otherwise the cached column is recreated empty under the new name and the rename is
		/// forwarded. For example, Rename("", "Total") runs UpdateExpression("Total").
		/// </summary>
		public bool Rename(string oldName, string newName)
		{
			if (ExpressionEditors == null)
			{
				if (IsExpressionColumn(newName))
				{
					AttachExpressionEditor();
				}
			}
			if (IsExpressionSupported)
			{
				if (IsValidColumnName(newName))
				{
					if (string.IsNullOrEmpty(oldName))
					{
						UpdateExpression(newName);
						return true;
					}
					else
					{
						UnboundCalcData.Rename(oldName, newName);
						return RenameMethod(oldName, newName);
					}
				}
				else
				{
					return Remove(oldName);
				}
			}
			return false;
		}

		public bool Remove(string name)
		{
			if (IsExpressionSupported)
			{
				UnboundCalcData?.Remove(name);
				return RemoveMethod(name);
			}
			return false;
		}

		/// <summary>
		/// An alias equal to the name, or an empty alias, is ignored.
		/// </summary>
		public void AddAlias(string name, string alias)
		{
			if (ExpressionEditors == null)
			{
				if (IsExpressionColumn(name))
				{
					AttachExpressionEditor();
				}
			}
			if (!IsExpressionSupported)
				return;
			if (!IsValidColumnName(name))
				return;
			if (name == alias)
				return;
			if (string.IsNullOrEmpty(alias))
				return;
			AddAliasMethod(name, alias);
		}

		/// <summary>
		/// A new source invalidates every cached result, so the table is cleared and all
		/// expressions are re-sent; a new data member gets the same treatment.
		/// </summary>
		protected override void OnUpdateSource()
		{
			UnboundCalcData?.Clear();
			UpdateExpressions();
		}

		protected override void OnUpdateDataMember()
		{
			UnboundCalcData?.Clear();
			UpdateExpressions();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				UnboundCalcData?.Dispose();
				UnboundCalcData = null;
			}
		}

	}
}
