/*
 * Lists the Gantt view's advanced filters and lets the user create, edit, delete, clear or apply
 * them. The view model uses the view's own filter item list, so deletes and clears change the
 * view's definitions at once. Every list change moves the selection to the last filter. New and
 * edit open an AdvancedFilterEditor as a child dialog of the calling MoreFilterEditor, and apply
 * runs a FilterCommand for the selection and then closes. OnClose detaches the list handler added
 * by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows;
using C1.GanttView;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    internal class MoreFilterDialogViewModel : GanttViewDialogViewModel
    {
        #region fileds
        private BindingList<AdvancedFilter> filters;
        private AdvancedFilter selectedFilter;
        private GanttViewCommand newFilter;
        private GanttViewCommand editor;
        private GanttViewCommand clear;
        private GanttViewCommand delete;
        #endregion

        #region properties
        public AdvancedFilter SelectedFilter
        {
            get { return selectedFilter; }
            set
            {
                selectedFilter = value;
                this.RaisePropertyChanged("SelectedFilter");
            }
        }

        public GanttViewCommand NewCommand
        {
            get { return newFilter; }
        }

        public GanttViewCommand EditorCommand
        {
            get { return editor; }
        }

        public GanttViewCommand ClearCommand
        {
            get { return clear; }
        }

        public GanttViewCommand DeleteCommand
        {
            get { return delete; }
        }

        public BindingList<AdvancedFilter> FiltersSource
        {
            get { return filters; }
        }
        #endregion
        #region contructor
        public MoreFilterDialogViewModel(RenvaLin ganttView)
            : base(ganttView)
        {
            newFilter = new GanttViewCommand(new Action<object>(ExcuteNewCommand));
            editor = new GanttViewCommand(new Action<object>(ExcuteEditorCommand));
            delete = new GanttViewCommand(new Action(ExcuteDeleteCommand));
            clear = new GanttViewCommand(new Action(ExucteClearCommand));
            // This is the same list object as the view's items, so a filter saved from the
            // advanced dialog appears here and raises ListChanged.
            filters = view.FilterDefinition.Items;
            // The first selection is set before subscribing; after that, the handler keeps it
            // current.
            UpdataSelectedFilter();
            filters.ListChanged += OnFiltersListChanged;
        }
        #endregion
        #region methods

        private void OnFiltersListChanged(object sender, ListChangedEventArgs e)
        {
            UpdataSelectedFilter();
        }

        private void UpdataSelectedFilter()
        {
            // Picks the last filter, so a filter just added by a save becomes selected. An empty
            // list leaves no selection, which makes edit, delete and apply do nothing.
            SelectedFilter = filters.Count>0? filters[filters.Count - 1]: null;
        }

        private void ExcuteNewCommand(object dialog)
        {
            var filter = new AdvancedFilter();
            // The new filter is not added to the items here; it joins them when the advanced
            // dialog saves it.
            filter.Name = view.FilterDefinition.Items.GenerateNameForNewItem();
            view.CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_Advanced", "Advanced", null), new Size(680, 300), dialog as MoreFilterEditor, new AdvancedFilterEditor(view,filter));
        }

        private void ExcuteEditorCommand(object dialog)
        {
            if (selectedFilter != null)
            {
                view.CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_Advanced", "Advanced", null), new Size(680, 300), dialog as MoreFilterEditor, new AdvancedFilterEditor(view,selectedFilter));
            }
        }

        private void ExcuteDeleteCommand()
        {
            if (selectedFilter != null)
            {
                filters.Remove(selectedFilter);
            }
        }

        private void ExucteClearCommand()
        {
            if (filters.Count > 0)
            {
                filters.Clear();
            }
        }

        internal override void ExcuteApplyCommand(object dialog)
        {
            if (selectedFilter != null)
            {
                new FilterCommand(view, selectedFilter).Execute();
                CloseCommand.Execute(dialog);
            }
        }

        internal override void OnClose()
        {
            filters.ListChanged -= OnFiltersListChanged;
            view.UpdateFilterCheckMark();
        }
        #endregion
    }
}
