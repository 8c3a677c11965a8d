// The text layout of a text fragment as the WPF report engine (037) builds it, without a unit: the fragment's document's
// unit, or the report's twips while the fragment is not in a document yet (095's added/Model/RenderObjects.Report.cs,
// read by the build step, gives the value setting the two report engines share; its layout is always in twips).
using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
{
    public abstract partial class RenderTextFragment
    {
        /// <summary>Builds the text layout with the style's sizes in the document's unit (twips outside a document).</summary>
        public void BuildTextLayout(IC1TextMeasurementContext tmc, C1TextLayout tl, double? widthPx, double? heightPx, IC1HighlightingManager hm, bool gdiCompatible)
        {
            BuildTextLayout(tmc, tl, widthPx, heightPx, hm, gdiCompatible, Document != null ? Document.MeasurementUnits : UnitTypeEnum.Twip);
        }

        /// <summary>Builds the text layout at a width only, with no highlighting and no GDI compatibility.</summary>
        public void BuildTextLayout(IC1TextMeasurementContext tmc, C1TextLayout tl, double? widthPx)
        {
            BuildTextLayout(tmc, tl, widthPx, null, null, false);
        }
    }
}
