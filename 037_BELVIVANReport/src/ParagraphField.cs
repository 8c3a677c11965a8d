/*
 * Renders a report field whose body is an ordered list of paragraph items, all shown as runs
 * inside one RenderParagraph. Field-level fore color and font changes are pushed down to each
 * ParagraphText child, whose cached style is then reset. The render lifecycle calls (BeforeRender,
 * AfterRender, ResetState) run the base first and then each item in order. InternalBuildBrick
 * creates the render node and fragment and asks each item for its paragraph object.
 * InternalRefreshBrick later updates those objects by position. The auto-size queries feed every
 * item's text into the report's shared text layout.
 */
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using BELVIVAN.Report.Rendering;
using System.ComponentModel;
using System.Windows.Media;

namespace BELVIVAN.Report
{
    public class ParagraphField : TextFieldBase
    {
        /// <summary>
        /// Items added through this collection get their Owner set to this field, and removal or
        /// clearing sets it back to null.
        /// </summary>
        private ParagraphItemCollection _content;

        /// <summary>
        /// One static table serves every ParagraphField, since it holds only the property
        /// registrations and no per-instance data.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : PropsTable<ParagraphField>
        {
            private const string c_Content = "Content";

            public PropsTable()
            {
                // Content is written only when it has items, so an empty field serializes without
                // the entry; reading fills the collection created in the constructor.
                RegisterProp(c_Content,
                    (w, o) => { if (o._content.Count > 0) w.WriteCollection(c_Content, o._content); },
                    (r, o) => r.ReadCollection(o._content));
            }
        }

        public ParagraphField()
        {
            _content = new ParagraphItemCollection(this);
        }
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        /// <summary>
        /// Only ParagraphText children take the color; each one's style is reset so its cached
        /// style is rebuilt with the new color on the next build or refresh.
        /// </summary>
        internal override void SetForeColor(Color value)
        {
            foreach (ParagraphItem pi in Content)
            {
                ParagraphText pt = pi as ParagraphText;
                if (pt != null)
                {
                    pt.SetForeColor(value);
                    pt.ResetStyle();
                }
            }
            base.SetForeColor(value);
        }
        /// <summary>
        /// Resets each text item's own font and cached style before the base reacts, so the next
        /// render rebuilds those styles.
        /// </summary>
        internal override void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (ParagraphItem pi in Content)
            {
                ParagraphText pt = pi as ParagraphText;
                if (pt != null)
                {
                    pt.Font.Reset();
                    pt.ResetStyle();
                }
            }
            base.FontChanged(sender, e);
        }
        internal override void BeforeRender()
        {
            base.BeforeRender();
            foreach (ParagraphItem item in Content)
            {
                item.BeforeRender();
            }
        }
        internal override void AfterRender()
        {
            base.AfterRender();
            foreach (ParagraphItem item in Content)
            {
                item.AfterRender();
            }
        }

        internal override void ResetState()
        {
            base.ResetState();
            // Each item's evaluated state is cleared after the field's own, so the next render
            // starts without values left from the previous run.
            foreach (ParagraphItem item in _content)
            {
                item.ResetState();
            }
        }

        protected internal override ReportObject CreateSame()
        {
            return new ParagraphField();
        }

        /// <summary>
        /// Builds the cached field style from the base key plus the horizontal and vertical
        /// alignment derived from Align; callers run it only when the cache is empty.
        /// </summary>
        private void InitStyle()
        {
            TextStyleKeyBase sk = new TextStyleKeyBase();
            BuildStyleKey(sk);

            Utils.FieldAlignEnumToDocAlign(Align, null, out sk.HorzAlign, out sk.VertAlign);

            m_StyleCache.BuildStyle(sk);
        }

        // prepares the CTL object
        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            TextBrick fldBrick = new TextBrick(this);

            RenderParagraph renderNode = new RenderParagraph();
            RenderParagraphFragment fragment = new RenderParagraphFragment(renderNode);
            fldBrick.RenderObject = renderNode;
            fldBrick.RenderFragment = fragment;
            // The node joins the sub-section's render tree and the fragment joins its fragment
            // tree at the same time, so the two trees stay in step.
            subSectionBrick.RenderObject.ChildObjects.Add(renderNode);
            subSectionBrick.RenderFragment.ChildFragments.Add(fragment);

            fldBrick.SplitHorzBehavior = SplitHorzBehavior;
            fldBrick.SplitVertBehavior = SplitVertBehavior;
            fldBrick.SetHSplitAsImage(Align, m_WidthAutoCalculated, WritingMode);
            fldBrick.SetVSplitAsImage(Align, m_HeightAutoCalculated, WritingMode);

            if (m_StyleCache.Style == null)
                InitStyle();

            // The paragraph node inherits from the cached field style, while each run parents its
            // own style on the item's cache.
            renderNode.Style.Parents = m_StyleCache.Style;

            // Adds one render object per item in Content order; InternalRefreshBrick relies on
            // this order matching its indexes.
            foreach (ParagraphItem pi in Content)
            {
                RenderParagraphObject rpo = pi.BuildParagraphObject(fragment);
                renderNode.Content.Add(rpo);
            }

            fldBrick.Bounds = m_RenderBounds;

            return fldBrick;
        }

        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            // The style is rebuilt and reattached only if it was reset since the brick was built;
            // otherwise the existing parent link stays valid.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }

            RenderParagraph renderPara = (RenderParagraph)brick.RenderObject;
            // Content must still have the same count and order as when the brick was built, or the
            // index into renderPara.Content no longer matches.
            for (int i = 0; i < Content.Count; i++)
            {
                Content[i].RefreshParagraphObject(renderPara.Content[i]);
            }
        }

        /// <summary>
        /// A dimension that is passed in is a fixed constraint and is returned unchanged; a null
        /// one is measured. For example, width 2 and height null sets MaxWidth to 2 inches in
        /// pixels, leaves MaxHeight open, and returns autoWidth 2 with the measured height.
        /// </summary>
        private void GetAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
        {
            // If no content - empty cell with only borders, so size can be 0
            if (Content.Count <= 0)
            {
                // With no items, a measured dimension comes out as 0.
                autoWidth = width.HasValue ? width.Value : 0;
                autoHeight = height.HasValue ? height.Value : 0;
                return;
            }

            IC1TextMeasurementContext context = ParentReport.MeasureContext;
            C1TextLayout layout = context.TextLayout;
            // The layout belongs to the report's measurement context and is reused, so it is
            // cleared before each measurement.
            layout.Clear();

            layout.MaxWidth = width.HasValue ? context.ToPixelsX(width.Value, UnitTypeEnum.Inch) : (double?)null;
            layout.MaxHeight = height.HasValue ? context.ToPixelsY(height.Value, UnitTypeEnum.Inch) : (double?)null;

            layout.GdiCompatible = false;
            layout.WordWrap = WordWrap;
            layout.RightToLeft = ActualRightToLeft;
            layout.NewParagraph = true;
            layout.JustifyLastLine = false;
            layout.LinesAlign = Document.AlignVertEnum.Near;
            // LineSpacing is a percentage, so 150 gives a layout factor of 1.5.
            layout.LineSpacing = LineSpacing / 100.0;
            layout.TextAlign = Document.AlignHorzEnum.Near;
            layout.TextAngle = TextAngle;
            layout.TextIndent = 0;
            layout.WritingMode = WritingMode;

            foreach (ParagraphItem pi in Content)
            {
                string text = pi.GetText();
                // A null text is measured as empty, so the item still adds its format to the
                // layout.
                if(text == null)
                    text = string.Empty;
                layout.AddText(text, pi.GetTextFormat());
            }

            layout.MeasureAutoSize();

            // Measured pixel sizes are converted back to inches, the unit used for the
            // constraints.
            autoWidth = width.HasValue ? width.Value : context.FromPixelsX(layout.Width, UnitTypeEnum.Inch);
            autoHeight = height.HasValue ? height.Value : context.FromPixelsY(layout.Height, UnitTypeEnum.Inch);
        }

        internal override double GetContentAutoHeight(double width)
        {
            double autoWidth, autoHeight;

            GetAutoSize(width, null, out autoWidth, out autoHeight);

            return autoHeight;
        }

        internal override double GetContentAutoWidth(double height)
        {
            double autoWidth, autoHeight;

            GetAutoSize(null, height, out autoWidth, out autoHeight);

            return autoWidth;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            GetAutoSize(null, null, out autoWidth, out autoHeight);
        }

        [Browsable(false)]
        public ParagraphItemCollection Content
        {
            get { return _content; }
        }

        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            ParagraphField tobj = source as ParagraphField;
            if (tobj != null)
            {
                // Content is copied only when the source is also a ParagraphField; otherwise only
                // the base properties are assigned.
                _content.AssignFrom(tobj._content);
            }
        }
    }
}
