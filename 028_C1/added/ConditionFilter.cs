// The condition filter of a column (two conditions joined by And/Or) and its editor; the column
// filter, its editor and the filter XML read and write them. No part holds them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.FlexGrid
{
	public class ConditionFilter : BaseFilter
	{
		public ConditionFilter()
		{
			Condition1 = new Condition();
			Condition2 = new Condition();
			AndConditions = true;
		}

		/// <summary>First condition.</summary>
		public Condition Condition1 { get; private set; }
		/// <summary>Second condition.</summary>
		public Condition Condition2 { get; private set; }
		/// <summary>True: both active conditions must hold; false: either.</summary>
		[DefaultValue(true)]
		public bool AndConditions { get; set; }

		public override bool IsActive => Condition1.IsActive || Condition2.IsActive;

		public override void Reset()
		{
			Condition1.Clear();
			Condition2.Clear();
			AndConditions = true;
		}

		public override bool Apply(object value)
		{
			if (!IsActive)
				return true;
			if (!Condition2.IsActive)
				return Condition1.Apply(value);
			if (!Condition1.IsActive)
				return Condition2.Apply(value);
			return AndConditions
				? Condition1.Apply(value) && Condition2.Apply(value)
				: Condition1.Apply(value) || Condition2.Apply(value);
		}

		public override IC1ColumnFilterEditor GetEditor()
		{
			return new ConditionFilterEditor();
		}

		public override void ReadXmlDefinition(XmlReader xr)
		{
			ReadXmlDefinition(xr, GetDataType(xr));
		}

		internal void ReadXmlDefinition(XmlReader xr, Type dataType)
		{
			var and = xr.GetAttribute("AndConditions");
			AndConditions = and == null || bool.Parse(and);
			Condition c = Condition1;
			while (xr.Read())
			{
				if (xr.NodeType == XmlNodeType.Element && xr.Name == "Condition")
				{
					c.Operator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), xr.GetAttribute("Operator"));
					c.Parameter = DecodeXmlValue(xr.GetAttribute("Parameter"), dataType);
					c = Condition2;
				}
			}
		}

		public override void WriteXmlDefinition(XmlWriter xw)
		{
			if (!IsActive)
				return;
			xw.WriteStartElement("ConditionFilter");
			xw.WriteAttributeString("AndConditions", AndConditions.ToString());
			foreach (var c in new[] { Condition1, Condition2 })
			{
				xw.WriteStartElement("Condition");
				xw.WriteAttributeString("Operator", c.Operator.ToString());
				xw.WriteAttributeString("Parameter", EncodeXmlValue(c.Parameter));
				xw.WriteEndElement();
			}
			xw.WriteEndElement();
		}

		/// <summary>One comparison of a cell value with a parameter.</summary>
		public class Condition
		{
			[DefaultValue(ConditionOperator.None)]
			public ConditionOperator Operator { get; set; }
			[DefaultValue(null)]
			public object Parameter { get; set; }

			public bool IsActive => Operator != ConditionOperator.None;

			public void Clear()
			{
				Operator = ConditionOperator.None;
				Parameter = null;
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
						{
							string s = value == null || value == DBNull.Value ? string.Empty : value.ToString();
							string p = Parameter == null ? string.Empty : Parameter.ToString();
							var ci = CultureInfo.CurrentCulture.CompareInfo;
							switch (Operator)
							{
								case ConditionOperator.Contains: return ci.IndexOf(s, p, CompareOptions.IgnoreCase) >= 0;
								case ConditionOperator.DoesNotContain: return ci.IndexOf(s, p, CompareOptions.IgnoreCase) < 0;
								case ConditionOperator.BeginsWith: return ci.IsPrefix(s, p, CompareOptions.IgnoreCase);
								default: return ci.IsSuffix(s, p, CompareOptions.IgnoreCase);
							}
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
					case ConditionOperator.LessThanOrEqualTo: return cmp <= 0;
				}
				return true;
			}

			// Values are compared as their own type where the parameter converts to it, else as text.
			private static int Compare(object value, object parameter)
			{
				bool vNull = value == null || value == DBNull.Value;
				bool pNull = parameter == null || parameter == DBNull.Value || parameter as string == string.Empty;
				if (vNull || pNull)
					return vNull == pNull ? 0 : (vNull ? -1 : 1);
				if (value is IComparable cv)
				{
					try
					{
						object p = parameter.GetType() == value.GetType() ? parameter : Convert.ChangeType(parameter, value.GetType(), CultureInfo.CurrentCulture);
						return cv.CompareTo(p);
					}
					catch (Exception) { }
				}
				return string.Compare(value.ToString(), parameter.ToString(), StringComparison.CurrentCultureIgnoreCase);
			}
		}
	}

	/// <summary>Edits a condition filter: an operator and a value for each of its two conditions.</summary>
	public class ConditionFilterEditor : UserControl, IC1ColumnFilterEditor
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
			foreach (var cb in new[] { _op1, _op2 })
				cb.Items.AddRange(Array.ConvertAll((ConditionOperator[])Enum.GetValues(typeof(ConditionOperator)), o => (object)o));
			Controls.AddRange(new Control[] { _val2, _op2, _or, _and, _val1, _op1 });
		}

		public ConditionOperator ConditionOperator1 => _op1.SelectedItem is ConditionOperator o ? o : ConditionOperator.None;
		public ConditionOperator ConditionOperator2 => _op2.SelectedItem is ConditionOperator o ? o : ConditionOperator.None;

		/// <summary>Sets the first operator; -1 stands for "between" (>= first value and <= second).</summary>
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

		void IC1ColumnFilterEditor.Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter)
		{
			_filter = filter as ConditionFilter;
			_op1.SelectedItem = _filter.Condition1.Operator;
			_val1.Text = _filter.Condition1.Parameter?.ToString() ?? string.Empty;
			_op2.SelectedItem = _filter.Condition2.Operator;
			_val2.Text = _filter.Condition2.Parameter?.ToString() ?? string.Empty;
			_and.Checked = _filter.AndConditions;
			_or.Checked = !_filter.AndConditions;
		}

		void IC1ColumnFilterEditor.ApplyChanges()
		{
			_filter.Condition1.Operator = ConditionOperator1;
			_filter.Condition1.Parameter = _val1.Text;
			_filter.Condition2.Operator = ConditionOperator2;
			_filter.Condition2.Parameter = _val2.Text;
			_filter.AndConditions = _and.Checked;
		}

		bool IC1ColumnFilterEditor.KeepFormOpen => false;
	}

	/// <summary>Operator item of the filter editor's menu; Highlighted marks the item in use.</summary>
	internal class ColumnFilterMenuItem : ToolStripMenuItem
	{
		private bool _highlighted;

		public bool Highlighted
		{
			get { return _highlighted; }
			set
			{
				_highlighted = value;
				Font = new Font(Font, value ? FontStyle.Bold : FontStyle.Regular);
			}
		}
	}
}
