/*
 * Hosts a dialog for building a sort of up to three levels over tasks. Its view model keeps three
 * PropertyComparerInfo slots seeded from the view's current TaskComparer and offers a fresh list
 * of sortable Task properties and custom field columns for the pickers. On apply it adds the slots
 * to a new TaskComparer in order, stopping at the first empty slot, then runs SortCommand and
 * closes. Reset swaps all three slots for empty ascending entries and notifies the bindings. A
 * close request first collapses any open combo box dropdown.
 */
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.Input;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Dialog used to define a custom sort.
    /// </summary>
    public partial class SortOptions : UserControl, IThemeDialogContent
    {
        private SortOptions()
        {
            this.InitializeComponent();
        }

        internal SortOptions(RenvaLin ganttView)
            : this()
        {
            // Unlike the filter editors, the view model is created at construction, not on Loaded.
            this.DataContext = new SortDialogViewModel(ganttView);
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            if (theme != null)
                this.Root.Resources.MergedDictionaries.Add(theme);
        }
    }

    internal class SortDialogViewModel : GanttViewDialogViewModel
    {
        private GanttViewCommand reset;
        /// <summary>
        /// Primary, secondary and tertiary sort keys; a null PropertyDescriptor marks a slot as
        /// unused.
        /// </summary>
        private PropertyComparerInfo fristComparerInfo;
        private PropertyComparerInfo secondComparerInfo;
        private PropertyComparerInfo thridComparerInfo;

        public GanttViewCommand ResetCommand
        {
            get
            {
                return this.reset;
            }
        }

        public List<GanttViewEnumItem> SortPropertyData
        {
            get
            {
                // The list is rebuilt on every read, so custom field columns added to the view
                // since the last read are included, and each read returns new item instances.
                return this.CreateSortingPropertyList();
            }
        }

        public PropertyComparerInfo FristCompareInfo
        {
            get
            {
                return this.fristComparerInfo;
            }
        }

        public PropertyComparerInfo SecondCompareInfo
        {
            get
            {
                return this.secondComparerInfo;
            }
        }

        public PropertyComparerInfo ThridCompareInfo
        {
            get
            {
                return this.thridComparerInfo;
            }
        }

        public SortDialogViewModel(RenvaLin ganttView)
            : base(ganttView)
        {
            // Every slot starts out empty and ascending, so a slot that the current comparer does
            // not fill is still non-null for binding.
            this.fristComparerInfo = new PropertyComparerInfo(null, System.ComponentModel.ListSortDirection.Ascending);
            this.secondComparerInfo = new PropertyComparerInfo(null, System.ComponentModel.ListSortDirection.Ascending);
            this.thridComparerInfo = new PropertyComparerInfo(null, System.ComponentModel.ListSortDirection.Ascending);
            // If the current comparer is not a TaskComparer, all three slots stay empty.
            TaskComparer currentComparer = ganttView.CurrentComparer as TaskComparer;
            if (currentComparer != null)
            {
                List<PropertyComparerInfo> compareInfoList = currentComparer.Properties;
                // A comparer with more than three properties fills only the first three slots;
                // SetComparerInfo ignores index 3 and above.
                for (int i = 0; i < compareInfoList.Count; i++)
                    SetComparerInfo(compareInfoList[i], i);
            }

            this.reset = new GanttViewCommand(ExcuteResetCommand);
        }

        internal override void ExcuteApplyCommand(object dialog)
        {
            // Levels chain, and each one counts only if the level before it is set. For example,
            // first=Start, second=none, third=Duration sorts by Start alone.
            if (this.fristComparerInfo.PropertyDescriptor != null)
            {
                var taskComparer = new TaskComparer();
                taskComparer.AddPropertyComparerInfo(this.fristComparerInfo.PropertyDescriptor, this.fristComparerInfo.Direction);

                if (this.secondComparerInfo.PropertyDescriptor != null)
                {
                    taskComparer.AddPropertyComparerInfo(this.secondComparerInfo.PropertyDescriptor, this.secondComparerInfo.Direction);

                    if (this.thridComparerInfo.PropertyDescriptor != null)
                        taskComparer.AddPropertyComparerInfo(this.thridComparerInfo.PropertyDescriptor, this.thridComparerInfo.Direction);
                }

                new SortCommand(this.view, taskComparer).Execute();

                // The dialog closes only when a sort was applied; with no first property the
                // message box appears and the dialog stays open.
                this.CloseCommand.Execute(dialog);
            }
            else
                MessageBox.Show(Strings.SortDialog.Error_FirstPropertyDescriptorIsNull, "RenvaLin", MessageBoxButton.OK);
        }

        internal override bool CanBeClosed(UserControl dialog)
        {
            // The first open dropdown is closed and false is returned, so the actual close needs a
            // second request.
            IEnumerable<C1ComboBox> comList = (dialog as SortOptions).GetChildren<C1ComboBox>().Where<C1ComboBox>(comboBox => comboBox.IsDropDownOpen == true);
            foreach (C1ComboBox comboBox in comList)
            {
                comboBox.IsDropDownOpen = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps positions 0, 1 and 2 to the three slots; any other index is dropped.
        /// </summary>
        private void SetComparerInfo(PropertyComparerInfo comparerInfo, int index)
        {
            switch (index)
            {
                case 0:
                    this.fristComparerInfo = comparerInfo;
                    break;
                case 1:
                    this.secondComparerInfo = comparerInfo;
                    break;
                case 2:
                    this.thridComparerInfo = comparerInfo;
                    break;

                default: break;
            }
        }

        private void ExcuteResetCommand()
        {
            this.fristComparerInfo = this.secondComparerInfo = this.thridComparerInfo = null;
            // New instances, not edits to the old ones, so the property-changed events below make
            // the bound pickers rebind to the cleared slots.
            this.fristComparerInfo = new PropertyComparerInfo(null, System.ComponentModel.ListSortDirection.Ascending);
            this.secondComparerInfo = new PropertyComparerInfo(null, System.ComponentModel.ListSortDirection.Ascending);
            this.thridComparerInfo = new PropertyComparerInfo(null, System.ComponentModel.ListSortDirection.Ascending);

            this.RaisePropertyChanged("FristCompareInfo");
            this.RaisePropertyChanged("SecondCompareInfo");
            this.RaisePropertyChanged("ThridCompareInfo");
        }

        private List<GanttViewEnumItem> CreateSortingPropertyList()
        {
            // PropertyDescriptorCollection.Find is called with ignoreCase true and returns null
            // when Task has no such property, which gives that entry the same null Value as the
            // none entry.
            var taskDescriptors = System.ComponentModel.TypeDescriptor.GetProperties(typeof(Task));
            List<GanttViewEnumItem> sortingPropertyList = new List<GanttViewEnumItem>();
            // The none entry's null Value matches the null PropertyDescriptor that marks an unused
            // slot.
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_None, Value = null });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_TaskName, Value = taskDescriptors.Find("Name", true) });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_TaskMode, Value = taskDescriptors.Find("Mode", true) });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_Duration, Value = taskDescriptors.Find("Duration", true) });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_DurationUnits, Value = taskDescriptors.Find("DurationUnits", true) });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_Start, Value = taskDescriptors.Find("Start", true) });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_Finish, Value = taskDescriptors.Find("Finish", true) });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_PercentComplete, Value = taskDescriptors.Find("PercentComplete", true) });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_ConstraintType, Value = taskDescriptors.Find("ConstraintType", true) });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_ConstraintDate, Value = taskDescriptors.Find("ConstraintDate", true) });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_ResourceNames, Value = taskDescriptors.Find("ResourceNames", true) });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_OutlineLevel, Value = taskDescriptors.Find("OutlineLevel", true) });
            sortingPropertyList.Add(new GanttViewEnumItem { Name = Strings.EnumNames.TaskProperty_Deadline, Value = taskDescriptors.Find("Deadline", true) });

            // A custom field column is listed only when both its Name and Caption are non-empty,
            // and it is shown under its Name.
            foreach (BaseColumn column in this.view.Columns)
                if (column is CustomFieldColumn)
                {
                    CustomFieldColumn cf = column as CustomFieldColumn;
                    if (!string.IsNullOrEmpty(cf.Name) && !string.IsNullOrEmpty(cf.Caption))
                        sortingPropertyList.Add(new GanttViewEnumItem { Name = cf.Name, Value = cf.PropertyDescriptor });
                }

            return sortingPropertyList;
        }
    }
}
