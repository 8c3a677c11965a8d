/*
 * Converts a Crystal Reports line object into a FlexReport shape field drawn as a forward-slanting
 * line, copying its color, thickness and line style after the shared base import.
 */
using System;
using CrystalDecisions.ReportAppServer.ReportDefModel;
using C1.Win.FlexReport;
using C1.Win.C1Document;

namespace C1.Win.OblaRex.Converters
{
	internal class LineObjectConverter : ReportObjectConverter
	{
		internal LineObjectConverter(ImportContext context, ISCRReportObject crObject)
			: base(context, crObject)
		{
		}

		public override FieldBase CreateField()
		{
			return new ShapeField();
		}

		public override void ImportReportObject(SubSection flexSubSection, FieldBase flexField)
		{
			base.ImportReportObject(flexSubSection, flexField);

			var crLine = CrObject as LineObject;
			var flexShape = flexField as ShapeField;

			// Fix Line Type
			flexShape.ShapeType = ShapeType.Line;
			var line = flexShape.Shape as LineShape;
			line.LineSlant = LineSlantEnum.Forward;

			flexShape.Line.Color = Utils.ConvertColorFromUint(((ISCRLineObject)crLine).LineColor);
			// A thickness of 0 is replaced by 5; any other value is copied unchanged.
			flexShape.Line.Width = ((ISCRLineObject)crLine).LineThickness == 0 ? 5 : ((ISCRLineObject)crLine).LineThickness;
			flexShape.Line.Style = Utils.ConvertLineStyle(((ISCRLineObject)crLine).LineStyle);
		}
	}
}
