/*
 * Draws a non-interactive label: the constructor makes it unfocusable and excludes it from hit
 * testing. ApplyStyle builds a default and a disabled style from LabelStyles. Both styles get the
 * same padding, margins, font and border, then their own state colours, and each is DPI-scaled
 * before the label is marked dirty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Input.Utils;

using C1.Win.Input.Resources;
using C1.Win.Input.Styles;
using C1.Win.Input.Base.Views;
using C1.Win.Themes;

namespace C1.Win.Input.Views
{
    internal class LabelView : ContentView, ILabelView
    {
        bool _disposed;

        #region Constructors
        public LabelView()
        {
            Focusable = false;
            HitTestable = false;
        }

        #endregion
        #region Dispose

        /// <summary>
        /// Declared with new, so it runs only through a LabelView-typed reference. The guard in
        /// Dispose(bool) makes repeat calls return at once.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                this.ClearChildren();
                Style?.Dispose();
            }

            _disposed = true;
        }

        #endregion

        #region Public methods

        public void ApplyStyle(BaseStyle style)
        {
            // Existing styles are reused, so repeated calls overwrite them instead of allocating
            // new ones.
            Style ??= new Style("LabelDefault");
            Style.Disabled ??= new Style("LabelDisabled");

            var s = style as LabelStyles;
            Style.Padding = s.Padding;
            Style.Margins = s.Margins;
            Style.Font = s.Font;
            Style.Border = s.Border;
            s.Default.ApplyToStyle(Style);
            ScaleToDeviceDPI(Style);

            Style.Disabled.Padding = s.Padding;
            Style.Disabled.Margins = s.Margins;
            Style.Disabled.Font = s.Font;
            Style.Disabled.Border = s.Border;
            s.Disabled.ApplyToStyle(Style.Disabled);
            ScaleToDeviceDPI(Style.Disabled);
            SetDirty(true);
        }
        #endregion
    }
}
