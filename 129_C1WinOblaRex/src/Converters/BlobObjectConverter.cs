/*
 * Imports a Crystal blob field object as a FlexReport image field. The graphic base first applies
 * geometry, visibility and stretch scaling, and then the field's Picture is set to an expression
 * string.
 */
using C1.Win.FlexReport;
using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
    internal class BlobObjectConverter : GraphicObjectConverter
    {
        internal BlobObjectConverter(ImportContext context, ISCRReportObject crObject) : base(context, crObject) {}

        public override void ImportReportObject(SubSection flexSubSection, FieldBase flexField)
        {
            base.ImportReportObject(flexSubSection, flexField);


            ISCRBlobFieldObject crBlobFieldObject = CrObject as ISCRBlobFieldObject;
            ImageField flexImageField = flexField as ImageField;
            
            // The expression comes from the import context, which resolves the blob's data source
            // name into a FlexReport expression.
            string exp = Context.GetExpression(crBlobFieldObject.DataSourceName);
            flexImageField.Picture = exp;
        }

    }
}
