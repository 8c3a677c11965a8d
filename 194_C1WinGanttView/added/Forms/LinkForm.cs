// The dependency dialog of the Gantt view (no part holds it): the two linked tasks, the link type
// and the lag; OK changes the owner task's predecessor through a task command (undoable).
using System;
using System.Windows.Forms;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    internal class LinkForm : GanttDialogBase
    {
        private Predecessor _predecessor;
        private readonly Label lblFrom = new Label();
        private readonly Label lblTo = new Label();
        private readonly ComboBox cmbType = new ComboBox();
        private readonly NumericUpDown numLag = new NumericUpDown();

        public LinkForm()
            : base(360, 150)
        {
            Text = "Task Dependency";
            lblFrom.SetBounds(12, 12, 336, 18);
            lblTo.SetBounds(12, 34, 336, 18);
            AddLabel(this, Strings.TaskProperty.Predecessors, 12, 60, 90);
            cmbType.SetBounds(104, 60, 150, 21);
            cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (PredecessorType type in Enum.GetValues(typeof(PredecessorType)))
                cmbType.Items.Add(type);
            numLag.SetBounds(264, 60, 84, 21);
            numLag.DecimalPlaces = 2;
            numLag.Minimum = -100000;
            numLag.Maximum = 100000;
            Controls.AddRange(new Control[] { lblFrom, lblTo, cmbType, numLag });
        }

        /// <summary>
        /// Shows a dependency; returns false when it cannot be shown (no owner or predecessor task).
        /// With readOnly, the dialog shows the dependency without letting it change.
        /// </summary>
        public bool AssignView(RenvaLin view, Predecessor predecessor, bool readOnly)
        {
            if (predecessor.OwnerTask == null || predecessor.PredecessorTask == null)
                return false;
            AttachView(view);
            _predecessor = predecessor;
            lblFrom.Text = predecessor.PredecessorTask.Name;
            lblTo.Text = predecessor.OwnerTask.Name;
            cmbType.SelectedItem = predecessor.PredecessorType;
            numLag.Value = (decimal)predecessor.Lag;
            cmbType.Enabled = !readOnly;
            numLag.Enabled = !readOnly;
            btnOK.Enabled = !readOnly;
            return true;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || DialogResult != DialogResult.OK || _predecessor == null)
                return;
            PredecessorType type = (PredecessorType)cmbType.SelectedItem;
            double lag = (double)numLag.Value;
            if (type == _predecessor.PredecessorType && lag == _predecessor.Lag)
                return;
            Task owner = _predecessor.OwnerTask;
            int index = owner.Predecessors.IndexOf(_predecessor);
            TaskState state = owner.CreateTaskState();
            Predecessor changed = state.Predecessors[index];
            changed.PredecessorType = type;
            changed.Lag = lag;
            new ChangeTaskCommand(_view, owner, state).Execute();
        }
    }
}
