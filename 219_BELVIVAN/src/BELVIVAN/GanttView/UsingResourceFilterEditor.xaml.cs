/*
 * Hosts a dialog for filtering tasks by the resource they use. Its view model works on the view's
 * current UsingResourceFilter, or a new one, and exposes the view's task resources together with
 * the chosen resource for binding. On apply it runs a FilterCommand with that filter and closes.
 * As in the date range editor, the view model is created on Loaded, open combo box dropdowns are
 * collapsed before a close, and closing refreshes the filter check mark.
 */
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.Input;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// UI for UsingResourceFilter.
    /// </summary>
    public partial class UsingResourceFilterEditor : UserControl, ITaskFilterEditor, IThemeDialogContent
    {
        internal UsingResourceFilterEditor()
        {
            this.InitializeComponent();
        }

        internal UsingResourceFilterEditor(RenvaLin ganttView)
            : this()
        {
            // Initialize runs on every Loaded event, so each reload builds a new view model from
            // the view's current filter.
            this.Loaded += (sender, e) =>
            {
                this.Initialize(ganttView, null);
            };
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            // A null theme leaves the resources unchanged.
            if (theme != null)
                this.Root.Resources.MergedDictionaries.Add(theme);
        }

        /// <summary>
        /// Applies the changes
        /// </summary>
        public void ApplyChanges()
        {
            (this.DataContext as UsingResourceFilterDialogViewModel).ApplyCommand.Execute(this);
        }

        /// <summary>
        /// Initializes the filter, for example for storing the GanttView given.
        /// </summary>
        /// <param name="ganttView">GanttView</param>
        /// <param name="filter">Filter</param>
        public void Initialize(RenvaLin ganttView, BaseTaskFilter filter)
        {
            // Each call replaces the DataContext, so unapplied selections are lost.
            this.DataContext = new UsingResourceFilterDialogViewModel(ganttView);
        }
    }

    internal class UsingResourceFilterDialogViewModel : GanttViewDialogViewModel
    {
        private UsingResourceFilter filter;

        /// <summary>
        /// Reads straight from the view on every get, so the picker offers the view's current
        /// resource collection.
        /// </summary>
        public ResourceCollection TaskResources
        {
            get
            {
                return view.TaskResources;
            }
        }

        public Resource FilterResource
        {
            get
            {
                return this.filter.Resource;
            }

            set
            {
                if (this.filter.Resource != value)
                {
                    this.filter.Resource = value;
                    this.RaisePropertyChanged("FilterResource");
                }
            }
        }

        public UsingResourceFilterDialogViewModel(RenvaLin ganttView)
            : base(ganttView)
        {
            // Unlike the date range editor, this reuses the current filter object itself rather
            // than a copy. A new FilterResource is therefore written into the filter the view
            // holds as current, even if the dialog then closes without applying.
            this.filter = view.FilterDefinition.CurrentFilter is UsingResourceFilter ? view.FilterDefinition.CurrentFilter as UsingResourceFilter : new UsingResourceFilter(view);
        }

        internal override void ExcuteApplyCommand(object dialog)
        {
            // Applying comes before closing, so OnClose's check-mark refresh sees the applied
            // filter.
            new FilterCommand(this.view, this.filter).Execute();
            this.CloseCommand.Execute(dialog);
        }

        internal override bool CanBeClosed(UserControl dialog)
        {
            // Only the first open dropdown is closed per request, and false is returned, so the
            // close needs another request.
            var list = (dialog as UsingResourceFilterEditor).GetChildren<C1ComboBox>().Where<C1ComboBox>(comboxBox => comboxBox.IsDropDownOpen == true);
            foreach (C1ComboBox comboBox in list)
            {
                comboBox.IsDropDownOpen = false;
                return false;
            }

            return true;
        }

        internal override void OnClose()
        {
            // Runs on close whether or not the filter was applied.
            this.view.UpdateFilterCheckMark();
        }
    }

}
