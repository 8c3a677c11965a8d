/*
 * Carries the background color that C1Page.Draw fills a page with before drawing its fragments,
 * where a transparent color means no fill. Default and Whiten are ready-made values for the two
 * usual cases.
 */
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.Win.Document
{
    /// <summary>
    /// Represents additional attributes used when drawing a page.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct DrawAttrs
    {
        /// <summary>
        /// A new DrawAttrs() holds default(Color), which counts as no fill only if
        /// C1Colors.IsTransparent says so.
        /// </summary>
        private System.Drawing.Color _fillColor;

        /// <summary>
        /// Gets or sets the color used to fill the page background.
        /// </summary>
        public System.Drawing.Color FillColor
        {
            get { return _fillColor; }
            set { _fillColor = value; }
        }

        /// <summary>
        /// Attributes that leave the page background unfilled.
        /// </summary>
        public static readonly DrawAttrs Default = new DrawAttrs() { FillColor = C1Colors.Transparent };

        /// <summary>
        /// Attributes that fill the page background with white.
        /// </summary>
        public static readonly DrawAttrs Whiten = new DrawAttrs() { FillColor = C1Colors.White };
    }
}
