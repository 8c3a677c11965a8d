using System;

namespace C1.Framework
{
    public partial class Style
    {
        /// <summary>
        /// Occurs when a style value that a derived style keeps (for example the group panel's
        /// drag marker colour) changes; the owner of the style re-reads it.
        /// </summary>
        public event EventHandler StyleChanged;

        /// <summary>Raises <see cref="StyleChanged"/>.</summary>
        protected virtual void OnStyleChanged(EventArgs e)
        {
            StyleChanged?.Invoke(this, e);
        }
    }
}
