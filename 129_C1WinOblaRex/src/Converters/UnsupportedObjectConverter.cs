/*
 * Produces a visible placeholder for Crystal objects that have no dedicated converter. After the
 * base geometry is applied, the text field shows the object kind and name, with a fixed background
 * color and a solid black border.
 */
using System;
using C1.Win.FlexReport;
using C1.Win.C1Document;
using C1.Win.Interop;
using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
    internal class UnsupportedObjectConverter : ReportObjectConverter
    {
        internal UnsupportedObjectConverter(ImportContext context, ISCRReportObject crObject)
            : base(context, crObject)
        {
        }

        public override FieldBase CreateField()
        {
            return new TextField();
        }

        public override void ImportReportObject(SubSection flexSubSection, FieldBase flexField)
        {
            base.ImportReportObject(flexSubSection, flexField);

            var flextext = flexField as TextField;

            // Writes the object's kind to the console.
            Console.WriteLine(CrObject.Kind);
            flextext.Align = Utils.ConvertAlignmentEnum(CrObject.Format.HorizontalAlignment);
            // Kind.ToString() gives the enum member name, so the text reads "Untranslated <kind>:
            // <object name>".
            flextext.Text = "Untranslated " + CrObject.Kind.ToString() + ": " + CrObject.Name;
            flextext.BackColor = C1Colors.FromRgb(0xad, 0xd8, 0xe6);
            flextext.Border.Style = DashStyle.Solid;
            flextext.Border.Color = C1Colors.Black;
        }
    }
}
