/*
 * Renders a date-range editor for a DateRangeFilter inside a scroll viewer: optional From/To date
 * pickers and an optional range slider, chosen by the filter's EditorsVisible and SliderVisible
 * flags. Every control reads its limits from the filter on each render and writes user changes
 * straight back through SetLowerValue or SetUpperValue. The slider works in whole days counted
 * from the filter's Minimum, so GetSliderValue and GetEditorValue convert between dates and those
 * day offsets. The constructor fills the From/To labels before the first render.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components.Rendering;
using C1.Blazor.Core;
using C1.Blazor.DataFilter.Resources;
using C1.Blazor.DateTimeEditors;
using C1.Blazor.Input;
using C1.Blazor.DateTimeEditors.EventArgs;
using static C1.Blazor.Core.C1View; // C1View is a class: its nested types are imported statically
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Defines a filter presenter are used to configure a connected datetime filter.
    /// </summary>
    public class DateRangeFilterPresenter : RangeFilterPresenter, ILocalizable
    {
        static DateRangeFilterPresenter()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DateRangeFilterPresenter"/> class.
        /// </summary>
        public DateRangeFilterPresenter()
        {
            // Runs before the first render so the From and To labels already hold the localized
            // resource text.
            ImplementLocalization();
            Class = "c1-filter-presenter";
        }

        /// <summary>
        /// Build component
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<C1ScrollViewer>(0);
            builder.AddAttribute(3, "ChildContent", new RenderFragment(builder =>
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", Class);
                if (!Style.IsEmpty)
                {
                    builder.AddAttribute(22, "Style", Style);
                }

                // Filter must be a DateRangeFilter; any other filter type makes this cast throw
                // while rendering.
                DateRangeFilter filter = (DateRangeFilter)Filter;

                if (filter.EditorsVisible)
                {
                    builder.OpenElement(30, "span");
                    builder.AddAttribute(31, "class", "c1-filter-presenter-from-label");
                    builder.AddContent(32, From);
                    builder.CloseElement();
                    builder.OpenComponent<C1DatePicker>(40);
                    builder.AddAttribute(41, "style", new C1Style() { Width = "150px" });
                    builder.AddAttribute(42, "Format", filter.Format);
                    // The lower picker's MaxDate is the current UpperValue and the upper picker's
                    // MinDate is the current LowerValue, so neither picker offers a date beyond
                    // the other bound.
                    builder.AddAttribute(43, "Value", filter.LowerValue);
                    builder.AddAttribute(44, "MinDate", filter.Minimum);
                    builder.AddAttribute(45, "MaxDate", filter.UpperValue);
                    builder.AddAttribute(46, "StopOnClickPropagation", true);
                    builder.AddAttribute(47, "OnValueChanged", new EventHandler<DateTimeValueChangedEventArgs>((sender, args) =>
                    {
                        // The picked date goes straight into the filter; both pickers take their
                        // limits from the filter again on the next render.
                        filter.SetLowerValue(args.Value, true);
                    }));
                    builder.CloseComponent();
                    builder.OpenElement(50, "span");
                    builder.AddAttribute(51, "class", "c1-filter-presenter-to-label");
                    builder.AddContent(52, To);
                    builder.CloseElement();
                    builder.OpenComponent<C1DatePicker>(60);
                    builder.AddAttribute(62, "style", new C1Style() { Width = "150px" });
                    builder.AddAttribute(63, "Format", filter.Format);
                    builder.AddAttribute(64, "Value", filter.UpperValue);
                    builder.AddAttribute(65, "MinDate", filter.LowerValue);
                    builder.AddAttribute(66, "MaxDate", filter.Maximum);
                    builder.AddAttribute(67, "StopOnClickPropagation", true);
                    builder.AddAttribute(68, "OnValueChanged", new EventHandler<DateTimeValueChangedEventArgs>((sender, args) =>
                    {
                        filter.SetUpperValue(args.Value, true);
                    }));
                    builder.CloseComponent();
                }

                if (filter.SliderVisible)
                {
                    builder.OpenElement(70, "div");
                    builder.AddAttribute(71, "class", "c1-filter-presenter-slider");
                    builder.OpenComponent<C1RangeSlider>(72);
                    builder.AddAttribute(74, "Style", new C1Style() { Width = "300px" });
                    // The slider scale is the number of whole days between Minimum and Maximum;
                    // TimeSpan.Days drops any remainder, so a span of 30 days 12 hours gives a
                    // scale of 0 to 30.
                    builder.AddAttribute(75, "Maximum", (double)(filter.Maximum - filter.Minimum).Days);
                    builder.AddAttribute(76, "Minimum", 0d);
                    // A null bound puts its thumb at the matching end of the scale.
                    builder.AddAttribute(77, "UpperValue", GetSliderValue(filter.UpperValue ?? filter.Maximum));
                    builder.AddAttribute(78, "UpperValueChanged", EventCallback.Factory.Create<double>(this, value =>
                    {
                        // Slider positions come back as day offsets and are turned into dates
                        // before they reach the filter.
                        filter.SetUpperValue(GetEditorValue(value), true);
                    }));
                    builder.AddAttribute(79, "LowerValue", GetSliderValue(filter.LowerValue ?? filter.Minimum));
                    builder.AddAttribute(80, "LowerValueChanged", EventCallback.Factory.Create<double>(this, value =>
                    {
                        filter.SetLowerValue(GetEditorValue(value), true);
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                builder.CloseElement();
            }));

            // Once the scroll viewer exists, its list of keys whose default behavior is prevented
            // is set to empty.
            builder.AddComponentReferenceCapture(90, (c) =>
            {
                ((C1ScrollViewer)c).PreventDefaultBehaviorKeysList = Array.Empty<string>();
            });
            builder.CloseComponent();
            builder.OpenComponent<RenderSynchronizer>(100);
            builder.CloseComponent();
        }

        /// <summary>
        /// Converts a date to its whole-day offset from Minimum; Minimum plus 10 days 6 hours gives
        /// 10. Like GetEditorValue, it needs Filter to be a DateRangeFilter.
        /// </summary>
        private double GetSliderValue(DateTime value)
        {
            return (value - (Filter as DateRangeFilter).Minimum).Days;
        }

        /// <summary>
        /// Inverse of GetSliderValue: adds the slider offset in days to Minimum, so a value of 10
        /// gives Minimum plus 10 days.
        /// </summary>
        private DateTime GetEditorValue(double value)
        {
            return (Filter as DateRangeFilter).Minimum.AddDays(value);
        }

        #region ILocalizable members

        /// <summary>
        /// Implements the localization.
        /// </summary>
        public void ImplementLocalization()
        {
            // Both labels come from the shared resource strings that NumericRangeFilterPresenter
            // also reads.
            From = Resources.Resources.From;
            To = Resources.Resources.To;
        }
        #endregion
    }
}
