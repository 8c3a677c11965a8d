// Short forms the structure export filter (StructureFilter) calls, in no part: drawing a fragment into bounds
// without a visibility rectangle or highlighting, and ending an image without beginning the next one.
using C1.Win.Interop;

namespace C1.Win.Document
{
    public abstract partial class RenderFragment
    {
        /// <summary>Draws the fragment into the bounds (in the graphics' pixels), all of it visible, nothing highlighted.</summary>
        public void Draw(Util.C1Graphics graphics, Rect boundsPx)
        {
            Draw(graphics, boundsPx, null, null);
        }
    }
}

namespace C1.Win.Document.Util
{
    public partial class C1DXGraphics
    {
        /// <summary>Ends the image begun by BeginGetImage and returns it, without beginning another.</summary>
        public C1Image EndGetImage()
        {
            return EndGetImage(false);
        }
    }
}
