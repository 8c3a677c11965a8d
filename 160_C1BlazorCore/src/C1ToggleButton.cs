using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Core
{
    /// <summary>
    /// A control having toggle button functionality.
    /// </summary>
    [C1Control]
    public class C1ToggleButton : C1View, IDependencyObject
    {
        [C1DependencyProperty]
        private bool? _isChecked;
        [C1DependencyProperty]
        private C1Color _mouseOverBrush;
        [C1DependencyProperty]
        private C1Color _pressedBrush;
        [C1DependencyProperty]
        private C1Color _checkedBrush;
        [C1DependencyProperty]
        private C1Color _focusBrush;
        [C1DependencyProperty(OnChangedCallback = "UpdateContent")]
        private RenderFragment _checkedContent;
        [C1DependencyProperty(OnChangedCallback = "UpdateContent")]
        private RenderFragment _uncheckedContent;
        [C1DependencyProperty(OnChangedCallback = "UpdateContent")]
        private RenderFragment _indeterminateContent;

        private C1ToggleButtonRefererence ComponentReference;
        private DotNetObjectReference<C1ToggleButtonRefererence> ComponentDotNetReference;
        private ElementReference DivReference;

        /// <summary>
        /// Occurs when the checked state changes.
        /// </summary>
        [Parameter]
        public EventCallback<bool?> IsCheckedChanged { get; set; }

        /// <summary>
        /// Occurs when a mouse button is pressed over the control.
        /// </summary>
        [Parameter]
        public EventCallback OnMouseDown { get; set; }

        /// <inheritdoc/>
        protected override void OnBackgroundChanged()
        {
        }

        /// <inheritdoc/>
        protected override void OnBorderThicknessChanged()
        {
        }

        /// <inheritdoc/>
        protected override void OnBorderBrushChanged()
        {
        }

        /// <inheritdoc/>
        protected override void OnCornerRadiusChanged()
        {
        }

        /// <inheritdoc/>
        protected override void OnPaddingChanged()
        {
        }

        private void UpdateContent()
        {
        }

        /// <summary>
        /// Renders the component.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed constants so Blazor's diff can match frames across
            // renders. Do not renumber them conditionally.
            builder.OpenElement(0, "div");
            var style = new C1Style
            {
                Display = C1StyleDisplay.Flex,
                JustifyContent = C1StyleJustifyContent.SpaceBetween,
                AlignItems = C1StyleAlignItems.Center,
                BorderRadius = new C1CornerRadius(new C1CornerValue(C1StyleLength.Inherit))
            };
            style.Merge(new C1Style(Style));
            builder.AddAttribute(1, "style", (object)style);
            if (!IsFocusable)
            {
                // Under the HTML rules, tabindex -1 removes the div from the tab order. Preventing
                // mousedown's default stops a click from focusing it.
                builder.AddAttribute(2, "tabindex", "-1");
                builder.AddAttribute(3, "onmousedown", "event.preventDefault()");
            }
            else if (TabIndex.HasValue)
            {
                // The tabindex branches share sequence numbers with the non-focusable branch. This
                // works because only one branch emits per render. With no TabIndex, no tabindex
                // attribute is written.
                builder.AddAttribute(3, "tabindex", TabIndex);
            }
            // Clicks are handled by the browser script. The .NET side is reached only through the
            // JSInvokable OnClick on the reference registered in InitializeAsync.
            builder.AddAttribute(4, "onclick", "return window.C1ToggleButton.onClick(this);");
            // Stops the click from reaching enclosing elements, so parents do not react to a
            // toggle.
            builder.AddEventStopPropagationAttribute(5, "onclick", true);
            builder.AddAttribute(6, "onmousedown", EventCallback.Factory.Create(this, () =>
            {
                // Fire-and-forget; the mousedown handler does not wait for OnMouseDown.
                OnMouseDown.InvokeAsync(null);
            }));
            builder.AddEventStopPropagationAttribute(7, "onmousedown", true);
            builder.AddAttribute(8, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, args =>
            {
                // Only Enter toggles from the keyboard; Space and other keys are ignored here.
                if (args.Key == "Enter")
                {
                    OnClick();
                }
            }));
            builder.AddEventStopPropagationAttribute(9, "onkeydown", true);
            // GetValueOrDefault maps null to false, so the indeterminate state renders
            // UncheckedContent. IndeterminateContent is not emitted by this method.
            if (IsChecked.GetValueOrDefault())
            {
                if (CheckedContent != null)
                {
                    // Both branches use sequence 10 because at most one of them emits content.
                    builder.AddContent(10, CheckedContent);
                }
            }
            else if (UncheckedContent != null)
            {
                builder.AddContent(10, UncheckedContent);
            }
            // The capture must come before CloseElement so it binds to this div. DivReference is
            // unset until the first render completes.
            builder.AddElementReferenceCapture(12, r => DivReference = r);
            builder.CloseElement();
        }

        /// <summary>
        /// Initializes the client side of the control.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            // The browser reports clicks through this reference; InitializeAsync passes it to the
            // script with the captured div.
            ComponentReference = new C1ToggleButtonRefererence(this);
            ComponentDotNetReference = DotNetObjectReference.Create(ComponentReference);
            await Js.InvokeAsync<object>("C1ToggleButton.init", DivReference, ComponentDotNetReference);
        }

        internal void SetEnable(bool enable)
        {
            IsEnable = enable;
        }

        /// <summary>
        /// Invalidate forces a re-render so the content matching the new state is drawn.
        /// </summary>
        private void OnChecked()
        {
            Invalidate();
        }

        private void OnClick()
        {
            // While SetEnable(false) is in effect, both the script click path and the Enter key
            // leave IsChecked unchanged.
            if (IsEnable)
            {
                // Null is treated as false, so an indeterminate button becomes checked on click
                // or Enter. True and false swap.
                IsChecked = !IsChecked.GetValueOrDefault();
                // The callback task is not awaited, so OnClick returns before IsCheckedChanged
                // handlers finish.
                IsCheckedChanged.InvokeAsync(IsChecked);
            }
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        [C1DependencyProperty]
        public bool _isFocusable = true;

        /// <summary>
        /// This is a plain field, not a dependency property, so SetEnable does not trigger
        /// UpdateContent or a re-render.
        /// </summary>
        private bool IsEnable = true;

        /// <summary>
        /// C1ToggleButton Initialization
        /// </summary>
        public C1ToggleButton()
        {
            Theme = ThemeEx.ForContext(this);
            // To make possible explicitly store default color theme for consuming styles at the Blazor markup
            LicenseManager.Validate();
            InitializeModel();
        }

        /// <summary>
        /// Occurs after component rendering.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            // The flag is set only on the first render. Dispose relies on it so FinalizeUI runs
            // only after InitializeUI has.
            if (firstRender)
            {
                IsUIInitialized = true;
                InitializeUI();
            }
        }
        /// <summary>
        /// Performs the UI decoration finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return at once once IsDisposed is true.
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose(disposing);
            if (disposing) ComponentDotNetReference?.Dispose();
            // FinalizeUI runs only for a disposing call after InitializeUI. Clearing the flag
            // prevents a second run.
            if (disposing && this.IsUIInitialized)
            {
                this.FinalizeUI();
                this.IsUIInitialized = false;
            }
        }
        // Initializes control behavior.
        private void InitializeModel()
        {
            
        }
        // Finalize control behavior. 
        private void FinalizeModel()
        {
            
        }
        // Initializes the UI decoration.
        private void InitializeUI()
        {
        }
        // Performs the UI decoration finalization.
        private void FinalizeUI()
        {
        }

        #region IDependency members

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

        /// <summary>
        /// Gets or sets the checked state; null means indeterminate.
        /// </summary>
        [Parameter]
        public bool? IsChecked
        {
            // Null is the registered default, meaning indeterminate.
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        private void OnIsCheckedChanged()
        {
            UpdateContent();
        }

        /// <summary>
        /// Gets or sets whether the control can receive focus.
        /// </summary>
        [Parameter]
        public bool IsFocusable
        {
            // Unboxing to bool relies on the registered default of true; a stored null would throw
            // here.
            get { return (bool)GetValue(IsFocusableProperty); }
            set { SetValue(IsFocusableProperty, value); }
        }

        private void OnIsFocusableChanged()
        {
        }

        /// <summary>
        /// Gets or sets the brush used when the mouse is over the control.
        /// </summary>
        [Parameter]
        public C1Color MouseOverBrush
        {
            get { return (C1Color)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used when the control is pressed.
        /// </summary>
        [Parameter]
        public C1Color PressedBrush
        {
            get { return (C1Color)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used when the control is checked.
        /// </summary>
        [Parameter]
        public C1Color CheckedBrush
        {
            get { return (C1Color)GetValue(CheckedBrushProperty); }
            set { SetValue(CheckedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used when the control has focus.
        /// </summary>
        [Parameter]
        public C1Color FocusBrush
        {
            get { return (C1Color)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content shown in the checked state.
        /// </summary>
        [Parameter]
        public RenderFragment CheckedContent
        {
            get { return (RenderFragment)GetValue(CheckedContentProperty); }
            set { SetValue(CheckedContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content shown in the unchecked state.
        /// </summary>
        [Parameter]
        public RenderFragment UncheckedContent
        {
            get { return (RenderFragment)GetValue(UncheckedContentProperty); }
            set { SetValue(UncheckedContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content for the indeterminate state.
        /// </summary>
        [Parameter]
        public RenderFragment IndeterminateContent
        {
            get { return (RenderFragment)GetValue(IndeterminateContentProperty); }
            set { SetValue(IndeterminateContentProperty, value); }
        }

        /// <summary>
        /// Identifies the IsChecked property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyPropertyEx.Register<C1ToggleButton, bool?>("IsChecked", null,
            propertyChanged: (c, o, n) => c.OnIsCheckedChanged());

        /// <summary>
        /// Identifies the IsFocusable property.
        /// </summary>
        public static readonly DependencyProperty IsFocusableProperty = DependencyPropertyEx.Register<C1ToggleButton, bool>("IsFocusable", true,
            propertyChanged: (c, o, n) => c.OnIsFocusableChanged());

        /// <summary>
        /// Identifies the MouseOverBrush property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, C1Color>("MouseOverBrush", null,
            propertyChanged: (c, o, n) => { });

        /// <summary>
        /// Identifies the PressedBrush property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, C1Color>("PressedBrush", null,
            propertyChanged: (c, o, n) => { });

        /// <summary>
        /// Identifies the CheckedBrush property.
        /// </summary>
        public static readonly DependencyProperty CheckedBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, C1Color>("CheckedBrush", null,
            propertyChanged: (c, o, n) => { });

        /// <summary>
        /// Identifies the FocusBrush property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, C1Color>("FocusBrush", null,
            propertyChanged: (c, o, n) => { });

        /// <summary>
        /// Identifies the CheckedContent property.
        /// </summary>
        public static readonly DependencyProperty CheckedContentProperty = DependencyPropertyEx.Register<C1ToggleButton, RenderFragment>("CheckedContent", null,
            propertyChanged: (c, o, n) => c.UpdateContent());

        /// <summary>
        /// Identifies the UncheckedContent property.
        /// </summary>
        public static readonly DependencyProperty UncheckedContentProperty = DependencyPropertyEx.Register<C1ToggleButton, RenderFragment>("UncheckedContent", null,
            propertyChanged: (c, o, n) => c.UpdateContent());

        /// <summary>
        /// Identifies the IndeterminateContent property.
        /// </summary>
        public static readonly DependencyProperty IndeterminateContentProperty = DependencyPropertyEx.Register<C1ToggleButton, RenderFragment>("IndeterminateContent", null,
            propertyChanged: (c, o, n) => c.UpdateContent());

        /// <summary>
        /// Reference passed to the client side to report clicks.
        /// </summary>
        public class C1ToggleButtonRefererence
        {
            private C1ToggleButton ToggleButton;

            internal C1ToggleButtonRefererence(C1ToggleButton toggleButton)
            {
                ToggleButton = toggleButton;
            }

            /// <summary>
            /// Called from the client side when the button is clicked.
            /// </summary>
            [JSInvokable]
            public void OnClick()
            {
                // Goes through the same enable check and toggle as the Enter key.
                ToggleButton.OnClick();
            }
        }
    }
}
