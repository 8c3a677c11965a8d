/*
 * Hosts the advanced filter grid and connects it to AdvancedFilterDialogViewModel. Initialize
 * localizes the four column headers, sets a view model as DataContext, and installs a cell factory
 * tied to the Gantt view. ApplyChanges and the button handler commit any pending cell edit before
 * the rows are used.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.DateTimeEditors;
using BELVIVAN.Grid;
using BELVIVAN.Input;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Interaction logic for AdvancedFilterEditor.xaml
    /// </summary>
    public partial class AdvancedFilterEditor : UserControl, ITaskFilterEditor, IThemeDialogContent
    {
        #region ctor
        internal AdvancedFilterEditor()
        {
            this.InitializeComponent();
        }

        internal AdvancedFilterEditor(RenvaLin ganttView, C1.GanttView.BaseTaskFilter filter)
            : this()
        {
            this.Initialize(ganttView, filter);
        }
        #endregion ctor

        #region ITaskFilterEditor Members
        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            if (theme != null)
            {
                // The theme is merged into the root's resources; a null theme leaves them
                // unchanged.
                this.Root.Resources.MergedDictionaries.Add(theme);
            }
        }

        public void ApplyChanges()
        {
            // Committing the open cell edit first puts its value into the condition rows before
            // Apply checks them.
            this.FilterGridView.FinishEditing(false);
            (DataContext as AdvancedFilterDialogViewModel).ApplyCommand.Execute(this);
        }

        public void Initialize(RenvaLin ganttView, C1.GanttView.BaseTaskFilter filter)
        {
            //set columns header
            this.FilterGridView.HeadersVisibility = GridHeadersVisibility.All;
            this.FilterGridView.Columns[0].Header = C1Localizer.GetString("BELVIVAN.GanttView", "FilterDialog", "ColumnHeader_AndOr", "And/Or", null);
            this.FilterGridView.Columns[1].Header = C1Localizer.GetString("BELVIVAN.GanttView", "FilterDialog", "ColumnHeader_FieldName", "FieldName", null);
            this.FilterGridView.Columns[2].Header = C1Localizer.GetString("BELVIVAN.GanttView", "FilterDialog", "ColumnHeader_Test", "Test", null);
            this.FilterGridView.Columns[3].Header = C1Localizer.GetString("BELVIVAN.GanttView", "FilterDialog", "ColumnHeader_Values", "Value(s)", null);

            // With a filter, the view model edits that filter and hides its apply button; without
            // one, it edits the view's current advanced filter or a new one.
            this.DataContext = filter != null ? new AdvancedFilterDialogViewModel(ganttView, filter as AdvancedFilter) : new AdvancedFilterDialogViewModel(ganttView);
            this.FilterGridView.CellFactory = new FilterGridViewCellFactory(ganttView);
        }

        void C1Button_Click(object sender, RoutedEventArgs e)
        {
            // Ends cell editing so the typed value reaches its bound condition row.
            this.FilterGridView.FinishEditing(false);
        }
        #endregion
    }
}
