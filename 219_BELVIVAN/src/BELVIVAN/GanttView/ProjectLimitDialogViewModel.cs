/*
 * View model for the dialog shown when a task is moved outside the project's dates. The
 * constructor decides which limit was crossed and builds the localized message and the continue
 * text for it. It preloads the current choice and the "don't ask" flag from the view options.
 * Apply closes the dialog with a true result and writes both settings back to the options; closing
 * any other way leaves the options unchanged.
 */
using System;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    internal class ProjectLimitDialogViewModel : GanttViewDialogViewModel
    {
        #region field
        private bool _dontAsk;
        private string _label;
        private string _continueButton;
        private ResolveConflict _howToResolve;
        #endregion

        #region property
        /// <summary>
        /// Returns the localized caption for the checkbox, with the English fallback text; the
        /// checkbox state itself is SaveDontAsk.
        /// </summary>
        public string DontAsk
        {
            get
            {
                return C1Localizer.GetString("BELVIVAN.GanttView", "Common", "Text_DontAsk", "Save the selection and don't ask me again", null);
            }
        }

        public string Label
        {
            get
            {
                return _label;
            }
        }

        public string ContinueButton
        {
            get
            {
                return _continueButton;
            }
        }

        /// <summary>
        /// True means the dialog should stop appearing; the options store the opposite as
        /// AskAboutProjectLimits.
        /// </summary>
        public bool SaveDontAsk
        {
            get
            {
                return _dontAsk;
            }
            set
            {
                _dontAsk = value;
                RaisePropertyChanged("DontAsk");
            }
        }

        /// <summary>
        /// Setting IsCancel or IsContinue to true selects that choice; a radio button unchecking
        /// (false) changes nothing. Both names are raised so the pair stays consistent.
        /// </summary>
        public bool IsCancel
        {
            get
            {
                return _howToResolve == ResolveConflict.Cancel;
            }
            set
            {
                if (value)
                    _howToResolve = ResolveConflict.Cancel;
                RaisePropertyChanged("IsContinue");
                RaisePropertyChanged("IsCancel");
            }
        }

        public bool IsContinue
        {
            get
            {
                return _howToResolve == ResolveConflict.Continue;
            }
            set
            {
                if (value)
                    _howToResolve = ResolveConflict.Continue;
                RaisePropertyChanged("IsContinue");
                RaisePropertyChanged("IsCancel");
            }
        }
        #endregion

        public ProjectLimitDialogViewModel(RenvaLin ganttView, C1.GanttView.BaseTask task, DateTime start, DateTime finish)
            : base(ganttView)
        {
            // The start limit is checked only when the project schedules from its start date. In
            // every other case the message describes the finish limit, even if the start is also
            // out of range.
            bool startBeforeProject = view.Project.ScheduleFrom == ScheduleFrom.ProjectStart && start < view.Project.StartDate;
            _howToResolve = view.Options.HowToResolveProjectLimits;
            _dontAsk = !view.Options.AskAboutProjectLimits;

            // The task's position in the view's task list is shown one-based: the first task is
            // task 1.
            int taskIndex = view.Tasks.IndexOf(task.ID) + 1;
            DateTime date = startBeforeProject ? start : finish;
            DateTime limitDate = startBeforeProject ? view.Project.StartDate : view.Project.FinishDate;
            _continueButton = startBeforeProject ? C1Localizer.GetString("BELVIVAN.GanttView", "ProjectLimitDialog", "Text_ContinueRadioButtonStart", "Continue. Move the task to start before the project start date.", null) : C1Localizer.GetString("BELVIVAN.GanttView", "ProjectLimitDialog", "Text_ContinueRadioButtonFinish", "Continue. Move the task to finish after the project finish date.", null);
            string labelText = startBeforeProject ? C1Localizer.GetString("BELVIVAN.GanttView", "ProjectLimitDialog", "Text_Start", "You moved task {0} to start {1:D}. This is before the project start date ({2:D}).", null) : C1Localizer.GetString("BELVIVAN.GanttView", "ProjectLimitDialog", "Text_Finish", "You moved task {0} to finish {1:D}. This is after the project finish date ({2:D}).", null);
            // Formatting with the view culture's DateTimeFormat makes the {1:D} and {2:D}
            // placeholders long dates in that culture.
            _label = string.Format(view.CultureInfo.DateTimeFormat, labelText, taskIndex, date, limitDate);
        }

        #region override method
        /// <summary>
        /// The base call sets DialogResult first; the options are then updated from the dialog's
        /// current selections.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            base.ExcuteApplyCommand(dialog);
            view.Options.AskAboutProjectLimits = !SaveDontAsk;
            view.Options.HowToResolveProjectLimits = _howToResolve;
        }
        #endregion
    }
}
