/*
 * Wraps a glyph path with an optional width, and on construction applies a transform to the path.
 */
using C1.Pdf.Reader.Font.Shape;

namespace C1.Pdf.Reader.Font
{
    /// <summary>
    /// The outline of glyphs/chars
    /// </summary>
    internal class GlyphOutlines
    {
        public GlyphOutlines(C1PathGeometry data, C1Matrix matrix, int? width)
        {            
            Data = data;
            Width = width;
            // Combined with the supplied matrix through C1Matrix.AppendMatrix. Both are pure
            // scales in the common case, so a supplied scale of 0.001 gives a combined scale of 1.
            C1Matrix standardMatrix = new C1Matrix(1000.0, 0.0, 0.0, 1000.0, 0.0, 0.0);
            // A null path is kept as is and no transform is set.
            if (Data != null)
            {
                Data.SetTransforMatrix(C1Matrix.AppendMatrix(standardMatrix, matrix));
            }
        }

        public int? Width { get; set; }

        /// <summary>
        /// data of the glyf
        /// </summary>
        public C1PathGeometry Data { get; private set; }
    }
}
