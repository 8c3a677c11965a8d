#nullable disable
using C1.Blazor.DataFilter.Resources;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Represents a filter whith three checkboxes that have three states (Checked, Indeterminate, or Unchecked).
    /// </summary>
    public partial class ThreeStateFilter : Filter
    {
        #region fields

        private string _selectAllLabel;
        private string _falseLabel;
        private string _nullLabel;
        private string _trueLabel;

        private bool _isTrueChecked;
        private bool _isFalseChecked;
        private bool _isNullChecked;
        private bool _isThreeState = true;

        #endregion fields
        #region public
        /// <summary>
        /// Gets or sets whether the filter is currently showing the true expression.
        /// </summary>
        [Parameter]
        public bool IsTrueChecked
        {
            get => _isTrueChecked;
            set => this.SetField(ref _isTrueChecked, value, nameof(IsTrueChecked));
        }

        /// <summary>
        /// Gets or sets whether the filter is currently showing the false expression.
        /// </summary>
        [Parameter]
        public bool IsFalseChecked
        {
            get => _isFalseChecked;
            set => this.SetField(ref _isFalseChecked, value, nameof(IsFalseChecked));
        }

        /// <summary>
        /// With all boxes in the same state, whether all checked or all unchecked, no value is
        /// excluded, so no expression is produced. In two-state mode only the true and false boxes
        /// are compared.
        /// </summary>
        private bool IsNullExpression => IsThreeState && IsTrueChecked == IsFalseChecked && IsFalseChecked == IsNullChecked
                        || (!IsThreeState && IsTrueChecked == IsFalseChecked);

        /// <summary>
        /// Gets a value indicating whether the filter is applied, defaults to false.
        /// </summary>
        public override bool IsApplied => !IsNullExpression;

        /// <summary>
        /// Gets or sets whether the filter is currently showing the null expression.
        /// </summary>
        [Parameter]
        public bool IsNullChecked
        {
            get => _isNullChecked;
            set => this.SetField(ref _isNullChecked, value, nameof(IsNullChecked));
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter has three states; it indicates whether the third checkbox, used to filter on a null value, should be displayed.
        /// </summary>
        [Parameter]
        public bool IsThreeState
        {
            get => _isThreeState;
            set => this.SetField(ref _isThreeState, value, nameof(IsThreeState));
        }

        /// <summary>
        /// Gets or sets a label for the first checkbox, used to select all values at once.
        /// <para>If the property is not set or its value doesn't match the current UI culture, a default label (for UI culture) is displayed.</para>
        /// </summary>
        [Parameter]
        public string SelectAllLabel
        {
            get => _selectAllLabel;
            set => this.SetField(ref _selectAllLabel, value, nameof(SelectAllLabel));
        }

        /// <summary>
        /// Gets or sets a label for the second checkbox, representing a true value.
        /// <para>If the property is not set or its value doesn't match the current UI culture, a default label (for UI culture) is displayed.</para>
        /// </summary>
        [Parameter]
        public string TrueLabel
        {
            get => _trueLabel;
            set => this.SetField(ref _trueLabel, value, nameof(TrueLabel));
        }

        /// <summary>
        /// Gets or sets a label for the third checkbox, representing a false value.
        /// <para>If the property is not set or its value doesn't match the current UI culture, a default label (for UI culture) is displayed.</para>
        /// </summary>
        [Parameter]
        public string FalseLabel
        {
            get => _falseLabel;
            set => this.SetField(ref _falseLabel, value, nameof(FalseLabel));
        }

        /// <summary>
        /// Gets or sets a label for the fourth checkbox, representing a null value.
        /// <para>If the property is not set or its value doesn't match the current UI culture, a default label (for UI culture) is displayed.</para>
        /// </summary>
        [Parameter]
        public string NullLabel
        {
            get => _nullLabel;
            set => this.SetField(ref _nullLabel, value, nameof(NullLabel));
        }

        #endregion public
        #region HMTL

        /// <summary>
        /// Represents the filter expressions of the ThreeStateFilter.
        /// </summary>
        public override C1.DataCollection.Expression Expression
        {
            get
            {
                if (!IsNullExpression)
                {
                    var arr = new List<object>();
                    if (IsTrueChecked)
                        arr.Add(true);
                    if (IsFalseChecked)
                        arr.Add(false);
                    if (IsNullChecked)
                        arr.Add(null);
                    // The result is IsIn over the checked values. For example, true and null
                    // checked gives [true, null].
                    return new OperationExpression
                    {
                        FilterOperation = FilterOperation.IsIn,
                        PropertyName = PropertyName,
                        Value = arr.ToArray(),
                    };
                }
                return null;
            }
            set
            {
                if (value is OperationExpression ope)
                {
                    if (ope.FilterOperation == FilterOperation.IsIn)
                    {
                        // The value must be an object[]. Any other value type makes arr null, and
                        // IndexOf then throws.
                        var arr = ope.Value as object[];
                        IsTrueChecked = arr.IndexOf(true) >= 0;
                        IsFalseChecked = arr.IndexOf(false) >= 0;
                        IsNullChecked = arr.IndexOf(null) >= 0;
                    }
                    else if (ope.FilterOperation == FilterOperation.Equals)
                    {
                        // Equals with a non-bool value is read as null, so only the null box gets
                        // checked.
                        var obj = ope.Value as bool?;
                        IsTrueChecked = obj.HasValue && obj.Value;
                        IsFalseChecked = obj.HasValue && !obj.Value;
                        IsNullChecked = !obj.HasValue;
                    }
                    else
                    {
                        // Any other operation, or a non-operation expression, clears all boxes.
                        Reset();
                    }
                }
                else
                {
                    Reset();
                }
            }
        }

        /// <summary>
        /// Creates an instance of the ThreeStateFilter.
        /// </summary>
        public ThreeStateFilter() : base() { }
        /// <summary>
        /// Creates an instance of the ThreeStateFilter.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        /// <param name="isAutoGenerated">Whether it is automatically generated.</param>
        public ThreeStateFilter(string propertyName = "", bool isAutoGenerated = false) : base(propertyName, isAutoGenerated) { }

        internal void Apply(bool applyFilter)
        {
            OnValueChanged(new ValueChangedEventArgs
            {
                ApplyFilter = applyFilter,
            });
        }

        /// <summary>
        /// Resets the filter to its default state.
        /// </summary>
        /// <param name="applyFilter"></param>
        public override void Reset(bool applyFilter = false)
        {
            // All unchecked makes IsNullExpression true, so Expression returns null.
            IsTrueChecked = false;
            IsFalseChecked = false;
            IsNullChecked = false;
            OnValueChanged(new ValueChangedEventArgs
            {
                ApplyFilter = applyFilter,
            });
        }
        #endregion
    }
}
