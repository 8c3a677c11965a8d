using System.Drawing;
using C1.Win.C1Document.Util;
using C1.Win.Interop;
using C1.Win.CalviNix;
using C1.Win.C1Document;

namespace C1.Win.FlexReport.FlexDesigner
{
	/// <summary>
	/// Specialization of FieldDesigner designed for use with ShapeField fields (see ShapeField).
	/// </summary>
	internal class ShapeFieldDesigner : FieldBaseDesigner
	{
		/// <summary>
		/// Provides a specialization of FieldDesigner for use with ShapeField fields.
		/// </summary>
		public ShapeFieldDesigner(C1FlexReportDesigner owner, ShapeField field)
			: base(owner, field)
		{
		}

		/// <summary>
		/// Gets the ShapeField that this ShapeFieldDesigner encapsulates.
		/// </summary>
		public ShapeField Field
		{
			get
			{
				return (ShapeField)base.Field;
			}
		}
		#region Overridable methods - public section

		/// <summary>
		/// Copies the style information from the specified source into this field.
		/// </summary>
		/// <param name="source">The source FieldBase from which to copy the style information.</param>
		public override void CopyStyleFrom(FieldBase source)
		{
			base.CopyStyleFrom(source);
			// Shape, background and line are copied only from another shape field; other sources
			// give the base style only.
			ShapeField sourceField = source as ShapeField;
			if (sourceField == null)
			{
				return;
			}

			// AssignFrom copies values into the existing objects, so the two fields do not end up
			// sharing them.
			Field.ShapeBackground.AssignFrom(sourceField.ShapeBackground);
			Field.Shape.AssignFrom(sourceField.Shape);
			Field.Line.AssignFrom(sourceField.Line);
		}

		/// <summary>
		/// Gets a description of this field.
		/// </summary>
		public override string Description
		{
			get
			{
				return string.Format(Strings.FieldDesigners.ShapeField.DescriptionFmt, Field.ShapeType);
			}
		}
		public override bool IsDataBound
		{
			get
			{
				// Shape fields are never bound to data
				return false;
			}
		}
		#endregion

		#region Overridable methods for containing fields
		/// <summary>
		/// When FlexReport needs to draw the content of the RenderingField, it ends up here.
		/// Overriding this function in a subclass will allow the subclass to draw the
		/// contents of the field to the supplied graphics.
		/// This function should use the supplied Graphics instance.
		/// </summary>
		/// <param name="graphics">The Graphics object into which to draw.</param>
		/// <param name="vdp">The drawing parameters, including the content bounds in pixels.</param>
		protected override void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			// With no Shape nothing is drawn, including the background.
			if (Field.Shape != null)
			{
				Line line = Field.Line;
				// The line width is converted from twips to pixels at 96 DPI; 15 twips becomes 1
				// pixel.
				Field.Shape.Draw(graphics, vdp.ContentBoundsPx, line.Color, Unit.Convert(line.Width, UnitTypeEnum.Twip, 96.0),
					line.Style, Field.ShapeBackground);
			}
		}
		#endregion
	}
}
