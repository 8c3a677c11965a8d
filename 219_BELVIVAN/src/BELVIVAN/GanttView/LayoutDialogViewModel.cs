/*
 * Keeps editable copies of the Gantt view's layout switches and bar height, taken when the dialog
 * opens. Adaptive bar height disables bar-height editing through IsEnable. Apply closes the dialog
 * and writes all six values back to the view; without apply the view is left unchanged.
 */
namespace BELVIVAN.GanttView
{
    internal class LayoutDialogViewModel : GanttViewDialogViewModel
    {
        private bool _showToday;
        private bool _showNonworking;
        private bool _showLink;
        private bool _showStartFinish;
        private bool _adaptive;
        private double _barHeight;

        public bool ShowToday
        {
            get { return _showToday; }
            set
            {
                _showToday = value;
                RaisePropertyChanged("ShowToday");
            }
        }

        public bool ShowNonworking
        {
            get { return _showNonworking; }
            set
            {
                _showNonworking = value;
                RaisePropertyChanged("ShowNonworking");
            }
        }

        public bool ShowLink
        {
            get { return _showLink; }
            set
            {
                _showLink = value;
                RaisePropertyChanged("ShowLink");
            }
        }

        public bool ShowStartFinish
        {
            get { return _showStartFinish; }
            set
            {
                _showStartFinish = value;
                RaisePropertyChanged("ShowStartFinish");
            }
        }

        /// <summary>
        /// Also announces IsEnable, so controls bound to it switch on or off together with this
        /// flag.
        /// </summary>
        public bool Adaptive
        {
            get { return _adaptive; }
            set
            {
                _adaptive = value;
                RaisePropertyChanged("Adaptive");
                RaisePropertyChanged("IsEnable");
            }
        }

        public bool IsEnable { get { return !_adaptive; } }

        public double BarHeight
        {
            get { return _barHeight; }
            set
            {
                _barHeight = value;
                RaisePropertyChanged("BarHeight");
            }
        }

        public LayoutDialogViewModel(RenvaLin ganttView)
          : base(ganttView)
        {
            _showToday = ganttView.ShowToday;
            _showLink = ganttView.ShowLinks;
            _showNonworking = ganttView.ShowNonworkingTime;
            _showStartFinish = ganttView.ShowStartFinish;
            _adaptive = ganttView.AdaptiveBarHeight;
            _barHeight = ganttView.BarHeight;
        }

        /// <summary>
        /// Closes first, then assigns; all six values are written even if none changed.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            CloseCommand.Execute(dialog);
            view.ShowToday = _showToday;
            view.ShowLinks = _showLink;
            view.ShowNonworkingTime = _showNonworking;
            view.ShowStartFinish = _showStartFinish;
            view.AdaptiveBarHeight = _adaptive;
            view.BarHeight = _barHeight;
        }
    }
}
