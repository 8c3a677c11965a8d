// The conflict dialogs of the Gantt view (no part holds them), written from their callers and the
// strings tables of the same names: a message, the ways to resolve the conflict as radio buttons
// and "don't ask again", which stores the choice in the view's Options.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    /// <summary>
    /// The layout the three conflict dialogs share.
    /// </summary>
    internal class WizardFormBase : Form
    {
        protected readonly RenvaLin _view;
        private readonly Label _message = new Label();
        private readonly Label _youCan = new Label();
        private readonly FlowLayoutPanel _choices = new FlowLayoutPanel();
        protected readonly CheckBox _dontAsk = new CheckBox();
        private readonly Button _ok = new Button();
        private readonly Button _cancel = new Button();

        protected WizardFormBase(RenvaLin view, string title, string message, string youCan, string dontAsk)
        {
            _view = view;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            if (view != null)
                Font = view.GetDialogFont();
            ClientSize = new Size(420, 210);
            _message.SetBounds(12, 12, 396, 44);
            _message.Text = message;
            _youCan.SetBounds(12, 60, 396, 18);
            _youCan.Text = youCan;
            _choices.SetBounds(24, 80, 384, 70);
            _choices.FlowDirection = FlowDirection.TopDown;
            _dontAsk.SetBounds(12, 152, 396, 20);
            _dontAsk.Text = dontAsk;
            _ok.SetBounds(248, 178, 78, 25);
            _ok.Text = Strings.Common.OK;
            _ok.DialogResult = DialogResult.OK;
            _cancel.SetBounds(330, 178, 78, 25);
            _cancel.Text = Strings.Common.Cancel;
            _cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { _message, _youCan, _choices, _dontAsk, _ok, _cancel });
            AcceptButton = _ok;
            CancelButton = _cancel;
        }

        /// <summary>Adds a choice; the first one added is checked.</summary>
        protected RadioButton AddChoice(string text)
        {
            RadioButton rb = new RadioButton();
            rb.AutoSize = true;
            rb.Text = text;
            rb.Checked = _choices.Controls.Count == 0;
            _choices.Controls.Add(rb);
            return rb;
        }
    }

    /// <summary>
    /// Asks whether moving a task may remove its constraint.
    /// </summary>
    internal class WizConstraintTypeForm : WizardFormBase
    {
        private readonly RadioButton _cancelChoice;
        private readonly RadioButton _continueChoice;

        public WizConstraintTypeForm(RenvaLin view, ConstraintType constraintType)
            : base(view, Strings.WizConstraintTypeForm.Title,
                  string.Format(Strings.WizConstraintTypeForm.Label, constraintType),
                  Strings.WizConstraintTypeForm.YouCanLabel, Strings.WizConstraintTypeForm.DontAskCheckbox)
        {
            _cancelChoice = AddChoice(Strings.WizConstraintTypeForm.CancelRadioButton);
            _continueChoice = AddChoice(string.Format(Strings.WizConstraintTypeForm.ContinueRadioButton, constraintType));
        }

        /// <summary>The chosen resolution.</summary>
        public ResolveConflict HowToResolve
        {
            get { return _continueChoice.Checked ? ResolveConflict.Continue : ResolveConflict.Cancel; }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult == DialogResult.OK && _dontAsk.Checked)
            {
                _view.Options.AskAboutConstraintType = false;
                _view.Options.HowToResolveConstraintType = HowToResolve;
            }
        }
    }

    /// <summary>
    /// Asks whether a task may start or finish outside the project's limits.
    /// </summary>
    internal class WizProjectLimitsForm : WizardFormBase
    {
        private readonly RadioButton _cancelChoice;
        private readonly RadioButton _continueChoice;

        public WizProjectLimitsForm(RenvaLin view, string caption, string continueText)
            : base(view, Strings.WizProjectLimitsForm.Title, caption,
                  Strings.WizProjectLimitsForm.YouCanLabel, Strings.WizProjectLimitsForm.DontAskCheckbox)
        {
            _cancelChoice = AddChoice(Strings.WizProjectLimitsForm.CancelRadioButton);
            _continueChoice = AddChoice(continueText);
        }

        /// <summary>The chosen resolution.</summary>
        public ResolveConflict HowToResolve
        {
            get { return _continueChoice.Checked ? ResolveConflict.Continue : ResolveConflict.Cancel; }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult == DialogResult.OK && _dontAsk.Checked)
            {
                _view.Options.AskAboutProjectLimits = false;
                _view.Options.HowToResolveProjectLimits = HowToResolve;
            }
        }
    }

    /// <summary>
    /// Asks what to do with a task moved to start on a nonworking day.
    /// </summary>
    internal class WizMoveTaskForm : WizardFormBase
    {
        private readonly RadioButton _moveNext;
        private readonly RadioButton _makeWorking;
        private readonly RadioButton _remain;

        public WizMoveTaskForm(RenvaLin view, DateTime start, DateTime nextWorkingDay)
            : base(view, Strings.WizMoveTaskForm.Title,
                  string.Format(view.CultureInfo, Strings.WizMoveTaskForm.StartDayLabel, start, nextWorkingDay),
                  Strings.WizMoveTaskForm.YouCanLabel, Strings.WizMoveTaskForm.DontAskCheckbox)
        {
            _moveNext = AddChoice(string.Format(view.CultureInfo, Strings.WizMoveTaskForm.MoveNextRadioButton, start, nextWorkingDay));
            _makeWorking = AddChoice(string.Format(view.CultureInfo, Strings.WizMoveTaskForm.MakeWorkingRadioButton, start, nextWorkingDay));
            _remain = AddChoice(string.Format(view.CultureInfo, Strings.WizMoveTaskForm.RemainRadioButton, start, nextWorkingDay));
        }

        /// <summary>The chosen resolution.</summary>
        public ResolveStartConflict HowToResolve
        {
            get
            {
                if (_makeWorking.Checked)
                    return ResolveStartConflict.MakeWorking;
                if (_remain.Checked)
                    return ResolveStartConflict.RemainAsIs;
                return ResolveStartConflict.MoveToNextWorking;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult == DialogResult.OK && _dontAsk.Checked)
            {
                _view.Options.AskAboutNonworkingStart = false;
                _view.Options.HowToResolveStartConflict = HowToResolve;
            }
        }
    }
}
