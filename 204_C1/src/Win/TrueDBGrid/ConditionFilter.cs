/*
 * Filters a column with up to two conditions joined by AND (the default) or OR. Apply tests a
 * value in memory, and GetCondition produces expression text for ConditionBuilder.AddColumn. A
 * condition whose operator is None is ignored; when the first is None, the second alone decides.
 * Only the condition part is reported active, never a value list.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.TrueDBGrid
{
	internal class ConditionFilter : IC1ColumnFilter
	{
		private Condition _cond1;
		private Condition _cond2;
        private bool _andConditions = true;
        public ConditionFilter()
		{
			_cond1 = new Condition(this);
			_cond2 = new Condition(this);
		}

		public Condition Condition1
		{
			get { return _cond1; }
		}

		public Condition Condition2
		{
			get { return _cond2; }
		}

		public bool AndConditions
		{
			get { return _andConditions; }
			set { _andConditions = value; }
		}

		/// <summary>
		/// A copy with its own two Condition objects, so editing the clone leaves the source as it is.
		/// </summary>
		public ConditionFilter Clone()
		{
			// The shallow copy brings over the AND/OR choice. Each condition is rebuilt with the
			// clone as its owner, copying only Operator, Parameter and ParameterText.
			ConditionFilter clone = (ConditionFilter)this.MemberwiseClone();
			clone._cond1 = new Condition(clone) { Operator = _cond1.Operator, Parameter = _cond1.Parameter, ParameterText = _cond1.ParameterText };
			clone._cond2 = new Condition(clone) { Operator = _cond2.Operator, Parameter = _cond2.Parameter, ParameterText = _cond2.ParameterText };
			return clone;
		}
		
		#region IC1ColumnFilter

		public bool IsActive
		{
			get { return Condition1.IsActive || Condition2.IsActive; }
		}

		public void Reset()
		{
			_cond1.Clear();
			_cond2.Clear();
			_andConditions = true;
		}

		public Boolean Apply(object value)
		{
			// With both operators set, both conditions are evaluated and then combined. When the
			// first is None, the second alone gives the result, even if it is None too.
			if (_cond1.Operator != ConditionOperator.None)
			{
				if (_cond2.Operator != ConditionOperator.None)
				{
					Boolean iscond1 = _cond1.Apply(value);
					Boolean iscond2 = _cond2.Apply(value);

					if (_andConditions)
						return iscond1 && iscond2;
					else
						return iscond1 || iscond2;
				}
				else
					return _cond1.Apply(value);
			}
			else
				return _cond2.Apply(value);
		}

		public IC1ColumnFilterEditor GetEditor()
		{
			return new ConditionFilterEditor();
		}

		public void GetValues(List<Object> list)
		{
			// not used
		}

		public Boolean ValuesFilterActive
		{
			get { return false; }
		}

		public Boolean ConditionFilterActive
		{
			get { return IsActive; }
		}

		/// <summary>
		/// Two set conditions are combined as "( c1 AND c2)" or "( c1 OR c2)". The parentheses keep
		/// the pair together when AddColumn joins it to other columns with " AND ".
		/// </summary>
		public String GetCondition(string fieldName, Type dataType)
		{
			if (_cond1.Operator != ConditionOperator.None)
			{
				if (_cond2.Operator != ConditionOperator.None)
				{
					String fieldCondition1 = _cond1.GetCondition(fieldName, dataType);
					String fieldCondition2 = _cond2.GetCondition(fieldName, dataType);

					String operatorCond = _andConditions ? " AND " : " OR ";
					return "( " + fieldCondition1 + operatorCond + fieldCondition2 + ")";
				}
				else
					return _cond1.GetCondition(fieldName, dataType);
			}
			else
				return _cond2.GetCondition(fieldName, dataType);
		}

		#endregion
	}
}
