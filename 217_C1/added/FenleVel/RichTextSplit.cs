// The split parameters and rich-text fragment interfaces 062's RichTextUtils (062_C1FenleVel/src/RichTextUtils.cs: the
// measuring, drawing and splitting of a rich text fragment over C1RichText) names, in no part, written
// from its calls with only the members it calls. The engine built here (204's LayoutEngine) splits a fragment between
// pages by its own breaks, not through split parameters, and no fragment of it is a rich text fragment of these
// interfaces.
namespace C1.FenleVel
{
    /// <summary>Where a fragment's content is split between pages.</summary>
    internal class SplitParams
    {
        private readonly double _nonSplitDimensionContentSize;
        private double _contentRealSplitPos;

        /// <summary>Parameters of a split of content <paramref name="nonSplitDimensionContentSize"/> across, at <paramref name="contentRealSplitPos"/>.</summary>
        internal SplitParams(double nonSplitDimensionContentSize, double contentRealSplitPos)
        {
            _nonSplitDimensionContentSize = nonSplitDimensionContentSize;
            _contentRealSplitPos = contentRealSplitPos;
        }

        /// <summary>The size of the content across the split (its width, for a vertical split).</summary>
        internal double NonSplitDimensionContentSize
        {
            get { return _nonSplitDimensionContentSize; }
        }

        /// <summary>Where the content is split (from its top, for a vertical split); the split finder moves it to where the fitted content ends.</summary>
        internal double ContentRealSplitPos
        {
            get { return _contentRealSplitPos; }
            set { _contentRealSplitPos = value; }
        }
    }

    /// <summary>The split parameters of a text: how many of its characters fit before the split.</summary>
    internal interface ITextSplitParams
    {
        /// <summary>Whether all the characters fitted (nothing is left after the split).</summary>
        bool AllCharsFitted { get; set; }

        /// <summary>How many characters fitted before the split.</summary>
        int FittedCharCount { get; set; }
    }

    /// <summary>A render object holding rich text.</summary>
    internal interface IRichRenderTextObject
    {
        /// <summary>Whether the object has rich text (RTF) to show.</summary>
        bool HasRtf { get; }
    }

    /// <summary>A fragment of a rich text object: the range of its characters it shows.</summary>
    internal interface IRichRenderTextFragment
    {
        /// <summary>A rich text holding the object's text, to measure and draw the fragment's range.</summary>
        C1RichText CreateC1RichText();

        /// <summary>The index of the first character the fragment shows.</summary>
        int FirstCharIndex { get; set; }

        /// <summary>How many characters the fragment shows (-1: to the end of the text).</summary>
        int Length { get; set; }

        /// <summary>Splits the content horizontally as a fragment that is not rich text splits it.</summary>
        void BaseSplitHorzContent(RenderFragment newFragment, SplitParams p);

        /// <summary>Splits the content vertically as a fragment that is not rich text splits it.</summary>
        void BaseSplitVertContent(RenderFragment newFragment, SplitParams p);
    }
}
