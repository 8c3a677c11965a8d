using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// A class that represents the summary factors of a FilterSummary such as its aggregate type, format and label.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FilterSummary : INotifyPropertyChanged
    {
        /// <summary>
        /// The owner is fixed at construction. FilterWithSummary passes itself here and forwards
        /// this object's PropertyChanged as its own.
        /// </summary>
        public FilterSummary(FilterWithSummary owner)
        {
            Owner = owner;
        }
        /// <summary>
        /// API for <see cref="AggregateType"/> property.
        /// </summary>
        AggregateType _aggregateType;

        /// <summary>
        /// API for the <see cref="Label"/> property.
        /// </summary>
        string _label = string.Empty;

        /// <summary>
        /// API for the <see cref="CustomFormat"/> property.
        /// </summary>
        string _customFormat = string.Empty;

        /// <summary>
        /// API for <see cref="PropertyName"/> property.
        /// </summary>
        string _propertyName = string.Empty;

        /// <summary>
        /// Gets the owner filter(<see cref="FilterWithSummary"/>).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FilterWithSummary Owner { get; }

        /// <summary>
        /// Gets or sets the text for the summary. The text is preceded by the value of the summary rows.
        /// </summary> 
        [DefaultValue("")]
        public string Label { get { return _label; } set { SetField<string>(ref _label, value, "Label"); } }

        /// <summary>
        /// Gets or sets the type of aggregation used to get the summary value.
        /// </summary>
        [DefaultValue(AggregateType.None)]
        public AggregateType AggregateType { get { return _aggregateType; } set { SetField<AggregateType>(ref _aggregateType, value, "AggregateType"); } }

        /// <summary>
        /// Gets or sets the property to aggregate.
        /// </summary>
        /// <remarks>
        /// Use this property if you want to aggregate a different property than the one specified. By default, filter's PropertyName is used.
        /// </remarks>
        [DefaultValue("")]
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                SetField<string>(ref _propertyName, value, "PropertyName");
            }
        }

        /// <summary>
        /// Gets or sets the string that will define the summary value format.
        /// </summary>
        [DefaultValue("")]
        public string CustomFormat { get { return _customFormat; } set { SetField<string>(ref _customFormat, value, "CustomFormat"); } }

        /// <summary>
        /// Gets a <see cref="string"/> describing the summary.
        /// <para>The summary get based on values of the <see cref="AggregateType"/>, <see cref="CustomFormat"/> and <see cref="Label"/> properties.</para>
        /// </summary>
        /// <param name="summaryValue">Aggregated value for the column filter.</param>
        /// <returns>A <see cref="string"/> representing the summary.</returns>
        public string GetText(object summaryValue)
        {
            // A null value, or AggregateType None, yields an empty string so that no summary is
            // shown. An empty Label still leaves a leading space in the other branches.
            if (summaryValue == null || AggregateType == AggregateType.None) return string.Empty;
            // Without CustomFormat, the value's default string form is used. Otherwise
            // CustomFormat becomes the format item in the current culture, so 1234.5 with "N2"
            // gives "Label 1,234.50" under en-US.
            if (string.IsNullOrEmpty(CustomFormat))
                return $"{Label} {summaryValue}";
            else
                return Label + " " + string.Format("{0:" + CustomFormat + "}", summaryValue);
        }
        #region INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Raises the PropertyChanged event for this property.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Helper Methods
        //Use only for internal changes and binding
        internal bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // An equal value returns false and raises nothing, so callers can use the result to
            // chain dependent notifications.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion

    }
}
