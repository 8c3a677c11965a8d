/*
 * Serves as the base for image-type Crystal objects. It creates an ImageField, applies the shared
 * geometry and visibility, and sets stretch scaling. The picture and blob converters call it
 * first, then add their image source.
 */
using C1.Win.FlexReport;
using C1.Win.Interop;
using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
    internal class GraphicObjectConverter : ReportObjectConverter
    {
        internal GraphicObjectConverter(ImportContext context, ISCRReportObject crObject) : base(context, crObject) {}

        public override FieldBase CreateField()
        {
            return new ImageField();
        }

        public override void ImportReportObject(SubSection flexSubSection, FieldBase flexField)
        {
            base.ImportReportObject(flexSubSection, flexField);

            ImageField flexGraphic = flexField as ImageField;

            // Stretch makes the image fill the bounds copied from the Crystal object.
            flexGraphic.PictureScale = PictureScaleEnum.Stretch;
        }

    }
}
