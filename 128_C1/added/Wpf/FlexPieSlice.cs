using System.Collections.ObjectModel;
using System.ComponentModel;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// A slice of sample pie data (a value and its name), as the designer fills a new chart with; bind a chart
    /// to a <see cref="FlexPieSliceCollection"/> with Binding "Value" and BindingName "Name".
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FlexPieSlice : INotifyPropertyChanged
    {
        private string _name;
        private double _value;

        public FlexPieSlice()
        {
        }

        public FlexPieSlice(double value, string name)
        {
            _value = value;
            _name = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Gets or sets the name of the slice.</summary>
        [DefaultValue(null)]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>Gets or sets the value of the slice.</summary>
        [DefaultValue(0.0)]
        public double Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// A collection of <see cref="FlexPieSlice"/> items.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FlexPieSliceCollection : ObservableCollection<FlexPieSlice>
    {
    }
}
