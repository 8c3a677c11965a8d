using System;
using System.ComponentModel;
using C1.CodeGeneration;
using C1.Util.Licensing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.UI.Text;

namespace C1.WinUI.Core
{
    /// <summary>
    /// The generated fields carry UpdateText as their callback; the registrations below also call
    /// it directly.
    /// </summary>
    [C1Control]
    public class C1FontIcon : C1Icon, IComponent, IDisposable
    {
        [C1DependencyProperty(OnChangedCallback = "UpdateText")]
        private string _text;

        [C1DependencyProperty(OnChangedCallback = "UpdateText")]
        private TextDecorations _textDecorations;

        public C1FontIcon()
        {
            this.Theme = ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(C1FontIcon);
            this.InitializeModel();
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Gets whether this instance has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of this component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when this instance is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Gets or sets the text shown by the icon.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Gets or sets the decorations of the text.
        /// </summary>
        public TextDecorations TextDecorations
        {
            get => (TextDecorations)GetValue(TextDecorationsProperty);
            set => SetValue(TextDecorationsProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyPropertyEx.Register<C1FontIcon, string>(
            "Text", null, null, (icon, oldValue, newValue) => icon.UpdateText(), false);

        /// <summary>
        /// Identifies the <see cref="TextDecorations"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextDecorationsProperty = DependencyPropertyEx.Register<C1FontIcon, global::Windows.UI.Text.TextDecorations>(
            "TextDecorations", global::Windows.UI.Text.TextDecorations.None, null, (icon, oldValue, newValue) => icon.UpdateText(), false);

        /// <summary>
        /// Makes a deep copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public C1FontIcon Clone()
        {
            // Properties not listed here, such as Width, Height and Site, are not copied.
            return new C1FontIcon
            {
                Text = this.Text,
                TextDecorations = this.TextDecorations,
                FontFamily = this.FontFamily,
                FontSize = this.FontSize,
                FontStretch = this.FontStretch,
                FontStyle = this.FontStyle,
                FontWeight = this.FontWeight,
                Foreground = this.Foreground,
                Background = this.Background
            };
        }

        protected override void OnApplyTemplate()
        {
            if (!this.IsUIInitialized)
            {
                // The license is checked only on the first template apply for this instance.
                // Dispose clears the flag, so a later apply checks again.
                LicenseHelper.Validate(typeof(C1FontIcon), this);
            }

            base.OnApplyTemplate();
            this.IsUIInitialized = true;
            this.InitializeUI();
        }

        /// <summary>
        /// Releases this instance and raises the <see cref="Disposed"/> event.
        /// </summary>
        public void Dispose()
        {
            this.IsUIInitialized = false;
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        private void InitializeModel()
        {
        }

        private void InitializeUI()
        {
            // If the template has no TextBlock named "Label", label is null. BindingEx then
            // receives a null target.
            var label = this.GetTemplateChild("Label") as TextBlock;
            BindingEx.SetBinding(label, TextBlock.TextProperty, this, nameof(this.Text), Microsoft.UI.Xaml.Data.BindingMode.OneWay, null, true);
            // FontSize is bound only when it is a number, so a NaN size leaves the label with its
            // own font size.
            if (!double.IsNaN(this.FontSize))
            {
                BindingEx.SetBinding(label, TextBlock.FontSizeProperty, this, nameof(this.FontSize), Microsoft.UI.Xaml.Data.BindingMode.OneWay, null, true);
            }

            BindingEx.SetBinding(label, TextBlock.FontStyleProperty, this, nameof(this.FontStyle), Microsoft.UI.Xaml.Data.BindingMode.OneWay, null, true);
            BindingEx.SetBinding(label, TextBlock.FontWeightProperty, this, nameof(this.FontWeight), Microsoft.UI.Xaml.Data.BindingMode.OneWay, null, true);
            BindingEx.SetBinding(label, TextBlock.FontStretchProperty, this, nameof(this.FontStretch), Microsoft.UI.Xaml.Data.BindingMode.OneWay, null, true);
            this.UpdateText();
        }

        private void UpdateText()
        {
            // do nothing.
            // Called when something affect this.Text.
        }

        protected override C1Icon CloneOverride()
        {
            return this.Clone();
        }
    }
}
