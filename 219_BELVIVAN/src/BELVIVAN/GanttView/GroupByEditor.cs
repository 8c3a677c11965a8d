/*
 * Provides a grid editor and view model for a Gantt view's grouping, where each row picks a group
 * type, an optional custom field name and a sort order. The view model turns the view's existing
 * group definition into GroupItem rows plus one blank row. The editor's handlers keep rows
 * consistent: picking a type sets ascending order and adds a fresh blank row when the last row is
 * used, while clearing the type resets order and field. On apply, rows with a type become group
 * objects in row order and go, with the maintain-hierarchy flag, to a GroupCommand.
 */
using BELVIVAN.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.GanttView;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Interaction logic for GroupByEditor.xaml
    /// </summary>
    public partial class GroupByEditor : UserControl, IThemeDialogContent
    {
        private GroupByEditor()
        {
            InitializeComponent();
        }

        internal GroupByEditor(RenvaLin ganttView) : this()
        {
            // Column 0 holds the group type, column 1 the custom field name and column 2 the sort
            // order; the data maps show each item's Name while storing its Value.
            GroupView.HeadersVisibility = GridHeadersVisibility.All;
            DataContext = new GroupByDialogViewModel(ganttView);
            GroupView.DefaultRowHeaderColumnWidth = new System.Windows.GridLength(70);
            GroupView.Columns[0].Header = C1Localizer.GetString("BELVIVAN.GanttView", "GroupByDialog", "Text_GroupType", "Group Type");
            GroupView.Columns[0].DataMap = new GridDataMap()
            {
                ItemsSource = GroupByCellFactory.CreateGroupTypeItems(),
                SelectedValuePath = "Value",
                DisplayMemberPath = "Name"
            };
            GroupView.Columns[1].Header = C1Localizer.GetString("BELVIVAN.GanttView", "GroupByDialog", "Text_FieldName", "Field Name");
            GroupView.Columns[2].Header = C1Localizer.GetString("BELVIVAN.GanttView", "GroupByDialog", "Text_Order", "Order");
            GroupView.Columns[2].DataMap = new GridDataMap()
            {
                ItemsSource = GroupByCellFactory.CreateOrderItems(),
                SelectedValuePath = "Value",
                DisplayMemberPath = "Name"
            };
            // Reacts only to edits of the type column.
            GroupView.CellEditEnded += (s, e) =>
            {
                GridCellRange range = e.CellRange;
                if (range.Column != 0)
                {
                    return;
                }

                object type = GroupView[range.Row, 0];
                BindingList<GroupItem> groupItemsSource = GroupView.ItemsSource as BindingList<GroupItem>;
                if (!type.Equals(GroupType.None))
                {
                    // Using the last row appends a new blank one, so an empty row stays available
                    // at the bottom.
                    if (range.Row.Equals(GroupView.Rows.Count - 1))
                    {
                        groupItemsSource.Add(new GroupItem());
                    }

                    // Any change to a real type resets the order to ascending, overwriting an
                    // earlier descending choice.
                    groupItemsSource[range.Row].IsAscend = AscDesc.Asc;
                    return;
                }
                
                // Setting the type back to None clears order and field name; the check skips the
                // writes when the order is already None.
                if (groupItemsSource[range.Row].IsAscend != AscDesc.None)
                {
                    groupItemsSource[range.Row].IsAscend = AscDesc.None;
                    groupItemsSource[range.Row].FieldName = "";
                }
            };

            GroupView.CellFactory = new GroupByCellFactory();
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            // A null theme leaves the resources unchanged.
            if (theme != null)
            {
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }

        private void GroupView_BeginningEdit(object sender, GridCellEditEventArgs e)
        {
            // The type and order columns are edited through their data maps. The field-name
            // column is edited only on rows of the custom-field type.
            if (e.CellRange.Column == 1 && !GroupType.CustomField.Equals(GroupView[e.CellRange.Row, 0]))
            {
                e.Cancel = true;
            }
        }
    }

    internal class GroupByDialogViewModel : GanttViewDialogViewModel
    {
        /// <summary>
        /// Maintain-hierarchy flag, read from the group definition and passed to the GroupCommand
        /// on apply.
        /// </summary>
        private bool isMaintain;

        private BindingList<GroupItem> group;

        public BindingList<GroupItem> GroupItemsSource
        {
            get { return group; }
        }

        public bool IsMaintain
        {
            get { return isMaintain; }
            set
            {
                if (isMaintain != value)
                {
                    isMaintain = value;
                    RaisePropertyChanged("IsMaintain");
                }
            }
        }

        public GroupByDialogViewModel(RenvaLin ganttView) : base(ganttView)
        {
            group = new BindingList<GroupItem>();
            // Each existing group becomes a row; a group class not listed maps to None, and apply
            // drops it. Only custom field groups supply a field name.
            foreach (C1.GanttView.BaseGroup baseGroup in ganttView.GroupDefinition.Items)
            {
                GroupType type = baseGroup is C1.GanttView.ConstraintTypeGroup ? GroupType.ConstraintType
                               : baseGroup is C1.GanttView.DurationGroup ? GroupType.Duration
                               : baseGroup is C1.GanttView.MilestonesGroup ? GroupType.Milestones
                               : baseGroup is C1.GanttView.ResourceGroup ? GroupType.Resource
                               : baseGroup is C1.GanttView.StatusGroup ? GroupType.Status
                               : baseGroup is C1.GanttView.TaskCompleteGroup ? GroupType.TaskComplete
                               : baseGroup is C1.GanttView.TaskModeGroup ? GroupType.TaskMode
                               : baseGroup is C1.GanttView.CustomFieldGroup ? GroupType.CustomField
                               : GroupType.None;

                (group).Add(new GroupItem(type, baseGroup.IsAscending, (baseGroup as C1.GanttView.CustomFieldGroup)?.FieldName));
            }

            (group).Add(new GroupItem());
            isMaintain = ganttView.GroupDefinition.MaintainHierarchy;
        }

        /// <summary>
        /// Maps a row back to a group object with its ascending flag; status groups take the
        /// progress line's status date, or today when none is set, and types without a case give
        /// null.
        /// </summary>
        private C1.GanttView.BaseGroup GetGroupModel(GroupItem item)
        {
            switch (item.Type)
            {
                case GroupType.ConstraintType:
                    return new C1.GanttView.ConstraintTypeGroup(item.IsAscendBool);
                case GroupType.Duration:
                    return new C1.GanttView.DurationGroup(item.IsAscendBool);
                case GroupType.Milestones:
                    return new C1.GanttView.MilestonesGroup(item.IsAscendBool);
                case GroupType.Resource:
                    return new C1.GanttView.ResourceGroup(item.IsAscendBool);
                case GroupType.Status:
                    return new C1.GanttView.StatusGroup((view.ProgressLine.StatusDate ?? DateTime.Today), item.IsAscendBool);
                case GroupType.TaskComplete:
                    return new C1.GanttView.TaskCompleteGroup(item.IsAscendBool);
                case GroupType.TaskMode:
                    return new C1.GanttView.TaskModeGroup(item.IsAscendBool);
                case GroupType.CustomField:
                    return new C1.GanttView.CustomFieldGroup(item.FieldName, item.IsAscendBool);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Rows are converted in grid order, skipping type None, which removes the trailing blank
        /// row and any cleared rows. Example: rows Duration, None, Resource and a blank row give
        /// two groups, Duration then Resource.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            List<C1.GanttView.BaseGroup> groups = new List<C1.GanttView.BaseGroup>();
            foreach (GroupItem item in group)
            {
                if (item.Type != GroupType.None)
                {
                    groups.Add(GetGroupModel(item));
                }
            }

            GroupCommand command = new GroupCommand(view);
            command.SaveNewGroupModels(groups, isMaintain);
            command.Execute();
            CloseCommand.Execute(dialog);
        }

        /// <summary>
        /// Closes one open combo box per call and refuses to close while one is open; the dialog
        /// closes on a call that finds none open.
        /// </summary>
        internal override bool CanBeClosed(UserControl dialog)
        {
            GroupByEditor options = dialog as GroupByEditor;
            foreach (BELVIVAN.Input.C1ComboBox comboBox in options.GetChildren<BELVIVAN.Input.C1ComboBox>().Where(comboBox => comboBox.IsDropDownOpen))
            {
                comboBox.IsDropDownOpen = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Updates the view's grouping check mark when the dialog closes, whether or not grouping
        /// changed.
        /// </summary>
        internal override void OnClose()
        {
            view.UpdateGroupCheckMark();
        }
    }

    /// <summary>
    /// Row model for the group grid; setters raise PropertyChanged only on real changes, which
    /// BindingList passes on to the grid as item changes.
    /// </summary>
    internal class GroupItem : INotifyPropertyChanged
    {
        private AscDesc isAscend;

        private GroupType type;

        private string fieldName;
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public AscDesc IsAscend
        {
            get { return isAscend; }
            set
            {
                if (isAscend != value)
                {
                    isAscend = value;
                    RaisePropertyChanged("IsAscend");
                }
            }
        }

        public string FieldName
        {
            get { return fieldName; }
            set
            {
                if (fieldName != value)
                {
                    fieldName = value;
                    RaisePropertyChanged("FieldName");
                }
            }
        }

        public GroupType Type
        {
            get { return type; }
            set
            {
                if (type != value)
                {
                    type = value;
                    RaisePropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Blank row state: no type, no order and an empty field name.
        /// </summary>
        public GroupItem()
        {
            type = GroupType.None;
            isAscend = AscDesc.None;
            fieldName = "";
        }

        /// <summary>
        /// Converts the library's boolean order into Asc or Desc and turns a null or empty field
        /// name into an empty string.
        /// </summary>
        public GroupItem(GroupType type, bool isAscend, string fieldName)
        {
            this.type = type;
            this.isAscend = isAscend ? AscDesc.Asc : AscDesc.Desc;
            this.fieldName = !string.IsNullOrEmpty(fieldName) ? fieldName : "";
        }

        /// <summary>
        /// Only Desc counts as descending; None maps to ascending, so a row with a type but no
        /// order groups ascending.
        /// </summary>
        public bool IsAscendBool
        {
            get 
            {
                return IsAscend != AscDesc.Desc;
            }
        }
    }
}
