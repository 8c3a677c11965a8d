/*
 * Shows a dialog for a task that has a date constraint, where the user picks whether to cancel or
 * to continue and drop the constraint. The constructor builds a view model that takes its starting
 * choice and "don't ask" flag from the view's options. The two radio properties share one
 * resolution field. Applying the dialog writes that field and the inverted checkbox back to the
 * options.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    [SuppressMessage("SpellChecker", "CS1591:XML-Comment missing for publicly visible type or member")]
    public partial class ConstraintTypeEditor : UserControl, IThemeDialogContent
    {
        /// <summary>
        /// Only loads the XAML tree; the internal constructor chains here so that Root and the
        /// bound controls exist before the DataContext is set.
        /// </summary>
        private ConstraintTypeEditor()
        {
            InitializeComponent();
        }

        internal ConstraintTypeEditor(RenvaLin view, ConstraintType type)
            : this()
        {
            DataContext = new ConstraintTypeDialogViewModel(view, type);
        }

        /// <summary>
        /// A null theme leaves the resources unchanged; each non-null call adds one more merged
        /// dictionary.
        /// </summary>
        void IThemeDialogContent.OnApplyDialogTheme(System.Windows.ResourceDictionary theme)
        {
            if (theme != null)
            {
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }
    }

    internal class ConstraintTypeDialogViewModel : GanttViewDialogViewModel
    {
        /// <summary>
        /// Holds the inverse of Options.AskAboutConstraintType: true means the checkbox is ticked
        /// and the question should be suppressed.
        /// </summary>
        private bool _dontAsk;
        private ConstraintType _type;
        private ResolveConflict _howToResolve;

        public string DontAsk { get { return Localization.C1Localizer.GetString("BELVIVAN.GanttView", "Common", "Text_DontAsk", "Save the selection and don't ask me again", null); } }

        /// <summary>
        /// The constraint type is put into the {0} slot through the view culture's DateTimeFormat
        /// provider.
        /// </summary>
        public string Label { get { return String.Format(view.CultureInfo.DateTimeFormat, Localization.C1Localizer.GetString("BELVIVAN.GanttView", "ConflictResolverDilaog", "Text_Label", "This task has a {0} constraint. Moving the task will remove it.", null), _type); } }

        public string ContinueButton { get { return String.Format(view.CultureInfo.DateTimeFormat, Localization.C1Localizer.GetString("BELVIVAN.GanttView", "ConflictResolverDilaog", "Text_ContinueRadioButton", "Continue. Remove the {0} constraint.", null), _type); } }

        public bool SaveDontAsk
        {
            get { return _dontAsk; }
            set
            {
                _dontAsk = value;
                RaisePropertyChanged("DontAsk");
            }
        }

        public bool IsCancel
        {
            get { return _howToResolve == ResolveConflict.Cancel; }
            set
            {
                // Either radio setter selects its own option when set to true; a radio button
                // unchecking (false) changes nothing. Both flags are re-announced so the pair
                // stays exclusive.
                if (value)
                    _howToResolve = ResolveConflict.Cancel;
                RaisePropertyChanged("IsContinue");
                RaisePropertyChanged("IsCancel");
            }
        }

        public bool IsContinue
        {
            get { return _howToResolve == ResolveConflict.Continue; }
            set
            {
                if (value)
                    _howToResolve = ResolveConflict.Continue;
                RaisePropertyChanged("IsContinue");
                RaisePropertyChanged("IsCancel");
            }
        }

        /// <summary>
        /// Starts from the stored options, e.g. AskAboutConstraintType true gives an unticked
        /// checkbox, and the stored resolution preselects its radio button.
        /// </summary>
        public ConstraintTypeDialogViewModel(RenvaLin ganttView, ConstraintType type)
          : base(ganttView)
        {
            _type = type;
            _dontAsk = !view.Options.AskAboutConstraintType;
            _howToResolve = view.Options.HowToResolveConstraintType;
        }

        /// <summary>
        /// The base apply step runs first, then both options are written. The resolution is stored
        /// even when the checkbox is unticked; ticking it stores AskAboutConstraintType as false.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            base.ExcuteApplyCommand(dialog);
            view.Options.AskAboutConstraintType = !SaveDontAsk;
            view.Options.HowToResolveConstraintType = _howToResolve;
        }
    }
}
