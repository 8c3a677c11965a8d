/*
 * Renders a row of page buttons for a paged IDataCollection and moves the collection to whichever
 * page the user clicks. Once the template is applied, InitializeUI finds the Root panel and
 * UpdateButtons fills it. Every later change of Source, and every CollectionChanged raised by the
 * current Source, clears Root and builds the whole row again. A click disables the whole control
 * while MoveToPage awaits the source's asynchronous page move. Page buttons carry their zero-based
 * page index in Tag, which OnButtonClicked passes to MoveToPage.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;
using C1.DataCollection;
using C1.Util.Licensing;
using BELVIVAN.Core;

namespace BELVIVAN.DataPager
{
    /// <summary>
    /// Control represente a pager for <see cref="IDataCollection{T}"/> instance
    /// </summary>
    [StyleTypedProperty(Property = "ButtonStyle", StyleTargetType = typeof(DataPagerButton))]
    [C1Control]
    public class C1DataPager : BELVIVAN.Core.C1View, IComponent
    {
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private IDataCollection<object> _source;

        [C1DependencyProperty(StyleTargetType = typeof(DataPagerButton))]
        private Style _buttonStyle;

        [C1DependencyProperty(StyleTargetType = typeof(DataPagerButton))]
        private Style _currentButtonStyle;

        [C1DependencyProperty]
        private C1IconTemplate _prevIconTemplate = C1IconTemplate.ChevronLeft;

        [C1DependencyProperty]
        private C1IconTemplate _nextIconTemplate = C1IconTemplate.ChevronRight;

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Rebuilds every button from scratch, so it runs on each source change and each collection
        /// change. It builds nothing until the template has supplied Root and a Source is set; a
        /// Source set to null clears the old buttons.
        /// </summary>
        private void UpdateButtons()
        {
            Root?.ClearChildren();
            if (Root == null || Source == null)
            {
                return;
            }

            int total = Source.GetPagesCount();
            var prevIcon = PrevIconTemplate.CreateContent<C1Icon>();
            var nextIcon = NextIconTemplate.CreateContent<C1Icon>();
            // Both arrow icons, and later the ellipsis icons, are made IconSize (14) wide and
            // high.
            prevIcon.Width = nextIcon.Height = prevIcon.Height = nextIcon.Width = IconSize;
            var btn = CreateButton(false);
            btn.Content = prevIcon;
            // With zero or one page both arrows are disabled; with zero pages endIndex works out
            // to -1, so no page buttons are added either.
            btn.IsEnabled = total > 1;
            var current = Source.GetCurrentPage();
            // The handler reads the current page at click time instead of the captured current,
            // and Math.Max keeps it from going below page 0.
            btn.Click += async (s, e) =>
            {
                await MoveToPage(Math.Max(0, Source.GetCurrentPage() - 1));
            };
            Root.AddChild(btn);

            // A window of up to nine slots is centred on the current page, then shifted back when
            // it would run past the last page. For example, with 20 pages and current 10: start =
            // 6, end = 14; with current 19: end = 19 and start is pulled back to 11.
            int visibleRange = 9;
            int startIndex = Math.Max(0, current - visibleRange / 2);
            int endIndex = Math.Min(total - 1, startIndex + visibleRange - 1);
            startIndex = Math.Min(Math.Max(0, endIndex - visibleRange + 1), startIndex);

            bool hasBefore = false, hasAfter = false;

            // When pages are hidden at an end, two slots of the window are given up to the first
            // or last page button plus an ellipsis, so the row keeps nine entries. For 20 pages at
            // index 10 this shows indices 0, ellipsis, 8 to 12, ellipsis, 19.
            if (startIndex > 0)
            {
                hasBefore = true;
                startIndex += 2;
            }
            if (endIndex < total - 1)
            {
                hasAfter = true;
                endIndex -= 2;
            }

            if (hasBefore)
            {
                btn = CreatePageNumberButton(0, false);
                Root.AddChild(btn);
                var ellipsisIcon = C1IconTemplate.ThreeDotsHorizontal.CreateContent<C1Icon>();
                ellipsisIcon.Width = nextIcon.Height = ellipsisIcon.Height = ellipsisIcon.Width = IconSize;
                // The leading ellipsis is a real page button that jumps to the page just before
                // the visible range (index 7 in the example above).
                btn = CreatePageNumberButton(startIndex - 1, false, ellipsisIcon);
                Root.AddChild(btn);
            }

            for (int i = startIndex; i <= endIndex; i++)
            {
                bool isCurrent = i == current;
                btn = CreatePageNumberButton(i, isCurrent);
                Root.AddChild(btn);
            }

            if (hasAfter)
            {
                var ellipsisIcon = C1IconTemplate.ThreeDotsHorizontal.CreateContent<C1Icon>();
                ellipsisIcon.Width = nextIcon.Height = ellipsisIcon.Height = ellipsisIcon.Width = IconSize;
                // The trailing ellipsis jumps to the page just after the visible range (index 13
                // in the example above).
                btn = CreatePageNumberButton(endIndex + 1, false, ellipsisIcon);
                Root.AddChild(btn);
                btn = CreatePageNumberButton(total - 1, false);
                Root.AddChild(btn);
            }

            btn = CreateButton(false);
            btn.Content = nextIcon;
            btn.IsEnabled = total > 1;
            btn.Click += async (s, e) =>
            {
                // The upper bound is read from the source at click time, so the move never goes
                // past the last page.
                await MoveToPage(Math.Min(Source.GetPagesCount() - 1, Source.GetCurrentPage() + 1));
            };
            Root.AddChild(btn);
        }

        private static Style DEFAULT_CURRENT_BUTTON_STYLE = null;

        private void LoadDesignTimeData()
        {
            Source = new C1PagedDataCollection<object>(System.Linq.Enumerable.Range(0, 100));
        }

        DataPagerButton CreateButton(bool isCurrent)
        {
            // Arrow buttons are always created as non-current, so they use ButtonStyle.
            return new DataPagerButton()
            {
                Style = isCurrent ? CurrentButtonStyle : ButtonStyle
            };
        }

        DataPagerButton CreatePageNumberButton(int index, bool isCurrent)
        {
            // Labels are one-based: index 0 shows "1".
            return CreatePageNumberButton(index, isCurrent, (index + 1).ToString());
        }

        DataPagerButton CreatePageNumberButton(int index, bool isCurrent, object content)
        {
            var button = CreateButton(isCurrent);
            button.Content = content;
            button.Tag = index;
            button.Click += OnButtonClicked;
            return button;
        }

        private async void OnButtonClicked(object sender, RoutedEventArgs e)
        {
            // The cast relies on Tag holding the int that CreatePageNumberButton stored.
            int index = (int)(sender as Button).Tag;
            await MoveToPage(index);
        }

        private async Task MoveToPage(int pageIndex)
        {
            try
            {
                // Disabling the pager blocks further clicks while a move is pending; the finally
                // block re-enables it even if the move throws.
                IsEnabled = false;
                // The row is not rebuilt here; the new current page appears only when the source
                // raises CollectionChanged.
                await Source.MoveToPageAsync(pageIndex, CancellationToken.None);
            }
            finally
            {
                IsEnabled = true;
            }
        }

        #region IC1

        bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Control constructor
        /// </summary>
        public C1DataPager()
        {
            Theme = ThemeEx.ForContext(this);
            // License validation runs on every construction, before any template is applied.
            LicenseHelper.Validate(typeof(C1DataPager), this);
        }

        /// <summary>
        /// This override is needed for late binding support (only during the assignment of template for the first time)
        /// </summary>
        public override void OnApplyTemplate()
        {

            var _ = IsUIInitialized;
            base.OnApplyTemplate();
            // The flag is set before InitializeUI runs, and Dispose clears it again.
            IsUIInitialized = true;
            InitializeUI();
        }

        #region IComponent

        /// <summary>
        /// Indicates whether the control id disposed
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Occurs wneh control disposed
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Represents the <see cref="System.ComponentModel.ISite"/> of the <see cref="BELVIVAN.DataPager.C1DataPager"/>. 
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Dispose resources
        /// </summary>
        public void Dispose()
        {
            // Dispose only clears the flag and raises Disposed, which happens on every call,
            // including repeated ones.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }
        #endregion
        #endregion

        #region Associated template parts
        Panel Root;
        #endregion

        #region Intialize User Interface
        void InitializeUI()
        {
            // In a designer the pager gets a 100-item paged collection so that it has pages to
            // show.
            if (this.IsDesignTime())
            {
                LoadDesignTimeData();
            }

            // If the template has no Panel named Root, Root stays null and UpdateButtons adds
            // nothing.
            Root = GetTemplateChild("Root") as Panel;
            UpdateButtons();
        }
        #endregion

        public static readonly DependencyProperty SourceProperty =
            DependencyPropertyEx.Register<C1DataPager, IDataCollection<object>>(
                "Source",
                null,
                null,
                (c, o, n) => c.OnSourceChanged(o, n),
                false
            );

        public IDataCollection<object> Source
        {
            get { return (IDataCollection<object>)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        void OnSourceChanged(IDataCollection<object> oldValue, IDataCollection<object> newValue)
        {
            // Detaching stops the replaced collection from rebuilding this pager.
            if (oldValue != null)
                oldValue.CollectionChanged -= OnCollectionChanged;

            // Inside this callback Source already returns newValue, so the rebuild and the
            // subscription below both use the new collection; a null newValue just clears the row.
            UpdateButtons();

            if (Source != null)
                Source.CollectionChanged += OnCollectionChanged;
        }

        /// <summary>
        /// The change callback does nothing, so a new style reaches the buttons only at the next
        /// rebuild.
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty =
            DependencyPropertyEx.Register<C1DataPager, Style>(
                "ButtonStyle",
                null,
                null,
                (c, o, n) =>
                {
                },
                false
            );

        public Style ButtonStyle
        {
            get { return (Style)GetValue(ButtonStyleProperty); }
            set { SetValue(ButtonStyleProperty, value); }
        }

        /// <summary>
        /// The current page's button uses this style, and a change likewise shows only after the
        /// next rebuild.
        /// </summary>
        public static readonly DependencyProperty CurrentButtonStyleProperty =
            DependencyPropertyEx.Register<C1DataPager, Style>(
                "CurrentButtonStyle",
                null,
                null,
                (c, o, n) =>
                {
                },
                false
            );

        public Style CurrentButtonStyle
        {
            get { return (Style)GetValue(CurrentButtonStyleProperty); }
            set { SetValue(CurrentButtonStyleProperty, value); }
        }

        /// <summary>
        /// Icon template changes also take effect only when UpdateButtons next runs.
        /// </summary>
        public static readonly DependencyProperty PrevIconTemplateProperty =
            DependencyPropertyEx.Register<C1DataPager, C1IconTemplate>(
                "PrevIconTemplate",
                C1IconTemplate.ChevronLeft,
                null,
                (c, o, n) =>
                {
                },
                false
            );

        public C1IconTemplate PrevIconTemplate
        {
            get { return (C1IconTemplate)GetValue(PrevIconTemplateProperty); }
            set { SetValue(PrevIconTemplateProperty, value); }
        }

        public static readonly DependencyProperty NextIconTemplateProperty =
            DependencyPropertyEx.Register<C1DataPager, C1IconTemplate>(
                "NextIconTemplate",
                C1IconTemplate.ChevronRight,
                null,
                (c, o, n) =>
                {
                },
                false
            );

        public C1IconTemplate NextIconTemplate
        {
            get { return (C1IconTemplate)GetValue(NextIconTemplateProperty); }
            set { SetValue(NextIconTemplateProperty, value); }
        }

        /// <summary>
        /// The <see cref="IconSize"/>.
        /// </summary>
        private const int IconSize = 14;

        static C1DataPager()
        {
            // Ties the control to the default style keyed by its own type, which supplies the
            // template searched for the Root part.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DataPager), new FrameworkPropertyMetadata(typeof(C1DataPager))); ;
        }

    }
}
