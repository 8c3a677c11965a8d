/*
 * Renders a scrollable panel bound to a FullTextFilter, with a text box and up to two check boxes
 * for match case and whole word, and writes user edits back into that filter. Each edit runs
 * inside InternalUpdateModel, so the filter's PropertyChanged handler skips the re-render it does
 * for outside changes but still schedules ApplyFilterWithDelay. That method waits the filter's
 * Delay, takes a one-slot semaphore and applies the filter only if the text is unchanged since the
 * run started, so a burst of keystrokes ends in one application. Event subscription starts on the
 * first render, follows Filter replacements after that, and ends on dispose or when the filter
 * reports it is detached.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.Blazor.Input;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.DataFilter
{
    [C1Control]
    public partial class FullTextFilterPresenter : C1View, IFilterPresenter, ILocalizable
    {

        #region Dependency Properties
        /// <summary>
        /// Gets or sets the <see cref="FullTextFilter"/> used by this presenter.
        /// This is a bindable (dependency) property.
        /// </summary>
        [C1DependencyProperty] private FullTextFilter _filter;

        /// <summary>
        /// Gets or set the filter text.
        /// This is a bindable (dependency) property.
        /// </summary>
        [C1DependencyProperty] private string _text;
        /// <summary>
        /// Gets or sets a value indicating whether the text should be matched case sensitive or not.
        /// This is a bindable (dependency) property.
        /// </summary>
        [C1DependencyProperty] private bool _matchCase;
        /// <summary>
        /// Gets or sets a value indicating whether the text should match only by words.
        /// This is a bindable (dependency) property.
        /// </summary>
        [C1DependencyProperty] private bool _matchWholeWord;
        #endregion //Dependency Properties

        /// <summary>
        /// Forwards to the private FinalizeUI, so a caller holding the presenter as
        /// IFilterPresenter can remove the filter event subscriptions.
        /// </summary>
        void IFilterPresenter.FinalizeUI() => FinalizeUI();

        #region Filter Events

        /// <summary>
        /// Attaches the same two handlers that UnsubscribeFilterEvents removes, so an unsubscribe
        /// on the same instance undoes exactly this.
        /// </summary>
        private void SubscribeFilterEvents(FullTextFilter filter)
        {
            filter.AttachedStateChanged += FilterOnAttachedStateChanged;
            filter.PropertyChanged += FilterOnPropertyChanged;
        }

        private void UnsubscribeFilterEvents(FullTextFilter filter)
        {
            filter.AttachedStateChanged -= FilterOnAttachedStateChanged;
            filter.PropertyChanged -= FilterOnPropertyChanged;
        }

        #endregion //Filter Events

        /// <summary>
        /// True only while InternalUpdateModel runs an action; FilterOnPropertyChanged reads it to
        /// separate changes made by this presenter's own controls from changes made elsewhere.
        /// </summary>
        private bool _internalUpdates;

        #region ILocalizable method

        public void ImplementLocalization()
        {}

        #endregion //ILocalizable method



        /// <summary>
        /// Acts only on the Detached state and returns for any other state; on detach it removes
        /// both handlers from the current Filter.
        /// </summary>
        private void FilterOnAttachedStateChanged(object sender, AttachedFilterState e)
        {
            if (e != AttachedFilterState.Detached) return;
            UnsubscribeFilterEvents(Filter);
        }

        /// <summary>
        /// Text, MatchWholeWord and MatchCase changes schedule a delayed filter run whatever their
        /// source; the returned task is not awaited, so this handler returns at once. Any property
        /// change then re-renders unless it came from InternalUpdateModel, where the edited control
        /// already shows the new value.
        /// </summary>
        private void FilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(FullTextFilter.Text):
                case nameof(FullTextFilter.MatchWholeWord):
                case nameof(FullTextFilter.MatchCase):
                    // Fire the actual filter updating with delay
                    ApplyFilterWithDelay();
                    break;
            }

            // Update the UI only if necessary:
            if (_internalUpdates) return;
            // re-render the UI
            Invalidate();
        }
        /// <summary>
        /// The content is a div carrying Class and, when set, Style, holding a text box and the
        /// check boxes chosen by Filter.ShowMatchCase and Filter.ShowMatchWholeWord; a
        /// RenderSynchronizer follows the scroll viewer. The integer arguments are Blazor sequence
        /// numbers used for diffing, so each must stay fixed for its place in the code.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<C1ScrollViewer>(0);
            builder.AddAttribute(3, nameof(C1ScrollViewer.ChildContent), (RenderFragment)(builder1 =>
            {

                builder1.OpenElement(9, "div");
                builder1.AddAttribute(11, "class", Class);
                if (!Style.IsEmpty) builder1.AddAttribute(12, "Style", Style);

                builder1.OpenElement(20, "div");
                builder1.AddAttribute(21, "class", "nested-elem");

                // The text box is bound to Filter.Text; its TextChanged callback writes the typed
                // value back inside InternalUpdateModel, which schedules ApplyFilterWithDelay
                // through PropertyChanged without a re-render.
                builder1.OpenComponent<C1TextBox>(22);
                builder1.AddAttribute(23, "Style",
                    new C1Style { Width = 250, MinHeight = 25 });
                builder1.AddAttribute(24, nameof(C1TextBox.Text),
                    Filter.Text);
                builder1.AddAttribute(25, nameof(C1TextBox.Type), TextBoxType.Text);
                builder1.AddAttribute(26, nameof(C1TextBox.Placeholder),
                    Resources.Resources.FilterPlaceholderText);

                builder1.AddAttribute(27, nameof(C1TextBox.TextChanged), EventCallback.Factory.Create<string>(this, text =>
                {
                    InternalUpdateModel(() => Filter.Text = text);
                }));

                builder1.CloseComponent(); // textbox
                builder1.CloseElement(); // div

                // Only the first shown check box label gets this class: the match-case block
                // clears it after use, so with both options shown the whole-word label has no
                // class, and with match case hidden the whole-word label takes it.
                var checklistClass = "checklist-items-section";

                if (Filter.ShowMatchCase)
                {
                    builder1.OpenElement(29, "label");
                    builder1.AddAttribute(30, "class", checklistClass);
                    checklistClass = "";
                    // Stops the click on the label from bubbling to enclosing elements.
                    builder1.AddEventStopPropagationAttribute(31, "onclick", true);

                    builder1.OpenElement(32, "div");
                    builder1.AddAttribute(33, "class", "nested-elem-inline checkbox-cont");

                    builder1.OpenComponent<C1CheckBox>(40);
                    builder1.AddAttribute(41, nameof(C1CheckBox.IsThreeState), false);
                    builder1.AddAttribute(42, nameof(C1CheckBox.IsChecked), Filter.MatchCase);
                    // GetValueOrDefault turns a null IsChecked into false; the write is internal,
                    // so it schedules a delayed filter run but no re-render.
                    builder1.AddAttribute(43, nameof(C1CheckBox.Checked), new EventHandler((sender, args) =>
                    {
                        InternalUpdateModel(() =>
                        {
                            Filter.MatchCase = (sender as C1CheckBox).IsChecked.GetValueOrDefault();
                        });
                    }));
                    builder1.CloseComponent(); // c1 checkbox

                    builder1.CloseElement(); // div

                    builder1.OpenElement(50, "span");
                    builder1.AddAttribute(51, "class", "nested-elem");
                    builder1.AddContent(52, Resources.Resources.MatchCase);
                    builder1.CloseElement(); // span

                    builder1.CloseElement(); // label
                }

                if (Filter.ShowMatchWholeWord)
                {
                    builder1.OpenElement(55, "label");
                    // Adds the class only when the match-case block did not use it.
                    if (!string.IsNullOrEmpty(checklistClass))
                    {
                        builder1.AddAttribute(56, "class", checklistClass);
                    }
                    builder1.AddEventStopPropagationAttribute(57, "onclick", true);

                    builder1.OpenElement(58, "div");
                    builder1.AddAttribute(60, "class", "nested-elem-inline checkbox-cont");

                    builder1.OpenComponent<C1CheckBox>(61);
                    builder1.AddAttribute(63, nameof(C1CheckBox.IsThreeState), false);
                    builder1.AddAttribute(64, nameof(C1CheckBox.IsChecked), Filter.MatchWholeWord);
                    builder1.AddAttribute(65, nameof(C1CheckBox.Checked), new EventHandler((sender, args) =>
                    {
                        InternalUpdateModel(() =>
                        {
                            Filter.MatchWholeWord = (sender as C1CheckBox).IsChecked.GetValueOrDefault();
                        });
                    }));
                    builder1.CloseComponent(); // c1 checkbox

                    builder1.CloseElement(); // div

                    builder1.OpenElement(70, "span");
                    builder1.AddAttribute(71, "class", "nested-elem");
                    builder1.AddContent(72, Resources.Resources.MatchWholeWord);
                    builder1.CloseElement(); // span

                    builder1.CloseElement(); // label
                }

                builder1.CloseElement(); // div
            }));
            // Each time the scroll viewer's reference is captured, its
            // PreventDefaultBehaviorKeysList is set to an empty array.
            builder.AddComponentReferenceCapture(80, value => { ((C1ScrollViewer)value).PreventDefaultBehaviorKeysList = Array.Empty<string>(); });
            
            builder.CloseComponent();

            // Sync
            builder.OpenComponent<RenderSynchronizer>(100);
            builder.CloseComponent();
        }
        
        /// <summary>
        /// The flag is set only for the synchronous length of the action, so handlers raised during
        /// the write skip Invalidate while later outside changes re-render normally.
        /// </summary>
        private void InternalUpdateModel(Action action)
        {
            _internalUpdates = true;
            action();
            _internalUpdates = false;
        }

        #region Async Filter Handling
        /// <summary>
        /// An initial count of one lets at most one ApplyFilterWithDelay run be past WaitAsync at a
        /// time.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _semaphore = new System.Threading.SemaphoreSlim(1);

        /// <summary>
        /// Snapshots Filter and its Text, waits filter.Delay, then waits for the semaphore, which
        /// finally releases. Example: typing "a" then "ab" within the delay starts two runs; when
        /// the first wakes, filter.Text is "ab", not its captured "a", so it skips FilterBy and
        /// only the second run applies the filter.
        /// </summary>
        internal async Task ApplyFilterWithDelay()
        {
            try
            {
                var filter = Filter;
                string filterString = filter.Text;
                await Task.Delay(filter.Delay);

                // lock if another filter process is running or wait otherwise
                await _semaphore.WaitAsync();

                // If the string changed while waiting for the lock - discard this filter
                if (filterString == filter.Text)
                    await FilterBy(filter, filterString);

            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Applies the given filter with ApplyFilter(true).
        /// </summary>
        internal async Task FilterBy(FullTextFilter filter, string filterText)
        {
            filter.ApplyFilter(true);
        }

        #endregion //Async Filter Handling
    }

    // core behaviors
    public partial class FullTextFilterPresenter
    {
        /// <summary>
        /// Set on the first render and cleared on dispose; OnFilterChanged and Dispose check it so
        /// subscriptions are touched only once they exist.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Gets the theme for this instance, runs the license check, then sets the default CSS
        /// class through InitializeModel.
        /// </summary>
        public FullTextFilterPresenter()
        {
            Theme = ThemeEx.ForContext(this);
            Core.LicenseManager.Validate();

            InitializeModel();
        }

        /// <summary>
        /// Subscribes to Filter only after the first render, so Filter must be set by then; later
        /// renders do nothing here.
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
        /// A repeat call returns through IsDisposed; filter events are removed only when disposing
        /// and after the first render.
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
    public partial class FullTextFilterPresenter
    {
        private void InitializeModel()
        {
            Class = "c1-filter-presenter";
        }


        private void InitializeUI()
        {
            SubscribeFilterEvents(Filter);
        }

        private void FinalizeUI()
        {
            UnsubscribeFilterEvents(Filter);
        }

    }

    // dependency properties
    public partial class FullTextFilterPresenter
    {
        /// <summary>
        /// These helpers route property access through the DependencyProperty objects registered
        /// below; the public properties are thin wrappers over them.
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
        /// Gets or sets the <see cref="FullTextFilter"/> used by this presenter.
        /// </summary>
        [Parameter]
        public FullTextFilter Filter
        {
            get { return (FullTextFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// Gets or set the filter text.
        /// </summary>
        [Parameter]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text should be matched case sensitive or not.
        /// </summary>
        [Parameter]
        public bool MatchCase
        {
            get { return (bool)GetValue(MatchCaseProperty); }
            set { SetValue(MatchCaseProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text should match only by words.
        /// </summary>
        [Parameter]
        public bool MatchWholeWord
        {
            get { return (bool)GetValue(MatchWholeWordProperty); }
            set { SetValue(MatchWholeWordProperty, value); }
        }

        /// <summary>Idenitifies the <see cref="Filter"/> dependency property.</summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyPropertyEx.Register<FullTextFilterPresenter, FullTextFilter>(nameof(Filter),
                null, null, (c, o, n) => { ((FullTextFilterPresenter)c).OnFilterChanged(o, n); }, false);

        /// <summary>
        /// Before the first render this does nothing, since InitializeUI subscribes whichever
        /// filter is current then. After it, both handlers move from the old filter to the new one,
        /// and a null on either side is skipped.
        /// </summary>
        private void OnFilterChanged(object oldValue, object newValue)
        {
            if (!IsUIInitialized) return;
            if (oldValue is FullTextFilter oldFilter)
                UnsubscribeFilterEvents(oldFilter);
            if (newValue is FullTextFilter newFilter)
                SubscribeFilterEvents(newFilter);
        }

        /// <summary>Idenitifies the <see cref="Text"/> dependency property.</summary>
        public static readonly DependencyProperty TextProperty =
            DependencyPropertyEx.Register<FullTextFilterPresenter, string>(nameof(Text),
                null, null, (c, o, n) => { }, false);

        /// <summary>Idenitifies the <see cref="MatchCase"/> dependency property.</summary>
        public static readonly DependencyProperty MatchCaseProperty =
            DependencyPropertyEx.Register<FullTextFilterPresenter, bool>(nameof(MatchCase),
                false, null, (c, o, n) => { }, false);

        /// <summary>Idenitifies the <see cref="MatchWholeWord"/> dependency property.</summary>
        public static readonly DependencyProperty MatchWholeWordProperty =
            DependencyPropertyEx.Register<FullTextFilterPresenter, bool>(nameof(MatchWholeWord),
                false, null, (c, o, n) => { }, false);
    }
}
