/*
 * Keeps default and caller-supplied images for each glyph type. A lookup returns the custom image
 * when it is set and not null, otherwise the default, otherwise null. Defaults are filled
 * internally through SetDefaultGlyphImage, while callers use the indexer, whose setter also
 * repaints the owning frame. Dispose releases every image in both maps; afterwards reads return
 * null and writes are ignored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Contains methods and properies to customize the TrueDBGrid glyphs.
    /// </summary>
    public class GridGlyphs : IDisposable
    {
        #region ** fields

        private C1.Win.TrueDBGrid.BaseGrid.Frame _frame = null;
        private bool _isDisposed = false;

        private Dictionary<GlyphType, Image> _glyphs = new Dictionary<GlyphType, Image>();
        private Dictionary<GlyphType, Image> _customGlyphs = new Dictionary<GlyphType, Image>();

        #endregion

        #region ** Constructor
        internal GridGlyphs(C1.Win.TrueDBGrid.BaseGrid.Frame frame)
        {
            this._frame = frame;
        }
        #endregion

        #region ** Public methods

        /// <summary>
        /// Gets or sets the image for the specfied glyph.
        /// </summary>
        public Image this[GlyphType glyph]
        {
            get
            {
                return this.GetGlyphImage(glyph);
            }
            set
            {
                this.SetGlyphImage(glyph, value);
            }
        }

        #endregion

        #region ** Internal methods

        internal void SetDefaultGlyphImage(GlyphType glyph, Image image)
        {
            _glyphs[glyph] = image;
        }

        internal bool IsDefault(GlyphType glyph)
        {
            // Setting a glyph to null makes it count as default again, matching the getter's
            // fallback.
            return !_customGlyphs.ContainsKey(glyph) || _customGlyphs[glyph] == null;
        }

        #endregion

        #region ** Private methods

        private Image GetGlyphImage(GlyphType glyph)
        {
            if (_isDisposed)
                return null;

            if (_customGlyphs.ContainsKey(glyph) && _customGlyphs[glyph] != null)
                return _customGlyphs[glyph];
            
            if (_glyphs.ContainsKey(glyph))
                return _glyphs[glyph];

            return null;
        }


        private void SetGlyphImage(GlyphType glyph, Image image)
        {
            if (_isDisposed)
                return;

            // Storing null removes no entry; it leaves a null entry that the getter skips in
            // favour of the default.
            _customGlyphs[glyph] = image;

            // The frame is repainted only when it has a window handle and is visible.
            if (_frame.IsHandleCreated && _frame.Visible)
                _frame.Invalidate();
        }
        #endregion

        #region ** IDisposable implementation
        /// <summary>
        /// Releases the resources (other than memory) used by the <see cref="GridGlyphs"/> object.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                foreach (Image img in _glyphs.Values)
                {
                    if (img != null)
                    {
                        img.Dispose();
                    }
                }

                // Custom images supplied by callers are disposed as well, so they are no longer
                // usable after Dispose.
                foreach (Image img in _customGlyphs.Values)
                {
                    if (img != null)
                    {
                        img.Dispose();
                    }
                }
            }

            // A second call to Dispose finds the flag already set and releases nothing.
            _isDisposed = true;
        }

        #endregion
    }
}
