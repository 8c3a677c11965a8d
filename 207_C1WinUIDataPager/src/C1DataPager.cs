/*
 * Shows a row of page buttons for a paged data collection and moves that collection to the page
 * the user picks. Setting Source, or any CollectionChanged event from it, calls UpdateButtons.
 * UpdateButtons clears the template's Root panel and rebuilds it with a previous arrow, a window
 * of numbered buttons with ellipsis buttons at either end, and a next arrow. Every click goes
 * through MoveToPage, which awaits the source's MoveToPageAsync while the control is disabled.
 * Buttons can only be built once OnApplyTemplate has found Root, so a Source set before that
 * appears when the template is applied.
 */
using System;
using System.Linq;
using C1.CodeGeneration;
using C1.DataCollection;
using C1.WinUI.Core;
using C1.Util.Licensing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;


namespace C1.WinUI.DataPager
{
    /// <summary>
    /// Represent a data pager control for paginating data in <see cref="Source"/> collection. 
    /// </summary>
    [StyleTypedProperty(Property = "ButtonStyle", StyleTargetType = typeof(DataPagerButton))]
    [C1Control]
    public partial class C1DataPager : C1.WinUI.Core.C1View, IComponent
    {
        /// <summary>
        /// Width and height, in pixels, of the arrow and ellipsis icons.
        /// </summary>
        private const int IconSize = 14;
        /// <summary>
        /// Panel named "Root" in the control template. It stays null until InitializeUI runs, and
        /// UpdateButtons builds nothing while it is null.
        /// </summary>
        private Panel Root;
        #region properties
        // Identifies the Source dependency property.
        public static readonly DependencyProperty SourceProperty = DependencyPropertyEx.Register<C1DataPager, IDataCollection<object>>(nameof(Source), default, null, (c, o, n) => c.OnSourceChanged(o, n), false);
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private IDataCollection<object> _source;

        /// <summary>
        /// Gets or sets the <see cref="IDataCollection{Object}"/> in the <see cref="C1DataPager"/>.
        /// </summary>
        public IDataCollection<object> Source
        {
            get { return (IDataCollection<object>)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Moves the CollectionChanged subscription from the old collection to the new one, so only
        /// the current Source triggers rebuilds. The rebuild between the two steps also clears the
        /// buttons when the new value is null.
        /// </summary>
        private void OnSourceChanged(IDataCollection<object> oldValue, IDataCollection<object> newValue)
        {
            if(oldValue != null)
            {
                oldValue.CollectionChanged -= OnCollectionChanged;
            }

            UpdateButtons();

            if (Source != null)
            {
                Source.CollectionChanged += OnCollectionChanged;
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Clears before the null checks so that stale buttons are removed even when Source has
            // just been set to null.
            Root?.ClearChildren();
            if (Root == null || Source == null)
            {
                return;
            }

            var pagesCount = Source.GetPagesCount();
            var prev = PrevIconTemplate.CreateContent<C1Icon>();
            var next = NextIconTemplate.CreateContent<C1Icon>();
            prev!.Width = next!.Width = next!.Height = prev!.Height = IconSize;

            var btn = CreateButton(false);
            btn.Content = prev;
            btn.IsEnabled = pagesCount > 1;
            // This snapshot only chooses which button is highlighted and where the window is
            // centred. The arrow handlers read the current page again when clicked.
            int currentPage = Source.GetCurrentPage();
            // Clamped at 0, so clicking previous on the first page asks for page 0 again.
            btn.Click += async (s, e) => await MoveToPage(Math.Max(0, Source.GetCurrentPage() - 1));

            Root.AddChild(btn);

            // Nine slots in total, counting the first page, the last page and the ellipsis
            // buttons.
            int maxVisibleButtonsCount = 9;

            // Centres the window on the current page, then pulls it back from either end. Example:
            // 20 pages, current 10 gives 6..14; current 19 gives first=min(max(0,11),15)=11, so
            // 11..19.
            var firstIndex = Math.Max(0, currentPage - maxVisibleButtonsCount / 2);
            var lastIndex = Math.Min(pagesCount - 1, firstIndex + maxVisibleButtonsCount - 1);
            firstIndex = Math.Min(Math.Max(0, lastIndex - maxVisibleButtonsCount + 1), firstIndex);

            bool isFirstPageDots = false;
            bool isLastPageDots = false;

            // Each trimmed end gives up two slots, one for the first or last page and one for the
            // ellipsis. With 20 pages and current 10, 6..14 becomes 8..12, plus pages 0, 7, 13 and
            // 19.
            if (firstIndex > 0)
            {
                isFirstPageDots = true;
                firstIndex += 2;
            }

            if (lastIndex < pagesCount - 1)
            {
                isLastPageDots = true;
                lastIndex -= 2;
            }

            if (isFirstPageDots)
            {
                btn = CreatePageNumberButton(0, false);
                Root.AddChild(btn);

                var icon = C1IconTemplate.ThreeDotsHorizontal.CreateContent<C1Icon>();
                icon!.Width = next!.Width = next!.Height = icon!.Height = IconSize;
                // The ellipsis button takes the index just before the visible range, so clicking
                // it moves one page past that edge.
                btn = CreatePageNumberButton(firstIndex - 1, false, icon);
                Root.AddChild(btn);
            }

            // With 9 or fewer pages no end is trimmed and every page gets a button. With zero
            // pages the loop runs no times and only the disabled arrows remain.
            for (int i = firstIndex; i <= lastIndex; i++)
            {
                btn = CreatePageNumberButton(i, i == currentPage);
                Root.AddChild(btn);
            }

            if (isLastPageDots)
            {
                var icon = C1IconTemplate.ThreeDotsHorizontal.CreateContent<C1Icon>();
                icon!.Width = next!.Width = next!.Height = icon!.Height = IconSize;
                btn = CreatePageNumberButton(lastIndex + 1, false, icon);
                Root.AddChild(btn);

                btn = CreatePageNumberButton(pagesCount - 1, false);
                Root.AddChild(btn);
            }

            btn = CreateButton(false);
            btn.Content = next;
            btn.IsEnabled = pagesCount > 1;
            // Clamped at the last page index, so clicking next on the last page asks for that page
            // again.
            btn.Click += async (s, e) => await MoveToPage(Math.Min(Source.GetPagesCount() - 1, Source.GetCurrentPage() + 1));

            Root.AddChild(btn);
        }
        #endregion properties

        private static Style DEFAULT_CURRENT_BUTTON_STYLE = null;

        // Identifies the ButtonStyle dependency property.
        public static readonly DependencyProperty ButtonStyleProperty = DependencyPropertyEx.Register<C1DataPager, Style>(nameof(ButtonStyle), default, null, (c, o, n) => { }, false);
        /// <summary>
        /// The empty change callback means a new style reaches only buttons built by a later
        /// UpdateButtons call, not existing ones. The same applies to CurrentButtonStyle and both
        /// icon templates.
        /// </summary>
        [C1DependencyProperty(StyleTargetType = typeof(DataPagerButton))]
        private Style _buttonStyle;

        /// <summary>
        /// Gets or sets the <see cref="ButtonStyle"/> in the <see cref="C1DataPager"/>.
        /// </summary>
        public Style ButtonStyle
        {
            get { return (Style)GetValue(ButtonStyleProperty); }
            set { SetValue(ButtonStyleProperty, value); }
        }

        // Identifies the CurrentButtonStyle dependency property.
        public static readonly DependencyProperty CurrentButtonStyleProperty = DependencyPropertyEx.Register<C1DataPager, Style>(nameof(CurrentButtonStyle), default, null, (c, o, n) => { }, false);
        [C1DependencyProperty(StyleTargetType = typeof(DataPagerButton))]
        private Style _currentButtonStyle;

        /// <summary>
        /// Gets or sets the <see cref="CurrentButtonStyle"/> in the <see cref="C1DataPager"/>.
        /// </summary>
        public Style CurrentButtonStyle
        {
            get { return (Style)GetValue(CurrentButtonStyleProperty); }
            set { SetValue(CurrentButtonStyleProperty, value); }
        }

        // Identifies the PrevIconTemplate dependency property.
        public static readonly DependencyProperty PrevIconTemplateProperty = DependencyPropertyEx.Register<C1DataPager, DataTemplate>(nameof(PrevIconTemplate), C1IconTemplate.ChevronLeft, null, (c, o, n) => { }, false);
        [C1DependencyProperty]
        private DataTemplate _prevIconTemplate = C1IconTemplate.ChevronLeft;

        /// <summary>
        /// Gets or sets the <see cref="PrevIconTemplate"/> in the <see cref="C1DataPager"/>.
        /// </summary>
        public DataTemplate PrevIconTemplate
        {
            get { return (DataTemplate)GetValue(PrevIconTemplateProperty); }
            set { SetValue(PrevIconTemplateProperty, value); }
        }

        // Identifies the NextIconTemplate dependency property.
        public static readonly DependencyProperty NextIconTemplateProperty = DependencyPropertyEx.Register<C1DataPager, DataTemplate>(nameof(NextIconTemplate), C1IconTemplate.ChevronRight, null, (c, o, n) => { }, false);
        [C1DependencyProperty]
        private DataTemplate _nextIconTemplate = C1IconTemplate.ChevronRight;

        /// <summary>
        /// Gets or sets the <see cref="NextIconTemplate"/> in the <see cref="C1DataPager"/>.
        /// </summary>
        public DataTemplate NextIconTemplate
        {
            get { return (DataTemplate)GetValue(NextIconTemplateProperty); }
            set { SetValue(NextIconTemplateProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DataPager"/> class.
        /// </summary>
        public C1DataPager()
        {
            this.Theme = ThemeEx.ForContext(this);
            this.DefaultStyleKey = typeof(C1DataPager);
        }

        /// <summary>
        /// Builds the pager buttons when the control template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // The license is validated only on the first template application after construction
            // or after Dispose clears the flag.
            if (!IsUIInitialized)
            {
                LicenseHelper.Validate(typeof(C1DataPager), this);
            }

            base.OnApplyTemplate();
            IsUIInitialized = true;
            InitializeUI();
        }

        #region IComponent

        /// <summary>
        /// Gets or sets a value that indicates whether the object has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="ISite">ISite</see> associated with the <see cref="IComponent">IComponent</see>.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Raised when the pager is disposed.
        /// </summary>
        public event EventHandler Disposed;

        //implementing IDisposable
        /// <summary>
        /// Disposes the instance of <see cref="C1DataPager"/>.
        /// </summary>
        public void Dispose()
        {
            // Only resets the UI flag and raises Disposed. The Source subscription and the buttons
            // stay as they are.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            Disposed?.Invoke(this, new EventArgs());
        }
        #endregion

        void InitializeUI()
        {
            // In the designer, a sample paged collection is assigned so that buttons appear
            // without real data.
            if(this.IsDesignTime())
            {
                LoadDesignTimeData();
            }

            // If the template has no Panel named "Root", the cast gives null and UpdateButtons
            // returns without adding anything.
            Root = GetTemplateChild("Root") as Panel;

            UpdateButtons();
        }

        private void LoadDesignTimeData()
        {
            // One hundred integers wrapped in a paged collection, so the designer has several
            // pages to show.
            this.Source = new C1PagedDataCollection<object>(Enumerable.Range(0, 100));
        }

        /// <summary>
        /// Style is chosen from the current property values when the button is created, so the
        /// button keeps it until the next rebuild.
        /// </summary>
        private DataPagerButton CreateButton(bool isCurrent)
        {
            return new DataPagerButton()
            {
                Style = isCurrent ? CurrentButtonStyle : ButtonStyle
            };
        }

        private DataPagerButton CreatePageNumberButton(int index, bool isCurrent)
        {
            // The label is one-based while Tag keeps the zero-based index, so index 0 shows "1".
            return CreatePageNumberButton(index, isCurrent, (index + 1).ToString());
        }

        private DataPagerButton CreatePageNumberButton(int index, bool isCurrent, object content)
        {
            var btn = CreateButton(isCurrent);
            btn.Content = content;
            // OnButtonClicked reads the target page back from Tag. Numbered and ellipsis buttons
            // therefore share one handler.
            btn.Tag = index;
            btn.Click += OnButtonClicked;

            return btn;
        }

        private async void OnButtonClicked(object sender, RoutedEventArgs e)
        {
            await MoveToPage((int)((FrameworkElement)sender).Tag);
        }

        /// <summary>
        /// Disables the whole control for the duration of the move so that no further page clicks
        /// start while one is pending. The finally block re-enables it even if MoveToPageAsync
        /// throws.
        /// </summary>
        private async Task MoveToPage(int pageIndex)
        {
            try
            {
                IsEnabled = false;
                await Source.MoveToPageAsync(pageIndex, CancellationToken.None);
            }
            finally
            {
                IsEnabled = true;
            }
        }

        /// <summary>
        /// Gets and sets indicate that UI is initialized.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Theme chosen for this control in the constructor through ThemeEx.ForContext.
        /// </summary>
        internal ThemeEx Theme { get; set; }
    }
}
