using System.Drawing;
using C1.Win.CalviNix;
using C1.Win.C1Document;
using C1.Win.Interop;

namespace C1.Win.FlexReport.FlexDesigner
{
	/// <summary>
	/// Specialization of FieldDesigner designed for use with RtfField fields (see RtfField).
	/// </summary>
	internal class RtfFieldDesigner : FieldBaseDesigner
	{
		/// <summary>
		/// Provides a specialization of FieldDesigner for use with RtfField fields.
		/// </summary>
		public RtfFieldDesigner(C1FlexReportDesigner owner, RtfField field)
			: base(owner, field)
		{
		}

		/// <summary>
		/// Gets the RtfField that this RtfFieldDesigner encapsulates.
		/// </summary>
		public RtfField Field
		{
			get
			{
				return (RtfField)base.Field;
			}
		}

		#region Overridable methods - public section

		/// <summary>
		/// Provides a context action collection for this field.
		/// </summary>
		/// <returns>A ContextActionCollection.</returns>
		public override ContextActionCollection GetContextActions()
		{
			ContextActionCollection contextActions = new ContextActionCollection();
			CalviNix editAction = MakeEditExpressionAction(Field, "Text");
			contextActions.Commands.Add(editAction);
			return contextActions;
		}

		/// <summary>
		/// Copies the style information from the specified source into this field.
		/// </summary>
		/// <param name="source">The source FieldBase from which to copy the style information.</param>
		public override void CopyStyleFrom(FieldBase source)
		{
			base.CopyStyleFrom(source);
			// Font, colour and alignment are copied from any text-like source; each branch copies
			// the same three properties.
			if (source is Field)
			{
				Field fld = (Field) source;
				Field.Align = fld.Align;
				Field.Font = fld.Font;
				Field.ForeColor = fld.ForeColor;
			}
			else if (source is TextFieldBase)
			{
				TextFieldBase fld = (TextFieldBase) source;
				Field.Align = fld.Align;
				Field.Font = fld.Font;
				Field.ForeColor = fld.ForeColor;
			}
			else if (source is RtfField)
			{
				RtfField fld = (RtfField) source;
				Field.Align = fld.Align;
				Field.Font = fld.Font;
				Field.ForeColor = fld.ForeColor;
			}
		}

		/// <summary>
		/// Gets a description of this field.
		/// </summary>
		public override string Description
		{
			get
			{
				return string.Format(Strings.FieldDesigners.RtfField.DescriptionFmt, GetDataboundDesc());
			}
		}
		public override bool IsDataBound
		{
			get 
			{
				// Data bound means the Text property holds an expression rather than a literal.
				return Field.Text.IsExpression;
			}
		}

		public override ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
		{
			return new ScriptEditorExpressionInfo
			{
				PropertyName = "Text",
				Text = Field.Text.IsExpression ? Field.Text.Expression : Field.Text.Value,
				IsExpression = Field.Text.IsExpression
			};
		}

		public override bool SupportsInPlaceTextEditing
		{
			get
			{
				return true;
			}
		}

		public override void SetupInPlaceTextEditor(FieldEditor editor)
		{
			// A null font together with black is passed, which indicates that RTF text carries its
			// own formatting.
			SetupInPlaceTextEditor(editor, null, Color.Black);
		}

		public override string InPlaceText
		{
			get { return Field.Text; }
			set { Field.Text = value; }
		}
		public override bool CanSetTextStyles
		{
			get { return true; }
		}
		public override void SetFontName(string fontName)
		{
			Field.Font.Name = fontName;
		}
		public override void SetFontSize(float size, bool absolute)
		{
			// With absolute false the size is a delta; a 10pt font with size 2 becomes 12pt.
			if (absolute) Field.Font.Size = size;
			else Field.Font.Size += size;
		}
		public override void SetFontStyle(bool? bold, bool? italic, bool? underline)
		{
			if (bold != null) Field.Font.Bold = bold.Value;
			if (italic != null) Field.Font.Italic = italic.Value;
			if (underline != null) Field.Font.Underline = underline.Value;
		}
		public override void SetForeColor(Color foreColor)
		{
			Field.ForeColor = foreColor;
		}
		public override void SetTextAlign(FieldAlignEnum align, bool horizontal, bool vertical)
		{
			Field.Align = DesignerUtil.MergeFieldAlign(Field.Align, align, horizontal, vertical);
		}
		public override string GetFontName()
		{
			return Field.Font.Name;
		}

		public override float? GetFontSize()
		{
			return Field.Font.Size;
		}

		public override void GetFontStyle(out bool? bold, out bool? italic, out bool? underline)
		{
			bold = Field.Font.Bold;
			italic = Field.Font.Italic;
			underline = Field.Font.Underline;
		}

		public override Color? GetForeColor()
		{
			return Field.ForeColor;
		}

		public override DesignerUtil.TextAlignHorz? GetTextAlignHorz()
		{
			return DesignerUtil.GetHorzAlign(Field.Align);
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
			// Nothing is drawn when the text would not be serialised.
			if (!Field.Text.ShouldSerialize(null))
			{
				return;
			}

			using (graphics.SetClip(vdp.ContentBoundsPx))
			{
				// A measurement graphics is created for each draw and disposed afterwards; DrawRtf
				// uses it for layout.
				using (GraphicsHolder gh = C1FlexReport.CreateMeasurementGraphics())
				{
					if (Field.Text.IsExpression)
					{
						// For an expression the source text itself is rendered as RTF, since no
						// data is evaluated at design time.
						graphics.DrawRtf(gh.Graphics,
							RtfField.GetRichTextString(Field.Text.Expression, Field.Font.Font, Field.ForeColor, Field.Align),
							0, -1, vdp.ContentBoundsPx, Field.DetectUrls, Field.BackColor);
					}
					else
					{
						graphics.DrawRtf(gh.Graphics,
							RtfField.GetRichTextString(Field.Text.Value, Field.Font.Font, Field.ForeColor, Field.Align),
							0, -1, vdp.ContentBoundsPx, Field.DetectUrls, Field.BackColor);
					}
				}
			}
		}

		#endregion
	}
}
