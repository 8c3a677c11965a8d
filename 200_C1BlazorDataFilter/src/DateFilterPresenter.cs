/*
 * Supplies a date picker as the value input of a conditional filter row. The picker starts from
 * the value of the operation expression found or created for this presenter's Expression. Each
 * date the user picks is written back into that expression, or Expression.ClearExpressions is
 * called when the date is null, and a delayed filter apply follows. A PropertyChanged subscription
 * made in InitializeValueInput re-renders on Format changes and is removed in DetachEvents. The
 * condition menu offers the filter's initial operation with six comparison sub-options.
 */
using C1.Blazor.DataFilter.Resources;
using C1.Blazor.DateTimeEditors;
using Microsoft.AspNetCore.Components;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace C1.Blazor.DataFilter
{
    public class DateFilterPresenter : ConditionalFilterItemPresenter
    {
        static DateFilterPresenter()
        {
        }

        /// <summary>
        /// The cast assumes Filter is a DateFilter; DetachEvents uses a type test instead.
        /// </summary>
        protected override void InitializeValueInput()
        {
            ((DateFilter)Filter).PropertyChanged += DateFilterOnPropertyChanged;
        }

        protected override void DetachEvents()
        {
            base.DetachEvents();
            if (Filter is DateFilter filter)
            {
                filter.PropertyChanged -= DateFilterOnPropertyChanged;
            }
        }

        private void DateFilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DateFilter.Format))
            {
                Invalidate();
            }
        }

        /// <summary>
        /// A stored DateTime is used as is, and a string is parsed with DateTime.TryParse under the
        /// current culture. Any other type, or a string that fails to parse, leaves the result null
        /// and the picker empty.
        /// </summary>
        private DateTime? GetInitialValue()
        {
            DateTime? value = null;

            // May create the expression if none exists yet for this row.
            OperationExpression expr = Filter.FindOrCreateOperationExpression(Expression);
            if (expr.Value != null)
            {
                if (expr.Value is DateTime dt)
                {
                    value = dt;    
                }
                else if ((expr.Value as string) is string str && DateTime.TryParse(str, out DateTime dt1))
                {
                    value = dt1;
                }
            }
            return value;
        }

        /// <summary>
        /// Runs from the picker's ValueChanged callback; the filter apply is awaited after the
        /// expression is updated.
        /// </summary>
        private async Task SetValue(DateTime? date)
        {
            if (date == null)
            {
                Expression.ClearExpressions();
            }
            else
            {
                OperationExpression tmp = Filter.FindOrCreateOperationExpression(Expression);
                tmp.Value = date;
            }

            await ApplyFilterWithDelay();
        }

        protected override RenderFragment GetValueFragment() => builder =>
        {
            builder.OpenComponent<C1DatePicker>(0);
            builder.AddAttribute(1, "TabIndex", (object)0);
            // Read at each render, so the picker reflects the expression's current value.
            builder.AddAttribute(2, "Value", (object)GetInitialValue());
            builder.AddAttribute(3, "ValueChanged",
                (object)EventCallback.Factory.Create<DateTime?>(
                    (object)this, new Func<DateTime?, Task>((DateTime? date) => SetValue(date)))
            );

            builder.AddAttribute(4, "Format", ((DateFilter)Filter).Format);
            builder.AddAttribute(5, "StopOnClickPropagation", true);
            builder.CloseComponent();
        };

        /// <summary>
        /// Six comparisons sit under one root entry whose operation is the filter's
        /// InitialFilterOperation.
        /// </summary>
        protected override HierarchicalConditionMenuOption[] GetConditionMenuOptions() =>
        new HierarchicalConditionMenuOption[1]
    {
      new HierarchicalConditionMenuOption()
      {
        Operation = Filter.InitialFilterOperation,
        SubItems = new HierarchicalConditionMenuOption[6]
        {
          new HierarchicalConditionMenuOption()
          {
            Operation = FilterOperation.Equals
          },
          new HierarchicalConditionMenuOption()
          {
            Operation = FilterOperation.LessThan
          },
          new HierarchicalConditionMenuOption()
          {
            Operation = FilterOperation.LessThanOrEqualTo
          },
          new HierarchicalConditionMenuOption()
          {
            Operation = FilterOperation.GreaterThanOrEqualTo
          },
          new HierarchicalConditionMenuOption()
          {
            Operation = FilterOperation.GreaterThan
          },
          new HierarchicalConditionMenuOption()
          {
            Operation = FilterOperation.NotEquals
          }
        }
      }
    };
    }
}
