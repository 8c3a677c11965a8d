/*
 * Imports a Crystal picture object as an image field with a decoded image. It takes the bytes
 * stored in the report first and falls back to asking the print engine when a print job is open.
 * If no bytes are found or they cannot be decoded, the field keeps only its geometry and scaling.
 */
using System.IO;
using C1.Win.FlexReport;
using C1.Win.Interop;
using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
    internal class PictureObjectConverter : GraphicObjectConverter
    {
        internal PictureObjectConverter(ImportContext context, ISCRReportObject crObject)
            : base(context, crObject)
        {
        }

        public override void ImportReportObject(SubSection flexSubSection, FieldBase flexField)
        {
            base.ImportReportObject(flexSubSection, flexField);

            ISCRPictureObject crPictureObject = CrObject as ISCRPictureObject;
            ImageField flexPicture = flexField as ImageField;

            // pictureData is set to null if the image is not present in the rpt file.
            byte[] pictureData = null;
            // PictureData can be null when the image is not embedded; the null check keeps
            // pictureData null so the print-engine path below can run.
            if (crPictureObject.PictureData != null)
            {
                pictureData = crPictureObject.PictureData.ByteArray;
            }

            // try to get the picture data from the print engine.
            if (pictureData == null && Context.PrintJob > 0)
            {
                // This path runs only when there is no embedded data and the context holds a
                // positive print job handle. The element index locates the picture within its
                // section. Any failure is swallowed and leaves pictureData null.
                try
                {
                    short elemIndex = Utils.GetElementIndex(Context, crPictureObject);
                    pictureData = PrintEngine.GetPictureData(Context.PrintJob, (short)crPictureObject.SectionCode, elemIndex);
                }
                catch
                {
                }
            }

            // Decoding errors are swallowed, so unreadable bytes leave Picture unset rather than
            // stopping the import.
            if (pictureData != null)
            {
                try {
                    System.Drawing.Image img = System.Drawing.Image.FromStream(new MemoryStream(pictureData));
                    flexPicture.Picture = img;
                }
                catch
                {
                }
            }
        }
    }
}
