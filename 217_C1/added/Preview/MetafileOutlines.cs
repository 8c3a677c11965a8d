using System.Collections.Generic;
using System.Drawing.Imaging;

namespace C1.FenleVel
{
    // The outline marks of a page metafile, as the preview's outline view (026) asks for them (issue 22).
    // src/FenleVel/C1DocumentSource.cs holds the full MetafileHyperlinksHelper (links, anchors and outlines read from the
    // metafile's comment records), but the parser of those records (HyperlinksHelper.ParseCommentRecord) and the engine's
    // metafile members it stands on are in no part, and this engine writes no marked metafiles: that file stays out, and
    // this helper reads no marks (a metafile's outline is empty) until they exist. The outline view then lists no
    // entries for a list of metafiles.

    /// <summary>Reads outline marks from page metafiles.</summary>
    public class MetafileHyperlinksHelper
    {
        /// <summary>The outline entries marked on <paramref name="metafile"/> (page <paramref name="pageIndex"/>): none are readable in this build.</summary>
        public List<EmfOutlineHeader> GetOutlines(Metafile metafile, int pageIndex, float dpiX, float dpiY)
        {
            return new List<EmfOutlineHeader>();
        }
    }
}
