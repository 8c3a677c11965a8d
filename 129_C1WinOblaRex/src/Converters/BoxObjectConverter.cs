/*
 * Converts a Crystal box into a FlexReport ShapeField. A box that starts and ends in the same
 * section becomes one shape: a rectangle, or a bordered shape with rounded corners. A box that
 * spans sections is imported as separate pieces. Each piece is chosen by comparing the subsection
 * being filled with the box's start and end section names, and draws only the edges that belong to
 * that section. Both paths apply the base geometry first and can add a drop-shadow shape to the
 * same subsection. Spanning boxes are also recorded in the context's CrossSectionObjects.
 */
using System;
using C1.Win.C1Document;
using C1.Win.FlexReport;
using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
    internal class BoxObjectConverter : ReportObjectConverter
    {
        internal BoxObjectConverter(ImportContext context, ISCRReportObject crObject) : base(context, crObject) { }

        /// <summary>
        /// Boxes always become shape fields; the field is filled in by ImportReportObject.
        /// </summary>
        public override FieldBase CreateField()
        {
            return new ShapeField();
        }

        public override void ImportReportObject(SubSection flexSubSection, FieldBase flexField)
        {
            var crBox = CrObject as BoxObject;

            // Differing start and end section names mark a box that spans sections, which needs a
            // piece per section instead of one shape.
            if (crBox.SectionName != crBox.EndSectionName)
            {
                ImportCrossSectionBox(flexSubSection, flexField);
            }
            else
            {
                ImportSingleSectionBox(flexSubSection, flexField);
            }
        }

        private void ImportSingleSectionBox(SubSection flexSubSection, FieldBase flexField)
        {
            base.ImportReportObject(flexSubSection, flexField);

            var crBox = CrObject as BoxObject;
            var flexBox = flexField as ShapeField;

            // Sets ZOrder to -1 so the box sorts below fields with a higher ZOrder.
            flexBox.ZOrder = -1;

            // fill color
            var bkColor = Utils.ConvertColorFromUint(crBox.FillColor);
            // Colors are compared as ARGB values, so a transparent Crystal fill leaves BackColor
            // at its default instead of setting it.
            if (bkColor.ToArgb() != System.Drawing.Color.Transparent.ToArgb())
            {
                flexBox.BackColor = bkColor;
            }

            // extend to bottom of section
            if (crBox.EnableExtendToBottomOfSection)
            {
                // With a Bottom anchor, the box can follow the section's bottom when the section
                // grows.
                flexBox.Anchor = AnchorEnum.Bottom;
            }

            // shadow
            var lineColor = Utils.ConvertColorFromUint(crBox.LineColor);

            // default line thickness, when zero
            var lineThickness = crBox.LineThickness == 0 ? 5 : crBox.LineThickness;
            
            var lineStyle = Utils.ConvertLineStyle(crBox.LineStyle);

            // If both corner sizes are zero, the box is a plain rectangle drawn with the shape's
            // Line, and the Border is switched off. Otherwise the Border draws the outline and
            // carries the corner radius.
            if (crBox.CornerEllipseHeight == 0 && crBox.CornerEllipseWidth == 0)
            {
                flexBox.ShapeType = ShapeType.Rect;
                flexBox.Border.Width = 0;
                flexBox.Border.Style = DashStyle.None;
                flexBox.Line.Color = lineColor;
                flexBox.Line.Width = lineThickness;
                flexBox.Line.Style = lineStyle;
            }
            else
            {
                flexBox.Border.Color  = lineColor;
                flexBox.Border.Width = lineThickness;
                flexBox.Border.Style = lineStyle;
                // Each radius is half of the corner ellipse size, capped by half the box size and
                // rounded down. Example: width 1440 with corner width 300 gives 150; height 200
                // with corner height 301 gives 100.
                flexBox.Border.CornerRadius = new CornerRadius(
                    Math.Floor(Math.Min(crBox.Width, crBox.CornerEllipseWidth) / 2d),
                    Math.Floor(Math.Min(crBox.Height, crBox.CornerEllipseHeight) / 2d)
                );
            }            

            // The shadow is created after all geometry and anchoring are set, because
            // CreateShadowField copies the box's final position, size and anchor.
            if (crBox.Border.HasDropShadow)
            {
                var shadow = CreateShadowField(flexField, lineColor);
                flexSubSection.Fields.Add(shadow);
            }
        }

        // CSDL-8771 - Support cross section boxes
        public void ImportCrossSectionBox(SubSection flexSubSection, FieldBase flexField)
        {
            base.ImportReportObject(flexSubSection, flexField);

            var crBox = CrObject as BoxObject;
            var flexBox = flexField as ShapeField;

            flexBox.ZOrder = -1;

            // fill color
            var bkColor = Utils.ConvertColorFromUint(crBox.FillColor);
            if (bkColor.ToArgb() != System.Drawing.Color.Transparent.ToArgb())
            {
                flexBox.BackColor = bkColor;
            }
            var lineColor = Utils.ConvertColorFromUint(crBox.LineColor);

            // default line thickness, when zero
            var lineThickness = crBox.LineThickness == 0 ? 5 : crBox.LineThickness;
            
            var lineStyle = Utils.ConvertLineStyle(crBox.LineStyle);

            // No shape outline is drawn; the visible edges come only from the per-side Border
            // lines set below.
            flexBox.ShapeType = ShapeType.None;

            // borders are separate line objects
            Line l = new Line(lineThickness, lineColor, lineStyle);
            // Left and right edges appear in every section the box crosses; top and bottom are
            // added only in the start and end sections.
            flexBox.Border.Left = l;
            flexBox.Border.Right = l;
            // In the start section, the piece runs from the box's top to the section's bottom.
            // Example: section height 1000 and box top 300 give height 700. It is anchored top and
            // bottom so it stretches with the section.
            if (crBox.SectionName == flexSubSection.Name)
            {
                /** 
                 *   - Start
                 *   |    
                 */
                flexBox.Border.Top = l;
                flexBox.Height = flexSubSection.Height - flexBox.Top;
                flexBox.Anchor = AnchorEnum.TopAndBottom;
            }
            else if (crBox.EndSectionName == flexSubSection.Name)
            {
                /** 
                 *   |    
                 *   - End
                 */
                flexBox.Border.Bottom = l;
                // In the end section, the piece starts at the section's top, and the Crystal
                // Bottom value serves directly as its height.
                flexBox.Top = 0;
                flexBox.Height = (float)crBox.Bottom; // relative to Section start
                flexBox.Anchor = crBox.EnableExtendToBottomOfSection ? AnchorEnum.Bottom : AnchorEnum.None;
            }
            else
            {
                /** 
                 *   |    
                 *   |    
                 */
                flexBox.Top = 0;
                // In a section between start and end, the piece fills the whole section height and
                // has only left and right edges.
                flexBox.Height = flexSubSection.Height;
                flexBox.Anchor = AnchorEnum.Bottom;
            }

            // shadow
            if (crBox.Border.HasDropShadow)
            {
                FieldBase shadow = CreateShadowField(flexField, lineColor);
                shadow.Name = shadow.Name + "_" + flexSubSection.Name;
                // The shadow pieces follow the box piece. The start piece is 30 shorter than the
                // box, and the end piece is 30 taller and starts at the section's top. Pieces that
                // do not close the box have their bottom border removed, so the shadow reads as
                // one continuous shape across sections.
                if (crBox.SectionName == flexSubSection.Name)
                {
                    /** 
                     *   - Start
                     *   |    
                     */
                    shadow.Height = flexBox.Height - 30;
                    shadow.Anchor = AnchorEnum.TopAndBottom;
                    shadow.Border.Bottom.Style = DashStyle.None;
                }
                else if (crBox.EndSectionName == flexSubSection.Name)
                {
                    /** 
                     *   |    
                     *   - End
                     */
                    shadow.Top = 0;
                    shadow.Height = flexBox.Height + 30;
                    shadow.Anchor = crBox.EnableExtendToBottomOfSection ? AnchorEnum.Bottom : AnchorEnum.None;
                }
                else
                {
                    /** 
                     *   |    
                     *   |    
                     */
                    shadow.Top = 0;
                    shadow.Height = flexSubSection.Height;
                    shadow.Anchor = AnchorEnum.Bottom;
                    shadow.Border.Bottom.Style = DashStyle.None;
                }
                flexSubSection.Fields.Add(shadow);
            }

            // The section name is appended so each piece of a spanning box has a distinct field
            // name.
            flexBox.Name = flexBox.Name + "_" + flexSubSection.Name;

            // The same Crystal box reaches this method once per section it spans, so the Contains
            // check keeps it in CrossSectionObjects only once.
            if (Context.CrossSectionObjects.Contains(crBox))
            {
                return;
            }

            Context.CrossSectionObjects.Add(crBox);
        }
    }
}
