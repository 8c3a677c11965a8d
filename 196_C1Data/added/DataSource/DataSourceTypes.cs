// Filter descriptors and the small interfaces of the data source layer (namespace C1.Data.DataSource) that no part
// holds, written from their callers: ClientViewSourceHelper, the view loaders, BaseControlHandler and ClientView.
using System;
using System.ComponentModel;
using System.Windows;
using C1.Data.DataSource.Loaders;

namespace C1.Data.DataSource
{
    /// <summary>How a filter descriptor compares an item's property with its value. The comparisons come first,
    /// so "op &lt;= IsGreaterThan" selects them.</summary>
    public enum FilterOperator
    {
        IsLessThan,
        IsLessThanOrEqualTo,
        IsEqualTo,
        IsNotEqualTo,
        IsGreaterThanOrEqualTo,
        IsGreaterThan,
        StartsWith,
        EndsWith,
        Contains,
        IsContainedIn,
    }

    /// <summary>How the filter descriptors of a view are combined.</summary>
    public enum FilterDescriptorLogicalOperator
    {
        And,
        Or,
    }

    /// <summary>
    /// A filter condition of a view source: the items whose property at <see cref="PropertyPath"/> compares to
    /// <see cref="Value"/> by <see cref="Operator"/>. A descriptor whose value equals <see cref="IgnoredValue"/> filters nothing.
    /// </summary>
    public class FilterDescriptor : DependencyObject
    {
        public static readonly DependencyProperty PropertyPathProperty =
            DependencyProperty.Register("PropertyPath", typeof(string), typeof(FilterDescriptor));

        public static readonly DependencyProperty OperatorProperty =
            DependencyProperty.Register("Operator", typeof(FilterOperator), typeof(FilterDescriptor), new PropertyMetadata(FilterOperator.IsEqualTo));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(FilterDescriptor));

        public static readonly DependencyProperty IgnoredValueProperty =
            DependencyProperty.Register("IgnoredValue", typeof(object), typeof(FilterDescriptor));

        public static readonly DependencyProperty IsCaseSensitiveProperty =
            DependencyProperty.Register("IsCaseSensitive", typeof(bool), typeof(FilterDescriptor), new PropertyMetadata(false));

        public FilterDescriptor()
        {
        }

        public FilterDescriptor(string propertyPath, FilterOperator filterOperator, object value)
        {
            PropertyPath = propertyPath;
            Operator = filterOperator;
            Value = value;
        }

        /// <summary>Sets a value; null clears it (its default is null), which every WindowsBase accepts.</summary>
        private void SetOrClear(DependencyProperty property, object value)
        {
            if (value == null)
                ClearValue(property);
            else
                SetValue(property, value);
        }

        /// <summary>The dot-separated path of the item property to compare.</summary>
        public string PropertyPath
        {
            get { return (string)GetValue(PropertyPathProperty); }
            set { SetOrClear(PropertyPathProperty, value); }
        }

        [DefaultValue(FilterOperator.IsEqualTo)]
        public FilterOperator Operator
        {
            get { return (FilterOperator)GetValue(OperatorProperty); }
            set { SetValue(OperatorProperty, value); }
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetOrClear(ValueProperty, value); }
        }

        /// <summary>A value that turns this descriptor off.</summary>
        public object IgnoredValue
        {
            get { return GetValue(IgnoredValueProperty); }
            set { SetOrClear(IgnoredValueProperty, value); }
        }

        [DefaultValue(false)]
        public bool IsCaseSensitive
        {
            get { return (bool)GetValue(IsCaseSensitiveProperty); }
            set { SetValue(IsCaseSensitiveProperty, value); }
        }
    }

    /// <summary>A source that a control handler can take its items from.</summary>
    internal interface IControlHandlerSource
    {
        LookupInfo GetLookupInfo(string propertyName);
        IDisposable AttachControlHandler(object control, BaseControlHandler handler);
        ICollectionView View { get; }
    }

    /// <summary>The data a view source got from one load.</summary>
    internal interface IClientViewSourceData
    {
        ICollectionView Items { get; }
        ClientViewSourceLoader.Parameters LoaderParameters { get; }
        void SetMoveToFirstOnLoad(bool value);
        void SetLoadSize(int value);
    }
}
