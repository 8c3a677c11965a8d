#nullable disable

using System;
using System.ComponentModel.Design;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using C1.Blazor.Core;
using C1.Blazor.Input;

namespace C1.Blazor.Grid
{
    [C1ControlAttribute(CheckLicense = false)]
    [C1TemplatePartAttribute(Name = "TextBox", Type = typeof(C1AutoCompleteTextBox))]
    public partial class GridFilterCell : C1View, IDependencyObject
    {
        private C1DropDown _elementOptionsDropDown;
        private C1AutoCompleteTextBox _elementTextBox;

        /// <summary>
        /// Gets or sets the value indicating whether to use autocomplete with filtering.
        /// </summary>
        [Parameter]
        public bool UseAutoComplete
        {
            // Defaults to false. In that case the Delay value is never passed to the text box.
            get => (bool)GetValue(UseAutoCompleteProperty);
            set => SetValue(UseAutoCompleteProperty, value);
        }

        /// <summary>
        /// Gets or sets the placeholder text that is displayed
        /// when the filter cell is empty.
        /// </summary>
        [Parameter]
        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        private void OnPlaceholderChanged()
        {
            // The value is pushed to the text box only when a reference to it is held. Otherwise
            // the value still reaches the box as a render attribute.
            if (_elementTextBox != null)
            {
                _elementTextBox.Placeholder = Placeholder;
            }
        }

        /// <summary>
        /// Gets or sets the text contained in this control.
        /// </summary>
        [Parameter]
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        private void OnTextChanged()
        {
            // Keeps the text box in step with Text between renders when a reference to it is held.
            // Render also passes Text as an attribute.
            if (_elementTextBox != null)
            {
                _elementTextBox.Text = Text;
            }
        }

        /// <summary>
        /// Gets or sets the delay before applying filter.
        /// </summary>
        [Parameter]
        public TimeSpan Delay
        {
            // Defaults to TimeSpan.Zero, and it only takes effect while UseAutoComplete is true.
            get => (TimeSpan)GetValue(DelayProperty);
            set => SetValue(DelayProperty, value);
        }

        /// <summary>
        /// Gets or sets the source of the column.
        /// </summary>
        [Parameter]
        public GridColumn Column { get; set; }

        /// <summary>
        /// Occurs on any text changed in the content.
        /// </summary>
        [Parameter]
        public EventHandler<TextBoxAutoCompleteEventArgs> AutoComplete { get; set; }

        /// <summary>
        /// Raises the <see cref="AutoComplete"/> event.
        /// </summary>
        protected internal void OnAutoComplete(TextBoxAutoCompleteEventArgs e)
        {
            AutoComplete?.Invoke(this, e);
        }

        /// <summary>
        /// Gets or sets the icon of the button in the filter cell.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> OptionsIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(OptionsIconTemplateProperty);
            set => SetValue(OptionsIconTemplateProperty, value);
        }

        /// <inheritdoc />
        protected override void OnPaddingChanged()
        {
        }

        /// <summary>
        /// Creates and builds a rendering tree for the component.
        /// </summary>
        /// <param name="builder">The rendering tree representing the current render state.</param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The two-column grid gives the text box all remaining width (1fr). The options button
            // takes only its natural width (auto).
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", new C1Style()
            {
                Width = C1StyleLength.FitParent,
                Height = C1StyleLength.FitParent,
                Display = C1StyleDisplay.Grid,
                GridTemplateColumns = "1fr auto;"
            });

            builder.OpenComponent<C1AutoCompleteTextBox>(10);
            // Zero border and radius let the text box fill its grid cell flush. The padding comes
            // from this cell's own Padding.
            builder.AddAttribute(11, "Style", new C1Style()
            {
                Padding = Padding,
                BorderWidth = 0,
                BorderRadius = 0,
                Width = C1StyleLength.FitParent,
                Height = C1StyleLength.FitParent
            });
            builder.AddAttribute(12, "Placeholder", Placeholder);
            builder.AddAttribute(13, "AutoComplete", new EventHandler<TextBoxAutoCompleteEventArgs>((s, args) => OnAutoComplete(args)));
            builder.AddAttribute(14, "Text", Text);
            // Edits are written back into Text. This goes through TextChanged's callback, so the
            // value typed by the user becomes the cell's state.
            builder.AddAttribute(15, "TextChanged", EventCallback.Factory.Create<string>(this, text => { Text = text; }));
            // Delay is passed only when autocomplete is on. Without it, the text box keeps its own
            // default delay.
            if (UseAutoComplete)
            {
                builder.AddAttribute(16, "Delay", Delay);
            }
            builder.CloseComponent();

            // One fragment serves both button states, so the icon does not change when the
            // drop-down opens. The style argument is ignored and sizing comes from the grid's
            // default icon size. The icon is coloured with this cell's Foreground.
            RenderFragment<C1Style> optionsIcon = style => b =>
            {
                b.AddContent(0, OptionsIconTemplate(new C1Style()
                {
                    Width = C1GridControl.DefaultIconSize,
                    Height = C1GridControl.DefaultIconSize,
                    Color = Foreground
                }));
            };

            // The drop-down is the second grid column. Place-items centres the button, and a
            // single 1fr row stretches it to the cell height.
            builder.OpenComponent<C1DropDown>(20);
            builder.AddAttribute(21, "Style", new C1Style("place-items: center;")
            {
                GridTemplateRows = "1fr",
                BorderWidth = 0,
                BorderRadius = 0,
                Height = C1StyleLength.FitParent
            });
            // The drop-down opens only when its button is tapped, not when the text box is
            // focused.
            builder.AddAttribute(22, "DropDownBehavior", DropDownBehavior.ButtonTap);
            builder.AddAttribute(24, "ShowButton", true);
            builder.AddAttribute(25, "ExpandedButtonIcon", optionsIcon);
            builder.AddAttribute(30, "CollapsedButtonIcon", optionsIcon);
            // The drop-down content is built only while it is open and is replaced with an empty
            // fragment on close, so the filter editor does not stay in the render tree when
            // hidden.
            builder.AddAttribute(50, "IsDropDownOpenChanged", EventCallback.Factory.Create<bool>(this, opened =>
            {
                if (opened)
                {
                    // The filter is requested from the column on every open, so the editor
                    // reflects the column's current filter. Column must be set before the user
                    // opens the drop-down.
                    var filterCreator = Column.GetFilter();
                    _elementOptionsDropDown.ChildContent = b =>
                    {
                        b.OpenElement(51, "div");
                        b.AddAttribute(52, "class", "grid-filter-cell-dropdown-content");
                        b.AddContent(53, filterCreator.DataFilterRenderFragment);
                        // The button row is emitted only if at least one button is enabled.
                        // Otherwise there is no empty padded strip under the editor.
                        if (filterCreator.ShowApplyButton || filterCreator.ShowClearButton)
                        {
                            b.OpenElement(60, "div");
                            b.AddAttribute(61, "style", "text-align: right; padding-right: 13px; padding-bottom: 16px;");
                            if (filterCreator.ShowApplyButton)
                            {
                                b.OpenComponent<C1Button>(69);
                                b.AddAttribute(70, "Class", "btn btn-default");
                                b.AddAttribute(71, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                                {
                                    // DataFilter is awaited because the editor may still be
                                    // loading when the button is clicked.
                                    var dataFilter = await filterCreator.DataFilter;
                                    await dataFilter.ApplyFilterAsync();
                                    // The drop-down closes only after the filter has been applied.
                                    // If applying throws, it stays open.
                                    _elementOptionsDropDown.IsDropDownOpen = false;
                                }));
                                b.AddAttribute(72, "ChildContent", (RenderFragment)(c =>
                                {
                                    c.AddContent(73, Resources.Resources.Apply);
                                }));
                                b.AddAttribute(73, "Style", new C1Style()
                                {
                                    Display = C1StyleDisplay.InlineBlock,
                                    Padding = new C1Thickness(16, 0, 16, 0)
                                });
                                b.CloseComponent();
                            }
                            if (filterCreator.ShowClearButton)
                            {
                                b.OpenComponent<C1Button>(79);
                                b.AddAttribute(80, "Class", "btn btn-default");
                                b.AddAttribute(81, "Style", new C1Style("margin-left: 8px;")
                                {
                                    Display = C1StyleDisplay.InlineBlock,
                                    Padding = new C1Thickness(16, 0, 16, 0)
                                });
                                b.AddAttribute(82, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                                {
                                    // Reset must come before ApplyFilterAsync, so that the cleared
                                    // state is what gets applied. Applying first would re-apply
                                    // the old conditions.
                                    var dataFilter = await filterCreator.DataFilter;
                                    dataFilter.Reset();
                                    await dataFilter.ApplyFilterAsync();
                                    _elementOptionsDropDown.IsDropDownOpen = false;
                                }));
                                b.AddAttribute(83, "ChildContent", (RenderFragment)(c =>
                                {
                                    c.AddContent(84, Resources.Resources.Clear);
                                }));
                                b.CloseComponent();
                            }
                            b.CloseElement();
                        }
                        b.CloseElement();
                    };
                }
                else
                {
                    // Closing swaps in an empty fragment so the editor's components are torn down.
                    _elementOptionsDropDown.ChildContent = b => { };
                }
            }));
            // The captured reference is what the open/close callback and the buttons use. It is
            // assigned during render, before any user interaction can fire those callbacks.
            builder.AddComponentReferenceCapture(90, r => _elementOptionsDropDown = (C1DropDown)r);
            builder.CloseComponent();

            builder.CloseElement();

            // The synchronizer is rendered as the last child, after the main div.
            builder.OpenComponent<C1View.RenderSynchronizer>(100);
            builder.CloseComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridFilterCell"/> class.
        /// </summary>
        public GridFilterCell()
        {
            Theme = ThemeEx.ForContext(this);
        }

        /// <summary>
        /// Method invoked after each time the component has been rendered interactively and
        /// the UI is finished applying those changes (for example updating the DOM).
        /// </summary>
        /// <param name="firstRender">
        /// Set to <c>true</c> if this is the first time <see cref="OnAfterRender(bool)"/> has been invoked
        /// on this component instance; otherwise <c>false</c>.
        /// </param>
        /// <remarks>
        /// The <see cref="OnAfterRender(bool)"/> and <see cref="OnAfterRenderAsync(bool)"/> lifecycle methods
        /// are useful for performing interop with the DOM via JavaScript because, at this
        /// point, the DOM exists. Integrating with third-party JavaScript libraries that
        /// manipulate or measure the DOM cannot be done reliably during execution of
        /// <see cref="OnInitialized"/>/<see cref="OnInitializedAsync"/> or
        /// <see cref="OnParametersSet"/>/<see cref="OnParametersSetAsync"/>, because those run
        /// before the elements actually exist in the DOM.
        /// </remarks>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            // This only marks the UI as ready. The drop-down content is created lazily when it
            // opens, not here.
            if (firstRender)
            {
                IsUIInitialized = true;
            }
        }

        /// <summary>
        /// Releases resources allocated by the control.
        /// </summary>
        /// <param name="disposing">Value indicating whether this method has been called during the call to Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return early, so the base class is disposed only once.
            if (IsDisposed)
            {
                return;
            }

            base.Dispose(disposing);

            if (disposing && IsUIInitialized)
            {
                IsUIInitialized = false;
            }
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        private void SetValue(DependencyProperty dp, object value) => dp.SetValue(this, value, setLocal: true);

        private object GetValue(DependencyProperty dp) => dp.GetValue(this);

        private void ClearValue(DependencyProperty dp) => dp.ClearValue(this);


        #region DependencyProperties

        /// <summary>
        /// Identifies the <see cref="UseAutoComplete"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UseAutoCompleteProperty =
            DependencyPropertyEx.Register<GridFilterCell, bool>(
                nameof(UseAutoComplete), // Dependently property name.
                false,
                onChanged: null, // PropertyChangedCallback for non-generic implementation.
                (c, o, n) => { }, // PropertyChangedCallback for generic implementation.
                false); // Value indicating whether property should be bindable and visible in markup.


        /// <summary>
        /// Identifies the <see cref="Placeholder"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyPropertyEx.Register<GridFilterCell, string>(
                nameof(Placeholder), // Dependently property name.
                null,
                onChanged: null, // PropertyChangedCallback for non-generic implementation.
                (c, o, n) => { c.OnPlaceholderChanged(); }, // PropertyChangedCallback for generic implementation.
                false); // Value indicating whether property should be bindable and visible in markup.


        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyPropertyEx.Register<GridFilterCell, string>(
                nameof(Text), // Dependently property name.
                null,
                onChanged: null, // PropertyChangedCallback for non-generic implementation.
                (c, o, n) => { c.OnTextChanged(); }, // PropertyChangedCallback for generic implementation.
                false); // Value indicating whether property should be bindable and visible in markup.


        /// <summary>
        /// Identifies the <see cref="Delay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DelayProperty =
            DependencyPropertyEx.Register<GridFilterCell, TimeSpan>(
                nameof(Delay), // Dependently property name.
                default,
                onChanged: null, // PropertyChangedCallback for non-generic implementation.
                (c, o, n) => { }, // PropertyChangedCallback for generic implementation.
                false); // Value indicating whether property should be bindable and visible in markup.


        /// <summary>
        /// Identifies the <see cref="OptionsIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OptionsIconTemplateProperty =
            DependencyPropertyEx.Register<GridFilterCell, RenderFragment<C1Style>>(
                nameof(OptionsIconTemplate), // Dependently property name.
                C1IconTemplate.ThreeDotsHorizontal,
                onChanged: null, // PropertyChangedCallback for non-generic implementation.
                (c, o, n) => { }, // PropertyChangedCallback for generic implementation.
                false); // Value indicating whether property should be bindable and visible in markup.

        #endregion DependencyProperties

    }
}
