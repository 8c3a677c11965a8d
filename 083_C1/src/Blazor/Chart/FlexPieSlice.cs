using System.ComponentModel;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Represents a slice in a <see cref="Pie"/> chart
    /// with an observable value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FlexPieSlice : INotifyPropertyChanged
    {
        #region ** implementing property change support

        /// <summary>
        /// notifies the slices' owner of a change in properties
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised only when a value actually changes; the setters check for equality first.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region ** fields

        string _name;
        double _value;
        #endregion

        #region ** ctor

        /// <summary>
        /// Creates a new instance of the <see cref="FlexPieSlice"/> class.
        /// </summary>
        public FlexPieSlice()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="FlexPieSlice"/> class.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="name">Name.</param>
        public FlexPieSlice(double value, string name)
        {
            this._name = name;
            this._value = value;
        }
        #endregion

        #region ** object model

        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        [DefaultValue(null)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the real value that defines the size of the item.
        /// </summary>
        [DefaultValue(0.0)]
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // An exact double comparison; note that NaN never equals NaN, so assigning NaN
                // always notifies.
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }
        #endregion
    }
}
