using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.ComponentModel;

namespace C1.Blazor.Core
{
    /// <summary>
    /// The <see cref="C1Button" /> control reacts to the user pressing it using a mouse, touch, or keyboard long-press. 
    /// </summary>
    [C1.CodeGeneration.C1Control]
    public class C1Button : C1HtmlButton, IDependencyObject
    {
        /// <summary>
        /// The public properties read and write through the DependencyProperty objects registered
        /// below, not through these fields.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private C1Color _mouseOverBrush;

        [C1.CodeGeneration.C1DependencyProperty]
        private C1Color _pressedBrush;

        [C1.CodeGeneration.C1DependencyProperty]
        private C1Color _focusBrush;

        [C1.CodeGeneration.C1DependencyProperty]
        private BorderAlignment _borderAlignment;


        #region internal
        /// <inheritdoc />
        protected override void OnBackgroundChanged() { }
        /// <inheritdoc />
        protected override void OnBorderThicknessChanged() { }
        /// <inheritdoc />
        protected override void OnBorderBrushChanged() { }
        /// <inheritdoc />
        protected override void OnCornerRadiusChanged() { }
        /// <inheritdoc />
        protected override void OnPaddingChanged() { }
        #endregion // internal

        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// The field initializer matches the registered default of true.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        public bool _isFocusable = true;

        /// <summary>
        /// Creates new instance of the <see cref="C1Button" /> control.
        /// </summary>
        public C1Button()
        {
            // Theme is set before InitializeModel so model setup can read it.
            Theme = ThemeEx.ForContext(this);

            // License validation runs for every instance, before model setup.
            LicenseManager.Validate();

            InitializeModel();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            // Records the first render so Dispose can tell whether the element was ever rendered.
            if (firstRender)         // called only once
            {
                IsUIInitialized = true;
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

            if (disposing && IsUIInitialized)
            {
                IsUIInitialized = false;
            }
        }

        /// <summary>
        /// Model initialization. Called once, during object creation.
        /// </summary>
        private void InitializeModel()
        {
        }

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

        #region control specific code

        /// <summary>
        /// Gets or sets the brush used to represent this button control when the mouse pointer hovers over it.
        /// </summary>
        [Parameter]
        public C1Color MouseOverBrush
        {
            get { return (C1Color)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to represent this control when it is in a pressed state.
        /// </summary>
        [Parameter]
        public C1Color PressedBrush
        {
            get { return (C1Color)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to represent this control when it has the focus.
        /// </summary>
        [Parameter]
        public C1Color FocusBrush
        {
            get { return (C1Color)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the alignment of the control's border.
        /// </summary>
        [Parameter]
        public BorderAlignment BorderAlignment
        {
            get { return (BorderAlignment)GetValue(BorderAlignmentProperty); }
            set { SetValue(BorderAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control can receive focus.
        /// </summary>
        [Parameter]
        public bool IsFocusable
        {
            // Unboxing to bool needs the stored value to be a bool; the registered default of true
            // covers the unset case.
            get { return (bool)GetValue(IsFocusableProperty); }
            set { SetValue(IsFocusableProperty, value); }
        }
        private void OnIsFocusableChanged()
        {
        }

        #endregion // control specific code

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyPropertyEx.Register<C1Button, C1Color>(nameof(MouseOverBrush), null, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="PressedBrush" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty = DependencyPropertyEx.Register<C1Button, C1Color>(nameof(PressedBrush), null, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="FocusBrush" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty = DependencyPropertyEx.Register<C1Button, C1Color>(nameof(FocusBrush), null, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="BorderAlignment" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderAlignmentProperty = DependencyPropertyEx.Register<C1Button, BorderAlignment>(nameof(BorderAlignment), C1.Blazor.Core.BorderAlignment.Inner, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="IsFocusable" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusableProperty = DependencyPropertyEx.Register<C1Button, bool>(nameof(IsFocusable), true, null, (c, o, n) => c.OnIsFocusableChanged(), false);
    }
}
