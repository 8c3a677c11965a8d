using System.ComponentModel;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Provides data for the <see cref="INotifyPropertyChanged.PropertyChanged"/> event of the <see cref="ChecklistItem"/> class.
    /// </summary>
    public class ChecklistItem : NotifyPropertyChanged
    {
        /// <summary>
        /// Initalizes a new instance of the <see cref="ChecklistItem"/>.
        /// </summary>
        public ChecklistItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChecklistItem"/>.
        /// </summary>
        /// <param name="value">Value of the item.</param>
        /// <param name="displayValue">Value to be displayed for the item.</param>
        public ChecklistItem(object value, string displayValue)
        {
            // Fields are set directly, so construction raises no PropertyChanged.
            _value = value;
            _displayValue = displayValue;
        }

        /// <summary>
        /// Gets or sets the value of the item.
        /// </summary>
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        public object Value
        {
            get => _value;
            set
            {
                SetField(ref _value, value, nameof(Value));
            }
        }
        private object _value;

        /// <summary>
        /// Gets or sets the value displayed for the item.
        /// </summary>
        [DefaultValue("")]
        public string DisplayValue
        {
            get => _displayValue;
            set
            {
                SetField(ref _displayValue, value, nameof(DisplayValue));
            }
        }
        private string _displayValue;

        /// <summary>
        /// Gets or sets whether the item is selected.
        /// </summary>
        [DefaultValue(false)]
        public bool Selected
        {
            get => _selected;
            set
            {
                // The property setter never requests filtering. Call SetSelected(value, true) to
                // ask ChecklistFilterBase to apply the filter.
                SetSelected(value, false);
            }
        }
        private bool _selected;

        /// <summary>
        /// Internal and raises no change notification.
        /// </summary>
        internal object SummaryValue { get; set; }

        /// <summary>
        /// Gets summary text for the item.
        /// </summary>
        public string SummaryText
        {
            get => _summaryText;
            internal set
            {
                SetField(ref _summaryText, value, nameof(SummaryText));
            }
        }
        private string _summaryText;

        /// <summary>
        /// Sets whether the item is selected.
        /// </summary>
        /// <param name="selected">Specifies whether to select an item.</param>
        /// <param name="applyFilter">Specifies whether to apply filter after selecting.</param>
        public void SetSelected(bool selected, bool applyFilter)
        {
            // An unchanged value raises nothing. The event args carry ApplyFilter, which
            // ChecklistFilterBase reads in its Selected handler.
            if (_selected != selected)
            {
                _selected = selected;

                OnPropertyChanged(new ItemPropertyChangedEventArgs(nameof(Selected))
                {
                    ApplyFilter = applyFilter
                });
            }
        }
    }
}
