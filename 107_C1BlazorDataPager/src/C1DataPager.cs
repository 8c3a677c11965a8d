/*
 * Renders a Blazor pager as a single inline-block div holding a previous button, up to nine
 * page-number or ellipsis buttons, and a next button, for a paged IDataCollection. OnSourceChanged
 * moves the CollectionChanged subscription from the old collection to the new one, and every
 * change only invalidates the component, so each render re-reads the page count and current page
 * from Source. Button clicks go through OnButtonClick. It turns the sentinel indexes into a target
 * page, awaits MoveToPageAsync and then invalidates again.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using C1.Blazor.Core;
using C1.DataCollection;

namespace C1.Blazor.DataPager
{
    /// <summary>
    /// Defines a DataPager component that provides a UI for navigating between pages for source <see cref="IDataCollection{T}"/>.
    /// </summary>
    [C1.CodeGeneration.C1Control]
    public partial class C1DataPager : C1View
    {
        #region ** fields

        /// <summary>
        /// Fallback look for the current page's button, merged in only when CurrentButtonStyle is
        /// null or empty.
        /// </summary>
        private static C1.Blazor.Core.C1Style DEFAULT_CURRENT_BUTTON_STYLE = new Core.C1Style()
        {
            ["font-weight"] = "bold"
        };

        [C1.CodeGeneration.C1DependencyProperty(OnChangedNeedsValues = true)]
        private IDataCollection<object> _source;
        [C1.CodeGeneration.C1DependencyProperty(StyleTargetType = typeof(DataPagerButton))]
        private C1.Blazor.Core.C1Style _buttonStyle;
        [C1.CodeGeneration.C1DependencyProperty(StyleTargetType = typeof(DataPagerButton))]
        private C1.Blazor.Core.C1Style _currentButtonStyle;

        /// <summary>
        /// Rendered as the disabled attribute on every button and reset to false in OnButtonClick's
        /// finally block, so a failed page move still re-enables the pager.
        /// </summary>
        private bool disabled;
        /// <summary>
        /// Gets or sets a custom content of the nave to the previous page button in the data pager.
        /// </summary>
        [Parameter]
        public RenderFragment<C1.Blazor.Core.C1Style> PrevTemplate { get; set; }

        /// <summary>
        /// Gets or sets a custom content of the nave to the next page button in the data pager.
        /// </summary>
        [Parameter]
        public RenderFragment<C1.Blazor.Core.C1Style> NextTemplate { get; set; }

        /// <summary>
        /// Gets or sets a custom content of the page number button.
        /// </summary>
        [Parameter]
        public RenderFragment<int> PageNumberTemplate { get; set; }
        #endregion

        #region ** DataCollection
        /// <summary>
        /// Both casts require the collection to implement INotifyCollectionChanged, or they throw
        /// InvalidCastException.
        /// </summary>
        private void OnSourceChanged(IDataCollection<object> oldValue, IDataCollection<object> newValue)
        {
            // Detaching the old collection stops its changes from re-rendering this pager after it
            // has been replaced.
            if (oldValue != null)
            {
                ((INotifyCollectionChanged)oldValue).CollectionChanged -= OnCollectionChanged;
            }

            UpdateButtons();

            if (Source != null)
            {
                ((INotifyCollectionChanged)Source).CollectionChanged += OnCollectionChanged;
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateButtons();
        }

        #endregion

        #region ** UI

        // We have 9 buttons + dots + prev + next, and all of them should stay visible on one line even for small screens.
        private const int IconSize = 14;

        /// <summary>
        /// Nothing is cached, so invalidating is enough: the next render works out the page window
        /// again from Source.
        /// </summary>
        private void UpdateButtons()
        {
            Invalidate();
        }

        /// <inheritdoc/>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            if (!string.IsNullOrEmpty(Class))
            {
                builder.AddAttribute(1, "class", Class);
            }

            builder.AddAttribute(2, "style", new C1Style()
            {
                Display = C1StyleDisplay.InlineBlock
            });

            // With no Source both values are 0, and only the previous and next buttons are
            // rendered.
            int pageCount = Source?.GetPagesCount() ?? 0;
            int currentIndex = Source?.GetCurrentPage() ?? 0;

            // Index -1 is the sentinel for "previous"; as a button key it cannot clash with a page
            // index.
            builder.AddContent(3, GetRenderButtonFragment(-1,
                b => b.AddContent(0, (PrevTemplate ?? C1IconTemplate.ChevronLeft)(new C1Style()
                {
                    Width = IconSize,
                    Height = IconSize,
                    ["vertical-align"] = "middle"
                }))
                ));

            // Nine slots: first page, dots, two before, current, two after, dots, last page.
            int buttonCount = /* 1 + 2 + CurrentPage + 2 + 1 */ 9;
            int first = Math.Max(0, currentIndex - buttonCount / 2);
            int last = Math.Min(pageCount - 1, first + buttonCount - 1);
            // Pulls first back when the window hits the end. For example, 20 pages with current 18
            // gives first 14 and last 19, then first becomes 11, so nine pages still show.
            first = Math.Min(Math.Max(0, last - buttonCount + 1), first);

            bool needFirstDots = false;
            bool needLastDots = false;

            // Each ellipsis takes two slots (an end page plus dots), so the run shrinks. For
            // example, 20 pages with current 10 gives 6..14, which becomes 8..12 with page 0,
            // dots, dots and page 19 around it.
            if (first > 0)
            {
                needFirstDots = true;
                first += 2;
            }

            if (last < pageCount - 1)
            {
                needLastDots = true;
                last -= 2;
            }

            if (needFirstDots)
            {
                builder.AddContent(10,
                    GetRenderPageNumberButtonFragment(0));
                // Clicking the leading dots jumps to the page just before the visible run.
                builder.AddContent(11, GetRenderButtonFragment(first - 1,
                   b => b.AddContent(0, C1IconTemplate.ThreeDotsHorizontal(new C1Style()
                   {
                       Width = IconSize,
                       Height = IconSize,
                       ["vertical-align"] = "middle"
                   }))
                ));
            }

            for (int i = first; i <= last; i++)
            {
                builder.AddContent(20, GetRenderPageNumberButtonFragment(i));
            }

            if (needLastDots)
            {
                // Clicking the trailing dots jumps to the page just after the visible run.
                builder.AddContent(30, GetRenderButtonFragment(last + 1,
                    b => b.AddContent(0, C1IconTemplate.ThreeDotsHorizontal(new C1Style()
                    {
                        Width = IconSize,
                        Height = IconSize,
                        ["vertical-align"] = "middle"
                    }))
                    ));
                builder.AddContent(31,
                    GetRenderPageNumberButtonFragment(pageCount - 1));
            }


            builder.AddContent(40, GetRenderButtonFragment(-2,
                    b => b.AddContent(0, (NextTemplate ?? C1IconTemplate.ChevronRight)(new C1Style()
                    {
                        Width = IconSize,
                        Height = IconSize,
                        ["vertical-align"] = "middle"
                    }))
                   ));

            builder.CloseElement();

            // Rendered as a sibling after the pager div, not inside it.
            builder.OpenComponent<C1View.RenderSynchronizer>(20);
            builder.CloseComponent();

            RenderFragment GetRenderPageNumberButtonFragment(int ind) => GetRenderButtonFragment(ind,
                    b =>
                    {
                        if (PageNumberTemplate != null)
                        {
                            // Templates and default text both get the 1-based page number, while
                            // the button's click index stays 0-based.
                            b.AddContent(5, PageNumberTemplate, ind + 1);
                        }
                        else
                        {
                            b.AddContent(6, (ind + 1).ToString());
                        }
                    });

            // Builds one button, keyed by its index. The click handler captures that index, and
            // the style test uses currentIndex from this render, so the bold highlight can only
            // land on the button whose index equals the current page.
            RenderFragment GetRenderButtonFragment(int index, RenderFragment buttonContent) => builder =>
            {
                builder.OpenElement(0, "button");
                builder.SetKey(index);
                builder.AddAttribute(1, "class", "c1DataPagerBtn");
                var style = new C1Style(ButtonStyle);

                if (index == currentIndex)
                {
                    if (CurrentButtonStyle != null && !CurrentButtonStyle.IsEmpty) { style.Merge(CurrentButtonStyle); }
                    else { style.Merge(DEFAULT_CURRENT_BUTTON_STYLE); }
                }

                builder.AddAttribute(2, "style", style);
                builder.AddAttribute(3, "disabled", disabled);
                // Each button routes its own captured index, so the page buttons, the dots and the
                // prev/next sentinels all share one handler.
                builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { OnButtonClick(index); }));

                builder.AddContent(5, buttonContent);
                builder.CloseElement();
            };
        }
        /// <summary>
        /// Maps -1 to the previous page and -2 to the next, clamped to 0 and to the last page, so
        /// "previous" on page 0 stays on page 0. Any other negative index returns early, though
        /// finally still runs. Exceptions are swallowed so that an async void handler cannot crash
        /// the circuit.
        /// </summary>
        private async void OnButtonClick(int index)
        {
            try
            {
                disabled = true;
                if (index == -1)
                {
                    index = Math.Max(0, Source.GetCurrentPage() - 1);
                }
                else if (index == -2)
                {
                    index = Math.Min(Source.GetPagesCount() - 1, Source.GetCurrentPage() + 1);
                }
                else if (index < 0)
                {
                    return;
                }
                await Source.MoveToPageAsync(index, CancellationToken.None);
            }
            catch { }
            finally
            {
                // Re-enabling and invalidating here happen on success, on early return and on a
                // failed move alike.
                disabled = false;
                Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Set after the first render and cleared on dispose.
        /// </summary>
        bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DataPager"/> class.
        /// </summary>
        public C1DataPager()
        {
            // The theme is resolved for this instance, and the license is checked both here and
            // again in OnInitialized.
            Theme = ThemeEx.ForContext(this);
            C1.Blazor.Core.LicenseManager.Validate();
        }

        /// <inheritdoc/>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            C1.Blazor.Core.LicenseManager.Validate();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                IsUIInitialized = true;
            }
        }

        /// <summary>
        /// Disposes of system resources for this object.
        /// </summary>
        /// <param name="disposing"><c>true</c> if disposing; <c>false</c> otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls return before reaching base.Dispose a second time.
            if (IsDisposed)
            {
                return;
            }

            base.Dispose(disposing);

            if (disposing)
            {
                if (IsUIInitialized)
                {
                    IsUIInitialized = false;
                }
            }
        }

        /// <summary>
        /// These helpers pass this component as the owner to the dependency property's own store.
        /// </summary>
        private void SetValue(C1.Blazor.Core.DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(C1.Blazor.Core.DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(C1.Blazor.Core.DependencyProperty dp)
        {
            dp.ClearValue(this);
        }
    }

    /// <summary>
    /// Represents a data pager button.
    /// </summary>
    public class DataPagerButton : C1Button
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataPagerButton"/> class.
        /// </summary>
        public DataPagerButton() { }
    }
}
