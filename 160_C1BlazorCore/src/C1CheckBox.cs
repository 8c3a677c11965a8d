using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Represents a control that a user can select and clear. 
    /// </summary>
    [C1Control(SetDefaultStyleKey = false)]
    public class C1CheckBox : C1View, IDependencyObject
    {
        /// <summary>
        /// The initializers match the registered defaults: checked true, three-state false,
        /// read-only false.
        /// </summary>
        [C1DependencyProperty]
        private bool? _isChecked = true;

        [C1DependencyProperty]
        private bool _isThreeState = false;

        [C1DependencyProperty]
        private bool _isReadOnly = false;

        /// <summary>
        /// True only while a value reported by JS is being assigned, so that value isn't pushed
        /// back to JS.
        /// </summary>
        private bool UpdatingFromUI { get; set; }

        private C1CheckBoxRefererence ComponentReference { get; set; }

        private DotNetObjectReference<C1CheckBoxRefererence> ComponentDotNetReference { get; set; }

        private ElementReference CheckBoxReference { get; set; }

        /// <summary>
        /// Gets or sets a callback to run when <see cref="IsChecked" /> property changes.
        /// </summary>
        [Parameter]
        public EventCallback<bool?> IsCheckedChanged { get; set; }

        /// <summary>
        /// Gets or sets a callback to run when <see cref="OnMouseDown" /> is occurring.
        /// </summary>
        [Parameter]
        public EventCallback OnMouseDown { get; set; }

        /// <summary>
        /// Gets or sets a callback to run when <see cref="IsChecked" /> property changes occur.
        /// </summary>
        [Parameter]
        public EventHandler Checked { get; set; }

        ///<inheritdoc />
        public override async Task<bool> FocusAsync()
        {
            // CheckBoxReference is set by the element capture during render, so focusing waits for
            // initialization first.
            await AwaitInitialized();
            return await FocusAsync(Js, CheckBoxReference, true);
        }

        #region Render
        /// <summary>
        /// Updates after the first render reach the element through C1CheckBox.setValue instead.
        /// </summary>
        protected override bool ShouldRender()
        {
            // don't want full re-render because it will lead to destroying CheckBox <input> element and focus lost
            return false;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "checkbox");

            if (!string.IsNullOrEmpty(Class))
            {
                builder.AddAttribute(2, "class", Class);
            }

            if (!Style.IsEmpty)
            {
                builder.AddAttribute(3, "style", Style);
            }

            // Raw JS handler: its return value decides whether the browser applies the default
            // toggle.
            builder.AddAttribute(4, "onClick", "return window.C1CheckBox.onClick(this);");
            builder.AddAttribute(5, "onmousedown", EventCallback.Factory.Create(this, () =>
               {
                   OnMouseDown.InvokeAsync(null);
               }));

            // This reference is the element that init, setValue and FocusAsync address.
            builder.AddElementReferenceCapture(6, (r) => CheckBoxReference = r);

            builder.CloseElement();
            builder.OpenComponent<RenderSynchronizer>(20);
            builder.CloseComponent();
        }
        #endregion Render

        #region JSInvokable methods

        /// <summary>
        /// Class to be passed into JS to be called for certain events
        /// </summary>
        public class C1CheckBoxRefererence
        {
            private C1CheckBox CheckBox;

            internal C1CheckBoxRefererence(C1CheckBox checkBox)
            {
                CheckBox = checkBox;
            }

            /// <summary>
            /// This is invoked from the JS side, and can't just be a normal C# function.
            /// Called whenever the user checks or unchecks the check box.
            /// </summary>
            [JSInvokable]
            public Task SetIsCheckedAsync(bool? value)
            {
                // JS reaches this through the DotNetObjectReference created in InitializeAsync.
                return CheckBox.OnIsCheckedAsync(value);
            }
        }
        #endregion // JSInvokable methods

        #region Init
        protected override async Task InitializeAsync()
        {
            ComponentReference = new C1CheckBoxRefererence(this);

            // IsThreeState and IsReadOnly reach JS only here; this class does not send later
            // changes to them.
            ComponentDotNetReference = DotNetObjectReference.Create(ComponentReference);
            await Js.InvokeAsync<object>("C1CheckBox.init", CheckBoxReference, ComponentDotNetReference, IsChecked, IsThreeState, IsReadOnly);
        }
        #endregion // Init

        #region Methods

        /// <summary>
        /// Update CheckBox's value from JS side
        /// </summary>
        private async Task UpdateValueAsync()
        {
            await Js.InvokeVoidAsync("C1CheckBox.setValue", CheckBoxReference, IsChecked);
        }

        /// <summary>
        /// Function is called from JS side, update IsChecked and IsIndeterminate parameters
        /// </summary>
        private Task OnIsCheckedAsync(bool? value)
        {
            try
            {
                // The change callback runs inside this setter and reads the flag before its first
                // await. It therefore sees true and skips setValue, while IsCheckedChanged still
                // fires.
                UpdatingFromUI = true;
                IsChecked = value;
                // Cleared before Checked runs, so a handler that sets IsChecked does push the new
                // value to JS.
                UpdatingFromUI = false;
                Checked?.Invoke(this, new EventArgs());
                return Task.CompletedTask;
            }
            finally
            {
                // Also clears the flag when the setter or the Checked handler throws.
                UpdatingFromUI = false;
            }
        }

        /// <summary>
        /// Invoked when user interact with CheckBox. Update C1CheckBox.IsCheckedChanged EventCallback
        /// </summary>
        private async Task OnIsCheckedChangedAsync()
        {
            // Before initialization there is no JS state to update; init sends the current
            // IsChecked instead.
            if (IsInitialized && !UpdatingFromUI)
            {
                await Js.InvokeVoidAsync("C1CheckBox.setValue", CheckBoxReference, IsChecked);
            }
            // Raised for changes from both code and the UI.
            await IsCheckedChanged.InvokeAsync(IsChecked);
        }
        #endregion // Methods

        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Creates new instance of the <see cref="C1CheckBox" /> control.
        /// </summary>
        public C1CheckBox()
        {
            // Theme is set before InitializeModel, which reads it for Foreground.
            Theme = ThemeEx.ForContext(this);

            // License validation runs for every instance, before model setup.
            LicenseManager.Validate();

            InitializeModel();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)         // called only once
            {
                // InitializeUI runs once; Dispose calls FinalizeUI only if this ran.
                IsUIInitialized = true;
                InitializeUI();
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Once IsDisposed is true, later calls return here without repeating base disposal.
            if (IsDisposed)
            {
                return;
            }
            base.Dispose(disposing);

            if (disposing) ComponentDotNetReference?.Dispose();

            if (disposing && IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
        }

        /// <summary>
        /// Model initialization. Called once, during object creation.
        /// </summary>
        private void InitializeModel()
        {
            Foreground = Theme.AccentBackground;
        }

        #region control specific code
        private void InitializeUI()
        {
        }

        private void FinalizeUI()
        {
        }
        #endregion // control specific code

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
        /// Gets or sets whether the check box is checked, unchecked or indeterminate.
        /// </summary>
        [Parameter]
        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        private void OnIsCheckedChanged()
        {
            // The task is discarded, so the setter returns without waiting for setValue or
            // IsCheckedChanged.
            _ = OnIsCheckedChangedAsync();
        }

        /// <summary>
        /// Gets or sets whether the check box supports the indeterminate state.
        /// </summary>
        [Parameter]
        public bool IsThreeState
        {
            get { return (bool)GetValue(IsThreeStateProperty); }
            set { SetValue(IsThreeStateProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the user can change the check box state.
        /// </summary>
        [Parameter]
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        private void OnIsReadOnlyChanged()
        {
        }

        /// <summary>
        /// Identifies the <see cref="IsChecked" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyPropertyEx.Register<C1CheckBox, bool?>(nameof(IsChecked), true, null, (c, o, n) => c.OnIsCheckedChanged(), false);

        /// <summary>
        /// Identifies the <see cref="IsThreeState" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsThreeStateProperty = DependencyPropertyEx.Register<C1CheckBox, bool>(nameof(IsThreeState), false, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="IsReadOnly" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyPropertyEx.Register<C1CheckBox, bool>(nameof(IsReadOnly), false, null, (c, o, n) => c.OnIsReadOnlyChanged(), false);
    }
}
