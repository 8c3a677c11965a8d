/*
 * Supplies a numeric box as the value input of a conditional filter row, using NaN as its "no
 * value" marker. The box starts from the operation expression's value when that value is a double
 * or a parsable string. A null or NaN entry calls Expression.ClearExpressions, while a real number
 * is stored in the expression, and either path is followed by a delayed filter apply. Any property
 * change on the NumericFilter re-renders the input; that subscription is made in
 * InitializeValueInput and removed in DetachEvents. The condition menu matches the date
 * presenter's six comparisons.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using C1.Blazor.DataFilter.Resources;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// A <see cref="ConditionalFilterItemPresenter"/> allowing a user to enter a numeric value as a condition.
    /// </summary>
    public class NumericFilterPresenter : ConditionalFilterItemPresenter
    {
        static NumericFilterPresenter()
        {
        }

        /// <summary>
        /// The cast assumes Filter is a NumericFilter; DetachEvents uses a type test.
        /// </summary>
        protected override void InitializeValueInput()
        {
            ((NumericFilter)Filter).PropertyChanged += NumericFilterOnPropertyChanged;
        }

        protected override void DetachEvents()
        {
            base.DetachEvents();
            if (Filter is NumericFilter filter)
            {
                filter.PropertyChanged -= NumericFilterOnPropertyChanged;
            }
        }

        /// <summary>
        /// Sets value for given <paramref name="value"/> to Filter
        /// </summary>
        /// <param name="value">new value to be set</param>
        private async Task SetValue(double value)
        {
            // NaN stands for an empty box, because ValueChanged maps null to NaN before calling
            // here.
            if (!double.IsNaN(value))
            {
                OperationExpression tmp = Filter.FindOrCreateOperationExpression(Expression);
                tmp.Value = value;
            }
            else
            {
                Expression.ClearExpressions();
            }

            await ApplyFilterWithDelay();
        }

        /// <summary>
        /// Format, increment, minimum and maximum are all read at render time, so any change
        /// triggers a re-render regardless of the property name.
        /// </summary>
        private void NumericFilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Returns NaN when there is no usable value. A string such as "3.5" parses under the
        /// current culture, so its decimal separator decides whether parsing succeeds.
        /// </summary>
        private double GetInitialValue()
        {
            OperationExpression expr = Filter.FindOrCreateOperationExpression(Expression);
            double value = double.NaN;
            if (expr.Value != null)
            {
                if (expr.Value is double dt)
                {
                    value = dt;
                }
                else if ((expr.Value as string) is string str && double.TryParse(str, out double dt1))
                {
                    value = dt1;
                }
            }
            return value;
        }

        protected override RenderFragment GetValueFragment()
        {
            // Captured once when the fragment is created; its Format, Increment, Maximum and
            // Minimum are read inside the fragment at each render.
            NumericFilter numericFilter = Filter as NumericFilter;
            return builder =>
            {
                builder.OpenComponent<C1NumericBox<System.Nullable<double>>>(0);
                var value = GetInitialValue();
                // For NaN, the Value attribute is left out entirely rather than passing NaN to the
                // box.
                if(!double.IsNaN(value))
                {
                    builder.AddAttribute(11, "Value", value);
                }
                builder.AddAttribute(12, "Format", numericFilter.Format);
                builder.AddAttribute(13, "Step", numericFilter.Increment);
                builder.AddAttribute(14, "Max", numericFilter.Maximum);
                builder.AddAttribute(15, "Min", numericFilter.Minimum);
                builder.AddAttribute(16, "ValueChanged",
                                EventCallback.Factory.Create<double?>(
                                    this, new Func<double?, Task>((value) => SetValue(value ?? double.NaN))));                
                // Only Enter is given as a finish-editing key.
                builder.AddAttribute(17, "FinishEditingKeys", new NumericBoxFinishEditingKey[] { NumericBoxFinishEditingKey.Enter });
                builder.AddAttribute(18, "TabIndex", 0);
                builder.AddAttribute(19, "StopOnClickPropagation", true);
                builder.CloseComponent();
            };
        }
        
        /// <summary>
        /// The root entry uses the filter's InitialFilterOperation, with the six comparisons as its
        /// sub-items.
        /// </summary>
        protected override HierarchicalConditionMenuOption[] GetConditionMenuOptions() =>
        new HierarchicalConditionMenuOption[1]
        {
          new HierarchicalConditionMenuOption()
          {
            Operation = Filter.InitialFilterOperation,
            SubItems = new HierarchicalConditionMenuOption[6]
            {
              new HierarchicalConditionMenuOption(){Operation=FilterOperation.Equals},
              new HierarchicalConditionMenuOption(){Operation=FilterOperation.LessThan},
              new HierarchicalConditionMenuOption(){Operation=FilterOperation.LessThanOrEqualTo},
              new HierarchicalConditionMenuOption(){Operation=FilterOperation.GreaterThanOrEqualTo},
              new HierarchicalConditionMenuOption(){Operation=FilterOperation.GreaterThan},
              new HierarchicalConditionMenuOption(){Operation=FilterOperation.NotEquals}
            }
          }
        };
    }
}
