using System.ComponentModel;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Represents the predecessor of a task.
    /// </summary>
    internal class PredecessorItem : System.ComponentModel.INotifyPropertyChanged
    {
        #region Private Fields

        /// <summary>
        /// These fields are set directly by the constructor, so construction raises no
        /// PropertyChanged; only the property setters notify.
        /// </summary>
        private int _taskID;
        private string _taskName;
        private PredecessorType _predType;
        private double _lag;

        #endregion

        #region Ctor

        /// <summary>
        /// Construct PredecessorItem
        /// </summary>
        /// <param name="taskName">Task Name</param>
        /// <param name="taskID">Task ID</param>
        /// <param name="lag">Predecessor lag</param>
        /// <param name="type">Predecessor Type</param>
        public PredecessorItem(string taskName, int taskID, double lag, PredecessorType type)
        {
            _taskName = taskName;
            _taskID = taskID;
            _lag = lag;
            _predType = type;
        }

        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Gets the task id of this predecessor item.
        /// </summary>
        public int ID
        {
            get
            {
                return _taskID;
            }
            set
            {
                // Setters notify on every assignment, even when the value is unchanged, so bound
                // views refresh each time.
                _taskID = value;
                RaisePropertyChanged("ID");
            }
        }
        /// <summary>
        /// Gets the lag of this predecessor item.
        /// </summary>
        public double Lag
        {
            get
            {
                return _lag;
            }
            // Any double is stored as given; no range check is made here, so negative values pass
            // through unchanged.
            set
            {
                _lag = value;
                RaisePropertyChanged("Lag");
            }
        }

        /// <summary>
        /// Gets the predecessor type of this predecessor item.
        /// </summary>
        public PredecessorType PredecessorType
        {
            get
            {
                return _predType;
            }
            set
            {
                _predType = value;
                RaisePropertyChanged("PredecessorType");
            }
        }

        /// <summary>
        /// Gets the task name of this predecessor item.
        /// </summary>
        public string TaskName
        {
            get
            {
                return _taskName;
            }
            set
            {
                _taskName = value;
                RaisePropertyChanged("TaskName");
            }
        }

        /// <summary>
        /// Copying the handler to a local first would guard against a subscriber leaving between
        /// the null check and the call; here the field is read twice.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
