/*
 * Bundles a Graphics surface with a Rectangle; both are set once in the constructor and exposed
 * only through read-only getters.
 */
using System.Drawing;

namespace GardeRel.Controls
{
    /// <summary>
    /// Arg of the PreviewControl.OnDrawPreview callback.
    /// </summary>
    public class DrawPreviewEventArgs
    {
        private Graphics _graphics;
        private Rectangle _bounds;

        /// <summary>
        /// Stores both values unchecked, so a null Graphics is returned as is.
        /// </summary>
        public DrawPreviewEventArgs(Graphics graphics, Rectangle bounds)
        {
            _graphics = graphics;
            _bounds = bounds;
        }

        public Graphics Graphics 
        { 
            get { return _graphics; }
        }
        public Rectangle Bounds
        {
            get { return _bounds; }
        }
    }
}
