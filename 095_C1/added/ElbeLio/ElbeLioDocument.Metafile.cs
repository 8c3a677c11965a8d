// A metafile drawn on the model as shapes: the print library's (217) RTF exporter draws each page's
// metafile, or a metafile object of the page, through its RTF metafile converter (217's src/ElbeLio/RtfMetafileConverter.cs,
// built here), which calls the model's drawing members for each record and asks the
// document's custom callback first.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using C1.ElbeLio.Objects;

namespace C1.ElbeLio
{
    internal partial class ElbeLioDocument
    {
        /// <summary>Handles a metafile record before the converter does; true when it was handled.</summary>
        internal delegate bool MetafileCallback(ElbeLioDocument doc, RtfMetafileConverter meta, EmfPlusRecordType recordType, int flags, BinaryReader br);

        /// <summary>The callback the metafile converter asks for each record, if set.</summary>
        internal MetafileCallback _customCallback;

        /// <summary>Draws a metafile's records as shapes on a new drawing canvas over <paramref name="rc"/>.</summary>
        public void DrawMetafile(Metafile mf, RectangleF rc, SizeF size, SizeF imageSize, bool parseEmfPlus)
        {
            MetafileToCanvas(mf, rc, size, imageSize, parseEmfPlus);
        }

        /// <summary>
        /// Draws a metafile's records as shapes on a new drawing canvas over <paramref name="rc"/>, which becomes the current
        /// canvas (the one before joins the content): the metafile's own size <paramref name="imageSize"/> is scaled to
        /// <paramref name="size"/>.
        /// </summary>
        public void MetafileToCanvas(Metafile mf, RectangleF rc, SizeF size, SizeF imageSize, bool parseEmfPlus)
        {
            AddCurrentCanvas(true);
            _canvas = new RtfDrawingCanvas(CurrentSection)
            {
                Left = rc.Left,
                Top = rc.Top,
                Right = rc.Right,
                Bottom = rc.Bottom,
                GroupLeft = 0,
                GroupTop = 0,
                GroupRight = rc.Width,
                GroupBottom = rc.Height,
            };
            float xFactor = XFactor, yFactor = YFactor;
            XFactor = xFactor * (imageSize.Width > 0 ? size.Width / imageSize.Width : 1);
            YFactor = yFactor * (imageSize.Height > 0 ? size.Height / imageSize.Height : 1);
            try
            {
                new RtfMetafileConverter(this).Render(mf, parseEmfPlus);
            }
            finally
            {
                XFactor = xFactor;
                YFactor = yFactor;
                _shape = null;
                _pathShape = null;
            }
        }
    }
}
