/*
 * Edits one advanced task filter as a bindable list of condition rows, checks them, and writes
 * them back to the Gantt view's filter definition. The constructor picks or creates the filter,
 * and InitializeViewModel copies its conditions into a working list with one blank row at the end.
 * The grid edits that copy. Save and Apply both run VerityFilters first, which fills
 * verityConditions, and then pass that list to the filter or to the view's commands. The
 * ListChanged handler, added at setup and removed in OnClose, keeps IsSaveEnable in step with the
 * row count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.DateTimeEditors;
using BELVIVAN.Input;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    internal class AdvancedFilterDialogViewModel : GanttViewDialogViewModel
    {
        #region fileds
        private AdvancedFilter filter;
        private GanttViewCommand clear;
        private GanttViewCommand delete;
        private GanttViewCommand save;
        /// <summary>
        /// Checked clones of every row except the blank last one. Each VerityFilters call rebuilds
        /// it, and save and apply read it right after that call.
        /// </summary>
        private List<ConditionTaskFilter> verityConditions;
        private BindingList<ConditionTaskFilter> conditions;
        private bool saveEnable;
        private string filterName;
        #endregion
        #region properties
        public GanttViewCommand ClearCommand
        {
            get
            {
                return clear;
            }
        }

        public GanttViewCommand SaveCommand
        {
            get
            {
                return save;
            }
        }

        public GanttViewCommand DeleteCommand
        {
            get
            {
                return delete;
            }
        }

        /// <summary>
        /// Row index that the delete command acts on; it is reset to 0 when the view model is
        /// initialized.
        /// </summary>
        public int SelectIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Visible when the dialog edits the view's current filter, Collapsed when it was opened
        /// for a given filter; save treats Collapsed as the signal to close the dialog itself.
        /// </summary>
        public Visibility ApplyButtonVisibility
        {
            get;
            set;
        }

        public BindingList<ConditionTaskFilter> ConditionsSource
        {
            get { return conditions; }
        }

        public bool IsSaveEnable
        {
            get { return saveEnable; }
            set
            {
                saveEnable = value;
                this.RaisePropertyChanged("IsSaveEnable");
            }
        }

        public string FilterName
        {
            get { return filterName; }
            set
            {
                filterName = value;
                this.RaisePropertyChanged("FilterName");
            }
        }
        #endregion
        #region ctor
        public AdvancedFilterDialogViewModel(RenvaLin ganttView)
            : base(ganttView)
        {
            this.ApplyButtonVisibility = Visibility.Visible;
            // Reuses the view's active filter when it is advanced; otherwise it starts a new one
            // with a generated name, so the dialog always has a filter to write into.
            if (this.view.FilterDefinition.CurrentFilter is AdvancedFilter)
            {
                filter = this.view.FilterDefinition.CurrentFilter as AdvancedFilter;
            }
            else
            {
                filter = new AdvancedFilter();
                filter.Name = view.FilterDefinition.Items.GenerateNameForNewItem();
            }
            InitializeViewModel();
        }

        public AdvancedFilterDialogViewModel(RenvaLin ganttView,AdvancedFilter selectedFilter)
            : base(ganttView)
        {
            this.ApplyButtonVisibility = Visibility.Collapsed;
            filter = selectedFilter;
            InitializeViewModel();
        }
        #endregion

        #region methods
        private void InitializeViewModel()
        {
            filterName = filter.Name;
            conditions=new BindingList<ConditionTaskFilter>();
            // The handler is attached before rows are added, so IsSaveEnable already reflects the
            // row count when setup ends.
            conditions.ListChanged+=OnConditionsListChanged;
            foreach (ConditionTaskFilter condition in filter.Conditions)
            {
                // Clones keep grid edits away from the stored filter until save or apply copies
                // them back.
                conditions.Add((condition.Clone() as ConditionTaskFilter));
            }
            // The extra empty row is where the user enters a new condition; VerityFilters and the
            // row counts in this class treat the last row as that placeholder.
            conditions.Add(new ConditionTaskFilter());
            this.clear = new GanttViewCommand(new Action(this.ExcuteClearCommand));
            this.save = new GanttViewCommand(new Action<object>(this.ExcuteSaveCommand));
            this.delete = new GanttViewCommand(new Action(this.ExcuteDeleteCommand));
            this.SelectIndex = 0;
        }

        private void OnConditionsListChanged(object sender, ListChangedEventArgs e)
        {
            // Two rows mean at least one real condition plus the blank row. For example, one
            // condition gives Count 2 and enables save, while an empty list or a blank-only list
            // disables it.
            IsSaveEnable = conditions.Count>=2;
        }
        private void ExcuteClearCommand()
        {
            // Also drops the blank row, and the resulting ListChanged sets IsSaveEnable to false.
            conditions.Clear();
            RaisePropertyChanged("ConditionsSource");
        }

        private void ExcuteDeleteCommand()
        {
            // With more than two rows a real condition can be removed; if the selection is the
            // blank last row, the condition just above it is removed instead. With two rows or
            // fewer the list is reset to one blank row, e.g. one condition plus blank becomes just
            // blank.
            if (conditions.Count > 2)
            {
                if (this.SelectIndex != conditions.Count - 1) 
                {             
                  conditions.RemoveAt(this.SelectIndex);
                }
                else
                {
                    conditions.RemoveAt(this.SelectIndex - 1);
                }
            }
            else
            {
                conditions.Clear();
                conditions.Add(new ConditionTaskFilter());
            }
            RaisePropertyChanged("ConditionsSource");
        }

        private bool VerityFilters()
        {
            //verity name is null or not
            if (string.IsNullOrEmpty(this.FilterName))
            {
                MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "FilterDialog", "Error_EmptyFilterName", "The filter name must be a non-empty string.", null), "RenvaLin", MessageBoxButton.OK);
                return false;
            }
            //verity filters and package verityFilters
            verityConditions = new List<ConditionTaskFilter>();
            // The last row is skipped as the placeholder, so three rows check indices 0 and 1; a
            // list holding only the blank row fails with the no-condition message.
            if ((this.conditions.Count - 1) > 0)
            {
                for (int i = 0; i < this.conditions.Count - 1; i++)
                {
                    ConditionTaskFilter verityConditionTaskFilter = this.conditions[i];
                    // A row is valid only with a field other than None and a non-null test
                    // operator; the first bad row stops the check and shows its message.
                    if (verityConditionTaskFilter.FilterField.Equals(FilterField.None) || verityConditionTaskFilter.TestOperator == null)
                    {
                        MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "FilterDialog", "Error_InvalidCondition", "This is not a valid condition.\nA valid condition must have Field Name, Test Operator, Value(s)", null), "RenvaLin", MessageBoxButton.OK);
                        return false;
                    }
                    verityConditions.Add((verityConditionTaskFilter.Clone() as ConditionTaskFilter));
                }
            }
            else
            {
                MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "FilterDialog", "Error_NoConditionExist", "At least one condition row must be defined.", null), "RenvaLin", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        private void ExcuteSaveCommand(object dialog)
        {
            if (this.VerityFilters())
            {
                // Writes the name and checked conditions into the filter object, then adds it to
                // the view's filter items.
                filter.UpdateFilterAction(this.FilterName, this.verityConditions);
                view.FilterDefinition.Items.Add(filter);
                IsSaveEnable = false;
                // When the dialog was opened for a given filter there is no apply button, so a
                // successful save ends the dialog.
                if (this.ApplyButtonVisibility.Equals(Visibility.Collapsed))
                {
                    this.CloseCommand.Execute(dialog);
                }
            }
        }

        internal override void ExcuteApplyCommand(object dialog)
        {
            if (this.VerityFilters())
            {
                // Unsaved edits are saved first, which places the filter in the items list before
                // the check below.
                if (this.IsSaveEnable)
                {
                    ExcuteSaveCommand(dialog);
                }
                // Applying happens only for a filter that the view's items contain; otherwise the
                // dialog stays open.
                if (filter != null && view.FilterDefinition.Items.Contains(filter))
                {
                    new ChangeAdvancedFilterCommand(view, this.filter,this.FilterName,this.verityConditions).Execute();
                    new FilterCommand(view, filter).Execute();
                    this.CloseCommand.Execute(dialog);
                }
            }
        }

        internal override bool CanBeClosed(UserControl dialog)
        {
            var view = dialog as AdvancedFilterEditor;
            // Any open drop-down blocks closing. The first open date picker, or else the first
            // open combo box, is closed and false is returned, so one close attempt shuts at most
            // one drop-down.
            var datePickers = view.GetChildren<C1DatePicker>().Where(datePicker => datePicker.IsDropDownOpen);
            var comBoxs = view.GetChildren<C1ComboBox>().Where(comBox => comBox.IsDropDownOpen);
            foreach (var datePicker in datePickers)
            {
                datePicker.IsDropDownOpen = false;
                return false;
            }
            foreach (var comBox in comBoxs)
            {
                comBox.IsDropDownOpen = false;
                return false;
            }
            return true;
        }

        internal override void OnClose()
        {
            // Detaches the handler added in InitializeViewModel, then refreshes the view's filter
            // check mark.
            conditions.ListChanged-=OnConditionsListChanged;
            view.UpdateFilterCheckMark();
        }
        #endregion
    }
}
