/*
 * Joins a value filter and a condition filter for one column. A value passes only when both accept
 * it, and the column counts as active when either is. Reset clears both filters. Value listing and
 * condition text are delegated to the matching filter, and GetEditor returns a new
 * ColumnFilterEditor on every call.
 */
using System.Collections.Generic;

namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// ColumnFilter class.
	/// </summary>
	internal class ColumnFilter : IC1ColumnFilter
	{
		#region  Fields

		private ValueFilter _valueFilter = new ValueFilter();
		private ConditionFilter _conditionFilter = new ConditionFilter();
		#endregion

		#region Properties

		public ValueFilter ValueFilter
		{
			get { return _valueFilter; }
			internal set { _valueFilter = value; }
		}

		public ConditionFilter ConditionFilter
		{
			get { return _conditionFilter; }
			internal set { _conditionFilter = value; }
		}

		public bool IsActive
		{
			get
			{
				return _valueFilter.IsActive || _conditionFilter.IsActive;
			}
		}
		#endregion

		#region Methods

		public void Reset()
		{
			_valueFilter.Reset();
			_conditionFilter.Reset();
		}

		public bool Apply(object value)
		{
			// The && short-circuits, so the condition filter is not consulted for values the value
			// filter rejects.
			return _valueFilter.Apply(value) && _conditionFilter.Apply(value);
		}

		public IC1ColumnFilterEditor GetEditor()
		{
			return new ColumnFilterEditor();
		}

		public void GetValues(List<object> list)
		{
			_valueFilter.GetValues(list);
		}

		public bool ValuesFilterActive
		{
			get
			{
				return _valueFilter.IsActive;
			}
		}

		public bool ConditionFilterActive
		{
			get
			{
				return _conditionFilter.IsActive;
			}
		}

		public string GetCondition(string fieldName, System.Type dataType)
		{
			return _conditionFilter.GetCondition(fieldName, dataType);
		}
		#endregion
	}
}
