// The grid columns dialog of the Gantt view (no part holds it): the columns with a check box each
// for showing them, moved up and down to reorder; OK changes them through a command (undoable).
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    internal class ColumnsForm : GanttDialogBase
    {
        private readonly CheckedListBox lstColumns = new CheckedListBox();
        private readonly Button btnUp = new Button();
        private readonly Button btnDown = new Button();
        private readonly List<BaseColumn> _columns = new List<BaseColumn>();

        public ColumnsForm()
            : base(320, 300)
        {
            Text = "Grid Columns";
            lstColumns.SetBounds(12, 12, 210, 240);
            lstColumns.CheckOnClick = true;
            btnUp.SetBounds(232, 12, 78, 25);
            btnUp.Text = "Up";
            btnUp.Click += (s, e) => Move(-1);
            btnDown.SetBounds(232, 42, 78, 25);
            btnDown.Text = "Down";
            btnDown.Click += (s, e) => Move(1);
            Controls.AddRange(new Control[] { lstColumns, btnUp, btnDown });
        }

        public void AssignView(RenvaLin view)
        {
            AttachView(view);
            foreach (BaseColumn column in view.Columns)
            {
                _columns.Add(column);
                lstColumns.Items.Add(column.Caption, column.Visible);
            }
        }

        private void Move(int delta)
        {
            int i = lstColumns.SelectedIndex;
            int j = i + delta;
            if (i < 0 || j < 0 || j >= _columns.Count)
                return;
            BaseColumn column = _columns[i];
            bool check = lstColumns.GetItemChecked(i);
            object item = lstColumns.Items[i];
            _columns.RemoveAt(i);
            lstColumns.Items.RemoveAt(i);
            _columns.Insert(j, column);
            lstColumns.Items.Insert(j, item);
            lstColumns.SetItemChecked(j, check);
            lstColumns.SelectedIndex = j;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || DialogResult != DialogResult.OK)
                return;
            List<BaseColumn> previous = new List<BaseColumn>();
            foreach (BaseColumn column in _view.Columns)
                previous.Add(column);
            ChangeColumnsCommand cmd = new ChangeColumnsCommand(_view);
            cmd.SavePreviousState(previous);
            bool[] visible = new bool[_columns.Count];
            for (int i = 0; i < _columns.Count; i++)
                visible[i] = lstColumns.GetItemChecked(i);
            // The next state is read from the columns, so their visibility is set for the snapshot
            // and put back; Execute applies it.
            bool[] saved = new bool[_columns.Count];
            for (int i = 0; i < _columns.Count; i++)
            {
                saved[i] = _columns[i].Visible;
                _columns[i].Visible = visible[i];
            }
            cmd.SaveNextState(_columns);
            for (int i = 0; i < _columns.Count; i++)
                _columns[i].Visible = saved[i];
            cmd.Execute();
        }
    }
}
