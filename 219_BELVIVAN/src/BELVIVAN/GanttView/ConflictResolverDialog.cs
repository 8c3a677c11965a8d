/*
 * Asks how to handle a task whose start falls on a nonworking day. The user control only loads its
 * markup and attaches a view model as its data context. The view model takes its initial choice
 * and "don't ask" flag from the gantt view options, and formats four messages from the start and
 * next dates in the view's culture. Applying writes the choice back to the options, marks the
 * model as applied and closes. The close hook then runs the panel's conflict action with the next
 * date and day count, but only if apply ran first, so closing any other way leaves the panel
 * untouched.
 */
using BELVIVAN.Core;
using BELVIVAN.Localization;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Determines the error resolution for the operation of change (assign) a resource.
    /// </summary>
    public partial class ConflictResolverOption : UserControl, IThemeDialogContent
    {
        #region Constructors
        private ConflictResolverOption()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the private constructor so the markup is loaded before the view model is
        /// attached.
        /// </summary>
        internal ConflictResolverOption(RenvaLin ganttView, DateTime start, DateTime next, int days,TaskBarPanel panel ) : this()
        {
            this.DataContext = new ConflictResolverDialogViewModel(ganttView, start, next, days,panel);
        } 
        #endregion
        #region IThemeDialogContent
        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            if (theme != null)
            {
                // The theme is merged into the existing resources instead of replacing them; a
                // null theme leaves the resources as they are.
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }
        #endregion
    }
    
    /// <summary>
    /// Determines the error resolution for the operation of change (assign) a resource.
    /// </summary>
    class ConflictResolverDialogViewModel : GanttViewDialogViewModel
    {
        #region fields
        TaskBarPanel _panel;
        /// <summary>
        /// Holds the selected resolution; each of the three Is... properties compares against it,
        /// so at most one of them reads true at a time.
        /// </summary>
        ResolveStartConflict _howToResolve;
        DateTime _next;
        int _days;
        /// <summary>
        /// _isApplied stays false until ExcuteApplyCommand runs, and OnClose checks it before
        /// acting on the panel.
        /// </summary>
        bool _dontAsk, _isApplied;
        string _startDay, _makeWorking, _moveNext, _textRemain;        
        #endregion

        #region Properties
        public string DontAsk
        {
            get
            {
                return C1Localizer.GetString("BELVIVAN.GanttView", "Common", "Text_DontAsk", "Save the selection and don't ask me again");
            }
        }

        public string MakeWorking
        {
            get
            {
                return _makeWorking;
            }
        }

        public string MoveNext
        {
            get
            {
                return _moveNext;
            }
        }

        public string TextRemain
        {
            get
            {
                return _textRemain;
            }
        }

        public string StartDay
        {
            get
            {
                return _startDay;
            }
        }

        public bool IsMakeWroking
        {
            get { return _howToResolve.Equals(ResolveStartConflict.MakeWorking); }
            // The incoming value is not read: any assignment selects this option. All three flags
            // are raised so that bound views clear the other two.
            set
            {
                _howToResolve = ResolveStartConflict.MakeWorking;
                RaisePropertyChanged("IsMakeWroking");
                RaisePropertyChanged("IsMoveNext");
                RaisePropertyChanged("IsRemain");
            }
        }

        public bool IsMoveNext
        {
            get { return _howToResolve.Equals(ResolveStartConflict.MoveToNextWorking); }
            set
            {
                _howToResolve = ResolveStartConflict.MoveToNextWorking;
                RaisePropertyChanged("IsMakeWroking");
                RaisePropertyChanged("IsMoveNext");
                RaisePropertyChanged("IsRemain");
            }
        }

        public bool IsRemain
        {
            get { return _howToResolve.Equals(ResolveStartConflict.RemainAsIs); }
            set
            {
                _howToResolve = ResolveStartConflict.RemainAsIs;
                RaisePropertyChanged("IsMakeWroking");
                RaisePropertyChanged("IsMoveNext");
                RaisePropertyChanged("IsRemain");
            }
        }

        public bool SaveDontAsk
        {
            get { return _dontAsk; }
            set
            {
                _dontAsk = value;
                RaisePropertyChanged("DontAsk");
            }
        } 
        #endregion

        #region Ctors
        ConflictResolverDialogViewModel(RenvaLin ganttView) : base(ganttView) { }
        public ConflictResolverDialogViewModel(RenvaLin ganttview, DateTime start, DateTime next, int days,TaskBarPanel panel) : base(ganttview)
        {
            _days = days;
            _panel = panel;
            _next = next;
            _howToResolve = ganttview.Options.HowToResolveStartConflict;
            // The options store whether to ask, so the checkbox starts as the inverse;
            // ExcuteApplyCommand inverts it back when saving.
            _dontAsk = !ganttview.Options.AskAboutNonworkingStart;
            // Each message uses {0:D}, the long date pattern of the gantt view's culture, so the
            // dates appear in that culture's long-date form.
            _startDay = string.Format(ganttview.CultureInfo.DateTimeFormat, C1Localizer.GetString("BELVIVAN.GanttView","ConflictResolverDilaog", "Text_StartDay", "You create the task with start on nonworing day. ({0:D})"), start);
            _makeWorking = string.Format(ganttview.CultureInfo.DateTimeFormat, C1Localizer.GetString("BELVIVAN.GanttView", "ConflictResolverDilaog", "Text_MakeWorking", "Make {0:D} a working day"), start);
            _moveNext = string.Format(ganttview.CultureInfo.DateTimeFormat, C1Localizer.GetString("BELVIVAN.GanttView", "ConflictResolverDilaog", "Text_MoveNext", "Move the task to the next working day ({0:D})"), next);
            _textRemain = string.Format(ganttview.CultureInfo.DateTimeFormat, C1Localizer.GetString("BELVIVAN.GanttView", "ConflictResolverDilaog", "Text_Remain", "Remain the task starting from {0:D}"), start);
        } 
        #endregion

        internal override void ExcuteApplyCommand(object dialog)
        {
            view.Options.AskAboutNonworkingStart = !SaveDontAsk;
            view.Options.HowToResolveStartConflict = _howToResolve;
            // Set before the close command runs, so that OnClose sees that the dialog was applied.
            _isApplied = true;
            CloseCommand.Execute(dialog);
        }

        internal override void OnClose()
        {
            if (_isApplied)
            {
                // Receives the next working day and the day count given to the constructor; the
                // chosen resolution itself was already written to the options by apply.
                _panel.ConflictResolverAction(_next,_days);
            }
        }
    }
}
