/*
 * Runs a modal dialog that edits one Gantt task. AssignView loads the view's selected task into
 * the controls and into private working lists, and the user edits them. btnOK_Click then validates
 * those lists, copies every field into a TaskState and applies it through ChangeTaskCommand. The
 * PredecessorItem and ResRefItem lists are shown in list boxes by RefreshPreds and RefreshResRefs,
 * while the combo boxes and number boxes beside each list edit the item at _piIndex or _rriIndex.
 * The _updating flag mutes change handlers while code sets control values, and _modified lets OK
 * skip applying when nothing changed. AssignView has to run before the form is shown, because
 * OnVisibleChanged and the handlers read _view and _task.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.GanttView
{
	/// <include file='Doc/TaskForm.xml' path='doc/class[@name="TaskForm"]/*' />
	public class TaskForm : Form
	{
		/// <summary>
		/// Combo-box entry holding an ID, a display name and an optional backing object; ToString
		/// supplies the shown text, and ID -1 marks the first "undefined" or "default" entry that
		/// AssignView puts in each selector.
		/// </summary>
		private class SelectorItem
		{
			private int _id;
			private string _name;
			private object _obj;

			internal SelectorItem(int id, string name, object obj)
			{
				_id = id;
				_name = name;
				_obj = obj;
			}
			internal int ID { get { return _id; } }
			internal string Name { get { return _name; } }
			internal object Obj { get { return _obj; } }

			public override string ToString()
			{
				return _name;
			}
			public override int GetHashCode()
			{
				return _name.GetHashCode();
			}
		}

		/// <summary>
		/// Editable working copy of one predecessor link; the dialog changes these objects and only
		/// turns them into Predecessor instances when OK is pressed.
		/// </summary>
		private class PredecessorItem
		{
			string _taskName;
			PredecessorType _predType;
			double _lag;
			/// <summary>
			/// Stays -1 until a task is picked for a newly added row; btnOK_Click refuses to save
			/// while any row still has -1.
			/// </summary>
			int _taskID = -1;

			/// <summary>
			/// Blank row created by the Add button: undefined name, FinishToStart, zero lag and no
			/// task.
			/// </summary>
			internal PredecessorItem()
			{
				_taskName = Localization.Strings.Task.UndefinedName;
				_predType = PredecessorType.FinishToStart;
			}

			/// <summary>
			/// Copies the linked task's ID and name and the link's type and lag from an existing
			/// predecessor of the edited task.
			/// </summary>
			internal PredecessorItem(Task task, Predecessor p)
			{
				_taskID = task.ID;
				_taskName = task.Name;
				_predType = p.PredecessorType;
				_lag = p.Lag;
			}

			internal int TaskID { get { return _taskID; } }
			internal PredecessorType PredecessorType { get { return _predType; } set { _predType = value; } }
			internal double Lag { get { return _lag; } set { _lag = value; } }

			internal void UpdateTask(int id, string name)
			{
				_taskID = id;
				_taskName = name;
			}

			/// <summary>
			/// This text is what lbPreds displays for the row, so a task with an empty name still
			/// shows a readable placeholder.
			/// </summary>
			public override string ToString()
			{
				if (_taskName.Length <= 0)
				{
					return Localization.Strings.Task.UnnamedTaskName;
				}
				return _taskName;
			}
			/// <summary>
			/// Hashes the displayed text, so two rows naming the same task hash alike.
			/// </summary>
			public override int GetHashCode()
			{
				return ToString().GetHashCode();
			}
		}

		/// <summary>
		/// Editable working copy of one resource assignment; a null resource means the row has no
		/// resource chosen yet.
		/// </summary>
		private class ResRefItem
		{
			private Resource _resource;
			private double _amount;
			internal ResRefItem()
			{
				// New rows start with an amount of 1.0.
				_amount = 1.0;
			}

			internal ResRefItem(Resource r, ResourceRef rr)
			{
				_resource = r;
				_amount = rr.Amount;
			}

			internal Resource Resource { get { return _resource; } }
			/// <summary>
			/// Reports -1 when no resource is set, which btnOK_Click treats as an unspecified row.
			/// </summary>
			internal int ResourceID { get { return _resource == null ? -1 : _resource.ID; } }
			internal double Amount { get { return _amount; } set { _amount = value; } }

			internal void UpdateResource(Resource r) { _resource = r; }

			public override string ToString()
			{
				if (_resource == null) return Localization.Strings.Task.UndefinedName;
				return _resource.Name;
			}
			public override int GetHashCode()
			{
				return ToString().GetHashCode();
			}
		}


		/// <summary>
		/// The view whose selected task is edited; it supplies tasks, resources, calendars,
		/// culture, formats and the before/after edit events.
		/// </summary>
		private RenvaLin _view;
        /// <summary>
        /// Set only after the before-edit event has accepted the task.
        /// </summary>
        private Task _task;
		/// <summary>
		/// Chooses which tab and control receive focus when the form becomes visible.
		/// </summary>
		private EditTaskMode _editMode;

        /// <summary>
        /// Position in _predList of the row the predecessor editors act on; -1 when lbPreds has no
        /// selection.
        /// </summary>
        private int _piIndex;
        /// <summary>
        /// Working predecessor rows; btnOK_Click rebuilds the task's predecessors entirely from
        /// this list.
        /// </summary>
        private List<PredecessorItem> _predList;
        private List<Predecessor> _predSourceList;

        /// <summary>
        /// Position in _resList of the row the resource editors act on; -1 when lbResources has no
        /// selection.
        /// </summary>
        private int _rriIndex;
        private List<ResRefItem> _resList;

        /// <summary>
        /// True while code itself sets control values, so change handlers neither mark the form
        /// modified nor write back into the working lists.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Set by any user edit and cleared each time the form becomes visible; when false, OK
        /// closes without applying anything.
        /// </summary>
        private bool _modified;
        /// <summary>
        /// Percent shown at load time; OK compares the current value with it to tell whether the
        /// user typed a new percent.
        /// </summary>
        private decimal _percentInitial;

        private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpPredecessors;
		private System.Windows.Forms.TabPage tpResources;
		private System.Windows.Forms.NumericUpDown numPercent;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dtpFinish;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DateTimePicker dtpStart;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numDuration;
		private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbPredType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbPredTaskName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnRemovePred;
        private System.Windows.Forms.Button btnAddPred;
		private System.Windows.Forms.NumericUpDown numLag;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.RadioButton rbManual;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.CheckBox chkHideBar;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox cbConstraintType;
		private System.Windows.Forms.DateTimePicker dtpDeadline;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ComboBox cbCalendar;
		private System.Windows.Forms.DateTimePicker dtpConstraint;
		private System.Windows.Forms.ComboBox cbDurationUnits;
		private System.Windows.Forms.CheckBox chkDuration;
		private System.Windows.Forms.ListBox lbResources;
		private System.Windows.Forms.Button btnRemoveRes;
		private System.Windows.Forms.Button btnAddRes;
		private System.Windows.Forms.ComboBox cbResName;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.NumericUpDown numResAmount;
		private System.Windows.Forms.Label labResUnits;
		private System.Windows.Forms.TextBox txtNotes;
		private System.Windows.Forms.TabPage tpNotes;
		private TabPage tpAdvanced;
		private Button btnBarStyles;
		private Label label9;
		private RadioButton rbAuto;
		private Label label14;
		private Label labCost;
		private ListBox lbPreds;
		private CheckBox chkReflectOnSummary;
		private CheckBox chkReflectOnGroup;

		private System.ComponentModel.Container components = null;

		/// <include file='Doc/TaskForm.xml' path='doc/ctor[@name="M:C1.Win.GanttView.TaskForm.#ctor"]/*' />
		public TaskForm()
		{
			// Localize runs after InitializeComponent because it overwrites the texts the designer
			// code assigns.
			InitializeComponent();
			Localize();

            // Items are added in enum order, because the code converts SelectedIndex directly to
            // DurationUnits, ConstraintType and PredecessorType and converts those enums back to
            // indexes.
            ComboBox.ObjectCollection durationUnits = cbDurationUnits.Items;
            durationUnits.Add(C1.Win.GanttView.Localization.Strings.Task.DurationUnits_Minutes);
            durationUnits.Add(C1.Win.GanttView.Localization.Strings.Task.DurationUnits_Hours);
            durationUnits.Add(C1.Win.GanttView.Localization.Strings.Task.DurationUnits_Days);
            durationUnits.Add(C1.Win.GanttView.Localization.Strings.Task.DurationUnits_Weeks);
            durationUnits.Add(C1.Win.GanttView.Localization.Strings.Task.DurationUnits_Months);

            ComboBox.ObjectCollection constraintTypes = cbConstraintType.Items;
            constraintTypes.Add(C1.Win.GanttView.Localization.Strings.Task.ConstraintType_Default);
            constraintTypes.Add(C1.Win.GanttView.Localization.Strings.Task.ConstraintType_StartNoEarlier);
            constraintTypes.Add(C1.Win.GanttView.Localization.Strings.Task.ConstraintType_StartNoLater);
            constraintTypes.Add(C1.Win.GanttView.Localization.Strings.Task.ConstraintType_FinishNoEarlier);
            constraintTypes.Add(C1.Win.GanttView.Localization.Strings.Task.ConstraintType_FinishNoLater);
            constraintTypes.Add(C1.Win.GanttView.Localization.Strings.Task.ConstraintType_MustStartOn);
            constraintTypes.Add(C1.Win.GanttView.Localization.Strings.Task.ConstraintType_MustFinishOn);

            ComboBox.ObjectCollection preTypeItems = cbPredType.Items;
            preTypeItems.Add(C1.Win.GanttView.Localization.Strings.Task.PredecessorType_FS);
            preTypeItems.Add(C1.Win.GanttView.Localization.Strings.Task.PredecessorType_SS);
            preTypeItems.Add(C1.Win.GanttView.Localization.Strings.Task.PredecessorType_FF);
            preTypeItems.Add(C1.Win.GanttView.Localization.Strings.Task.PredecessorType_SF);

            _predList = new List<PredecessorItem>();
            _predSourceList = new List<Predecessor>();
            _resList = new List<ResRefItem>();
		}

        /// <summary>
        /// Replaces the designer's fixed captions with localized strings, including the form title.
        /// </summary>
        private void Localize()
        {
			btnCancel.Text = C1.Win.GanttView.Localization.Strings.Common.Cancel;
            btnOK.Text = C1.Win.GanttView.Localization.Strings.Common.OK;
            label1.Text = C1.Win.GanttView.Localization.Strings.Task.TaskName;
            tpPredecessors.Text = C1.Win.GanttView.Localization.Strings.Task.Predecessors;
            btnRemovePred.Text = C1.Win.GanttView.Localization.Strings.Common.Remove;
            btnAddPred.Text = C1.Win.GanttView.Localization.Strings.Common.Add;
            label8.Text = C1.Win.GanttView.Localization.Strings.Task.Lag;
            label7.Text = C1.Win.GanttView.Localization.Strings.Task.PredecessorType;
            label6.Text = C1.Win.GanttView.Localization.Strings.Task.PredecessorTaskName;
            tpResources.Text = C1.Win.GanttView.Localization.Strings.Task.Resources;
			labCost.Text = C1.Win.GanttView.Localization.Strings.Task.CostInitialValue;
            label14.Text = C1.Win.GanttView.Localization.Strings.Task.Cost;
            labResUnits.Text = C1.Win.GanttView.Localization.Strings.Task.Units;
            label17.Text = C1.Win.GanttView.Localization.Strings.Task.Amount;
            label16.Text = C1.Win.GanttView.Localization.Strings.Task.ResourceName;
            btnRemoveRes.Text = C1.Win.GanttView.Localization.Strings.Common.Remove;
            btnAddRes.Text = C1.Win.GanttView.Localization.Strings.Common.Add;
            tpAdvanced.Text = C1.Win.GanttView.Localization.Strings.Task.Advanced;
            chkHideBar.Text = C1.Win.GanttView.Localization.Strings.Task.HideTaskBar;
            label13.Text = C1.Win.GanttView.Localization.Strings.Task.TaskCalendar;
            label12.Text = C1.Win.GanttView.Localization.Strings.Task.ConstraintDate;
            label11.Text = C1.Win.GanttView.Localization.Strings.Task.ConstraintType;
            label10.Text = C1.Win.GanttView.Localization.Strings.Common.Deadline;
            tpNotes.Text = C1.Win.GanttView.Localization.Strings.Task.Notes;
            rbManual.Text = C1.Win.GanttView.Localization.Strings.Task.ManuallyScheduled;
            label5.Text = C1.Win.GanttView.Localization.Strings.Common.Duration;
            label4.Text = C1.Win.GanttView.Localization.Strings.Common.Finish;
            label3.Text = C1.Win.GanttView.Localization.Strings.Common.Start;
            label2.Text = C1.Win.GanttView.Localization.Strings.Common.PercentComplete;
			btnBarStyles.Text = C1.Win.GanttView.Localization.Strings.Task.Styles;
			label9.Text = C1.Win.GanttView.Localization.Strings.Task.ScheduleMode;
			rbAuto.Text = C1.Win.GanttView.Localization.Strings.Task.AutoScheduled;
			chkReflectOnSummary.Text = C1.Win.GanttView.Localization.Strings.Task.ReflectOnSummary;
			chkReflectOnGroup.Text = C1.Win.GanttView.Localization.Strings.Task.ReflectOnGroup;
			this.Text = C1.Win.GanttView.Localization.Strings.Task.Title;
		}

        /// <summary>
        /// Rebuilds lbPreds from _predList, adding the PredecessorItem objects themselves, so a
        /// list-box index equals a _predList index; clearing drops the selection, so callers select
        /// a row again.
        /// </summary>
        private void RefreshPreds()
        {
            lbPreds.BeginUpdate();
            lbPreds.Items.Clear();

            foreach (PredecessorItem pi in _predList)
            {
                lbPreds.Items.Add(pi);
            }

            lbPreds.EndUpdate();
        }

        /// <summary>
        /// Rebuilds lbResources from _resList in the same index-for-index way as RefreshPreds.
        /// </summary>
        private void RefreshResRefs()
        {
            lbResources.BeginUpdate();
            lbResources.Items.Clear();

            foreach (ResRefItem rri in _resList)
            {
                lbResources.Items.Add(rri);
            }

            lbResources.EndUpdate();
        }

        /// <summary>
        /// Shows the cost of the current resource row as the resource's Cost times the amount in
        /// numResAmount, with two decimals in the view's culture; for example, a cost of 12.5 and
        /// an amount of 3 shows 37.50. It shows 0.00 when no row is selected or the row has no
        /// resource.
        /// </summary>
        private void UpdateResourceCost()
        {
            decimal c = 0.0M;
            if (_rriIndex >= 0)
            {
                Resource r = _resList[_rriIndex].Resource;
                if (r != null) c = r.Cost * numResAmount.Value;
            }
            labCost.Text = c.ToString("#0.00", _view.CultureInfo);
        }

        /// <summary>
        /// Loads the view's selected task into the dialog and returns true. It returns false when
        /// no task is selected or the before-edit event rejects it, in which case no task fields
        /// are loaded. readOnly disables every input, including OK.
        /// </summary>
        internal bool AssignView(RenvaLin view, EditTaskMode editMode, bool readOnly)
		{
            _view = view;
			Font = _view.GetDialogFont();
			_editMode = editMode;

			Task t = view.SelectedTask;
			if (t == null)
			{
				return false;
			}
			if (!_view.RaiseBeforeEditTask(t))
			{
				return false;
			}

			_task = t;

			string dateTimeFormat = view.Schedule.GetDateTimeFormat();
			string dateFormat = view.Schedule.GetDateFormat();

			// Mutes change handlers while the controls are filled, so loading does not count as an
			// edit.
			_updating = true;
			txtName.Text = t.Name;
			txtNotes.Text = t.Notes;
			// PercentComplete is stored as a fraction, so 0.45 becomes 45 in the spinner.
			numPercent.Value = Convert.ToDecimal(t.PercentComplete * 100);
			_percentInitial = numPercent.Value;
			numPercent.Enabled = !t.Inactive;

			if (t.Mode == TaskMode.Automatic)
			{
				rbManual.Checked = false;
				rbAuto.Checked = true;
			}
			else
			{
				rbAuto.Checked = false;
				rbManual.Checked = true;
			}

			// A picker left unchecked stands for an unset (null) date; the same pattern is used
			// for finish, deadline and constraint dates.
			dtpStart.CustomFormat = dateTimeFormat;
			if (!t.Start.HasValue)
			{
				dtpStart.Checked = false;
			}
			else
			{
				dtpStart.Checked = true;
				dtpStart.Value = t.Start.Value;
			}

			dtpFinish.CustomFormat = dateTimeFormat;
			if (!t.Finish.HasValue)
			{
				dtpFinish.Checked = false;
			}
			else
			{
				dtpFinish.Checked = true;
				dtpFinish.Value = t.Finish.Value;
			}

			// Called after the mode and both dates are set, because the duration's enabled state
			// depends on them.
			UpdateDurationEnabled();
			// A NaN duration means there is no duration, shown as an unticked duration checkbox.
			if (Double.IsNaN(t.Duration))
			{
				chkDuration.Checked = false;
			}
			else
			{
				chkDuration.Checked = true;
				numDuration.Value = Convert.ToDecimal(t.Duration);
			}

            cbDurationUnits.SelectedIndex = (int)t.DurationUnits;

			dtpDeadline.CustomFormat = dateFormat;
			if (!t.Deadline.HasValue)
			{
				dtpDeadline.Checked = false;
			}
			else
			{
				dtpDeadline.Checked = true;
				dtpDeadline.Value = t.Deadline.Value;
			}

            ComboBox.ObjectCollection items = cbPredTaskName.Items;

            items.Clear();
            // first item - undefined
            items.Add(new SelectorItem(-1, C1.Win.GanttView.Localization.Strings.Task.UndefinedName, null));

			foreach (Task st in view.Tasks)
			{
                // skip itself, unnamed, children, parents
                if (st.ID != t.ID && st.Name.Length > 0 && !(st.IsAncestorOf(_task) || _task.IsAncestorOf(st)))
				{
					// Entry IDs are task IDs, which lbPreds_SelectedIndexChanged later matches
					// against each row's TaskID.
					items.Add(new SelectorItem(st.ID, st.Name, st));
				}
			}
 
            _predList.Clear();
            _predSourceList.Clear();

            // Predecessors whose task cannot be resolved are left out, and OK rebuilds the list
            // from _predList, so such links are not written back.
            foreach (Predecessor p in t.Predecessors)
            {
                Task pt = p.PredecessorTask;
                if (pt != null)
                {
                    _predList.Add(new PredecessorItem(pt, p));
                    _predSourceList.Add(p);
                }
            }

            RefreshPreds();

            items = cbResName.Items;

            items.Clear();
			// first item - undefined
			items.Add(new SelectorItem(-1, C1.Win.GanttView.Localization.Strings.Task.UndefinedName, null));

			foreach (Resource r in view.Resources)
			{
				if (r.Name.Length > 0)
				{
					items.Add(new SelectorItem(r.ID, r.Name, r));
				}
			}

			_resList.Clear();

			// Resource references with no resolvable resource are skipped in the same way.
			foreach (ResourceRef rr in t.ResourceRefs)
			{
				Resource r = rr.Resource;
                if (r != null)
                {
                    _resList.Add(new ResRefItem(r, rr));
                }
			}

			RefreshResRefs();

            items = cbCalendar.Items;

            items.Clear();

            // calIndex becomes the combo position of the task's calendar and stays 0, the
            // default-calendar entry, when no named calendar has a matching ID.
            int calID = _task.CalendarID;          
            int calIndex = 0;

			// first item - default calendar
			items.Add(new SelectorItem(-1, C1.Win.GanttView.Localization.Strings.WorkTime.DefaultCalendar, null));

			foreach (CustomCalendar cal in view.CustomCalendars)
			{
				if (cal.Name.Length > 0)
				{
                    // items.Count before the Add is the index the new item will get; for example,
                    // the first named calendar lands at index 1, after the default entry.
                    if (cal.ID == calID) calIndex = items.Count;
                    items.Add(new SelectorItem(cal.ID, cal.Name, cal));
				}
			}

			cbCalendar.SelectedIndex = calIndex;

			ConstraintType constraintType = _task.ConstraintType;

			cbConstraintType.SelectedIndex = (int)constraintType;

			dtpConstraint.CustomFormat = dateFormat;
			if (!_task.ConstraintDate.HasValue)
			{
				dtpConstraint.Checked = false;
			}
			else
			{
				dtpConstraint.Checked = true;
				dtpConstraint.Value = _task.ConstraintDate.Value;
			}

			chkHideBar.Checked = t.HideBar;

            // Cleared before the first rows are selected, so the list selection handlers run and
            // load the row editors.
            _updating = false;

            // Selecting index 0 fires the selection handlers, which set _piIndex and _rriIndex and
            // fill the predecessor and resource editors.
            if (_predList.Count > 0) lbPreds.SelectedIndex = 0;
            if (_resList.Count > 0) lbResources.SelectedIndex = 0;

			chkReflectOnSummary.Checked = t.ReflectOnSummary;
			chkReflectOnGroup.Checked = t.ReflectOnGroup;
            // With every input and OK disabled, only Cancel can close the dialog.
            if (readOnly)
            {
                txtName.ReadOnly = true;
				txtNotes.ReadOnly = true;
                chkDuration.Enabled = false;
                chkHideBar.Enabled = false;
				chkReflectOnSummary.Enabled = false;
				chkReflectOnGroup.Enabled = false;
				dtpConstraint.Enabled = false;
                dtpDeadline.Enabled = false;
                dtpFinish.Enabled = false;
                dtpStart.Enabled = false;   
                btnAddPred.Enabled = false;
                btnAddRes.Enabled = false;
                btnRemovePred.Enabled = false;
                btnRemoveRes.Enabled = false;
				btnBarStyles.Enabled = false;
				btnOK.Enabled = false;
				rbAuto.Enabled = false;
				rbManual.Enabled = false;
				cbCalendar.Enabled = false;
                cbConstraintType.Enabled = false;
                cbDurationUnits.Enabled = false;
                cbPredTaskName.Enabled = false;
                cbPredType.Enabled = false;
                cbResName.Enabled = false;
                numDuration.Enabled = false;
                numLag.Enabled = false;
                numPercent.Enabled = false;
                numResAmount.Enabled = false;
            }

            // I need to override enabled value for the readOnly case. Hence & instead of &&
			chkDuration.Enabled &= !t.Summary;
			numDuration.Enabled &= !t.Summary;
			rbAuto.Enabled &= !t.Summary;
			rbManual.Enabled &= !t.Summary;
			dtpStart.Enabled &= !t.Summary;
			dtpFinish.Enabled &= !t.Summary;
			numPercent.Enabled &= !t.Summary;

			return true;
		}

        /// <summary>
        /// On showing, gives unchecked start and finish pickers today's date, so ticking one starts
        /// from today. It then focuses the tab and control chosen by _editMode.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
            {
                DateTime now = DateTime.Now.Date;

                if (!dtpStart.Checked)
                {
                    // Checked is set back to false after Value is assigned, so the date stays
                    // unset.
                    dtpStart.Value = now;
                    dtpStart.Checked = false;
                }

                if (!dtpFinish.Checked)
                {
                    dtpFinish.Value = now;
                    dtpFinish.Checked = false;
                }

                switch(_editMode)
                {
                    // The predecessors page is the first tab, so this case only sets focus.
                    case EditTaskMode.Predecessors:
                        ActiveControl = (lbPreds.Items.Count > 0) ? lbPreds : (Control)btnAddPred;
                        break;
                    case EditTaskMode.Resources:
						tabControl1.SelectedTab = tpResources;
                        ActiveControl = (lbResources.Items.Count > 0) ? lbResources : (Control)btnAddRes;
                        break;
					case EditTaskMode.Calendar:
						tabControl1.SelectedTab = tpAdvanced;
						ActiveControl = cbCalendar;
						break;
					case EditTaskMode.Notes:
						tabControl1.SelectedTab = tpNotes;
						ActiveControl = txtNotes;
						break;
				}

                // Reset last, because assigning picker values above fires startFinish_Changed,
                // which would otherwise leave the form marked as modified.
                _modified = false;
            }
        }

        /// <summary>
        /// Keeps the dialog open when btnOK_Click has set Abort after the after-edit event rejected
        /// the change; any other result closes it.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            e.Cancel = (DialogResult == DialogResult.Abort);
        }

        /// <summary>
        /// Validates the edits, builds a TaskState from the controls and applies it as undoable
        /// commands, then closes with OK. A validation failure shows a warning and leaves the
        /// dialog open.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
		{
            // Moving focus off the current control lets it commit any typed text before values are
            // read.
            ActiveControl = btnOK;

			if (_modified)
			{
                // The start-after-finish check only applies when both pickers are editable and
                // both dates are set, which means only in manual mode.
                if (dtpStart.Enabled && dtpFinish.Enabled && dtpStart.Checked && dtpFinish.Checked && dtpStart.Value > dtpFinish.Value)
				{
					dtpStart.Focus();
					System.Windows.Forms.MessageBox.Show(Localization.Strings.Task.StartGreaterThanFinish,
						Localization.Strings.Task.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
                ListBox.ObjectCollection items = lbPreds.Items;
                int n = items.Count;
                int n0;
                int tid;
                // Checks each predecessor row in list order. A row with no task fails first;
                // otherwise the row is compared with every earlier row. For example, with rows A,
                // B, A the third row is selected and reported as a duplicate.
                for (n0 = 0; n0 < n; n0++)
                {
                    tid = ((PredecessorItem)items[n0]).TaskID;
                    if (tid == -1)
                    {
                        tabControl1.SelectedTab = tpPredecessors;
                        lbPreds.SelectedIndex = n0;
                        lbPreds.Focus();
                        System.Windows.Forms.MessageBox.Show(Localization.Strings.Task.SelectPredecessorTaskName,
                            Localization.Strings.Task.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    for (int n1 = 0; n1 < n0; n1++)
                    {
                        if (((PredecessorItem)items[n1]).TaskID == tid)
                        {
                            tabControl1.SelectedTab = tpPredecessors;
                            lbPreds.SelectedIndex = n0;
                            lbPreds.Focus();
                            System.Windows.Forms.MessageBox.Show(Localization.Strings.Task.PredecessorTaskDuplicated,
                                Localization.Strings.Task.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }

                items = lbResources.Items;
                n = items.Count;
                int n2;
                int rid;
                // Applies the same missing-then-duplicate check to resource rows, using
                // ResourceID.
                for (n0 = 0; n0 < n; n0++)
                {
                    rid = ((ResRefItem)items[n0]).ResourceID;
                    if (rid == -1)
                    {
                        tabControl1.SelectedTab = tpResources;
                        lbResources.SelectedIndex = n0;
                        lbResources.Focus();
                        System.Windows.Forms.MessageBox.Show(Localization.Strings.Task.SpecifyResourceName,
                            Localization.Strings.Task.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    for (n2 = 0; n2 < n0; n2++)
                    {
                        if (((ResRefItem)items[n2]).ResourceID == rid)
                        {
                            tabControl1.SelectedTab = tpResources;
                            lbResources.SelectedIndex = n0;
                            lbResources.Focus();
                            System.Windows.Forms.MessageBox.Show(Localization.Strings.Task.ResourceNameDuplicated,
                                Localization.Strings.Task.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }

                // CreateTaskState is called on the task before the new state ts is filled from the
                // controls.
                _task.CreateTaskState();
				TaskState ts = new TaskState();

                Task t = _task;
                Project p = t.Project;

				ts.Name = txtName.Text;
				ts.Notes = txtNotes.Text;
				// realDur stays NaN unless the task has progress and a duration, so the percent
				// can only be rescaled in that case.
				double realDur = double.NaN;

				ts.HideBar = chkHideBar.Checked;

				if (t.PercentComplete > 0.0 && !Double.IsNaN(t.Duration))
				{
					// Amount of work already done in duration units; for example, 0.5 × 10 gives
					// 5.
					realDur = t.PercentComplete * t.Duration;
				}
				if (dtpDeadline.Checked) ts.Deadline = dtpDeadline.Value.Date;
				else ts.Deadline = null;

                SelectorItem selItem;
                //Calendar
                selItem = (SelectorItem)cbCalendar.SelectedItem;
                // Keeps the task's current calendar when the combo has no selection.
                ts.CalendarID = t.CalendarID;   // set inherit calendar if no changes
                if (selItem != null) ts.CalendarID = selItem.ID;

				//Mode
				if (rbManual.Checked)
				{
					// In manual mode the dates come from the pickers, and a typed duration is used
					// only when start or finish is missing, because two dates already fix the
					// span. The constraint is reset to Default with no date.
					ts.Mode = TaskMode.Manual;
					ts.Duration = double.NaN;

					if (dtpStart.Checked) ts.Start = dtpStart.Value;
					else ts.Start = null;
					if (dtpFinish.Checked) ts.Finish = dtpFinish.Value;
					else ts.Finish = null;

					if (chkDuration.Checked)
					{
						if (!ts.Start.HasValue || !ts.Finish.HasValue)
						{
							ts.Duration = Convert.ToDouble(numDuration.Value);
						}
					}

                    ts.ConstraintType = ConstraintType.Default;
					ts.ConstraintDate = null;
				}
				else
				{
					// In automatic mode start and finish are cleared, and the constraint type
					// comes from the combo, falling back to the task's current type when nothing
					// is selected.
					ts.Mode = TaskMode.Automatic;
					ts.Start = null;
					ts.Finish = null;

					int constraintIndex = cbConstraintType.SelectedIndex;

					ts.ConstraintType = t.ConstraintType;
					if (constraintIndex >= 0)
					{
						ts.ConstraintType = (ConstraintType)constraintIndex;
					}

                    // The constraint date is kept only when the picker is enabled, which means a
                    // non-Default type, and ticked.
                    if (dtpConstraint.Enabled && dtpConstraint.Checked)
                    {
                        ts.ConstraintDate = dtpConstraint.Value.Date;
                    }
                    else ts.ConstraintDate = null;

					ts.Duration = chkDuration.Checked ? Convert.ToDouble(numDuration.Value) : double.NaN;
				}

                DurationUnits du;
                int itemIndex = cbDurationUnits.SelectedIndex;
                ts.DurationUnits = t.DurationUnits;
                if (itemIndex >= 0)
                {
                    du = (DurationUnits)itemIndex;
                    ts.DurationUnits = du;
                }

                // Rebuilds the predecessor links from the working rows, by task ID, type and lag.
                List<Predecessor> lp = ts.Predecessors;
                foreach (PredecessorItem pi in _predList)
                {
                    lp.Add(new Predecessor(pi.TaskID, pi.PredecessorType, pi.Lag));
                }

                List<ResourceRef> lr = ts.ResourceRefs;
                lr.Clear();
                foreach (ResRefItem rri in _resList)
                {
                    lr.Add(new ResourceRef(rri.ResourceID, rri.Amount));
                }

                // A percent the user changed wins, so 45 becomes 0.45. Otherwise the completed
                // work is kept constant when the duration changes: 5 days done of a new 20-day
                // duration gives 0.25.
                ts.PercentComplete = t.PercentComplete;
                if (_percentInitial != numPercent.Value)
                {
                    ts.PercentComplete = Convert.ToDouble(numPercent.Value) * 0.01;
                }
                else if (!Double.IsNaN(realDur) && !Double.IsNaN(ts.Duration) && ts.Duration > 0.0)
                {
                    ts.PercentComplete = realDur / ts.Duration;
                }

				ts.ReflectOnSummary = chkReflectOnSummary.Checked;
				ts.ReflectOnGroup = chkReflectOnGroup.Checked;

                // Applies the change as a command, then lets the task shift to satisfy its
                // predecessors; that step may return a move command or null.
                ChangeTaskCommand cmd = new ChangeTaskCommand(_view, t, ts);
                cmd.Execute(false);

                MoveTaskCommand cmdMove = t.AdjustByPredecessors();

                // If the after-edit event rejects the result, the move is undone before the
                // change, each followed by RemoveCommand. Abort then keeps the dialog open through
                // OnClosing.
                if (!_view.RaiseAfterEditTask(t))
                {
                    if (cmdMove != null)
                    {
                        cmdMove.Unexecute(false);
                        _view.RemoveCommand();
                    }
                    cmd.Unexecute(false);
                    _view.RemoveCommand();
                    DialogResult = DialogResult.Abort;
                    return;
                }
			}
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Disables the duration inputs when a manual task already has both dates, since those fix
        /// the span, or when rbManual is disabled by read-only or summary state. Otherwise the
        /// checkbox is available and the number box follows its tick.
        /// </summary>
        private void UpdateDurationEnabled()
        {
            if ((rbManual.Checked && dtpStart.Checked && dtpFinish.Checked) || !rbManual.Enabled)
            {
                chkDuration.Enabled = false;
                numDuration.Enabled = false;
            }
            else
            {
                chkDuration.Enabled = true;
                numDuration.Enabled = chkDuration.Checked;
            }
        }

        /// <summary>
        /// Checking, unchecking or changing either date can switch the duration inputs on or off.
        /// </summary>
        private void startFinish_Changed(object sender, System.EventArgs e)
		{
			if (!_updating)
			{
				UpdateDurationEnabled();
				_modified = true;
			}
		}

        /// <summary>
        /// Shared handler that marks the form modified for simple fields whose value is read only
        /// when OK is pressed.
        /// </summary>
        private void field_Changed(object sender, System.EventArgs e)
        {
            if (!_updating)
            {
                _modified = true;
            }
        }

        /// <summary>
        /// Switches the Notes tab caption depending on whether notes exist, so the user can see
        /// there are notes without opening the tab.
        /// </summary>
        private void txtNotes_TextChanged(object sender, System.EventArgs e)
        {
            if (txtNotes.Text.Length > 0)
            {
                tpNotes.Text = Localization.Strings.Task.NotesNotEmpty;
            }
            else
            {
                tpNotes.Text = Localization.Strings.Task.Notes;
            }
            _modified = true;
        }

		private void txtNotes_KeyPress(object sender, KeyPressEventArgs e)
		{
            if (e.KeyChar == 1)  // Ctrl+A
            {
                txtNotes.SelectAll();
                e.Handled = true;
            }
		}

		/// <summary>
		/// Acts only when this button becomes checked, leaving the paired rbAuto handler to cover
		/// the other state. Manual mode enables the date pickers and disables the constraint
		/// controls.
		/// </summary>
		private void rbManual_CheckedChanged(object sender, EventArgs e)
		{
			if (rbManual.Checked)
			{
				dtpStart.Enabled = true;
				dtpFinish.Enabled = true;
				cbConstraintType.Enabled = false;
				dtpConstraint.Enabled = false;

				if (!_updating)
				{
					UpdateDurationEnabled();
					_modified = true;
				}
			}
		}

		private void rbAuto_CheckedChanged(object sender, EventArgs e)
		{
			if (rbAuto.Checked)
			{
				cbConstraintType.Enabled = true;
				// Re-runs the constraint handler now that the combo is enabled, so the constraint
				// date picker follows the current constraint type.
				cbConstraintType_SelectedIndexChanged(sender, e);
				dtpStart.Enabled = false;
				dtpFinish.Enabled = false;

				if (!_updating)
				{
					UpdateDurationEnabled();
					_modified = true;
				}
			}
		}

        /// <summary>
        /// Acts only while the checkbox is enabled; numDuration then follows its tick.
        /// </summary>
        private void chkDuration_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkDuration.Enabled)
            {
                numDuration.Enabled = chkDuration.Checked;
                _modified = true;
            }
        }

		/// <summary>
		/// Enables the constraint date picker only for non-Default types. It does nothing while the
		/// combo is disabled, which is the case in manual mode.
		/// </summary>
		private void cbConstraintType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbConstraintType.Enabled)
			{
                int itemIndex = cbConstraintType.SelectedIndex;
                if (itemIndex >= 0)
				{
					ConstraintType c = (ConstraintType)itemIndex;
                    dtpConstraint.Enabled = !(c == ConstraintType.Default);
                }
			}
		}

        /// <summary>
        /// Loads the editors from the selected predecessor row, with _updating set so their change
        /// events do not write back. The task combo is enabled only if the row's TaskID matches an
        /// entry, and a new row's -1 matches the "undefined" entry at index 0.
        /// </summary>
        private void lbPreds_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_updating) return;

            _piIndex = lbPreds.SelectedIndex;
            _updating = true;
			if (_piIndex >= 0)
            {
                PredecessorItem pi = (PredecessorItem)lbPreds.Items[_piIndex];

                ComboBox.ObjectCollection items = cbPredTaskName.Items;

                cbPredTaskName.Enabled = false;
                for (int n = 0; n < items.Count; n++)
                {
                    if (((SelectorItem)items[n]).ID == pi.TaskID)
                    {
                        cbPredTaskName.Enabled = true;
                        cbPredTaskName.SelectedIndex = n;
                        break;
                    }
                }
                cbPredType.SelectedIndex = (int)pi.PredecessorType;
                numLag.Value = Convert.ToDecimal(pi.Lag);
            }
            else
            {
                // With no row selected, the editors are cleared and the task combo is disabled.
                cbPredTaskName.SelectedIndex = -1;
                cbPredTaskName.Enabled = false;
                cbPredType.SelectedIndex = -1;
                numLag.Value = 0;
            }
            _updating = false;
        }

        /// <summary>
        /// Loads the resource editors from the selected row in the same way as
        /// lbPreds_SelectedIndexChanged, then recomputes the cost label.
        /// </summary>
        private void lbResources_SelectedIndexChanged(object sender, EventArgs e)
		{
            if (_updating) return;

			_rriIndex = lbResources.SelectedIndex;
            _updating = true;
			if (_rriIndex >= 0)
			{
				ResRefItem rri = (ResRefItem)lbResources.Items[_rriIndex];

				ComboBox.ObjectCollection items = cbResName.Items;

                cbResName.Enabled = true;
                for (int n = 0; n < items.Count; n++)
				{
					if (((SelectorItem)items[n]).ID == rri.ResourceID)
					{
                        cbResName.SelectedIndex = n;
						break;
					}
				}
				numResAmount.Value = Convert.ToDecimal(rri.Amount);
			}
			else
			{
				cbResName.SelectedIndex = -1;
				cbResName.Enabled = false;
				numResAmount.Value = 0;
			}
			UpdateResourceCost();
            _updating = false;
        }

        /// <summary>
        /// Type and lag become editable only when a real task is chosen (ID other than -1).
        /// </summary>
        private void cbPredTaskName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbPredTaskName.Enabled)
            {
                SelectorItem selItem = (SelectorItem)cbPredTaskName.SelectedItem;
                // If selection is defined, enable subsequent controls for input
                // else show control weren't selected
                if ((selItem != null) && (selItem.ID != (-1)))
                {
                    cbPredType.Enabled = true;
                    numLag.Enabled = true;
                }
                else
                {
                    cbPredType.Enabled = false;
                    numLag.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Looks up the chosen resource by ID in the view, shows its unit of measure in parentheses
        /// and enables the amount only for a real resource. The cost label is refreshed in every
        /// case.
        /// </summary>
        private void cbResName_SelectedIndexChanged(object sender, EventArgs e)
		{
			SelectorItem selItem = (SelectorItem)cbResName.SelectedItem;
			Resource selRes = null;
			if (selItem != null && selItem.ID != -1)
			{
				selRes = _view.Resources.Search(selItem.ID);
			}
			if (selRes != null)
			{
				if (selRes.UnitOfMeasure.Length > 0)
				{
					labResUnits.Text = "(" + selRes.UnitOfMeasure + ")";
				}
				else
				{
					labResUnits.Text = string.Empty;
				}
                numResAmount.Enabled = true;
			}
			else
			{
				labResUnits.Text = string.Empty;
                numResAmount.Enabled = false;
			}
			UpdateResourceCost();
		}

        /// <summary>
        /// Appends a blank row; n is its index, and selecting it fires
        /// lbPreds_SelectedIndexChanged, which loads the editors for it.
        /// </summary>
        private void btnAddPred_Click(object sender, System.EventArgs e)
        {
            int n = _predList.Count;

            _predList.Add(new PredecessorItem());

            RefreshPreds();
            lbPreds.TopIndex = n;
            lbPreds.SelectedIndex = n;
            _modified = true;
        }

        /// <summary>
        /// Removes the selected row and keeps the selection at the same position, or the previous
        /// one when the last row was removed. For example, in three rows, removing index 2 selects
        /// index 1. The handler is called directly so the editors are also cleared when the list
        /// becomes empty.
        /// </summary>
        private void btnRemovePred_Click(object sender, System.EventArgs e)
        {
            int n = lbPreds.SelectedIndex;

            if (n >= 0 && n < _predList.Count)
            {
                _predList.RemoveAt(n);
 
                RefreshPreds();
                if (n == _predList.Count) n--;

                if (n >= 0)
                {
                    lbPreds.TopIndex = n;
                    lbPreds.SelectedIndex = n;
                }
                lbPreds_SelectedIndexChanged(sender, e);

                _modified = true;
            }
        }

		private void btnAddRes_Click(object sender, System.EventArgs e)
		{
			int n = _resList.Count;

			_resList.Add(new ResRefItem());

            RefreshResRefs();
			lbResources.TopIndex = n;
			lbResources.SelectedIndex = n;
			_modified = true;
		}

		private void btnRemoveRes_Click(object sender, System.EventArgs e)
		{
			int n = lbResources.SelectedIndex;

			if (n >= 0 && n < _resList.Count)
			{
				_resList.RemoveAt(n);

                RefreshResRefs();
 
                if (n == _resList.Count) n--;

				if (n >= 0)
				{
					lbResources.TopIndex = n;
					lbResources.SelectedIndex = n;
				}
				lbResources_SelectedIndexChanged(sender, e);
				_modified = true;
			}
		}

		/// <summary>
		/// Fires only on a user's choice. It writes the chosen task into the current row, rebuilds
		/// the list so the new name shows, and selects the row again under _updating so the editors
		/// are not reloaded.
		/// </summary>
		private void cbPredTaskName_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
            if (!_updating && (_piIndex >= 0))
            {
                SelectorItem sel = (SelectorItem)cbPredTaskName.SelectedItem;
                if (sel != null)
                {
                    _updating = true;
                    _predList[_piIndex].UpdateTask(sel.ID, sel.Name);
                    RefreshPreds();
                    lbPreds.TopIndex = _piIndex;
                    lbPreds.SelectedIndex = _piIndex;
                    _updating = false;
                    _modified = true;
                }
            }

        }

        /// <summary>
        /// Writes the chosen resource into the current row; the "undefined" entry has a null Obj,
        /// so the row goes back to ResourceID -1.
        /// </summary>
        private void cbResName_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!_updating && (_rriIndex >= 0))
            {
                SelectorItem sel = (SelectorItem)cbResName.SelectedItem;
                if (sel != null)
                {
                    _updating = true;
                    _resList[_rriIndex].UpdateResource(sel.Obj as Resource);
                    RefreshResRefs();
                    lbResources.TopIndex = _rriIndex;
                    lbResources.SelectedIndex = _rriIndex;
                    UpdateResourceCost();
                    _updating = false;
                    _modified = true;
                }
            }
        }

        private void cbPredType_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (!_updating && _piIndex >= 0)
            {
                // The combo index is converted directly to PredecessorType, following the item
                // order set in the constructor.
                _predList[_piIndex].PredecessorType = (PredecessorType)cbPredType.SelectedIndex;
                _modified = true;
            }
        }

        private void numLag_ValueChanged(object sender, System.EventArgs e)
        {
			if (!_updating && _piIndex >= 0)
			{
                // Lag is kept as a double on the row and read back when OK builds the
                // predecessors.
                _predList[_piIndex].Lag = Convert.ToDouble(numLag.Value);
				_modified = true;
			}
        }

		private void numResAmount_ValueChanged(object sender, System.EventArgs e)
		{
            if (!_updating && _rriIndex >= 0)
			{
				// Stores the new amount on the current row and refreshes the cost label.
				_resList[_rriIndex].Amount = Convert.ToDouble(numResAmount.Value);
				UpdateResourceCost();
				_modified = true;
			}
		}

        /// <summary>
        /// Shows bar styles dialog for task the dialog was opened for.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
		private void btnBarStyles_Click(object sender, System.EventArgs e)
		{
			_view.ShowFormatBarForm();
		}

		/// <summary>
		/// Both reflect checkboxes share this handler. Values set by AssignView also trigger it,
		/// but OnVisibleChanged clears _modified afterwards.
		/// </summary>
		private void chkReflectOnSummary_CheckedChanged(object sender, System.EventArgs e)
		{
			_modified = true;
		}

		#region Designer generated code

		/// <exclude/>
		protected override void Dispose(bool disposing)
		{
			// Disposes the component container when called with disposing set, then hands off to
			// the base form.
			if (disposing)
			{
				if (components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the controls and wires their events, several of them to the shared
		/// field_Changed and startFinish_Changed handlers. Combo items and localized captions are
		/// added later by the constructor and Localize.
		/// </summary>
		private void InitializeComponent()
		{
			btnCancel = new System.Windows.Forms.Button();
			btnOK = new System.Windows.Forms.Button();
			label1 = new System.Windows.Forms.Label();
			txtName = new System.Windows.Forms.TextBox();
			tabControl1 = new System.Windows.Forms.TabControl();
			tpPredecessors = new System.Windows.Forms.TabPage();
			btnRemovePred = new System.Windows.Forms.Button();
			btnAddPred = new System.Windows.Forms.Button();
			numLag = new System.Windows.Forms.NumericUpDown();
			label8 = new System.Windows.Forms.Label();
			cbPredType = new System.Windows.Forms.ComboBox();
			label7 = new System.Windows.Forms.Label();
			cbPredTaskName = new System.Windows.Forms.ComboBox();
			label6 = new System.Windows.Forms.Label();
			lbPreds = new System.Windows.Forms.ListBox();
			tpResources = new System.Windows.Forms.TabPage();
			labCost = new System.Windows.Forms.Label();
			label14 = new System.Windows.Forms.Label();
			labResUnits = new System.Windows.Forms.Label();
			numResAmount = new System.Windows.Forms.NumericUpDown();
			label17 = new System.Windows.Forms.Label();
			cbResName = new System.Windows.Forms.ComboBox();
			label16 = new System.Windows.Forms.Label();
			btnRemoveRes = new System.Windows.Forms.Button();
			btnAddRes = new System.Windows.Forms.Button();
			lbResources = new System.Windows.Forms.ListBox();
			tpAdvanced = new System.Windows.Forms.TabPage();
			chkHideBar = new System.Windows.Forms.CheckBox();
			dtpConstraint = new System.Windows.Forms.DateTimePicker();
			label13 = new System.Windows.Forms.Label();
			label12 = new System.Windows.Forms.Label();
			cbConstraintType = new System.Windows.Forms.ComboBox();
			cbCalendar = new System.Windows.Forms.ComboBox();
			label11 = new System.Windows.Forms.Label();
			dtpDeadline = new System.Windows.Forms.DateTimePicker();
			label10 = new System.Windows.Forms.Label();
			tpNotes = new System.Windows.Forms.TabPage();
			txtNotes = new System.Windows.Forms.TextBox();
			chkDuration = new System.Windows.Forms.CheckBox();
			cbDurationUnits = new System.Windows.Forms.ComboBox();
			rbManual = new System.Windows.Forms.RadioButton();
			numDuration = new System.Windows.Forms.NumericUpDown();
			label5 = new System.Windows.Forms.Label();
			dtpFinish = new System.Windows.Forms.DateTimePicker();
			label4 = new System.Windows.Forms.Label();
			dtpStart = new System.Windows.Forms.DateTimePicker();
			label3 = new System.Windows.Forms.Label();
			numPercent = new System.Windows.Forms.NumericUpDown();
			label2 = new System.Windows.Forms.Label();
			btnBarStyles = new System.Windows.Forms.Button();
			label9 = new System.Windows.Forms.Label();
			rbAuto = new System.Windows.Forms.RadioButton();
			chkReflectOnSummary = new System.Windows.Forms.CheckBox();
			chkReflectOnGroup = new System.Windows.Forms.CheckBox();
			tabControl1.SuspendLayout();
			tpPredecessors.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(numLag)).BeginInit();
			tpResources.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(numResAmount)).BeginInit();
			tpAdvanced.SuspendLayout();
			tpNotes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(numDuration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numPercent)).BeginInit();
			this.SuspendLayout();
			// btnCancel
			btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(363, 324);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(77, 22);
			btnCancel.TabIndex = 18;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			// btnOK
			btnOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			btnOK.Location = new System.Drawing.Point(363, 296);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(77, 22);
			btnOK.TabIndex = 17;
			btnOK.Text = "OK";
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// label1
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(10, 8);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(65, 13);
			label1.TabIndex = 0;
			label1.Text = "Task Name:";
			// txtName
			txtName.Location = new System.Drawing.Point(13, 23);
			txtName.Name = "txtName";
			txtName.Size = new System.Drawing.Size(248, 20);
			txtName.TabIndex = 1;
			txtName.TextChanged += new System.EventHandler(this.field_Changed);
			// tabControl1
			tabControl1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			tabControl1.Controls.Add(tpPredecessors);
			tabControl1.Controls.Add(tpResources);
			tabControl1.Controls.Add(tpAdvanced);
			tabControl1.Controls.Add(tpNotes);
			tabControl1.Location = new System.Drawing.Point(13, 168);
			tabControl1.Name = "tabControl1";
			tabControl1.SelectedIndex = 0;
			tabControl1.Size = new System.Drawing.Size(336, 179);
			tabControl1.TabIndex = 15;
			// tpPredecessors
			tpPredecessors.Controls.Add(btnRemovePred);
			tpPredecessors.Controls.Add(btnAddPred);
			tpPredecessors.Controls.Add(numLag);
			tpPredecessors.Controls.Add(label8);
			tpPredecessors.Controls.Add(cbPredType);
			tpPredecessors.Controls.Add(label7);
			tpPredecessors.Controls.Add(cbPredTaskName);
			tpPredecessors.Controls.Add(label6);
			tpPredecessors.Controls.Add(lbPreds);
			tpPredecessors.Location = new System.Drawing.Point(4, 22);
			tpPredecessors.Name = "tpPredecessors";
			tpPredecessors.Padding = new Padding(3);
			tpPredecessors.Size = new System.Drawing.Size(328, 153);
			tpPredecessors.TabIndex = 1;
			tpPredecessors.Text = "Predecessors";
			tpPredecessors.UseVisualStyleBackColor = true;
			// btnRemovePred
			btnRemovePred.Location = new System.Drawing.Point(163, 122);
			btnRemovePred.Name = "btnRemovePred";
			btnRemovePred.Size = new System.Drawing.Size(64, 22);
			btnRemovePred.TabIndex = 8;
			btnRemovePred.Text = "Remove";
			btnRemovePred.UseVisualStyleBackColor = true;
			btnRemovePred.Click += new System.EventHandler(this.btnRemovePred_Click);
			// btnAddPred
			btnAddPred.Location = new System.Drawing.Point(163, 94);
			btnAddPred.Name = "btnAddPred";
			btnAddPred.Size = new System.Drawing.Size(64, 22);
			btnAddPred.TabIndex = 7;
			btnAddPred.Text = "Add";
			btnAddPred.UseVisualStyleBackColor = true;
			btnAddPred.Click += new System.EventHandler(this.btnAddPred_Click);
			// numLag
			numLag.DecimalPlaces = 2;
			numLag.Enabled = false;
			numLag.Location = new System.Drawing.Point(249, 108);
			numLag.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			numLag.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
			numLag.Name = "numLag";
			numLag.Size = new System.Drawing.Size(70, 20);
			numLag.TabIndex = 6;
			numLag.TextAlign = HorizontalAlignment.Right;
			numLag.ValueChanged += new System.EventHandler(this.numLag_ValueChanged);
			// label8
			label8.Location = new System.Drawing.Point(226, 93);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(110, 13);
			label8.TabIndex = 5;
			label8.Text = "Lag (in days):";
			label8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// cbPredType
			cbPredType.DropDownStyle = ComboBoxStyle.DropDownList;
			cbPredType.Enabled = false;
			cbPredType.FormattingEnabled = true;
			cbPredType.Location = new System.Drawing.Point(164, 63);
			cbPredType.Name = "cbPredType";
			cbPredType.Size = new System.Drawing.Size(157, 21);
			cbPredType.TabIndex = 4;
			cbPredType.SelectionChangeCommitted += new System.EventHandler(this.cbPredType_SelectionChangeCommitted);
			// label7
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(161, 48);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(96, 13);
			label7.TabIndex = 3;
			label7.Text = "Predecessor Type:";
			// cbPredTaskName
			cbPredTaskName.DropDownStyle = ComboBoxStyle.DropDownList;
			cbPredTaskName.Enabled = false;
			cbPredTaskName.FormattingEnabled = true;
			cbPredTaskName.Location = new System.Drawing.Point(164, 23);
			cbPredTaskName.MaxDropDownItems = 12;
			cbPredTaskName.Name = "cbPredTaskName";
			cbPredTaskName.Size = new System.Drawing.Size(157, 21);
			cbPredTaskName.TabIndex = 2;
			cbPredTaskName.SelectedIndexChanged += new System.EventHandler(this.cbPredTaskName_SelectedIndexChanged);
			cbPredTaskName.SelectionChangeCommitted += new System.EventHandler(this.cbPredTaskName_SelectionChangeCommitted);
			// label6
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(161, 7);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(127, 13);
			label6.TabIndex = 1;
			label6.Text = "Predecessor Task Name:";
			// lbPreds
			lbPreds.FormattingEnabled = true;
			lbPreds.Location = new System.Drawing.Point(10, 10);
			lbPreds.Name = "lbPreds";
			lbPreds.Size = new System.Drawing.Size(144, 134);
			lbPreds.TabIndex = 0;
			lbPreds.SelectedIndexChanged += new System.EventHandler(this.lbPreds_SelectedIndexChanged);
			// tpResources
			tpResources.Controls.Add(labCost);
			tpResources.Controls.Add(label14);
			tpResources.Controls.Add(labResUnits);
			tpResources.Controls.Add(numResAmount);
			tpResources.Controls.Add(label17);
			tpResources.Controls.Add(cbResName);
			tpResources.Controls.Add(label16);
			tpResources.Controls.Add(btnRemoveRes);
			tpResources.Controls.Add(btnAddRes);
			tpResources.Controls.Add(lbResources);
			tpResources.Location = new System.Drawing.Point(4, 22);
			tpResources.Name = "tpResources";
			tpResources.Size = new System.Drawing.Size(328, 153);
			tpResources.TabIndex = 2;
			tpResources.Text = "Resources";
			tpResources.UseVisualStyleBackColor = true;
			// labCost
			labCost.Location = new System.Drawing.Point(240, 121);
			labCost.Name = "labCost";
			labCost.Size = new System.Drawing.Size(73, 15);
			labCost.TabIndex = 9;
			labCost.Text = "0.00";
			labCost.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// label14
			label14.AutoSize = true;
			label14.Location = new System.Drawing.Point(240, 105);
			label14.Name = "label14";
			label14.Size = new System.Drawing.Size(31, 13);
			label14.TabIndex = 8;
			label14.Text = "Cost:";
			// labResUnits
			labResUnits.Location = new System.Drawing.Point(276, 62);
			labResUnits.Name = "labResUnits";
			labResUnits.Size = new System.Drawing.Size(53, 54);
			labResUnits.TabIndex = 5;
			labResUnits.Text = "(units)";
			// numResAmount
			numResAmount.DecimalPlaces = 2;
			numResAmount.Enabled = false;
			numResAmount.Location = new System.Drawing.Point(212, 60);
			numResAmount.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
			numResAmount.Name = "numResAmount";
			numResAmount.Size = new System.Drawing.Size(62, 20);
			numResAmount.TabIndex = 4;
			numResAmount.TextAlign = HorizontalAlignment.Right;
			numResAmount.ValueChanged += new System.EventHandler(this.numResAmount_ValueChanged);
			// label17
			label17.AutoSize = true;
			label17.Location = new System.Drawing.Point(161, 62);
			label17.Name = "label17";
			label17.Size = new System.Drawing.Size(46, 13);
			label17.TabIndex = 3;
			label17.Text = "Amount:";
			// cbResName
			cbResName.DropDownStyle = ComboBoxStyle.DropDownList;
			cbResName.Enabled = false;
			cbResName.FormattingEnabled = true;
			cbResName.Location = new System.Drawing.Point(164, 23);
			cbResName.MaxDropDownItems = 12;
			cbResName.Name = "cbResName";
			cbResName.Size = new System.Drawing.Size(157, 21);
			cbResName.TabIndex = 2;
			cbResName.SelectedIndexChanged += new System.EventHandler(this.cbResName_SelectedIndexChanged);
			cbResName.SelectionChangeCommitted += new System.EventHandler(this.cbResName_SelectionChangeCommitted);
			// label16
			label16.AutoSize = true;
			label16.Location = new System.Drawing.Point(161, 7);
			label16.Name = "label16";
			label16.Size = new System.Drawing.Size(87, 13);
			label16.TabIndex = 1;
			label16.Text = "Resource Name:";
			// btnRemoveRes
			btnRemoveRes.Location = new System.Drawing.Point(163, 122);
			btnRemoveRes.Name = "btnRemoveRes";
			btnRemoveRes.Size = new System.Drawing.Size(64, 22);
			btnRemoveRes.TabIndex = 7;
			btnRemoveRes.Text = "Remove";
			btnRemoveRes.UseVisualStyleBackColor = true;
			btnRemoveRes.Click += new System.EventHandler(this.btnRemoveRes_Click);
			// btnAddRes
			btnAddRes.Location = new System.Drawing.Point(163, 94);
			btnAddRes.Name = "btnAddRes";
			btnAddRes.Size = new System.Drawing.Size(64, 22);
			btnAddRes.TabIndex = 6;
			btnAddRes.Text = "Add";
			btnAddRes.UseVisualStyleBackColor = true;
			btnAddRes.Click += new System.EventHandler(this.btnAddRes_Click);
			// lbResources
			lbResources.FormattingEnabled = true;
			lbResources.Location = new System.Drawing.Point(10, 10);
			lbResources.Name = "lbResources";
			lbResources.Size = new System.Drawing.Size(144, 134);
			lbResources.TabIndex = 0;
			lbResources.SelectedIndexChanged += new System.EventHandler(this.lbResources_SelectedIndexChanged);
			// tpAdvanced
			tpAdvanced.Controls.Add(chkHideBar);
			tpAdvanced.Controls.Add(dtpConstraint);
			tpAdvanced.Controls.Add(label13);
			tpAdvanced.Controls.Add(label12);
			tpAdvanced.Controls.Add(cbConstraintType);
			tpAdvanced.Controls.Add(cbCalendar);
			tpAdvanced.Controls.Add(label11);
			tpAdvanced.Controls.Add(dtpDeadline);
			tpAdvanced.Controls.Add(label10);
			tpAdvanced.Location = new System.Drawing.Point(4, 22);
			tpAdvanced.Name = "tpAdvanced";
			tpAdvanced.Size = new System.Drawing.Size(328, 153);
			tpAdvanced.TabIndex = 4;
			tpAdvanced.Text = "Advanced";
			tpAdvanced.UseVisualStyleBackColor = true;
			// chkHideBar
			chkHideBar.AutoSize = true;
			chkHideBar.Location = new System.Drawing.Point(15, 120);
			chkHideBar.Name = "chkHideBar";
			chkHideBar.Size = new System.Drawing.Size(89, 17);
			chkHideBar.TabIndex = 6;
			chkHideBar.Text = "Hide task bar";
			chkHideBar.UseVisualStyleBackColor = true;
			chkHideBar.CheckedChanged += new System.EventHandler(this.field_Changed);
			// dtpConstraint
			dtpConstraint.Format = DateTimePickerFormat.Custom;
			dtpConstraint.Location = new System.Drawing.Point(163, 68);
			dtpConstraint.Name = "dtpConstraint";
			dtpConstraint.ShowCheckBox = true;
			dtpConstraint.Size = new System.Drawing.Size(157, 20);
			dtpConstraint.TabIndex = 5;
			dtpConstraint.ValueChanged += new System.EventHandler(this.field_Changed);
			// label13
			label13.Location = new System.Drawing.Point(12, 16);
			label13.Name = "label13";
			label13.Size = new System.Drawing.Size(81, 13);
			label13.TabIndex = 0;
			label13.Text = "Task Calendar:";
			label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// label12
			label12.AutoSize = true;
			label12.Location = new System.Drawing.Point(160, 52);
			label12.Name = "label12";
			label12.Size = new System.Drawing.Size(83, 13);
			label12.TabIndex = 4;
			label12.Text = "Constraint Date:";
			// cbConstraintType
			cbConstraintType.DropDownStyle = ComboBoxStyle.DropDownList;
			cbConstraintType.FormattingEnabled = true;
			cbConstraintType.Location = new System.Drawing.Point(11, 68);
			cbConstraintType.Name = "cbConstraintType";
			cbConstraintType.Size = new System.Drawing.Size(139, 21);
			cbConstraintType.TabIndex = 3;
			cbConstraintType.SelectedIndexChanged += new System.EventHandler(this.cbConstraintType_SelectedIndexChanged);
			cbConstraintType.SelectionChangeCommitted += new System.EventHandler(this.field_Changed);
			// cbCalendar
			cbCalendar.DropDownStyle = ComboBoxStyle.DropDownList;
			cbCalendar.FormattingEnabled = true;
			cbCalendar.Location = new System.Drawing.Point(98, 13);
			cbCalendar.Name = "cbCalendar";
			cbCalendar.Size = new System.Drawing.Size(189, 21);
			cbCalendar.TabIndex = 1;
			cbCalendar.SelectionChangeCommitted += new System.EventHandler(this.field_Changed);
			// label11
			label11.AutoSize = true;
			label11.Location = new System.Drawing.Point(9, 52);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(84, 13);
			label11.TabIndex = 2;
			label11.Text = "Constraint Type:";
			// dtpDeadline
			dtpDeadline.Format = DateTimePickerFormat.Custom;
			dtpDeadline.Location = new System.Drawing.Point(163, 117);
			dtpDeadline.Name = "dtpDeadline";
			dtpDeadline.ShowCheckBox = true;
			dtpDeadline.Size = new System.Drawing.Size(157, 20);
			dtpDeadline.TabIndex = 8;
			dtpDeadline.ValueChanged += new System.EventHandler(this.field_Changed);
			// label10
			label10.AutoSize = true;
			label10.Location = new System.Drawing.Point(160, 101);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(52, 13);
			label10.TabIndex = 7;
			label10.Text = "Deadline:";
			// tpNotes
			tpNotes.Controls.Add(txtNotes);
			tpNotes.Location = new System.Drawing.Point(4, 22);
			tpNotes.Name = "tpNotes";
			tpNotes.Size = new System.Drawing.Size(328, 153);
			tpNotes.TabIndex = 3;
			tpNotes.Text = "Notes";
			tpNotes.UseVisualStyleBackColor = true;
			// txtNotes
			txtNotes.Location = new System.Drawing.Point(10, 10);
			txtNotes.Multiline = true;
			txtNotes.Name = "txtNotes";
			txtNotes.Size = new System.Drawing.Size(307, 133);
			txtNotes.TabIndex = 17;
			txtNotes.TextChanged += new System.EventHandler(this.txtNotes_TextChanged);
			txtNotes.KeyPress += new KeyPressEventHandler(txtNotes_KeyPress);
			// chkDuration
			chkDuration.AutoSize = true;
			chkDuration.Location = new System.Drawing.Point(276, 28);
			chkDuration.Name = "chkDuration";
			chkDuration.Size = new System.Drawing.Size(15, 14);
			chkDuration.TabIndex = 8;
			chkDuration.UseVisualStyleBackColor = true;
			chkDuration.CheckedChanged += new System.EventHandler(this.chkDuration_CheckedChanged);
			// cbDurationUnits
			cbDurationUnits.DropDownStyle = ComboBoxStyle.DropDownList;
			cbDurationUnits.FormattingEnabled = true;
			cbDurationUnits.Location = new System.Drawing.Point(371, 23);
			cbDurationUnits.Name = "cbDurationUnits";
			cbDurationUnits.Size = new System.Drawing.Size(69, 21);
			cbDurationUnits.TabIndex = 10;
			cbDurationUnits.SelectedIndexChanged += new System.EventHandler(this.field_Changed);
			// rbManual
			rbManual.AutoSize = true;
			rbManual.Location = new System.Drawing.Point(13, 74);
			rbManual.Name = "rbManual";
			rbManual.Size = new System.Drawing.Size(119, 17);
			rbManual.TabIndex = 3;
			rbManual.Text = "Manually scheduled";
			rbManual.UseVisualStyleBackColor = true;
			rbManual.CheckedChanged += new System.EventHandler(this.rbManual_CheckedChanged);
			// numDuration
			numDuration.DecimalPlaces = 2;
			numDuration.Enabled = false;
			numDuration.Location = new System.Drawing.Point(297, 23);
			numDuration.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
			numDuration.Name = "numDuration";
			numDuration.Size = new System.Drawing.Size(67, 20);
			numDuration.TabIndex = 9;
			numDuration.TextAlign = HorizontalAlignment.Right;
			numDuration.ValueChanged += new System.EventHandler(this.field_Changed);
			// label5
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(269, 8);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(50, 13);
			label5.TabIndex = 7;
			label5.Text = "Duration:";
			// dtpFinish
			dtpFinish.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			dtpFinish.Format = DateTimePickerFormat.Custom;
			dtpFinish.Location = new System.Drawing.Point(272, 103);
			dtpFinish.Name = "dtpFinish";
			dtpFinish.ShowCheckBox = true;
			dtpFinish.Size = new System.Drawing.Size(169, 20);
			dtpFinish.TabIndex = 14;
			dtpFinish.ValueChanged += new System.EventHandler(this.startFinish_Changed);
			// label4
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(269, 88);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(37, 13);
			label4.TabIndex = 13;
			label4.Text = "Finish:";
			// dtpStart
			dtpStart.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			dtpStart.Format = DateTimePickerFormat.Custom;
			dtpStart.Location = new System.Drawing.Point(272, 63);
			dtpStart.Name = "dtpStart";
			dtpStart.ShowCheckBox = true;
			dtpStart.Size = new System.Drawing.Size(169, 20);
			dtpStart.TabIndex = 12;
			dtpStart.ValueChanged += new System.EventHandler(this.startFinish_Changed);
			// label3
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(269, 48);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(32, 13);
			label3.TabIndex = 11;
			label3.Text = "Start:";
			// numPercent
			numPercent.Location = new System.Drawing.Point(163, 72);
			numPercent.Name = "numPercent";
			numPercent.Size = new System.Drawing.Size(57, 20);
			numPercent.TabIndex = 6;
			numPercent.TextAlign = HorizontalAlignment.Right;
			numPercent.ValueChanged += new System.EventHandler(this.field_Changed);
			// label2
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(159, 55);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(65, 13);
			label2.TabIndex = 5;
			label2.Text = "% Complete:";
			// btnBarStyles
			btnBarStyles.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			btnBarStyles.Location = new System.Drawing.Point(363, 186);
			btnBarStyles.Name = "btnBarStyles";
			btnBarStyles.Size = new System.Drawing.Size(77, 22);
			btnBarStyles.TabIndex = 16;
			btnBarStyles.Text = "Styles...";
			btnBarStyles.UseVisualStyleBackColor = true;
			btnBarStyles.Click += new System.EventHandler(this.btnBarStyles_Click);
			// label9
			label9.AutoSize = true;
			label9.Location = new System.Drawing.Point(10, 55);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(84, 13);
			label9.TabIndex = 2;
			label9.Text = "Schedule mode:";
			// rbAuto
			rbAuto.AutoSize = true;
			rbAuto.Location = new System.Drawing.Point(13, 95);
			rbAuto.Name = "rbAuto";
			rbAuto.Size = new System.Drawing.Size(99, 17);
			rbAuto.TabIndex = 4;
			rbAuto.Text = "Auto scheduled";
			rbAuto.UseVisualStyleBackColor = true;
			rbAuto.CheckedChanged += new System.EventHandler(this.rbAuto_CheckedChanged);
			// chkReflectOnSummary
			chkReflectOnSummary.AutoSize = true;
			chkReflectOnSummary.Location = new System.Drawing.Point(13, 121);
			chkReflectOnSummary.Name = "chkReflectOnSummary";
			chkReflectOnSummary.Size = new System.Drawing.Size(137, 17);
			chkReflectOnSummary.TabIndex = 4;
			chkReflectOnSummary.Text = "Reflect on summary bar";
			chkReflectOnSummary.UseVisualStyleBackColor = true;
			chkReflectOnSummary.CheckedChanged += new System.EventHandler(this.chkReflectOnSummary_CheckedChanged);
			// chkReflectOnGroup
			chkReflectOnGroup.AutoSize = true;
			chkReflectOnGroup.Location = new System.Drawing.Point(12, 144);
			chkReflectOnGroup.Name = "chkReflectOnGroup";
			chkReflectOnGroup.Size = new System.Drawing.Size(123, 17);
			chkReflectOnGroup.TabIndex = 19;
			chkReflectOnGroup.Text = "Reflect on group bar";
			chkReflectOnGroup.UseVisualStyleBackColor = true;
			chkReflectOnGroup.CheckedChanged += new System.EventHandler(this.chkReflectOnSummary_CheckedChanged);
			// TaskForm
			this.AcceptButton = (IButtonControl)this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = (IButtonControl)this.btnCancel;
			this.ClientSize = new System.Drawing.Size(454, 360);
			this.Controls.Add(chkReflectOnGroup);
			this.Controls.Add(chkReflectOnSummary);
			this.Controls.Add(rbAuto);
			this.Controls.Add(rbManual);
			this.Controls.Add(label9);
			this.Controls.Add(btnBarStyles);
			this.Controls.Add(dtpFinish);
			this.Controls.Add(chkDuration);
			this.Controls.Add(numPercent);
			this.Controls.Add(label2);
			this.Controls.Add(cbDurationUnits);
			this.Controls.Add(tabControl1);
			this.Controls.Add(txtName);
			this.Controls.Add(numDuration);
			this.Controls.Add(label1);
			this.Controls.Add(label5);
			this.Controls.Add(btnCancel);
			this.Controls.Add(btnOK);
			this.Controls.Add(label4);
			this.Controls.Add(label3);
			this.Controls.Add(dtpStart);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TaskForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Task Information";
			tabControl1.ResumeLayout(false);
			tpPredecessors.ResumeLayout(false);
			tpPredecessors.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(numLag)).EndInit();
			tpResources.ResumeLayout(false);
			tpResources.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(numResAmount)).EndInit();
			tpAdvanced.ResumeLayout(false);
			tpAdvanced.PerformLayout();
			tpNotes.ResumeLayout(false);
			tpNotes.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(numDuration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numPercent)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
