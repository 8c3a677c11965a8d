/*
 * Holds a user-defined filter made of an ordered list of conditions, and decides a task's
 * visibility by folding each condition's result into a running boolean with that condition's And
 * or Or operator. Before filtering, Initialize looks up custom-field conditions in the view's
 * columns and sets their field types, so ApplyFilter sees typed conditions. Save and Load go
 * through the base class, which handles attributes (id, then name) before the child cFilter
 * elements. Conditions with no field or no test operator are skipped both when filtering and when
 * saving. Changing Name raises PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Represents an advanced filter.
	/// </summary>
	public class AdvancedFilter : BaseTaskFilter, INotifyPropertyChanged
	{
		private string _name = string.Empty;

		private List<ConditionTaskFilter> _conditions;

		private AdvancedFilterEditor _editor;

		/// <summary>
		/// Returns the advanced filter conditions.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<ConditionTaskFilter> Conditions
		{
			get
			{
				// Created on first access, so Conditions never returns null and callers can add to
				// it directly.
				if (_conditions == null)
					_conditions = new List<ConditionTaskFilter>();
				return _conditions;
			}
		}

		/// <summary>
		/// Gets or sets the specified name.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// PropertyChanged is raised only when the name actually changes.
				if (_name != value)
				{
					_name = value;
					RaisePropertyChanged("Name");
				}
			}
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate] 
		private bool ShouldSerializeName()
		{
			return !string.IsNullOrEmpty(_name);
		}

		internal override string NodeName
		{
			get
			{
				return "advanced";
			}
		}

		#region ** event

		/// <summary>
		/// Occurs when the value of a property is changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region ** event trigger

		/// <summary>
		/// Raises the PropertyChanged event. 
		/// </summary>
		/// <param name="e">A PropertyChangedEventArgs containing the event data.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged.Invoke(this, e);
			}
		}

		internal void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		/// <summary>
		/// Create a clone of AdvancedFilter object.
		/// </summary>
		/// <returns>Clone version of AdvancedFilter object.</returns>
		public override object Clone()
		{
			AdvancedFilter filter = new AdvancedFilter();
			filter.ID = ID;
			// Assigned to the field directly, so building the clone raises no PropertyChanged; the
			// cached editor and event subscribers are not copied.
			filter._name = _name;
			foreach (ConditionTaskFilter colFilter in Conditions)
			{
				filter.Conditions.Add(colFilter.Clone() as ConditionTaskFilter);
			}
			return filter;
		}

		/// <summary>
		/// Applies filter on specified task.
		/// </summary>
		/// <param name="task">The task which is applied filter on.</param>
		/// <returns>True if task is filtered, otherwise False.</returns>
		public override bool ApplyFilter(BaseTask task)
		{
			// With no usable conditions the result stays true, so every task passes. Because the
			// value starts at true, an Or condition cannot turn it false: for conditions [And
			// false, Or true] it goes true, false, true.
			bool isVisible = true;

			for (int i = 0; i < Conditions.Count; i++)
			{
				ConditionTaskFilter condition = Conditions[i];
				// Conditions without a field or operator are ignored rather than treated as
				// failing.
				if (condition.FilterField != FilterField.None && condition.TestOperator != null)
				{
					bool flag = condition.TestCondition(task, null);
					if (condition.CombinationOperator == CombinationOperator.And)
						isVisible &= flag;
					else
						isVisible |= flag;
				}
			}
			return isVisible;
		}

		internal override ITaskFilterEditor GetEditor()
		{
			// The editor is created once per filter and reused on later calls.
			if (_editor == null)
				_editor = new AdvancedFilterEditor();
			return _editor;
		}

		internal override void Initialize(RenvaLin ganttView)
		{
			ColumnCollection columns = ganttView.Columns;
			foreach (ConditionTaskFilter condition in Conditions)
			{
				// If no custom column has this name, the condition keeps whatever field type it
				// already had.
				if (condition.FilterField == FilterField.Custom && !string.IsNullOrEmpty(condition.FilterFieldName))
				{
					CustomFieldColumn customField = columns.FindCustomFieldColumnByName(condition.FilterFieldName);
					if (customField != null)
						condition.FilterFieldType = customField.DataType;
				}
			}
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlUtil.Write(writer, "name", Name, string.Empty);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			// Assigned through the property, so a changed name raises PropertyChanged.
			Name = XmlUtil.Read(node, "name", string.Empty);
		}

		internal override void SaveElements(XmlWriter writer)
		{
			foreach (ConditionTaskFilter item in Conditions)
			{
				// Incomplete conditions are not written, so they disappear after a save and load.
				if (item.FilterField != FilterField.None && item.TestOperator != null)
					item.Save(writer, "cFilter");
			}
		}

		internal override void LoadElements(XmlNode node)
		{
			List<ConditionTaskFilter> conditions = Conditions;
			// Existing conditions are replaced, not merged, by the loaded cFilter elements; other
			// child nodes are ignored.
			conditions.Clear();
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == "cFilter")
				{
					ConditionTaskFilter condition = new ConditionTaskFilter();
					condition.Load(child);
					conditions.Add(condition);
				}
			}
		}

		internal void UpdateFilterAction(string name, ICollection<ConditionTaskFilter> conditions)
		{
			Name = name;

			List<ConditionTaskFilter> myCons = Conditions;
			myCons.Clear();
			foreach (ConditionTaskFilter o in conditions)
			{
				// The caller's condition objects are stored as they are, not cloned, so later
				// changes to them affect this filter.
				myCons.Add(o);
			}
		}
	}
}
