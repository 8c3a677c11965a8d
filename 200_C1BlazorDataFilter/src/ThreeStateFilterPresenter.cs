/*
 * Renders a select-all check box above True, False and, for three-state filters, Null check boxes
 * bound to a ThreeStateFilter, and writes clicks back into the filter before calling
 * Filter.Apply(true). The select-all box shows a cached _isSelectAllFlag: true when every shown
 * option is checked, false when none is, null when mixed. InvalidateSelectAllFlag recomputes it
 * from the filter and reports whether it changed, so option clicks re-render only when the
 * aggregate moves. Writes go through InternalUpdateModel, leaving re-rendering to the click
 * handlers, while outside changes recompute the flag and re-render. Handlers attach on the first
 * render and detach on dispose or filter detach.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// A UI Filter Presenter to be used with a <see cref="ThreeStateFilter"/> object.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "TrueCondition", Type = typeof(C1CheckBox))]
    [C1TemplatePart(Name = "FalseCondition", Type = typeof(C1CheckBox))]
    [C1TemplatePart(Name = "NullCondition", Type = typeof(C1CheckBox))]
    [C1TemplatePart(Name = "SelectAll", Type = typeof(C1CheckBox))]
    public partial class ThreeStateFilterPresenter : C1View, ILocalizable, IFilterPresenter
    {
        /// <summary>
        /// Aggregate of the shown option boxes displayed in the select-all box; null means some but
        /// not all are checked.
        /// </summary>
        private bool? _isSelectAllFlag;
        /// <summary>
        /// True only while InternalUpdateModel runs, so FilterOnPropertyChanged can skip work for
        /// changes this presenter made itself.
        /// </summary>
        private bool _internalUpdates;

        #region Dependency Properties
        /// <summary>
        /// Gets or sets the <see cref="ThreeStateFilter"/> used by this presenter.
        /// This is a bindable (dependency) property.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private ThreeStateFilter _filter;
        #endregion //Dependency Properties

        #region Template Parts
        private C1CheckBox _elementTrueCondition;
        private C1CheckBox _elementFalseCondition;
        private C1CheckBox _elementNullCondition;
        private C1CheckBox _elementSelectAll;
        #endregion //Template Parts

        /// <summary>
        /// Computes the select-all flag from the filter before the first render, so Filter must be
        /// set by then.
        /// </summary>
        protected override void OnInitialized()
        {
            Class = "c1-filter-presenter";
            InvalidateSelectAllFlag();
        }

        void IFilterPresenter.FinalizeUI() => FinalizeUI();

        #region Filter Events

        private void SubscribeFilterEvents()
        {
            Filter.AttachedStateChanged += FilterOnAttachedStateChanged;
            Filter.PropertyChanged += FilterOnPropertyChanged;
        }

        private void UnsubscribeFilterEvents()
        {
            Filter.AttachedStateChanged -= FilterOnAttachedStateChanged;
            Filter.PropertyChanged -= FilterOnPropertyChanged;
        }

        private void FilterOnAttachedStateChanged(object sender, AttachedFilterState e)
        {
            if (e != AttachedFilterState.Detached) return;
            UnsubscribeFilterEvents();
        }

        /// <summary>
        /// Label changes always re-render, even during internal updates. Check-state and
        /// IsThreeState changes recompute the flag and re-render only when they come from outside;
        /// IsThreeState counts because it adds or drops the Null option in the aggregate. Other
        /// properties are ignored.
        /// </summary>
        private void FilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ThreeStateFilter.SelectAllLabel):
                case nameof(ThreeStateFilter.TrueLabel):
                case nameof(ThreeStateFilter.FalseLabel):
                case nameof(ThreeStateFilter.NullLabel):
                    // re-render the UI
                    Invalidate();
                    return;
                case nameof(ThreeStateFilter.IsTrueChecked):
                case nameof(ThreeStateFilter.IsFalseChecked):
                case nameof(ThreeStateFilter.IsNullChecked):
                case nameof(ThreeStateFilter.IsThreeState):
                    break;
                default:
                    return;
            }

            // Update the UI only if necessary:
            if (_internalUpdates) return;
            InvalidateSelectAllFlag();
            Invalidate();
        }

        #endregion

        /// <summary>
        /// Each option is a label wrapping a check box and its text, and each label stops click
        /// propagation. A null label on the filter falls back to the localized resource text, and
        /// the Null row is emitted only when Filter.IsThreeState is true.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(9, "class", Class);
            if (!Style.IsEmpty) builder.AddAttribute(10, "style", Style);

            // SelectAll checkbox
            builder.OpenElement(20, "label");
            builder.AddEventStopPropagationAttribute(21, "onclick", true);

            builder.OpenElement(22, "span");
            builder.AddAttribute(23, "class", "nested-elem");
            builder.AddContent(24, Filter.SelectAllLabel ?? Resources.Resources.SelectAll);
            builder.CloseElement(); // span

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "nested-elem-inline checkbox-cont");

            // Only the select-all box is three-state, so it can show the mixed null value.
            builder.OpenComponent<C1CheckBox>(32);
            builder.AddAttribute(33, nameof(C1CheckBox.IsThreeState), true);
            builder.AddAttribute(34, nameof(C1CheckBox.IsChecked), _isSelectAllFlag);
            // An IsChecked of null is treated like true, so only false clears all options. The
            // filter writes are internal and raise no re-render, so this handler calls Invalidate
            // itself to redraw the option boxes.
            builder.AddAttribute(35, nameof(C1CheckBox.Checked), new EventHandler((sender, args) =>
            {
                var checkbox = sender as C1CheckBox;
                InternalUpdateModel(() =>
                {
                    SetSelectAllFlag(!checkbox.IsChecked.HasValue || checkbox.IsChecked.Value);
                });
                Invalidate();
            }));
            builder.CloseComponent();

            builder.CloseElement(); // div
            builder.CloseElement(); // label

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "checklist-items-section");
    

            builder.OpenElement(39, "label");
            builder.AddAttribute(40, "style", "display: block;");
            builder.AddEventStopPropagationAttribute(41, "onclick", true);

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "nested-elem-inline checkbox-cont");

            builder.OpenComponent<C1CheckBox>(44);
            builder.AddAttribute(45, nameof(C1CheckBox.IsThreeState), false);
            builder.AddAttribute(46, nameof(C1CheckBox.IsChecked), Filter.IsTrueChecked);
            // Order matters: the model is written with re-rendering suppressed, the flag is
            // recomputed, the view is invalidated only if the flag changed, then the filter is
            // applied. Example: with True and False both checked, unchecking True gives [false,
            // true], the flag moves from true to null and a re-render follows.
            builder.AddAttribute(47, nameof(C1CheckBox.Checked), new EventHandler((sender, arg) =>
            {
                InternalUpdateModel(() => Filter.IsTrueChecked = (sender as C1CheckBox).IsChecked.Value);
                if (InvalidateSelectAllFlag())
                {
                    Invalidate();
                }
                Filter.Apply(true);
            }));
            builder.CloseComponent(); // c1 checkbox

            builder.CloseElement(); // div

            builder.OpenElement(50, "span");
            builder.AddAttribute(51, "class", "nested-elem");
            builder.AddContent(52, Filter.TrueLabel ?? Resources.Resources.True);
            builder.CloseElement(); // span

            builder.CloseElement(); // label



            builder.OpenElement(59, "label");
            builder.AddAttribute(60, "style", "display: block;");
            builder.AddEventStopPropagationAttribute(61, "onclick", true);

            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "nested-elem-inline checkbox-cont");

            builder.OpenComponent<C1CheckBox>(64);
            builder.AddAttribute(65, nameof(C1CheckBox.IsThreeState), false) ;
            builder.AddAttribute(66, nameof(C1CheckBox.IsChecked), Filter.IsFalseChecked);
            builder.AddAttribute(67, nameof(C1CheckBox.Checked), new EventHandler((sender, args) =>
            {
                // Same sequence as the True box, for IsFalseChecked.
                InternalUpdateModel(() => Filter.IsFalseChecked = (sender as C1CheckBox).IsChecked.Value);
                if (InvalidateSelectAllFlag())
                {
                    Invalidate();
                }
                Filter.Apply(true);
            }));
            builder.CloseComponent(); // c1 checkbox

            builder.CloseElement(); // div

            builder.OpenElement(70, "span");
            builder.AddAttribute(71, "class", "nested-elem");
            builder.AddContent(72, Filter.FalseLabel ?? Resources.Resources.False);
            builder.CloseElement(); // span

            builder.CloseElement(); // label


            if (Filter.IsThreeState)
            {
                builder.OpenElement(79, "label");
                builder.AddAttribute(80, "style", "display: block;");
                builder.AddEventStopPropagationAttribute(81, "onclick", true);

                builder.OpenElement(82, "div");
                builder.AddAttribute(83, "class", "nested-elem-inline checkbox-cont");

                builder.OpenComponent<C1CheckBox>(84);
                builder.AddAttribute(85, nameof(C1CheckBox.IsThreeState), false);
                builder.AddAttribute(86, nameof(C1CheckBox.IsChecked), Filter.IsNullChecked);
                builder.AddAttribute(87, nameof(C1CheckBox.Checked), new EventHandler((sender, args) =>
                {
                    // Same sequence for IsNullChecked; this box exists only while IsThreeState is
                    // true.
                    InternalUpdateModel(() => Filter.IsNullChecked = (sender as C1CheckBox).IsChecked.Value);
                    if (InvalidateSelectAllFlag())
                    {
                        Invalidate();
                    }
                    Filter.Apply(true);
                }));
                builder.CloseComponent(); // c1 checkbox

                builder.CloseElement(); // div

                builder.OpenElement(90, "span");
                builder.AddAttribute(91, "class", "nested-elem");
                builder.AddContent(92, Filter.NullLabel ?? Resources.Resources.Null);
                builder.CloseElement(); // span

                builder.CloseElement(); // label
            }

            builder.CloseElement();

            // Sync
            builder.OpenComponent<RenderSynchronizer>(60);
            builder.CloseComponent();

            builder.CloseElement();
        }
            

        #region Model Update Related

        /// <summary>
        /// The flag is set only for the synchronous length of the action.
        /// </summary>
        private void InternalUpdateModel(Action action)
        {
            _internalUpdates = true;
            action();
            _internalUpdates = false;
        }

        /// <summary>
        /// Collects True and False plus Null when IsThreeState, then maps all true to true, all
        /// false to false and anything else to null. Example: a three-state filter with True and
        /// False checked and Null unchecked gives [true, true, false], so null. Returns whether the
        /// value differs from before, which callers use to decide on Invalidate.
        /// </summary>
        private bool InvalidateSelectAllFlag()
        {
            var old = _isSelectAllFlag;
            var arr = new List<bool>
            {
                Filter.IsTrueChecked,
                Filter.IsFalseChecked
            };
            if (Filter.IsThreeState)
            {
                arr.Add((Filter.IsNullChecked));
            }

            _isSelectAllFlag = arr.All(b => b) ? true : arr.All(b => !b) ? false : null;

            return _isSelectAllFlag != old;
        }

        /// <summary>
        /// Stores the flag directly instead of recomputing it, copies it to every shown option,
        /// with Null only when IsThreeState, and applies the filter once after all writes.
        /// </summary>
        private void SetSelectAllFlag(bool value)
        {
            _isSelectAllFlag = value;

            Filter.IsTrueChecked = value;
            Filter.IsFalseChecked = value;
            if (Filter.IsThreeState)
            {
                Filter.IsNullChecked = value;
            }
            Filter.Apply(true);
        }

        #endregion

        #region ILocalizable method

        public void ImplementLocalization()
        {}

        #endregion //ILocalizable method
    }

    // core behaviors
    public partial class ThreeStateFilterPresenter
    {
        /// <summary>
        /// Set by the first render and cleared on dispose; Dispose unsubscribes only when it is
        /// true.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Gets the theme for this instance and runs the license check.
        /// </summary>
        public ThreeStateFilterPresenter()
        {
            Theme = ThemeEx.ForContext(this);
            Core.LicenseManager.Validate();
        }

        /// <summary>
        /// Filter handlers are attached once, after the first render.
        /// </summary>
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
        /// A repeat call returns through IsDisposed; handlers are removed only when disposing and
        /// after the first render.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            base.Dispose(disposing);

            if (disposing && IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
        }
    }


    // code behind
    public partial class ThreeStateFilterPresenter
    {

        private void InitializeUI()
        {
            SubscribeFilterEvents();
        }

        private void FinalizeUI()
        {
            UnsubscribeFilterEvents();
        }
    }

    // dependency properties
    public partial class ThreeStateFilterPresenter
    {
        /// <summary>
        /// Property access goes through the registered DependencyProperty objects; Filter below is
        /// a thin wrapper over FilterProperty.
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

        /// <summary>
        /// Gets or sets the <see cref="ThreeStateFilter"/> used by this presenter.
        /// </summary>
        [Parameter]
        public ThreeStateFilter Filter
        {
            get { return (ThreeStateFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>Idenitifies the <see cref="Filter"/> dependency property.</summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyPropertyEx.Register<ThreeStateFilterPresenter, ThreeStateFilter>(nameof(Filter),
                null, null, (c, o, n) => { }, false);


    }
}
