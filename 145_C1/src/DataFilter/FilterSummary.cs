/*
 * Holds the settings for one filter's summary: which aggregate to compute over which property, and
 * how to label and format the result. Changes raise PropertyChanged, and the model recalculates
 * values when AggregateType or PropertyName changes. GetText turns a computed value into display
 * text.
 */
using C1.Win.DataFilter.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.DataFilter
{
    /// <summary>
    /// ExpandableObjectConverter shows these settings as an expandable node in a property grid.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FilterSummary : INotifyPropertyChanged
    {
        AggregateType _aggregateType;
        string _label = string.Empty;
        string _customFormat = string.Empty;
        string _propertyName = string.Empty;

        public FilterSummary(FilterWithSummary owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// The filter this summary belongs to, used to find which filter to recalculate; it is
        /// hidden from designers and from their serialization.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FilterWithSummary Owner { get; }

        [C1Description("FilterSummary.Label", "The text on the left side of the summary.")]
        [DefaultValue("")]
        public string Label
        {
            get { return _label; }
            set
            {
                SetField(ref _label, value);
            }
        }

        [C1Description("FilterSummary.AggregateType", "The type of aggregate expression.")]
        [DefaultValue(AggregateType.None)]
        public AggregateType AggregateType
        {
            get { return _aggregateType; }
            set
            {
                SetField(ref _aggregateType, value);
            }
        }

        [C1Description("FilterSummary.PropertyName", "The name of the property for which the aggregate function is applied.")]
        [DefaultValue("")]
        public string PropertyName
        {
            get { return _propertyName; }
            set
            {
                SetField(ref _propertyName, value);
            }
        }

        [C1Description("FilterSummary.CustomFormat", "The expression result format.")]
        [DefaultValue("")]
        public string CustomFormat
        {
            get { return _customFormat; }
            set
            {
                SetField(ref _customFormat, value);
            }
        }

        /// <summary>
        /// A null value or AggregateType.None gives an empty string. Otherwise the label and value
        /// are joined by one space: Label "Total:" with 12.5 gives "Total: 12.5", and with
        /// CustomFormat "N2" in an English culture gives "Total: 12.50".
        /// </summary>
        public string GetText(object summaryValue)
        {
            if (summaryValue == null || AggregateType == AggregateType.None)
                return string.Empty;

            if (string.IsNullOrEmpty(CustomFormat))
                return $"{Label} {summaryValue}";

            return Label + " " + string.Format("{0:" + CustomFormat + "}", summaryValue);
        }
        #region Pro
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns true only when the value changed, and only then raises PropertyChanged.
        /// </summary>
        internal bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion Pro
    }
}
