using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Win.TrueDBGrid.Localization;

#if GRIDVIEW
namespace C1.Win.C1TrueDBGrid
#else
namespace C1.Win.TrueDBGrid
#endif
{
	#region Filter Classes

	internal class ValueFilter : IC1ColumnFilter
	{
		private ValueSet _showValues;

		public object[] ShowValues
		{
			get
			{
				if (_showValues != null)
				{
					List<object> lst = new List<object>();
					foreach (object obj in _showValues)
						lst.Add(obj);
					return lst.ToArray();
				}
				return null;
			}

			set
			{
				_showValues = null;
				if (value != null)
				{
					_showValues = new ValueSet();
					foreach (object obj in value)
						_showValues.Add(obj, true);
				}
			}
		}

		#region IC1ColumnFilter Members

		public bool IsActive
		{
			get
			{
				return (_showValues != null);
			}
		}

		public void Reset()
		{
			_showValues = null;
		}

		public bool Apply(object value)
		{
			return (_showValues == null || _showValues.Contains(value));
		}

		public IC1ColumnFilterEditor GetEditor()
		{
			return new ValueFilterEditor();
		}

		public void GetValues(List<object> list)
		{
			if (_showValues != null)
				_showValues.CopyCheckedToList(list);
		}

		public bool ValuesFilterActive
		{
			get
			{
				return IsActive;
			}
		}

		public bool ConditionFilterActive
		{
			get
			{
				return false;
			}
		}

		public string GetCondition(string fieldName, Type dataType)
		{
			return "";
		}

		#endregion
	}

	#endregion
}
