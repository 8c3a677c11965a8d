/*
 * Extends the Gantt task type with five preformatted strings that the drag popup binds to.
 * DragNotification fills them in the culture's date format, and each setter raises a change
 * notification so the popup text updates as the drag proceeds. The task itself is only a
 * data-binding carrier; its scheduling fields are not set here.
 */
namespace BELVIVAN.GanttView
{
    internal class DraggingTask: C1.GanttView.Task
    {
        private string _displayStartDate;
        private string _displayFinishDate;
        private string _displayDuration;
        private string _displayPercentComplete;
        private string _displayDeadLine;

        /// <summary>
        /// The setter raises PropertyChanged even when the new string equals the old one, so every
        /// update reaches the bindings. The other four display properties follow the same pattern.
        /// </summary>
        public string DisplayPercentComplete
        {
            get 
            {
                return _displayPercentComplete;
            }
            set
            {
                _displayPercentComplete = value;
                RaisePropertyChanged("DisplayPercentComplete");
            }
        }

        public string DisplayDuration
        {
            get
            {
                return _displayDuration;
            }
            set
            {
                _displayDuration = value;
                RaisePropertyChanged("DisplayDuration");
            }
        }

        public string DisplayFinishDate
        {
            get 
            {
                return _displayFinishDate;
            }
            set
            {
                _displayFinishDate = value;
                RaisePropertyChanged("DisplayFinishDate");
            }
        }

        public string DisplayStartDate
        {
            get
            {
                return _displayStartDate;
            }
            set
            {
                _displayStartDate = value;
                RaisePropertyChanged("DisplayStartDate");
            }
        }

        public string DisplayDeadLine
        {
            get
            {
                return _displayDeadLine;
            }
            set
            {
                _displayDeadLine = value;
                RaisePropertyChanged("DisplayDeadLine");
            }
        }

        /// <summary>
        /// Only the base constructor runs. The display strings stay null until DragNotification
        /// assigns them.
        /// </summary>
        public DraggingTask()
            : base()
        {

        }
    }
}
