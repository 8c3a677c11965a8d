/*
 * Filters tasks by a user-defined list of field conditions folded together left to right, and
 * carries a name that raises PropertyChanged when it changes. Before use, Initialize copies each
 * custom-field column's data type onto its conditions, and ApplyFilter then tests every active
 * condition against a task. A condition is active when its field is not NoFilter and it has a test
 * operator. Only active conditions are evaluated and saved, so inactive ones are gone after a save
 * and load. The base Save and Load drive the hooks here, writing the name as an attribute and each
 * condition as a cFilter child.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BELVIVAN.Localization;
using System.Xml;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    public class AdvancedFilter : BaseTaskFilter, INotifyPropertyChanged
    {
        string _name = string.Empty;
        /// <summary>
        /// Created on the first read of Conditions, so that property never returns null.
        /// </summary>
        List<ConditionTaskFilter> _conditions;
        /// <summary>
        /// Built once by GetEditor and reused for every later call on this filter.
        /// </summary>
        AdvancedFilterEditor _editor;
        #region public

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<ConditionTaskFilter> Conditions
        {
            get
            {
                if (_conditions == null)
                {
                    _conditions = new List<ConditionTaskFilter>();
                }
                return _conditions;
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Follows the designer ShouldSerialize naming pattern: the name is persisted only when it
        /// is non-empty.
        /// </summary>
        bool ShouldSerializeName()
        {
            return !string.IsNullOrEmpty(_name);
        }

        #endregion

        #region internal

        internal override string NodeName
        {
            get { return "advanced"; }
        }

        #endregion

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        internal void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region ICloneable

        public override object Clone()
        {
            // The ID and name fields are copied directly, so the clone raises no PropertyChanged.
            // Each condition is cloned in turn, so edits to the copy's conditions leave this
            // filter's conditions alone.
            AdvancedFilter filter = new AdvancedFilter();
            filter.ID = this.ID;
            filter._name = this._name;
            foreach (ConditionTaskFilter condition in Conditions)
            {
                filter.Conditions.Add(condition.Clone() as ConditionTaskFilter);
            }
            return filter;
        }

        #endregion

        #region Methods

        public override bool ApplyFilter(BaseTask task)
        {
            // Starts at true and folds in each active condition by its own operator. Example: A
            // true with And, B false with Or, C false with And gives true, then true, then false.
            // An Or condition can keep or set the result but never clear it.
            bool result = true;
            for (int i = 0; i < _conditions.Count; i++)
            {
                ConditionTaskFilter condition = _conditions[i];
                // Inactive conditions, with no field chosen or no operator, are skipped and
                // neither pass nor fail the task.
                if (condition.FilterField == FilterField.NoFilter || condition.TestOperator == null)
                {
                    continue;
                }
                bool conditionResult = condition.TestCondition(task, null);
                if (condition.CombinationOperator == CombinationOperator.And)
                    result &= conditionResult;
                else
                    result |= conditionResult;
            }
            return result;
        }

        internal override ITaskFilterEditor GetEditor()
        {
            if (_editor == null)
            {
                _editor = new AdvancedFilterEditor();
            }

            return _editor;
        }

        /// <summary>
        /// A condition on a custom field takes its type from the column found under its field name.
        /// When no column matches, the condition keeps the type it had.
        /// </summary>
        internal override void Initialize(RenvaLin ganttView)
        {
            ColumnCollection columns = ganttView.Columns;
            foreach (ConditionTaskFilter condition in this.Conditions)
            {
                if (condition.FilterField == FilterField.Custom &&
                    !string.IsNullOrEmpty(condition.FilterFieldName))
                {
                    CustomFieldColumn column = columns.FindCustomFieldColumnByName(condition.FilterFieldName);
                    if (column != null)
                    {
                        condition.FilterFieldType = column.DataType;
                    }
                }
            }
        }

        #endregion

        #region serialization

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            // The empty string is the default passed for the name, matching ShouldSerializeName.
            XmlUtil.Write(writer, "name", this.Name, String.Empty);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            this.Name = XmlUtil.Read(node, "name", String.Empty);
        }

        internal override void SaveElements(XmlWriter writer)
        {
            foreach (ConditionTaskFilter condition in Conditions)
            {
                // Uses the same activity test as ApplyFilter, so only conditions that can affect
                // filtering are written.
                if (condition.FilterField != FilterField.NoFilter && condition.TestOperator != null)
                {
                    condition.Save(writer, "cFilter");
                }
            }
        }

        internal override void LoadElements(XmlNode node)
        {
            List<ConditionTaskFilter> conditions = Conditions;
            // Replaces the existing conditions rather than appending to them. Only element
            // children named cFilter are read, and any other nodes are ignored.
            conditions.Clear();
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element && childNode.Name == "cFilter")
                {
                    ConditionTaskFilter conditionTaskFilter = new ConditionTaskFilter();
                    conditionTaskFilter.Load(childNode);
                    conditions.Add(conditionTaskFilter);
                }
            }
        }

        #endregion

        internal void UpdateFilterAction(String name, ICollection<ConditionTaskFilter> conditions)
        {
            // Goes through the Name setter, so listeners hear of a rename. After the old
            // conditions are cleared, the given condition objects themselves are stored, not
            // copies.
            Name = name;
            List<ConditionTaskFilter> filterConditions = Conditions;
            filterConditions.Clear();
            foreach (ConditionTaskFilter condition in conditions)
            {
                filterConditions.Add(condition);
            }
        }
    }
}
