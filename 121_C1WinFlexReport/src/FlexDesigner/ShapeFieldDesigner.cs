/*
 * Gives a shape field its designer behaviour. It copies shape background, shape and line settings
 * from another shape field and describes itself by shape type. It never counts as data-bound. It
 * draws its shape within the content bounds using the line's colour, width and style.
 */
using C1.Win.Document;
using C1.Win.Document.Util;

using Strings = C1.Win.FlexReport.FlexDesigner.Strings;

namespace C1.Win.FlexReport.FlexDesigner
{
    internal class ShapeFieldDesigner : FieldBaseDesigner
    {
        public ShapeFieldDesigner(C1FlexReportDesigner owner, ShapeField field)
            : base(owner, field)
        {
        }

        public new ShapeField Field
        {
            get { return (ShapeField)base.Field; }
        }

        public override void CopyStyleFrom(FieldBase source)
        {
            base.CopyStyleFrom(source);
            ShapeField srcShapeField = source as ShapeField;
            if (srcShapeField != null)
            {
                Field.ShapeBackground.AssignFrom(srcShapeField.ShapeBackground);
                Field.Shape.AssignFrom(srcShapeField.Shape);
                Field.Line.AssignFrom(srcShapeField.Line);
            }
        }
        public override string Description
        {
            get { return string.Format(Strings.FieldDesigners.ShapeField.DescriptionFmt, Field.ShapeType); }
        }
        public override bool IsDataBound
        {
            get { return false; }
        }

        protected override void DrawContent(Util.C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            // A field without a shape draws nothing; the line width is converted to pixel units
            // before being handed to Shape.Draw.
            if (Field.Shape != null)
            {
                Line ln = Field.Line;
                Field.Shape.Draw(graphics, vdp.ContentBoundsPx, ln.Color, Unit.Convert(ln.Width, UnitTypeEnum.Pixel, 96), ln.Style, Field.ShapeBackground);
            }
        }
    }
}
