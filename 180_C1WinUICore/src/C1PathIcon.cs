using System;
using System.ComponentModel;
using C1.CodeGeneration;
using C1.Util.Licensing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;

namespace C1.WinUI.Core
{
    [C1Control]
    public class C1PathIcon : C1VectorIcon, IComponent, IDisposable
    {
        /// <summary>
        /// The default is empty text, which gives no geometry.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "UpdateGeometry")]
        private string _data = "";

        public C1PathIcon()
        {
            this.Theme = ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(C1PathIcon);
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
        /// Gets or sets the path data of the icon.
        /// </summary>
        public string Data
        {
            get => (string)GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="Data"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyPropertyEx.Register<C1PathIcon, string>(
            "Data", "", null, (icon, oldValue, newValue) => icon.UpdateGeometry(), false);

        /// <summary>
        /// Makes a deep copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public C1PathIcon Clone()
        {
            // StrokeThickness and StrokeBrush are not copied.
            return new C1PathIcon
            {
                Data = this.Data,
                ViewBox = this.ViewBox,
                Foreground = this.Foreground,
                Background = this.Background
            };
        }

        protected override void OnApplyTemplate()
        {
            if (!this.IsUIInitialized)
            {
                LicenseHelper.Validate(typeof(C1PathIcon), this);
            }

            // The base apply looks up the template parts and builds the geometry.
            base.OnApplyTemplate();
            this.IsUIInitialized = true;
        }

        /// <summary>
        /// Releases this instance and raises the <see cref="Disposed"/> event.
        /// </summary>
        public void Dispose()
        {
            this.IsUIInitialized = false;
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        protected override Geometry CreateGeometry()
        {
            // Whitespace-only or null data gives no geometry. Anything else is placed inside a
            // Geometry element and parsed as XAML. Malformed data makes the load throw.
            if (!string.IsNullOrWhiteSpace(this.Data))
            {
                return (Geometry)Microsoft.UI.Xaml.Markup.XamlReader.Load("<Geometry xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>" + this.Data + "</Geometry>");
            }

            return null;
        }

        protected override C1Icon CloneOverride()
        {
            return this.Clone();
        }
    }
}
