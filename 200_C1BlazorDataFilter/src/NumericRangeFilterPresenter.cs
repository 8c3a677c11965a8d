/*
 * Renders a numeric-range editor for a RangeFilter inside a scroll viewer: optional From/To
 * numeric boxes and an optional range slider, chosen by the filter's EditorsVisible and
 * SliderVisible flags. The filter marks an unset bound with double.NaN. The boxes show such a
 * bound as empty and turn a cleared box back into NaN, while the slider places its thumb at
 * Minimum or Maximum instead. Each control takes its limits from the filter's current values on
 * every render and pushes user changes straight back through SetLowerValue or SetUpperValue, with
 * the slider using the filter's numbers unconverted.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using C1.Blazor.Core;
using C1.Blazor.Input;
using static C1.Blazor.Core.C1View; // C1View is a class: its nested types are imported statically
using C1.Blazor.DataFilter.Resources;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Defines a filter presenter are used to configure a connected numeric filter.
    /// </summary>
    public class NumericRangeFilterPresenter : RangeFilterPresenter, ILocalizable
    {
        static NumericRangeFilterPresenter()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericRangeFilterPresenter"/> class.
        /// </summary>
        public NumericRangeFilterPresenter()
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
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", Class);
                if (!Style.IsEmpty)
                {
                    builder.AddAttribute(12, "Style", Style);
                }

                // Filter must be a RangeFilter; otherwise this cast throws during rendering.
                RangeFilter rangeFilter = (RangeFilter)Filter;
                if (rangeFilter.EditorsVisible)
                {
                    builder.OpenElement(20, "div");

                    // SpinEditor shows spin buttons; any other EditorsType value, including
                    // TextBox, hides them.
                    ButtonDisplayMode viewType = rangeFilter.EditorsType == EditorsType.SpinEditor ? ButtonDisplayMode.SpinButton : ButtonDisplayMode.Hidden;

                    builder.OpenElement(21, "span");
                    builder.AddAttribute(22, "class", "c1-filter-presenter-from-label");
                    builder.AddContent(23, From);
                    builder.CloseElement();
                    builder.OpenComponent<C1NumericBox<double?>>(30);
                    builder.AddAttribute(31, "ButtonDisplayMode", viewType);
                    builder.AddAttribute(32, "Min", rangeFilter.Minimum);
                    // The lower box may not exceed a set upper bound; with Minimum 0, Maximum 100,
                    // LowerValue NaN and UpperValue 40, this box accepts 0 to 40 and the upper box
                    // 0 to 100.
                    builder.AddAttribute(33, "Max", double.IsNaN(rangeFilter.UpperValue) ? rangeFilter.Maximum : rangeFilter.UpperValue);
                    builder.AddAttribute(34, "Format", rangeFilter.Format);
                    // A NaN lower bound is shown as an empty box rather than as a number.
                    builder.AddAttribute(35, "Value", double.IsNaN(rangeFilter.LowerValue) ? ((double?)null) : rangeFilter.LowerValue);
                    builder.AddAttribute(36, "OnValueChanged", new EventHandler<C1NumericBoxEventArgs>((sender, args) =>
                    {
                        // Clearing the box yields null, which is stored as NaN so the bound
                        // becomes unset again.
                        rangeFilter.SetLowerValue((double?)args.Value ?? double.NaN, true);
                    }));
                    // The step size of both boxes comes from the filter's Increment.
                    builder.AddAttribute(37, "Step", rangeFilter.Increment);
                    // The array holds one element, the default value of
                    // NumericBoxFinishEditingKey.
                    builder.AddAttribute(38, "FinishEditingKeys", new NumericBoxFinishEditingKey[1]);
                    builder.AddAttribute(39, "StopOnClickPropagation", true);
                    builder.CloseComponent();
                    builder.OpenElement(40, "span");
                    builder.AddAttribute(41, "class", "c1-filter-presenter-to-label");
                    builder.AddContent(42, To);
                    builder.CloseElement();
                    builder.OpenComponent<C1NumericBox<double?>>(50);
                    builder.AddAttribute(51, "ButtonDisplayMode", viewType);
                    // Mirrors the lower box: the upper box cannot go below a set lower bound, and
                    // otherwise not below Minimum.
                    builder.AddAttribute(52, "Min", double.IsNaN(rangeFilter.LowerValue) ? rangeFilter.Minimum : rangeFilter.LowerValue);
                    builder.AddAttribute(53, "Max", rangeFilter.Maximum);
                    builder.AddAttribute(54, "Format", rangeFilter.Format);
                    builder.AddAttribute(55, "Value", double.IsNaN(rangeFilter.UpperValue) ? ((double?)null) : rangeFilter.UpperValue);
                    builder.AddAttribute(56, "OnValueChanged", new EventHandler<C1NumericBoxEventArgs>((sender, args) =>
                    {   
                        // As with the lower box, an emptied value is stored as NaN.
                        rangeFilter.SetUpperValue((double?)args.Value ?? double.NaN, true);
                    }));
                    builder.AddAttribute(57, "Step", rangeFilter.Increment);
                    builder.AddAttribute(58, "FinishEditingKeys", new NumericBoxFinishEditingKey[1]);
                    builder.AddAttribute(59, "StopOnClickPropagation", true);
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                if (rangeFilter.SliderVisible)
                {
                    builder.OpenElement(60, "div");
                    builder.AddAttribute(61, "class", "c1-filter-presenter-slider");
                    builder.OpenComponent<C1RangeSlider>(62);
                    // The slider scale is the filter's own Minimum to Maximum, with no offset
                    // conversion.
                    builder.AddAttribute(63, "Minimum", rangeFilter.Minimum);
                    builder.AddAttribute(64, "Maximum", rangeFilter.Maximum);
                    // Unset bounds put the thumbs at the ends, so with both bounds NaN the slider
                    // spans the whole range while the filter still has no bounds.
                    builder.AddAttribute(65, "LowerValue", double.IsNaN(rangeFilter.LowerValue) ? rangeFilter.Minimum : rangeFilter.LowerValue);
                    builder.AddAttribute(66, "UpperValue", double.IsNaN(rangeFilter.UpperValue) ? rangeFilter.Maximum : rangeFilter.UpperValue);
                    builder.AddAttribute(67, "LowerValueChanged", EventCallback.Factory.Create<double>(this, value =>
                    {
                        // A thumb move always stores a real number, so an unset bound becomes set
                        // once its thumb is dragged.
                        rangeFilter.SetLowerValue(value, true);
                    }));
                    builder.AddAttribute(68, "UpperValueChanged", EventCallback.Factory.Create<double>(this, value =>
                    {
                        rangeFilter.SetUpperValue(value, true);
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                builder.CloseElement();
            }));

            // Once the scroll viewer exists, its list of keys whose default behavior is prevented
            // is set to empty.
            builder.AddComponentReferenceCapture(80, (c) =>
            {
                ((C1ScrollViewer)c).PreventDefaultBehaviorKeysList = Array.Empty<string>();
            });
            builder.CloseComponent();
            builder.OpenComponent<RenderSynchronizer>(100);
            builder.CloseComponent();
        }

        #region implementation of ILocalizable

        /// <summary>
        /// Implements the localization.
        /// </summary>
        public void ImplementLocalization()
        {
            // The constructor calls this, so the labels are set before the first render.
            From = Resources.Resources.From;
            To = Resources.Resources.To;
        }
        #endregion
    }
}
