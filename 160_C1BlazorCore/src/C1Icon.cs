/*
 * Abstract icon component on top of C1View. It declares 40 by 40 default dimensions, lets internal
 * callers size it by writing Width and Height into the inherited Style, refuses cloning, and keeps
 * its own first-render flag and Theme, separate from C1View's.
 */
using C1.CodeGeneration;
using C1.DataCollection;
using C1.Blazor.Internal;
using Microsoft.AspNetCore.Components.Rendering;
using System;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Provides a base class for icons.
    /// </summary>
    [C1Control(CheckLicense = false, SetDefaultStyleKey = false)]
    public abstract class C1Icon : C1View, IDependencyObject, ICloneable
    {
        /// <summary>
        /// These are static but not readonly, so subclasses can reassign them. The render sizes
        /// copy them once during type initialization: initializers run in textual order, so both
        /// get 40, and later changes to these fields do not reach them.
        /// </summary>
        protected static double DEFAULT_WIDTH = 40;
        protected static double DEFAULT_HEIGHT = 40;

        private static double DEFAULT_RENDER_WIDTH = DEFAULT_WIDTH;
        private static double DEFAULT_RENDER_HEIGHT = DEFAULT_HEIGHT;

        internal void SetRenderSize(double width, double height)
        {
            Style.Width = width;
            Style.Height = height;
        }

        #region ** Clone
        /// <summary>
        /// Explicit implementation, so Clone is reachable only through ICloneable, and it always
        /// throws.
        /// </summary>
        object ICloneable.Clone()
        {
            throw new NotSupportedException();
        }
        #endregion

        private bool IsUIInitialized { get; set; } = false;

        internal ThemeEx Theme { get; set; }

        public C1Icon()
        {
            Theme = ThemeEx.ForContext(this);

            InitializeModel();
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
        /// C1View.Dispose sets IsDisposed only after Dispose(true) returns, so this guard returns
        /// early only on a repeated Dispose call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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

        #region DependencyProperties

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

        #endregion
    }
}
