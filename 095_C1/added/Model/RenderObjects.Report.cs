// The value setting of the text render objects as the report engine (090) does it: a value with its text as the
// report formatted it and the format string (RenderValue.SetValue, 075's, which the document shares); a paragraph's
// value likewise; a value fragment made for a text render object; the text layout built in twips.
using C1.Win.Document.Util;

namespace C1.Win.Document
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
        /// <summary>Builds the text layout with sizes in twips (the report's unit).</summary>
        public void BuildTextLayout(IC1TextMeasurementContext tmc, C1TextLayout tl, double? widthPx, double? heightPx, IC1HighlightingManager hm, bool gdiCompatible)
        {
            BuildTextLayout(tmc, tl, widthPx, heightPx, hm, gdiCompatible, UnitTypeEnum.Twip);
        }
    }
}
