/*
 * Shows a ChecklistFilter's items as checkboxes. An optional search box narrows the visible list
 * by case-insensitive substring match, and in Extended selection mode an optional three-state
 * select-all box appears. When the filter has a summary, the items render as a two-column table
 * with each item's summary text. Initialization fills the visible list from the filter and
 * computes the select-all flag, but filter and item events are subscribed only after the first
 * render and are removed on detach or disposal. Item checkboxes write straight to the items, and
 * the resulting change events recompute the flag and re-render, except while a select-all bulk
 * change is running under a guard flag.
 */
using C1.Blazor.Core;
using C1.Blazor.DataFilter.Resources;
using C1.Blazor.Input;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// A <see cref="IFilterPresenter"/> allowing to select values from a list.
    /// </summary>
    [C1Control]
    public class CheckListFilterPresenter : C1View, IDependencyObject, ILocalizable, IFilterPresenter
    {
        #region dependency properties

        /// <summary>
        /// Gets or sets associated <see cref="ChecklistFilter"/>.
        /// </summary>
        [Parameter]
        public ChecklistFilter Filter
        {
            // Both accessors go through the dependency property store, not the private _filter
            // field.
            get => (ChecklistFilter)GetValue(FilterProperty);
            set => SetValue(FilterProperty, value);
        }

        /// <summary>
        /// Label text beside the select-all checkbox; ImplementLocalization and the SelectAllLabel
        /// change handler overwrite it from the filter or the resources.
        /// </summary>
        [Parameter]
        public string SelectAll
        {
            get => (string)GetValue(SelectAllProperty);
            set => SetValue(SelectAllProperty, value);
        }

        /// <summary>
        /// The change callback is empty, so assigning Filter later neither resubscribes events nor
        /// rebuilds the visible list; both are derived from the filter present at initialization
        /// and first render.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyPropertyEx.Register<CheckListFilterPresenter, ChecklistFilter>(nameof(Filter), null, null, (c, o, n) => { }, false);

        public static readonly DependencyProperty SelectAllProperty =
            DependencyPropertyEx.Register<CheckListFilterPresenter, string>(nameof(SelectAll), "Select All", null, (c, o, n) => { }, false);

        #endregion

        #region Properties

        /// <summary>
        /// Items currently rendered: either the live Filter.Items collection when the search is
        /// empty, or a separate list of matches. It is rebuilt when the search text changes and
        /// when the filter's Items property changes.
        /// </summary>
        private IEnumerable<ChecklistItem> _visibleChecklistItems = Array.Empty<ChecklistItem>();

        #endregion

        #region Fields

        /// <summary>
        /// Raw text as typed, lowercased only when matching; null until the user first types, which
        /// GetFilteredChecklistItems treats as no filter.
        /// </summary>
        private string _searchText;
        /// <summary>
        /// True only while InternalUpdateModel runs its action, so FilterItemPropertyChanged
        /// ignores the flood of item events from a bulk select or unselect.
        /// </summary>
        private bool _internalUpdates;

        [C1DependencyProperty]
        private ChecklistFilter _filter;

        [C1DependencyProperty]
        private string _selectAll = "Select All";
        /// <summary>
        /// Three-state value bound to the select-all checkbox: true when every item is selected,
        /// false when none is, null when mixed. It is recomputed only in Extended selection mode.
        /// </summary>
        private bool? _selectAllFlag;

        #endregion

        #region Methods

        #region UI Overrides

        /// <summary>
        /// Filter must already be set here, since its items and selection mode are read at once.
        /// </summary>
        protected override void OnInitialized()
        {
            Class = "c1-filter-presenter";
            // Starts unfiltered; the search text is empty at this point.
            _visibleChecklistItems = Filter.Items;

            if (Filter.SelectionMode == SelectionMode.Extended)
            {
                InvalidateSelectAllFlag();
            }

            // Sets the select-all label from the filter's SelectAllLabel, falling back to the
            // resource string.
            ImplementLocalization();
        }

        #endregion

        #region IFilterPresenter

        /// <summary>
        /// Lets the filter's owner remove this presenter's subscriptions without disposing it.
        /// </summary>
        void IFilterPresenter.FinalizeUI() =>
            FinalizeUI();

        #endregion

        #region Subscriptions

        /// <summary>
        /// Called once after the first render. Each item is subscribed individually; items that
        /// arrive later through an Items change are subscribed in FilterPropertyChanged.
        /// </summary>
        private void SubscribeFilterEvents()
        {
            Filter.AttachedStateChanged += FilterAttachedStateChanged;
            Filter.SummaryValueChanged += FilterSummaryOnValueChanged;
            Filter.PropertyChanged += FilterPropertyChanged;
            foreach (ChecklistItem item in Filter.Items)
            {
                item.PropertyChanged += FilterItemPropertyChanged;
            }
        }

        /// <summary>
        /// Mirrors SubscribeFilterEvents, but over whatever collection Filter.Items holds at the
        /// time of the call.
        /// </summary>
        private void UnsubscribeFilterEvents()
        {
            Filter.AttachedStateChanged -= FilterAttachedStateChanged;
            Filter.SummaryValueChanged -= FilterSummaryOnValueChanged;
            Filter.PropertyChanged -= FilterPropertyChanged;
            foreach (ChecklistItem item in Filter.Items)
            {
                item.PropertyChanged -= FilterItemPropertyChanged;
            }
        }

        #endregion

        #region Custom logic

        /// <summary>
        /// Runs a model change with the guard set, so item change events raised synchronously by
        /// the action are ignored.
        /// </summary>
        private void InternalUpdateModel(Action action)
        {
            _internalUpdates = true;
            action.Invoke();
            _internalUpdates = false;
        }

        /// <summary>
        /// Invalidates <see cref="_selectAllFlag"/> and returns whether value of flag has changed.
        /// </summary>
        /// <returns>Returns whether value of <see cref="_selectAllFlag"/> has changed.</returns>
        private bool InvalidateSelectAllFlag()
        {
            bool? oldFlag = _selectAllFlag;
            _selectAllFlag = GetSelectAllFlagValueBasedOnFiltersModels();
            // Reports true when the state moved, for example from null to true.
            return oldFlag != _selectAllFlag;
        }

        /// <summary>
        /// Calculates what should be the state of SelectAllMenuOption flag according to each item selected-state in filter's collection.
        /// </summary>
        /// <returns>Returns:
        /// true, if all items selected is selected;
        /// false, if none items selected is selected; 
        /// null, if some items selected is selected.</returns>
        private bool? GetSelectAllFlagValueBasedOnFiltersModels()
        {
            // Scans items until both states have been seen. For Selected values [true, false,
            // true], the loop stops after the second item with both flags set and returns null. An
            // empty list leaves both flags false and returns false.
            bool atLeastOneInTrueState = false, atLeastOneInFalseState = false;

            for (int i = 0; i < Filter.Items.Count && (!atLeastOneInFalseState || !atLeastOneInTrueState); i++)
            {
                ChecklistItem currentItem = Filter.Items[i];

                if (currentItem.Selected)
                {
                    atLeastOneInTrueState = true;
                }

                if (!currentItem.Selected)
                {
                    atLeastOneInFalseState = true;
                }
            }


            // When the items are not mixed, the true-state flag alone decides between all selected
            // (true) and none selected (false).
            if (!(atLeastOneInFalseState && atLeastOneInTrueState))
            {
                return atLeastOneInTrueState;
            }
            return null;
        }

        /// <summary>
        /// A scroll viewer wraps one div holding, in order, the optional search box, the optional
        /// select-all row and the item section; the inner fragment is rebuilt on each render.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<C1ScrollViewer>(0);
            builder.AddAttribute(3, "ChildContent", new RenderFragment(builder1 =>
            {
                builder1.OpenElement(1, "div");
                builder1.AddAttribute(9, "class", Class);
                // Style is added only when not empty, so an empty style adds no attribute.
                if (!Style.IsEmpty)
                    builder1.AddAttribute(10, "Style", (object)Style);

                if (Filter.ShowSearchBox)
                {
                    builder1.OpenElement(18, "div");
                    builder1.AddAttribute(19, "class", "nested-elem");
                    builder1.OpenComponent<C1TextBox>(20);
                    builder1.AddAttribute(21, "Style", new C1Style
                    {
                        Width = new C1StyleLength(250),
                        MinHeight = new C1StyleLength(25)
                    });
                    builder1.AddAttribute(22, "Text", _searchText);
                    builder1.AddAttribute(23, "Type", TextBoxType.Text);
                    builder1.AddAttribute(24, "Step", TextBoxStep.Any);
                    // The text is lowercased with the current culture, matching how
                    // GetFilteredChecklistItems lowercases each display value, so the match is
                    // case-insensitive.
                    builder1.AddAttribute(25, "TextChanged", EventCallback.Factory.Create<string>(this, new Action<string>((text) =>
                    {
                        _searchText = text;
                        _visibleChecklistItems = GetFilteredChecklistItems(text.ToLower(CultureInfo.CurrentCulture));
                    })));
                    builder1.AddAttribute(26, "Placeholder", Resources.Resources.FilterPlaceholderText);
                    builder1.CloseComponent();
                    builder1.CloseElement();
                }

                // Select-all is shown only when the filter asks for it and multiple selection is
                // possible.
                if (Filter.ShowSelectAll && Filter.SelectionMode == SelectionMode.Extended)
                {
                    builder1.OpenElement(27, "label");
                    // Click propagation is stopped so clicking the label does not reach enclosing
                    // elements.
                    builder1.AddEventStopPropagationAttribute(28, "onclick", true);
                    builder1.OpenElement(29, "span");
                    builder1.AddAttribute(30, "class", "nested-elem");
                    builder1.AddContent(31, SelectAll);
                    builder1.CloseElement();
                    builder1.OpenElement(32, "div");
                    builder1.AddAttribute(33, "class", "nested-elem-inline checkbox-cont");
                    builder1.OpenComponent<C1CheckBox>(34);
                    builder1.AddAttribute(35, "IsThreeState", true);
                    // A null flag shows the checkbox in its indeterminate state.
                    builder1.AddAttribute(36, "IsChecked", _selectAllFlag);
                    builder1.AddAttribute(37, "Checked", new EventHandler((object sender, EventArgs args) =>
                    {
                        C1CheckBox checkBox = sender as C1CheckBox;
                        // The three-state box reports null after a click past the checked state.
                        // Null is mapped to false, so the cycle clears all rather than showing
                        // mixed.
                        if (!TryChangeSelectAllState(checkBox.IsChecked.HasValue && (bool)checkBox.IsChecked))
                        {
                            return;
                        }
                        // Re-renders only when TryChangeSelectAllState actually changed the model.
                        Invalidate();
                    }));
                    builder1.CloseComponent();
                    builder1.CloseElement();
                    builder1.CloseElement();
                }

                if (Filter.HasSummary)
                {
                    // Summary row template: the first cell holds the checkbox and display value,
                    // and the second holds the item's SummaryText.
                    RenderFragment<ChecklistItem> render = item => rnd =>
                    {
                        rnd.OpenElement(0, "tr");
                        rnd.OpenElement(1, "td");
                        rnd.OpenElement(4, "label");
                        rnd.AddEventStopPropagationAttribute(5, "onclick", true);
                        rnd.OpenElement(6, "div");
                        rnd.AddAttribute(7, "class", "nested-elem-inline checkbox-cont");
                        rnd.OpenComponent<C1CheckBox>(10);
                        rnd.AddAttribute(11, "Tag", item.Value);
                        rnd.AddAttribute(13, "IsThreeState", false);
                        rnd.AddAttribute(14, "IsChecked", item.Selected);
                        rnd.AddAttribute(15, "Checked", new EventHandler((sender, args) =>
                        {
                            // A null IsChecked is written as false; the resulting Selected change
                            // event drives the flag recompute and re-render.
                            item.SetSelected(((C1CheckBox)sender).IsChecked.GetValueOrDefault(), true);
                        }));
                        rnd.CloseComponent();
                        rnd.CloseElement();
                        rnd.OpenElement(16, "span");
                        rnd.AddAttribute(17, "class", "nested-elem");
                        rnd.AddContent(18, item.DisplayValue);
                        rnd.CloseElement();
                        rnd.CloseElement();
                        rnd.CloseElement();
                        rnd.OpenElement(17, "td");
                        rnd.OpenElement(18, "span");
                        rnd.AddAttribute(19, "class", "nested-elem");
                        rnd.AddContent(20, item.SummaryText);
                        rnd.CloseElement();
                        rnd.CloseElement();
                        rnd.CloseElement();
                    };

                    builder1.OpenElement(41, "table");
                    builder1.AddAttribute(42, "class", "checklist-items-section");
                    // SummaryText is refreshed from the filter's summary formatter before each
                    // render, but only for items with a non-null SummaryValue.
                    foreach (ChecklistItem item in _visibleChecklistItems)
                    {
                        if (item.SummaryValue != null)
                        {
                            BindProperty(item);
                        }

                        builder1.AddContent(43, render(item));
                    }
                    builder1.CloseElement();
                }
                else
                {
                    // Plain template: one block-level label per item, with no summary cell.
                    RenderFragment<ChecklistItem> render = item => rnd =>
                    {
                        rnd.OpenElement(0, "label");
                        rnd.AddAttribute(1, "style", "display: block;");
                        rnd.AddEventStopPropagationAttribute(2, "onclick", true);
                        rnd.OpenElement(3, "div");
                        rnd.AddAttribute(4, "class", "nested-elem-inline checkbox-cont");
                        rnd.OpenComponent<C1CheckBox>(10);
                        rnd.AddAttribute(11, "Tag", item.Value);
                        rnd.AddAttribute(13, "IsThreeState", false);
                        rnd.AddAttribute(14, "IsChecked", item.Selected);
                        rnd.AddAttribute(15, "Checked", new EventHandler((sender, args) =>
                        {
                            item.SetSelected(((C1CheckBox)sender).IsChecked.GetValueOrDefault(), true);
                        }));
                        rnd.CloseComponent();
                        rnd.CloseElement();
                        rnd.OpenElement(16, "span");
                        rnd.AddAttribute(17, "class", "nested-elem");
                        rnd.AddContent(18, item.DisplayValue);
                        rnd.CloseElement();
                        rnd.CloseElement();
                    };

                    builder1.OpenElement(41, "div");
                    builder1.AddAttribute(42, "class", "checklist-items-section");
                    // Items flow into two CSS columns, with the container sized to its content.
                    builder1.AddAttribute(43, "style", "column-count: 2; width: max-content;");
                    foreach (ChecklistItem item in _visibleChecklistItems)
                    {
                        builder1.AddContent(44, render(item));
                    }
                    builder1.CloseElement();
                }
                builder1.CloseElement();
            }));

            // Once the scroll viewer's reference is captured, its PreventDefaultBehaviorKeysList
            // is set to an empty array.
            builder.AddComponentReferenceCapture(50, (object r) => ((C1ScrollViewer)r).PreventDefaultBehaviorKeysList = Array.Empty<string>());

            builder.CloseComponent();

            builder.OpenComponent<C1View.RenderSynchronizer>(100);
            builder.CloseComponent();
        }

        /// <summary>
        /// Expects text that is already lowercased. Null or empty text returns the live
        /// Filter.Items; otherwise a new list is built. For text "ap" and items "Apple", "Grape"
        /// and "Plum", the lowercased values "apple" and "grape" contain "ap", so Apple and Grape
        /// are returned.
        /// </summary>
        private IEnumerable<ChecklistItem> GetFilteredChecklistItems(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Filter.Items;
            }

            List<ChecklistItem> rv = new List<ChecklistItem>();
            foreach (ChecklistItem item in Filter.Items)
            {
                if (item.DisplayValue.ToLower(CultureInfo.CurrentCulture).Contains(text))
                {
                    rv.Add(item);
                }
            }
            return rv;
        }

        /// <summary>
        /// Formats the item's SummaryValue through the filter's summary to produce its display
        /// text.
        /// </summary>
        private void BindProperty(ChecklistItem item) => item.SummaryText = Filter.FilterSummary.GetText(item.SummaryValue);

        /// <summary>
        /// Returns false when the requested value equals the flag. From the mixed null state any
        /// bool differs, so a click there always applies. The flag is set directly before the bulk
        /// change, and the guard keeps item events from recomputing it midway.
        /// </summary>
        private bool TryChangeSelectAllState(bool value)
        {
            if (_selectAllFlag == value)
            {
                return false;
            }

            _selectAllFlag = value;
            InternalUpdateModel(() =>
            {
                if (_selectAllFlag.Value)
                {
                    Filter.SelectAll(true);
                }
                else
                {
                    Filter.UnselectAll(true);
                }
            });

            return true;
        }

        #endregion

        #region Localization

        /// <summary>
        /// Implements string representation in response to current culture.
        /// </summary>
        public void ImplementLocalization () =>
            SelectAll = Filter.SelectAllLabel ?? Resources.Resources.SelectAll;

        #endregion

        #region Model -> Control

        /// <summary>
        /// Reacts only to Selected changes made outside this presenter's bulk updates.
        /// </summary>
        private void FilterItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_internalUpdates)
            {
                return;
            }

            if (e.PropertyName == nameof(ChecklistItem.Selected))
            {
                if (Filter.SelectionMode == SelectionMode.Extended)
                {
                    InvalidateSelectAllFlag();
                }

                Invalidate();
            }
        }

        /// <summary>
        /// Rebinds SummaryText for every item, not only the visible ones; no re-render is requested
        /// here.
        /// </summary>
        private void FilterSummaryOnValueChanged(object sender, EventArgs e)
        {
            foreach (ChecklistItem item in Filter.Items)
            {
                BindProperty(item);
            }
        }

        private void FilterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Same fallback as ImplementLocalization; an explicit re-render shows the new
                // label.
                case nameof(ChecklistFilter.SelectAllLabel):
                    SelectAll = Filter.SelectAllLabel ?? Resources.Resources.SelectAll;
                    Invalidate();
                    break;

                case nameof(ChecklistFilter.ShowSelectAll):
                case nameof(ChecklistFilter.ShowSearchBox):
                    Invalidate();
                    break;

                // Removing before adding keeps an item that was already subscribed from getting a
                // second handler.
                case nameof(ChecklistFilter.Items):
                    foreach (ChecklistItem item in Filter.Items)
                    {
                        item.PropertyChanged -= FilterItemPropertyChanged;
                        item.PropertyChanged += FilterItemPropertyChanged;
                    }
                    // A null search text passes through ?. as null and yields the full item list.
                    _visibleChecklistItems = GetFilteredChecklistItems(_searchText?.ToLower(CultureInfo.CurrentCulture));
                    if (Filter.SelectionMode == SelectionMode.Extended)
                    {
                        InvalidateSelectAllFlag();
                    }
                    Invalidate();
                    break;

                case nameof(ChecklistFilter.SelectionMode):
                    if (Filter.SelectionMode == SelectionMode.Extended)
                    {
                        InvalidateSelectAllFlag();
                    }

                    Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Every state other than Detached is ignored.
        /// </summary>
        private void FilterAttachedStateChanged(object sender, AttachedFilterState e)
        {
            if (e != AttachedFilterState.Detached)
            {
                return;
            }
            UnsubscribeFilterEvents();
        }

        #endregion

        #region UI Initialization

        /// <summary>
        /// Set after the first render, when subscriptions are made; Dispose checks it so
        /// unsubscription runs only if subscription happened.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        public CheckListFilterPresenter()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Blazor.Core.LicenseManager.Validate();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            if (firstRender)
            {
                IsUIInitialized = true;
                InitializeUI();
            }
        }

        /// <summary>
        /// An already disposed presenter returns at once, so subscriptions are removed at most once
        /// here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }
            base.Dispose(disposing);
            if (disposing && IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
        }

        private void InitializeUI()
        {
            SubscribeFilterEvents();
        }

        private void FinalizeUI()
        {
            UnsubscribeFilterEvents();
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// These helpers route the accessors through the dependency properties for this instance.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        #endregion


        #endregion
    }
}
