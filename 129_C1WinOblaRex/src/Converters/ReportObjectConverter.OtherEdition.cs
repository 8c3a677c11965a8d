/*
 * Serves as the base for all Crystal-to-FlexReport object converters. A caller obtains a converter
 * from the factory, asks it for a new field with CreateField, and then calls ImportReportObject to
 * fill that field within a subsection. The base copies name, position, size and visibility, and it
 * offers a helper that builds drop-shadow shapes. Subclasses override both methods and call the
 * base import first.
 */
using System.Drawing;
using C1.Win.C1Document;
using C1.Win.FlexReport;
using C1.Win.Interop;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
    internal class ReportObjectConverter
    {
        internal ReportObjectConverter(ImportContext context, ISCRReportObject crObject)
        {
            this.Context = context;
            this.CrObject = crObject;
        }

        /// <summary>
        /// The base creates no field; each concrete converter overrides this to return its own
        /// field type.
        /// </summary>
        public virtual FieldBase CreateField()
        {
            return null;
        }

        public virtual void ImportReportObject(SubSection flexSubSection, FieldBase flexField)
        {
            // Position and size are copied without unit conversion. Visible is the inverse of the
            // Crystal object's SuppressObject flag.
            flexField.Name = CrObject.Name;

            flexField.Left = CrObject.Left;
            flexField.Top = CrObject.Top;
            flexField.Width = CrObject.Width;
            flexField.Height = CrObject.Height;

            flexField.Visible = !CrObject.SuppressObject;
        }

        protected FieldBase CreateShadowField(FieldBase fb, Color lineColor)
        {
            // The shadow is a shape of the same size and anchor, offset 80 right and 80 down. It
            // has ZOrder 0 and a semi-transparent gray fill (alpha 128).
            FieldBase shadow = new ShapeField()
            {
                Left = fb.Left + 80,
                Top = fb.Top + 80,
                Width = fb.Width,
                Height = fb.Height,
                Anchor = fb.Anchor,
                ZOrder = 0,
                BackColor = C1Colors.FromRgb(150, 150, 150, 128)
            };

            // The casts require fb to be a ShapeField. The corner radius is copied only when the
            // source shape's type is Rect.
            if (((ShapeField)fb).ShapeType == ShapeType.Rect)
            {
                shadow.Border.CornerRadius = ((ShapeField)fb).Border.CornerRadius;
            }

            return shadow;
        }

        protected Line CreateShadowLine(Color lineColor)
        {
            Line shadow = new Line(1.5, lineColor, DashStyle.Solid);
            return shadow;
        }

        protected ImportContext Context { get; }

        // Crystal object to import.
        protected ISCRReportObject CrObject { get; }
    }
}
