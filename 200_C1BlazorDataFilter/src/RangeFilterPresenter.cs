using System.ComponentModel;
using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.DataFilter
{
    [C1Control]
    public abstract partial class RangeFilterPresenter : C1View, IDependencyObject, IFilterPresenter
    {
        /// <summary>
        /// Editor views for the lower and upper bounds. They are assigned by derived presenters.
        /// </summary>
        protected C1View _lowerEditor;
        protected C1View _upperEditor;

        #region Dependency Properties
        /// <summary>
        /// Gets or sets the <see cref="Filter"/> used by this presenter.
        /// This is a bindable (dependency) property.
        /// </summary>
        [C1DependencyProperty]
        private Filter _filter;

        /// <summary>
        /// Gets the lower range limit user input.
        /// This is a bindable (dependency) property.
        /// </summary>
        [C1DependencyProperty]
        private string _from;

        /// <summary>
        /// Gets the highe ranger limit user input.
        /// This is a bindable (dependency) property.
        /// </summary>
        [C1DependencyProperty]
        private string _to;
        #endregion //Dependency Properties

        void IFilterPresenter.FinalizeUI() => FinalizeUI();

        #region Filter Events

        /// <summary>
        /// Virtual so that derived presenters can also listen to their editors. Overrides should
        /// call base, so that detach handling and re-rendering keep working.
        /// </summary>
        protected virtual void SubscribeFilterEvents()
        {
            Filter.AttachedStateChanged += FilterOnAttachedStateChanged;
            Filter.PropertyChanged += FilterOnPropertyChanged;
        }

        protected virtual void UnsubscribeFilterEvents()
        {
            Filter.AttachedStateChanged -= FilterOnAttachedStateChanged;
            Filter.PropertyChanged -= FilterOnPropertyChanged;
        }

        /// <summary>
        /// The base re-renders on any filter property change. There is no internal-update guard
        /// here, unlike the other presenters.
        /// </summary>
        protected virtual void FilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Invalidate();
        }

        protected virtual void FilterOnAttachedStateChanged(object sender, AttachedFilterState e)
        {
            if (e != AttachedFilterState.Detached) return;
            UnsubscribeFilterEvents();
        }
        #endregion //Filter Events

        /// <summary>
        /// Internal re-entrancy flag, available to derived range presenters.
        /// </summary>
        internal bool _updating;


    }

    // core behaviors
    public partial class RangeFilterPresenter
    {
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        public RangeFilterPresenter()
        {
            Theme = ThemeEx.ForContext(this);
            Core.LicenseManager.Validate();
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
        /// Unsubscription runs only if the first render subscribed. A second Dispose returns early.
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
    public partial class RangeFilterPresenter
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
    public partial class RangeFilterPresenter
    {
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
        /// Gets or sets the <see cref="Filter"/> used by this presenter.
        /// </summary>
        [Parameter]
        public Filter Filter
        {
            get { return (Filter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// Gets the lower range limit user input.
        /// </summary>
        [Parameter]
        public string From
        {
            get { return (string)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        /// <summary>
        /// Gets the highe ranger limit user input.
        /// </summary>
        [Parameter]
        public string To
        {
            get { return (string)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        /// <summary>Idenitifies the <see cref="Filter"/> dependency property.</summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyPropertyEx.Register<RangeFilterPresenter, Filter>(nameof(Filter),
                null, null, (c, o, n) => { }, false);

        /// <summary>Idenitifies the <see cref="From"/> dependency property.</summary>
        public static readonly DependencyProperty FromProperty =
            DependencyPropertyEx.Register<RangeFilterPresenter, string>(nameof(From),
                null, null, (c, o, n) => { }, false);

        /// <summary>Idenitifies the <see cref="To"/> dependency property.</summary>
        public static readonly DependencyProperty ToProperty =
            DependencyPropertyEx.Register<RangeFilterPresenter, string>(nameof(To),
                null, null, (c, o, n) => { }, false);
    }
}
