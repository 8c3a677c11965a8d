/*
 * Backs a dialog that reorders the grid's columns on a working copy and then applies that copy as
 * one command. The copy is built from the view's columns at construction. The move commands
 * reorder it around the selected index, and apply hands it, with the view's current columns, to a
 * ChangeColumnsCommand.
 */
using C1.GanttView;
using System.ComponentModel;

namespace BELVIVAN.GanttView
{
    internal class GridColumnsDialogViewModel : GanttViewDialogViewModel
    {
        private int selectColumnIndex;
        private BindingList<BaseColumn> columns;

        private GanttViewCommand moveUp;
        private GanttViewCommand moveDown;

        public int SelectColumnIndex
        {
            get { return selectColumnIndex; }
            set
            {
                selectColumnIndex = value;
                this.moveUp.CanExecute = selectColumnIndex > 0;
                // With four columns, index 3 enables moveUp and disables moveDown, since 3 < 3 is
                // false; with an empty list both are disabled.
                this.moveDown.CanExecute = selectColumnIndex < columns.Count - 1;
                RaisePropertyChanged("SelectColumnIndex");
            }
        }

        public BindingList<BaseColumn> Columns { get { return columns; } }

        public GanttViewCommand MoveUpCommand { get { return this.moveUp; } }

        public GanttViewCommand MoveDownCommand { get { return this.moveDown; } }

        public GridColumnsDialogViewModel(RenvaLin ganttView) : base(ganttView)
        {
            // The commands are created and the list is filled before SelectColumnIndex is set,
            // because its setter writes both commands' CanExecute and reads columns.Count.
            this.moveUp = new GanttViewCommand(this.ExcuteMoveUpCommand);
            this.moveDown = new GanttViewCommand(this.ExcuteMoveDownCommand);

            this.InitializeColumns();
            this.SelectColumnIndex = 0;
        }

        private void InitializeColumns()
        {
            columns = new BindingList<BaseColumn>();
            foreach (var column in view.Columns)
            {
                if (column.Caption.Length > 0)
                {
                    // Columns with an empty caption, and custom field columns with an empty name,
                    // are skipped. Every other column is copied into a new instance of its kind,
                    // so reordering doesn't touch the view's own list.
                    if (!(column is CustomFieldColumn) || (column as CustomFieldColumn).Name.Length > 0)
                    {
                        BaseColumn _column = null;
                        if (column is CustomFieldColumn)
                            _column = new CustomFieldColumn();
                        else
                            _column = new TaskPropertyColumn();
                        column.CopyTo(_column);
                        columns.Add(_column);
                    }
                }
            }
        }

        private void ExcuteMoveUpCommand()
        {
            int index = this.SelectColumnIndex;
            var item = columns[index];
            columns.RemoveAt(index);
            // Removing first shifts later items up by one, so index - 1 is the slot just above:
            // [A,B,C,D] at 2 becomes [A,C,B,D].
            columns.Insert(index - 1, item);
            this.SelectColumnIndex = index - 1;
        }
        private void ExcuteMoveDownCommand()
        {
            int index = this.SelectColumnIndex;
            var item = columns[index];
            columns.RemoveAt(index);
            // [A,B,C,D] at 1 becomes [A,C,B,D]; the index is set after the insert so CanExecute is
            // computed for the new position.
            columns.Insert(index + 1, item);
            this.SelectColumnIndex = index + 1;
        }

        internal override void ExcuteApplyCommand(object dialog)
        {
            var changeColumnsCommand = new ChangeColumnsCommand(this.view);
            changeColumnsCommand.SavePreviousState(this.view.Columns);
            changeColumnsCommand.SaveNextState(columns);
            changeColumnsCommand.Execute();

            this.CloseCommand.Execute(dialog);
        }
    }
}
