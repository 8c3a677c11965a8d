/*
 * Abstract base of the icon controls. Measuring keeps a fixed 40 by 40 design size and only
 * shrinks it, never grows it, to fit the space offered. Each subclass supplies its own copy
 * through CloneOverride, and both Clone entry points go through it. Dispose runs its work at most
 * once.
 */
using System;
using C1.CodeGeneration;
using C1.Util.Licensing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using System.ComponentModel;

namespace C1.WinUI.Core
{
    [C1Control(CheckLicense = false, SetDefaultStyleKey = false)]
    public abstract class C1Icon : C1View, IDependencyObject, ICloneable, IComponent, IDisposable
    {
        protected static double DEFAULT_WIDTH = 40d;
        protected static double DEFAULT_HEIGHT = 40d;

        public C1Icon()
        {
            this.Theme = ThemeEx.ForContext(this);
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

        protected abstract C1Icon CloneOverride();

        public C1Icon Clone()
        {
            return CloneOverride() as C1Icon;
        }

        protected override global::Windows.Foundation.Size MeasureOverride(global::Windows.Foundation.Size availableSize)
        {
            // Each ratio is capped at 1, and the smaller ratio scales both sides, so the aspect
            // ratio stays square. For example, 20 by 100 available gives 0.5 and 1, so the ratio
            // is 0.5 and the size is 20 by 20. Infinite space gives 40 by 40.
            double numX = Math.Min(1, availableSize.Width / DEFAULT_WIDTH);
            double num = Math.Min(1, availableSize.Height / DEFAULT_HEIGHT);
            double racto = Math.Min(numX, num);
            Size size = new Size(DEFAULT_WIDTH * racto, DEFAULT_HEIGHT * racto);
            base.MeasureOverride(size);
            return size;
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.IsUIInitialized = true;
        }

        /// <summary>
        /// Releases this instance and raises the <see cref="Disposed"/> event.
        /// </summary>
        public void Dispose()
        {
            // Returning early here means Disposed is raised only on the first call.
            if (this.IsDisposed)
            {
                return;
            }

            this.IsUIInitialized = false;
            this.IsDisposed = true;
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets explicit Width and Height, which override the size that MeasureOverride would
        /// otherwise produce.
        /// </summary>
        internal void SetRenderSize(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }

        private void InitializeModel()
        {
            // Icons are decorative, so they are kept out of keyboard tab navigation.
            this.IsTabStop = false;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
