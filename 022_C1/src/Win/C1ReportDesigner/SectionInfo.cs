/*
 * Builds the designer's list of shown report sections in display order and gives each one a header
 * strip and a body rectangle in pixels. The rectangles start below the top ruler and right of the
 * side ruler. Update rebuilds everything from the owner's report in a fixed order: clear, add
 * sections, let the owner update its ruler positions, then compute rectangles that depend on those
 * ruler sizes. Each SectionInfo pairs a section with its group, if any, and holds the rectangles
 * the rulers and designer paint from.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.C1Report;

namespace C1.Win.C1ReportDesigner
{
    /// <summary>
    /// Hold information about a rendered section.
    /// </summary>
    internal class SectionInfo
    {
        private readonly Section _section;
        private readonly Group _group;
        private Rectangle _rcBody;  // within _panel
        private Rectangle _rcHeader;  // within _panel

        internal SectionInfo(Section s, Group g)
        {
            _section = s;
            _group = g;
        }

        internal SectionInfo(Section s)
        {
            _section = s;
        }

        /// <summary>
        /// Returns the section height less the vertical label spacing when columns run left then
        /// down and LabelSpacingY is positive. For example, a height of 1440 with LabelSpacingY 200
        /// gives 1240.
        /// </summary>
        public double GetHeightSansSpacing()
	    {
            double height = _section.Height;
            Layout lay = _section.ParentReport.Layout;

            if (lay.ColumnLayout == ColumnLayoutEnum.LeftThenDown && lay.LabelSpacingY > 0)
                height -= lay.LabelSpacingY;

            return height;
	    }

        internal void SetRcHeader(Rectangle rcHeader)
        {
            _rcHeader = rcHeader;
        }

        internal void SetRcBody(Rectangle rc)
        {
            _rcBody = rc;
        }

        public Section Section { get { return _section; } }
        public Group Group { get { return _group; } }
        public Rectangle RcBody { get { return _rcBody; } }
        public Rectangle RcHeader { get { return _rcHeader; } }

        /// <summary>
        /// For example, a group named Region grouped by Country gives "Region (Country)". A section
        /// with no group gives an empty string.
        /// </summary>
        public string GroupCaption
        {
            get
            {
                if (_group == null)
                    return string.Empty;

                // get caption
                string name = _group.Name;
                string groupBy = _group.GroupBy;
                return string.Format("{0} ({1})", name, groupBy);
            }
        }
    }


    /// <summary>
    /// Represents a collection of <see cref="SectionInfo"/> objects.
    /// </summary>
    internal class SectionInfoCollection : List<SectionInfo>
    {
        C1ReportDesigner _owner;
        internal SectionInfoCollection(C1ReportDesigner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// A missing report leaves the list empty and updates neither rulers nor rectangles. In
        /// label mode only the detail section is listed, and it skips the hidden-section check.
        /// </summary>
        public void Update()
        {
            Clear();
            C1.C1Report.C1Report rpt = _owner._report;
            if (rpt == null) return;
            SectionCollection secs = rpt.Sections;
            GroupCollection grp = rpt.Groups;

            if (_owner.IsLabelMode)
            {
                Add(new SectionInfo(secs[SectionTypeEnum.Detail]));
            }
            else
            {
                AddSection(secs[SectionTypeEnum.Header], null);
                AddSection(secs[SectionTypeEnum.PageHeader], null);

                // Group headers sit at section index 5 + 2i and footers at 6 + 2i. Headers are
                // added first group first and footers in reverse, so with two groups the order is
                // 5, 7, detail, 8, 6.
                for (int i = 0; i < grp.Count; i++)
                {
                    int si = 5 + 2 * i;
                    AddSection(secs[si], grp[i]);
                }

                AddSection(secs[SectionTypeEnum.Detail], null);

                for (int i = grp.Count - 1; i >= 0; i--)
                {
                    int si = 6 + 2 * i;
                    AddSection(secs[si], grp[i]);
                }

                AddSection(secs[SectionTypeEnum.PageFooter], null);
                AddSection(secs[SectionTypeEnum.Footer], null);
            }

            // Ruler positions are updated first because the rectangles computed next are offset by
            // CxRuler and CyRuler.
            _owner.UpdateRulerPositions();

            UpdateSectionRectangles(); 
        }

        /// <summary>
        /// Every section shares one width: the layout width, less the horizontal label spacing in
        /// label mode, converted to pixels and zoomed.
        /// </summary>
        private void UpdateSectionRectangles()
        {
            // get section widths
            C1.C1Report.C1Report rpt = _owner._report;
            double width = rpt.Layout.Width;
            if (_owner.IsLabelMode)
                width -= rpt.Layout.LabelSpacingX;

            // calculate section rectangle
            Rectangle rcSection = new Rectangle(0, 0, _owner.ToPixelsX(width), 0);
            rcSection.Width = _owner.ZoomValue(rcSection.Width);
            rcSection.Offset(_owner.CxRuler, _owner.CyRuler);

            // calculate header height
            int header = _owner.ToPixelsY(280.0);

            // initialize section rectangle heights
            foreach (SectionInfo i in this)
            {
                // Each header strip is ToPixelsY(280) pixels tall and not zoomed; the zoomed body
                // follows it, and each strip starts at the previous bottom. With CyRuler 20, a
                // 19-pixel header and a 100-pixel body, the header spans 20-39, the body 39-139,
                // and the next header starts at 139.
                rcSection.Y = rcSection.Bottom;
                rcSection.Height = header;
                i.SetRcHeader(rcSection);

                rcSection.Y = rcSection.Bottom;
                rcSection.Height = _owner.ToPixelsY(i.GetHeightSansSpacing());
                rcSection.Height = _owner.ZoomValue(rcSection.Height);
                i.SetRcBody((rcSection));
            }
        }

        /// <summary>
        /// Sections in the owner's hidden set are left out.
        /// </summary>
        private void AddSection(Section s, Group g)
        {
            if (_owner._hiddenSections.Contains(s.Type))
                return;

            Add(new SectionInfo(s, g));
        }
    }
}
