/*
 * Splits a rich-text field across pages, either by character ranges or, when VSplitAsImage is set,
 * as a picture. VFindSplitPositionContent loads the RTF into a C1RichText and measures the current
 * fragment (FirstCharIndex, Length) within the client width and the requested height. It reports
 * how many characters fitted. VSplitContent uses that count to give the fitted range to a new top
 * brick and to move this brick's fragment past it. VBuildBreaks measures the text repeatedly with
 * unbounded height and adds a column break after each measured chunk.
 */
using System;
using System.Windows;
using BELVIVAN.Document.Util;
using BELVIVAN.Document;

namespace BELVIVAN.Report.Rendering
{
    internal class RtfBrick : FieldBrickBase
    {
        #region obscure
        /// <summary>
        /// Bit in the base flags, read and written through the VSplitAsImage property.
        /// </summary>
        private const int c_flgVSplitAsImage = 4; // f=0, t=4
        /// <summary>
        /// Hides the base value; 8 is the next bit after c_flgVSplitAsImage.
        /// </summary>
        protected new const int c_flgMax = 8;
        #endregion

        #region ctor
        public RtfBrick(FieldBase field)
            : base(field)
        {
        }
        #endregion

        #region vertical splitting
        /// <summary>
        /// Builds the top part from the position found by VFindSplitPositionContent and leaves this
        /// brick as the remainder; both share one RenderObject and differ only in their fragments.
        /// </summary>
        internal protected override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            SplitPosition spRtf = (SplitPosition)sp;
            RtfBrick thisPart = new RtfBrick(Field);
            thisPart.RenderObject = RenderObject;
            // A fresh fragment of the same kind starts at this brick's current first character, so
            // the top part begins where the remainder used to begin.
            thisPart.RenderFragment = (RenderRtfFragment)RenderFragment.CreateSame();
            thisPart.RenderFragment.FirstCharIndex = RenderFragment.FirstCharIndex;
            // In image mode both parts keep the same character range and use the content offset,
            // so each shows a vertical slice of the same drawn text rather than different
            // characters.
            if (VSplitAsImage)
            {
                thisPart.VSplitAsImage = true;
                thisPart.VUseContentOffset = true;
                this.VUseContentOffset = true;
                thisPart.RenderFragment.Length = RenderFragment.Length;
            }
            else
            {
                thisPart.VSplitAsImage = false;
                thisPart.VUseContentOffset = false;
                this.VUseContentOffset = false;
                // Example: a fragment starting at 100 with 250 characters fitted gives the top
                // part characters 100 to 349, while this brick moves to 350 with Length -1.
                if (spRtf.HasMoreText)
                {
                    thisPart.RenderFragment.Length = spRtf.FittedCharCount;
                    RenderFragment.FirstCharIndex += spRtf.FittedCharCount;
                    RenderFragment.Length = -1;
                }
                else
                {
                    // All remaining text fitted, so the top part takes it and this brick is left
                    // with Length 0, which VFindSplitPositionContent answers without measuring.
                    thisPart.RenderFragment.Length = -1;
                    RenderFragment.FirstCharIndex += spRtf.FittedCharCount;
                    RenderFragment.Length = 0;
                }
            }
            return thisPart;
        }

        /// <summary>
        /// Measures how much of the fragment fits in splitPosition twips of height. A null return
        /// means no split position was found.
        /// </summary>
        internal protected override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            if (VSplitAsImage)
                return new SplitPosition
                {
                    ContentSplitPosition = splitPosition,
                };
            if (RenderFragment.Length == 0)
                return new SplitPosition
                {
                    ContentSplitPosition = splitPosition,
                };

            // Each call loads its own C1RichText from the render object's RTF, and the using block
            // disposes it.
            using (C1RichText rt = new C1RichText())
            {
                rt.SetRtf(RenderObject.Rtf);
                rt.DetectUrls = RenderObject.DetectUrls;

                Rect availableRect = new Rect(0, 0, Unit.Convert(ClientWidth, UnitTypeEnum.Twips, UnitTypeEnum.Twips), Unit.Convert(splitPosition,
                    UnitTypeEnum.Twips, UnitTypeEnum.Twips));
                // Measures only this fragment's range; the result gives the fitted count, whether
                // all characters fitted, and the bounds in twips.
                var mi = rt.DrawOrMeasure(splitContext.Report.MeasureGraphics.Graphics, splitContext.Report.MeasureGraphics.Graphics, availableRect, RenderFragment.FirstCharIndex, RenderFragment.Length, true);

                // Not even one character fits in this height, so there is no split position.
                if (mi.FittedCharsCount <= 0)
                    return null;

                // Example: with 1440 available and measured bounds of 1460 the difference is -20,
                // below -15, so null is returned; an overrun of 10 twips (-10) is still accepted.
                if (availableRect.Height - mi.BoundsRectTw.Height < -15) // считаем, что если уж при отрисовке вылезло за пределы 15 твипсов, то это значит, что надо отложить вывод спец текста. чаще всего - на 1 символ
                    return null;

                SplitPosition result = new SplitPosition();

                result.FittedCharCount = mi.FittedCharsCount;
                result.HasMoreText = !mi.AllCharsFitted;
                // When text remains, the cut goes at the measured height of the fitted part rather
                // than at the requested position; when everything fitted, the requested position
                // is kept.
                if (result.HasMoreText)
                    result.ContentSplitPosition = Unit.Convert(mi.BoundsRectTw.Height, UnitTypeEnum.Twips, UnitTypeEnum.Twips);
                else
                    result.ContentSplitPosition = splitPosition;

                return result;
            }
        }

        /// <summary>
        /// Carries the measured result from VFindSplitPositionContent to VSplitContent, which casts
        /// the base position to this type.
        /// </summary>
        public class SplitPosition : FieldSplitPositionBase
        {
            public int FittedCharCount;
            public bool HasMoreText;
        }
        #endregion

        #region Clone \ AssignFrom
        public override BrickBase CreateSame()
        {
            return new RtfBrick(Field);
        }

        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);
            RtfBrick src = source as RtfBrick;
            if (src != null)
            {
                MinOrphanLines = src.MinOrphanLines; 
            }
        }
        #endregion


        /// <summary>
        /// Each pass measures from firstCharIndex with infinite height. The loop stops when all
        /// characters fit or when none do.
        /// </summary>
        public override void VBuildBreaks(FlexReport report, Breaks breaks,
          double topParentHeight, double offset,
          double parentTopBound, double parentBottomBound)
        {
            base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);

            GraphicsHolder gdi = report.MeasureGraphics;

            using (C1RichText rt = new C1RichText())
            {
                rt.SetRtf(RenderObject.Rtf);
                rt.DetectUrls = RenderObject.DetectUrls;

                int firstCharIndex = RenderFragment.FirstCharIndex;

                // Running total of the measured chunk heights, so each break lies below all
                // earlier chunks.
                double heightMeasuredTw = 0;
                while (true)
                {
                    Rect availableRect = new Rect(0, 0, Unit.Convert(ClientWidth, UnitTypeEnum.Twips, UnitTypeEnum.Twips), double.PositiveInfinity);
                    var mi = rt.DrawOrMeasure(gdi.Graphics, gdi.Graphics, availableRect, firstCharIndex, -1, true);

                    if (mi.AllCharsFitted)
                        return;

                    // Without this check, zero fitted characters would leave firstCharIndex
                    // unchanged and the loop would not end.
                    if (mi.FittedCharsCount <= 0)
                        return;

                    heightMeasuredTw += mi.BoundsRectTw.Height;
                    firstCharIndex += mi.FittedCharsCount;

                    double nextBreakPosition = Unit.Convert(heightMeasuredTw, UnitTypeEnum.Twips, UnitTypeEnum.Twips);
                    // Example: offset 500, TopOffset 20 and chunks of 1000 and 800 give breaks at
                    // 1520 and then 2320.
                    double nextHor = offset + TopOffset + nextBreakPosition;
                    if (FC.L(nextHor, parentBottomBound))
                        breaks.Add(nextHor, BreakType.Column, true);
                }
            }
        }

        #region Properties
        /// <summary>
        /// Typed views over the base members; the casts throw InvalidCastException if another
        /// render object or fragment type is stored.
        /// </summary>
        public new RenderRtf RenderObject
        {
            get { return (RenderRtf)base.RenderObject; }
            set { base.RenderObject = value; }
        }
        public new RenderRtfFragment RenderFragment
        {
            get { return (RenderRtfFragment)base.RenderFragment; }
            set { base.RenderFragment = value; }
        }

        /// <summary>
        /// When set, both split methods treat the RTF as one picture instead of cutting the text.
        /// </summary>
        public bool VSplitAsImage
        {
            get { return GetFlag(c_flgVSplitAsImage); }
            set { SetFlag(c_flgVSplitAsImage, value); }
        }

        public int MinOrphanLines;
        #endregion
    }
}
