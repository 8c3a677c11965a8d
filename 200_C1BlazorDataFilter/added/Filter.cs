using System;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// The members of <see cref="Filter"/> that its subclasses and the model call but no part holds.
    /// </summary>
    public abstract partial class Filter
    {
        private bool _expanded = true;

        /// <summary>
        /// Occurs when the filter's value changes; <see cref="ValueChangedEventArgs.ApplyFilter"/> tells
        /// whether the change asks for the filter to be applied.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// Raises <see cref="ValueChanged"/>.
        /// </summary>
        protected virtual void OnValueChanged(ValueChangedEventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Gets or sets whether the filter's editor is expanded (the model's ExpandAll and CollapseAll set it).
        /// </summary>
        public bool Expanded
        {
            get { return _expanded; }
            set { SetField(ref _expanded, value); }
        }
    }

    internal static class NullableTypeEx
    {
        /// <summary>
        /// True for Nullable&lt;T&gt;, for example bool?.
        /// </summary>
        public static bool IsNullableType(this Type type)
        {
            return Nullable.GetUnderlyingType(type) != null;
        }
    }
}
