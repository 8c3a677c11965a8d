/*
 * Band places one ModelSubSection in the designer's vertical stack of bands. Its body height is
 * zero while collapsed and is scaled by zoom, with a caption strip added on top. Bands whose
 * subsections share a SubSection.Owner form one section. The helpers find the section's first band
 * in designer.Bands and sum the body heights of the bands before this one to get its offset.
 * DrawBackground paints the band white and then lets the owner's designer and the subsection's
 * designer draw over it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using C1.Win.FlexReport;
using C1.Win.FlexReport.Design;
using C1.Win.FlexReport.Extenders;
using C1.Win.FlexReport.FlexObjectModel;
using C1.Win.FlexReport.FlexObjectDesigners;
using C1.Win.FlexReport.Resources;

using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.FlexChart;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexObjectDesigners.Chart;

namespace C1.Win.FlexReport.FlexDesigner
{
    internal class Band
    {
        public BBId Id
        {
            get;
            private set;
        }
        ModelSubSection _subSection;
        public ModelSubSection SubSection { get { return _subSection; } }

        TopCaption _caption;
        bool _collapsed;
        public bool Collapsed
        {
            get { return _collapsed; }
            set { _collapsed = value; }
        }
        public float BodyHeight
        {
            get { return _collapsed ? 0 : _subSection.Height; }
        }
        /// <summary>
        /// Only the body is zoomed and the caption is added unscaled: body 100, zoom 1.5 and a
        /// visible caption of 18 give 168.
        /// </summary>
        public float GetTotalHeight(float zoomFactor)
        {
            return BodyHeight * zoomFactor + CaptionHeight;
        }

        public float CaptionHeight
        {
            // A caption that is not Visible takes no height.
            get { return Caption.Visibility != ReportVisibility.Visible ? 0 : Caption.Height; }
        }
        public TopCaption Caption
        {
            get { return _caption; }
        }

        public Band (C1FlexReportDesigner owner, ModelSubSection subSection)
        {
            Id = BBId.NewBandId();
            _subSection = subSection;
            _caption = new TopCaption() { Height = 18 };
        }

        List<Brick> _bricks = new List<Brick>();
        public List<Brick> Bricks
        {
            get { return _bricks; }
        }

        public IEnumerable<Band> GetBandsInSection(C1FlexReportDesigner designer)
        {
            return designer.Bands.Where (band_ => band_.SubSection.Owner == this.SubSection.Owner);
        }
        public Band GetSectionBand (C1FlexReportDesigner designer)
        {
            return designer.Bands[GetSectionBandIdx(designer)];
        }
        public int GetSectionBandIdx(C1FlexReportDesigner designer)
        {
            // Returns the first band with the same owner, or -1 if none, in which case
            // GetSectionBand's indexer throws.
            return designer.Bands.FindIndex(band_ => band_.SubSection.Owner == this.SubSection.Owner);
        }

        public bool IsSameSection(Band other)
        {
            return SubSection.Owner == other.SubSection.Owner;
        }
        public bool IsSectionHeader
        {
            get { return SubSection.SubSection.Index == 0; }
        }

        public float GetOffsetInSection(C1FlexReportDesigner designer)
        {
            int sectionBandIdx = GetSectionBandIdx(designer);
            List<Band> bands = designer.Bands;

            float ret = 0;
            // Requires this band to sit in designer.Bands at or after its section's first band.
            // Body heights of earlier bands add up unscaled: bodies 50 and 30 before it give 80,
            // and collapsed bands add 0.
            for (int idx = sectionBandIdx; bands [idx] != this; ++idx)
            {
                ret += bands[idx].BodyHeight;
            }

            return ret;
        }

        public void DrawBackground (DeviceContext dc, IRenderResourcesProvider irrp)
        {
            irrp.SolidBrush.SetColor(ColorF.White);

            float width = _subSection.Owner.Width;
            RectF fillRect = new RectF(width, BodyHeight);
            dc.FillRectangle(fillRect, irrp.SolidBrush);

            // Index 0 is the section's header subsection, so the section-wide designer paints once
            // per section, before the subsection's own drawing.
            if (_subSection.SubSection.Index == 0)
            {
                _subSection.Owner.Designer.Draw(dc, width, irrp);
            }

            _subSection.Designer.Draw(dc, width, irrp);
        }
}
}
