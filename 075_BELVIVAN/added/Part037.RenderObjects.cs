// The value setting of the text render objects as the WPF report engine (037) does it, as 095's
// added/Model/Part090.RenderObjects.cs does it for the WinForms report: a value with its text as the report formatted
// it and the format string (RenderValue.SetValue); a paragraph's value likewise; a value fragment made for a text render
// object (the report's text brick holds it as a RenderTextBase); the text layout built without a unit (the fragment's
// document's unit, or the report's twips while the fragment is not in a document yet).
using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
{
    public abstract partial class RenderTextBase
    {
        /// <summary>
        /// Sets the value shown, its text and its format. Of the text render objects, a value (RenderValue) holds
        /// them; the others show their own content and keep nothing of it.
        /// </summary>
        public void SetValue(object value, string text, string format)
        {
            RenderValue renderValue = this as RenderValue;
            if (renderValue != null)
                renderValue.SetValue(value, text, format);
        }
    }

    public partial class RenderParagraphValue
    {
        /// <summary>The format string the value's text was made with.</summary>
        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }

        /// <summary>Sets the value, its text as the caller formatted it and the format.</summary>
        public void SetValue(object value, string text, string format)
        {
            _value = value;
            _text = text;
            _format = format;
        }
    }

    public partial class RenderValueFragment
    {
        /// <summary>A fragment of a text render object made as a value (a RenderValue).</summary>
        public RenderValueFragment(RenderTextBase renderObject)
            : base(renderObject)
        {
        }
    }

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
