/*
 * Describes one selectable print type for a bound list as a display name, a PrintType value and a
 * sample image. Only TypeName raises change notification.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace BELVIVAN.GanttView
{
    internal class PrintTypeItem : INotifyPropertyChanged
    {
        private string _typeName;
        private PrintType _value;
        private ImageSource _sampleSource;

        public string TypeName
        {
            get { return _typeName; }

            set
            {
                if (_typeName != value)
                {
                    _typeName = value;
                    RaisePropertyChanged(nameof(TypeName));
                }
            }
        }

        /// <summary>
        /// The Value and SampleSource setters raise no PropertyChanged, so changes made after
        /// binding reach the UI only through TypeName.
        /// </summary>
        public PrintType Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public ImageSource SampleSource
        {
            get { return _sampleSource; }
            set { _sampleSource = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
