// One condition of a column's ConditionFilter, and the editor the filter form shows for it; no part of this
// assembly holds them. Members are the ones ConditionFilter, GridFilterHandler and ColumnFilterEditor call.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid
{
	/// <summary>A comparison of a cell value with a parameter (Operator None means "no condition").</summary>
	internal class Condition
	{
		private readonly ConditionFilter _owner;

		internal Condition(ConditionFilter owner)
		{
			_owner = owner;
		}

		public ConditionOperator Operator { get; set; }

		/// <summary>The value compared with.</summary>
		public object Parameter { get; set; }

		/// <summary>The parameter as the user typed it (null: the parameter's own text).</summary>
		public string ParameterText { get; set; }

		public bool IsActive { get { return Operator != ConditionOperator.None; } }

		public void Clear()
		{
			Operator = ConditionOperator.None;
			Parameter = null;
			ParameterText = null;
		}

		public bool Apply(object value)
		{
			switch (Operator)
			{
				case ConditionOperator.None:
					return true;
				case ConditionOperator.Contains:
				case ConditionOperator.DoesNotContain:
				case ConditionOperator.BeginsWith:
				case ConditionOperator.EndsWith:
					string s = value == null || value == DBNull.Value ? string.Empty : value.ToString();
					string p = Parameter == null ? string.Empty : Parameter.ToString();
					CompareInfo ci = CultureInfo.CurrentCulture.CompareInfo;
					switch (Operator)
					{
						case ConditionOperator.Contains: return ci.IndexOf(s, p, CompareOptions.IgnoreCase) >= 0;
						case ConditionOperator.DoesNotContain: return ci.IndexOf(s, p, CompareOptions.IgnoreCase) < 0;
						case ConditionOperator.BeginsWith: return ci.IsPrefix(s, p, CompareOptions.IgnoreCase);
						default: return ci.IsSuffix(s, p, CompareOptions.IgnoreCase);
					}
			}
			int cmp = Compare(value, Parameter);
			switch (Operator)
			{
				case ConditionOperator.Equals: return cmp == 0;
				case ConditionOperator.NotEquals: return cmp != 0;
				case ConditionOperator.GreaterThan: return cmp > 0;
				case ConditionOperator.LessThan: return cmp < 0;
				case ConditionOperator.GreaterThanOrEqualTo: return cmp >= 0;
				default: return cmp <= 0;
			}
		}

		// Values are compared as their own type where the parameter converts to it, else as text.
		private static int Compare(object value, object parameter)
		{
			bool vNull = value == null || value == DBNull.Value;
			bool pNull = parameter == null || parameter == DBNull.Value || parameter as string == string.Empty;
			if (vNull || pNull)
				return vNull == pNull ? 0 : (vNull ? -1 : 1);
			IComparable cv = value as IComparable;
			if (cv != null)
			{
				try
				{
					object p = parameter.GetType() == value.GetType() ? parameter : Convert.ChangeType(parameter, value.GetType(), CultureInfo.CurrentCulture);
					return cv.CompareTo(p);
				}
				catch (FormatException) { }
				catch (InvalidCastException) { }
				catch (OverflowException) { }
			}
			return string.Compare(value.ToString(), parameter.ToString(), StringComparison.CurrentCultureIgnoreCase);
		}

		/// <summary>The condition as a filter expression (DataView RowFilter syntax) on the field <paramref name="fieldName"/>.</summary>
		public string GetCondition(string fieldName, Type dataType)
		{
			if (!IsActive)
				return string.Empty;
			string field = "[" + fieldName.Replace("]", "\\]") + "]";
			string text = Parameter == null ? string.Empty : Convert.ToString(Parameter, CultureInfo.InvariantCulture);
			switch (Operator)
			{
				case ConditionOperator.Contains:
					return field + " LIKE '*" + ConditionBuilder.FixFilter(text, "*%", true) + "*'";
				case ConditionOperator.DoesNotContain:
					return field + " NOT LIKE '*" + ConditionBuilder.FixFilter(text, "*%", true) + "*'";
				case ConditionOperator.BeginsWith:
					return field + " LIKE '" + ConditionBuilder.FixFilter(text, "*%", true) + "*'";
				case ConditionOperator.EndsWith:
					return field + " LIKE '*" + ConditionBuilder.FixFilter(text, "*%", true) + "'";
			}
			string op;
			switch (Operator)
			{
				case ConditionOperator.Equals: op = " = "; break;
				case ConditionOperator.NotEquals: op = " <> "; break;
				case ConditionOperator.GreaterThan: op = " > "; break;
				case ConditionOperator.LessThan: op = " < "; break;
				case ConditionOperator.GreaterThanOrEqualTo: op = " >= "; break;
				default: op = " <= "; break;
			}
			if (Parameter == null || Parameter == DBNull.Value || Parameter as string == string.Empty)
				return Operator == ConditionOperator.NotEquals ? field + " IS NOT NULL" : field + " IS NULL";
			return field + op + Literal(Parameter, dataType);
		}

		private static string Literal(object value, Type dataType)
		{
			Type t = Nullable.GetUnderlyingType(dataType) ?? dataType ?? typeof(string);
			try
			{
				if (t == typeof(DateTime))
				{
					DateTime d = value is DateTime ? (DateTime)value : Convert.ToDateTime(value, CultureInfo.CurrentCulture);
					return "#" + d.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
				}
				if (t == typeof(bool))
					return Convert.ToBoolean(value, CultureInfo.CurrentCulture) ? "true" : "false";
				if (t.IsPrimitive || t == typeof(decimal))
				{
					object n = value.GetType() == t ? value : Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
					return Convert.ToString(n, CultureInfo.InvariantCulture);
				}
			}
			catch (FormatException) { }
			catch (InvalidCastException) { }
			catch (OverflowException) { }
			return "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
		}
	}

	/// <summary>Edits a condition filter: an operator and a value for each of its two conditions.</summary>
	internal class ConditionFilterEditor : UserControl, IC1ColumnFilterEditor
	{
		private ConditionFilter _filter;
		private readonly ComboBox _op1 = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
		private readonly TextBox _val1 = new TextBox { Dock = DockStyle.Top };
		private readonly RadioButton _and = new RadioButton { Text = "And", Checked = true, Dock = DockStyle.Top };
		private readonly RadioButton _or = new RadioButton { Text = "Or", Dock = DockStyle.Top };
		private readonly ComboBox _op2 = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
		private readonly TextBox _val2 = new TextBox { Dock = DockStyle.Top };

		public ConditionFilterEditor()
		{
			foreach (ComboBox cb in new[] { _op1, _op2 })
				foreach (ConditionOperator o in Enum.GetValues(typeof(ConditionOperator)))
					cb.Items.Add(o);
			Controls.AddRange(new Control[] { _val2, _op2, _or, _and, _val1, _op1 });
		}

		private ConditionOperator Operator1 { get { return _op1.SelectedItem is ConditionOperator ? (ConditionOperator)_op1.SelectedItem : ConditionOperator.None; } }
		private ConditionOperator Operator2 { get { return _op2.SelectedItem is ConditionOperator ? (ConditionOperator)_op2.SelectedItem : ConditionOperator.None; } }

		/// <summary>Sets the first operator (the filter menu's choice); -1 stands for "between"
		/// (greater than or equal to the first value and less than or equal to the second).</summary>
		public void ApplyOperator(ConditionOperator op)
		{
			if ((int)op == -1)
			{
				_op1.SelectedItem = ConditionOperator.GreaterThanOrEqualTo;
				_op2.SelectedItem = ConditionOperator.LessThanOrEqualTo;
				_and.Checked = true;
			}
			else
			{
				_op1.SelectedItem = op;
				_op2.SelectedItem = ConditionOperator.None;
			}
		}

		void IC1ColumnFilterEditor.Initialize(IGridBase grid, int columnIndex, IC1ColumnFilter filter)
		{
			_filter = filter as ConditionFilter;
			if (_filter == null)
				return;
			_op1.SelectedItem = _filter.Condition1.Operator;
			_val1.Text = _filter.Condition1.ParameterText ?? Convert.ToString(_filter.Condition1.Parameter) ?? string.Empty;
			_op2.SelectedItem = _filter.Condition2.Operator;
			_val2.Text = _filter.Condition2.ParameterText ?? Convert.ToString(_filter.Condition2.Parameter) ?? string.Empty;
			_and.Checked = _filter.AndConditions;
			_or.Checked = !_filter.AndConditions;
		}

		void IC1ColumnFilterEditor.ApplyChanges()
		{
			if (_filter == null)
				return;
			_filter.Condition1.Operator = Operator1;
			_filter.Condition1.Parameter = _val1.Text;
			_filter.Condition1.ParameterText = _val1.Text;
			_filter.Condition2.Operator = Operator2;
			_filter.Condition2.Parameter = _val2.Text;
			_filter.Condition2.ParameterText = _val2.Text;
			_filter.AndConditions = _and.Checked;
		}

		bool IC1ColumnFilterEditor.KeepFormOpen { get { return false; } }
	}
}
