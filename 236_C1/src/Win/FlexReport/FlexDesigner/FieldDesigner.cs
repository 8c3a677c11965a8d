/*
 * Design-time behaviour for a report Field: context-menu commands, in-place text editing, the
 * style getters and setters used by formatting tools, and drawing of the field on the design
 * surface. DrawContent picks one drawing path per field, in the priority order subreport, shape,
 * barcode, picture, RTF, check box and then plain text, and private helpers do each kind of
 * drawing. All state lives on the wrapped Field, reached through the typed Field property, so
 * every setter here writes straight into the report definition.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Rendering;							// FC
using C1.Win.Interop;

namespace C1.Win.FlexReport.FlexDesigner
{
	internal class FieldDesigner : FieldBaseDesigner
	{
		public FieldDesigner(C1FlexReportDesigner owner, C1.Win.FlexReport.Field field)
			: base(owner, field)
		{
		}

		/// <summary>
		/// Hides the base property with a typed view; the cast holds because the constructor only
		/// accepts this Field type.
		/// </summary>
		public new C1.Win.FlexReport.Field Field
		{
			get { return (C1.Win.FlexReport.Field)base.Field; }
		}

		#region ** Context actions

		/// <summary>
		/// Returns null, meaning no actions, when the host or its subreport design service is
		/// missing. The expression editor command is always added. The link and go-to subreport
		/// commands are always listed, but they are wired and enabled only when the field already
		/// has a subreport.
		/// </summary>
		public override ContextActionCollection GetContextActions()
		{
			if (_owner.HostServices == null)
				return null;
			var ssvc = _owner.HostServices.GetSubreportDesignService();
			if (ssvc == null)
				return null;
			var coll = new ContextActionCollection();
			var editData = MakeEditExpressionAction(Field, "Text");	// Text and Calculated are updated as the "Text" property.
			coll.Commands.Add(editData);
			bool sr = (Field.Subreport != null);
			var linkSubrep = MakeLinkSubreportAction();
			var goToSubrep = MakeGoToSubreportAction();
			if (sr)
			{
				// The handlers read Field and Field.Subreport at click time, not when the menu is
				// built.
				linkSubrep.Click += (s, e) => ssvc.LinkSubreport(Field);
				goToSubrep.Click += (s, e) => ssvc.GoToSubreport(Field.Subreport);
			}
			else
				linkSubrep.Enabled = goToSubrep.Enabled = false;
			coll.Commands.Add(linkSubrep);
			coll.Commands.Add(goToSubrep);
			return coll;
		}
		#endregion ** Context actions

		#region Notable override Properties

		/// <summary>
		/// Uses the plain description format only when the runtime type is exactly Field; any
		/// derived field type gets the custom format, which also receives the type. Both formats
		/// include the Calculated flag.
		/// </summary>
		public override string Description
		{
			get
			{
				var ft = Field.GetType();
				if (ft == typeof(C1.Win.FlexReport.Field))
					return string.Format(Strings.FieldDesigners.Field.DescriptionFmt, Field.Calculated);
				else
					return string.Format(Strings.FieldDesigners.Field.CustomFieldDescriptionFmt, ft, Field.Calculated);
			}
		}

		public override ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
		{
			return new ScriptEditorExpressionInfo()
			{
				PropertyName = "Text",
				Text = Field.Text,
				IsExpression = Field.Calculated
			};
		}

		#endregion Notable override Properties

		#region ** In-place editor handling

		public override bool SupportsInPlaceTextEditing
		{
			get
			{
				return true;
			}
		}

		public override void SetupInPlaceTextEditor(FieldEditor editor)
		{
			SetupInPlaceTextEditor(editor, Field.Font, Field.ForeColor);
		}

		public override string InPlaceText
		{
			get { return Field.Text; }
			set { Field.Text = value; }
		}
		#endregion

		#region ** Field designer property overrides

		/// <summary>
		/// True for calculated fields, and for pictures whose PictureHolder type is Expression; a
		/// Picture that is not a PictureHolder counts as not bound.
		/// </summary>
		public override bool IsDataBound
		{
			get
			{
				if (Field.Calculated)
					return true;
				var pic = Field.Picture as PictureHolder;
				if (pic == null)
					return false;
				return pic.Type == PictureHolderType.Expression;
			}
		}

		#endregion

		#region ** Event handling

		/// <summary>
		/// Glyph strings that DrawContent picks from Field.CheckBox; DrawAsCheckBox draws them in
		/// the WingDings font.
		/// </summary>
		private const string CHKSTR_CHECKED = "\uF0FE";
		private const string CHKSTR_CROSSED = "\uF0FD";
		private const string CHKSTR_RADIOON = "\uF0A4";


		/// <summary>
		/// Passes the subreport even when it is null; GoToSubreport deals with that case.
		/// </summary>
		public override void DoDoubleClick()
		{
			GoToSubreport(Field.Subreport);
		}

		#endregion

		#region ** Property transferring

		/// <summary>
		/// Copies the base style first, then text styling from the first matching source type. A
		/// Field source also supplies PictureAlign, a TextFieldBase source supplies everything
		/// except PictureAlign, and an RtfField gives only alignment, font and fore color. Any
		/// other source gets the base copy alone.
		/// </summary>
		public override void CopyStyleFrom(FieldBase source)
		{
			base.CopyStyleFrom(source);
			if (source is C1.Win.FlexReport.Field)
			{
				var srcF = (C1.Win.FlexReport.Field)source;
				Field.Align = srcF.Align;
				Field.Font = srcF.Font;
				Field.ForeColor = srcF.ForeColor;
				Field.TextAngle = srcF.TextAngle;
				Field.WordWrap = srcF.WordWrap;
				Field.WritingMode = srcF.WritingMode;
				Field.PictureAlign = srcF.PictureAlign;
				Field.LineSpacing = srcF.LineSpacing;
			}
			else if (source is TextFieldBase)
			{
				var srcF = (TextFieldBase)source;
				Field.Align = srcF.Align;
				Field.Font = srcF.Font;
				Field.ForeColor = srcF.ForeColor;
				Field.TextAngle = srcF.TextAngle;
				Field.WordWrap = srcF.WordWrap;
				Field.WritingMode = srcF.WritingMode;
				Field.LineSpacing = srcF.LineSpacing;
			}
			else if (source is RtfField)
			{
				var srcF = (RtfField)source;
				Field.Align = srcF.Align;
				Field.Font = srcF.Font;
				Field.ForeColor = srcF.ForeColor;
			}
		}

		public override bool CanSetTextStyles
		{
			get { return true; }
		}

		public override void SetFontName(string fontName)
		{
			Field.Font.Name = fontName;
		}

		/// <summary>
		/// Relative mode adds to the current size, so +2 on a 10pt font gives 12 and a negative
		/// value shrinks it; no lower bound is applied here.
		/// </summary>
		public override void SetFontSize(float size, bool absolute)
		{
			if (absolute)
				Field.Font.Size = size;
			else
				Field.Font.Size += size;
		}

		/// <summary>
		/// A null argument leaves that style flag unchanged, so a caller can change one flag
		/// without touching the others.
		/// </summary>
		public override void SetFontStyle(bool? bold, bool? italic, bool? underline)
		{
			if (bold.HasValue)
				Field.Font.Bold = bold.Value;
			if (italic.HasValue)
				Field.Font.Italic = italic.Value;
			if (underline.HasValue)
				Field.Font.Underline = underline.Value;
		}

		public override void SetForeColor(Color foreColor)
		{
			Field.ForeColor = foreColor;
		}

		public override void SetTextAlign(FieldAlignEnum align, bool horizontal, bool vertical)
		{
			Field.Align = DesignerUtil.MergeFieldAlign(Field.Align, align, horizontal, vertical);
		}

		public override void SetSubreport(C1FlexReport subreport)
		{
			Field.Subreport = subreport;
		}

		public override string GetFontName()
		{
			return Field.Font.Name;
		}

		public override float? GetFontSize()
		{
			return Field.Font.Size;
		}

		/// <summary>
		/// The nullable outputs always receive the field's concrete values and are never null for
		/// this designer.
		/// </summary>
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

		public override C1FlexReport GetSubreport()
		{
			return Field.Subreport;
		}

		#endregion

		#region ** Drawing related

		/// <summary>
		/// Converts Field.Align into document horizontal and vertical alignment. It then sets up
		/// the layout inside the given pixel box with the field's writing mode, direction,
		/// wrapping, line spacing and angle.
		/// </summary>
		private void BuildTextLayout(C1.Win.C1Document.Util.IC1TextMeasurementContext tmc, C1.Win.C1Document.Util.C1TextLayout tl, double maxWidthPx, double maxHeightPx)
		{
			C1.Win.C1Document.AlignHorzEnum ah;
			C1.Win.C1Document.AlignVertEnum av;
			Utils.FieldAlignEnumToDocAlign(Field.Align, null, out ah, out av);
			BuildTextLayout(tmc, tl, maxWidthPx, maxHeightPx, ah, av, Field.WritingMode, Field.ActualRightToLeft, Field.WordWrap, Field.LineSpacing, Field.TextAngle);
		}

		private C1.Win.C1Document.Util.C1TextFormat GetTextFormat()
		{
			return GetTextFormat(Field.Font, Field.ForeColor);
		}

		private void DrawAsSubreport(C1.Win.C1Document.Util.C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			DrawSubreportContent(graphics, ref vdp, Field.Subreport, Field.Text, null);
		}

		private void DrawAsShape(C1.Win.C1Document.Util.C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			// pick a line with the width greater than zero
			var line = !FC.EQ(Field.Border.Left.ActualWidth, 0)
				? Field.Border.Left
				: !FC.EQ(Field.Border.Top.ActualWidth, 0)
				? Field.Border.Top
				: !FC.EQ(Field.Border.Right.ActualWidth, 0)
				? Field.Border.Right
				: Field.Border.Bottom;
			// Sides are checked left, top, right; bottom is the fallback even when its width is
			// zero. The chosen width is converted from document units to pixels at 96 DPI, and the
			// shape is drawn with the field background.
			Field.Shape.Draw(graphics, vdp.BoundsPx, line.Color, C1.Win.C1Document.Unit.Convert(line.Width, C1.Win.C1Document.UnitTypeEnum.Document, 96d), line.Style, Field.Background);
		}

		/// <summary>
		/// A calculated field's Text is an expression, not barcode data, so the sample text that
		/// BarCodeFieldDesigner.GetValidBarCodeText returns for the barcode type is drawn instead.
		/// </summary>
		private void DrawAsBarCode(C1.Win.C1Document.Util.C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			string bt;
			if (Field.Calculated)
				bt = BarCodeFieldDesigner.GetValidBarCodeText(Field.BarCode);
			else
				bt = Field.Text;
			DrawBarCodeContent(graphics, ref vdp, bt, Field.BarCode, Field.BarcodeOptions, Field.Font, Field.ForeColor, Field.PictureAlign, Field.ActualRightToLeft);
		}

		private void DrawAsImage(C1.Win.C1Document.Util.C1DXGraphics graphics, ref VisualDrawParams vdp, Image image, PictureHolder pictureHolder)
		{
			DrawImageContent(graphics, ref vdp, image, pictureHolder, Field.PictureScale, Field.PictureAlign, Field.ForeColor);
		}

		private void DrawAsRtf(C1.Win.C1Document.Util.C1DXGraphics graphics, ref VisualDrawParams vdp, string s)
		{
			using (graphics.SetClip(vdp.ContentBoundsPx))
			using (var gh = C1FlexReport.CreateMeasurementGraphics())
			{
				// Wraps the plain string in rich text using the field's font, color and alignment,
				// and draws it clipped to the content box. The measurement graphics is disposed
				// once drawing ends.
				graphics.DrawRtf(gh.Graphics, RtfField.GetRichTextString(s, Field.Font.Font, Field.ForeColor, Field.Align), 0, -1, vdp.ContentBoundsPx, true, Field.BackColor);
			}
		}

		private void DrawAsCheckBox(C1.Win.C1Document.Util.C1DXGraphics graphics, ref VisualDrawParams vdp, string s)
		{
			if (string.IsNullOrEmpty(s))
				return;
			// Keeps the field's size and color but swaps the font name, so the glyph string is
			// laid out in that font. An empty string drew nothing above.
			var tf = GetTextFormat();
			// CAUTION: use WingDings.
			tf.FontName = "WingDings";

			var tl = graphics.TextLayout;
			BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height);
			tl.AddText(s, tf);
			using (graphics.SetClip(vdp.ContentBoundsPx))
				tl.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
		}

		/// <summary>
		/// Draws nothing for a null or empty string; otherwise the string is laid out and drawn
		/// clipped to the content box.
		/// </summary>
		private void DrawAsText(C1.Win.C1Document.Util.C1DXGraphics graphics, ref VisualDrawParams vdp, string s)
		{
			if (string.IsNullOrEmpty(s))
				return;
			var tl = graphics.TextLayout;
			BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height);
			tl.AddText(s, GetTextFormat());
			using (graphics.SetClip(vdp.ContentBoundsPx))
			{
				tl.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
			}
		}

		/// <summary>
		/// A field with a shape type and no subreport starts from no flags instead of the base
		/// ones; any non-null Shape then adds IgnoreCornerRadius on either path.
		/// </summary>
		protected override VisualObjectDesigner.DrawFlags GetDrawingFlags()
		{
			VisualObjectDesigner.DrawFlags df;
			if (Field.Subreport == null && Field.ShapeType != C1.Win.C1Document.ShapeType.None)
				df = VisualObjectDesigner.DrawFlags.None;	// to draw fields as shapes
			else
				df = base.GetDrawingFlags();
			if (Field.Shape != null)
				df |= VisualObjectDesigner.DrawFlags.IgnoreCornerRadius;
			return df;
		}

		/// <summary>
		/// The first matching kind wins. A subreport hides shape, barcode and content; a shape
		/// hides barcode; a barcode hides picture and text.
		/// </summary>
		protected override void DrawContent(C1.Win.C1Document.Util.C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			if (Field.Subreport != null)
			{
				DrawAsSubreport(graphics, ref vdp);
				return;
			}

			if (Field.ShapeType != C1.Win.C1Document.ShapeType.None)
			{
				DrawAsShape(graphics, ref vdp);
				return;
			}

			if (Field.BarCode != C1.Win.C1Document.BarCodeEnum.None)
			{
				DrawAsBarCode(graphics, ref vdp);
				return;
			}

			Image image = null;
			var s = string.Empty;
			var picHolder = Field.Picture as PictureHolder;	// plain image
			if (picHolder != null)
				image = picHolder.Image;
			// The check box glyph replaces the text only when there is no image, so a check box
			// field never draws its own Text.
			if (image == null)
			{
				s = Field.Text;
				switch (Field.CheckBox)
				{
				case CheckBoxEnum.CheckBox:
					s = CHKSTR_CHECKED;
					break;
				case CheckBoxEnum.CrossBox:
					s = CHKSTR_CROSSED;
					break;
				case CheckBoxEnum.RadioButton:
					s = CHKSTR_RADIOON;
					break;
				}
			}
			bool disposeImage = false;
			// The field may replace the string or the image, and disposeImage tells whether the
			// returned image must be disposed here after drawing.
			Field.GetDesignerRenderContent(ref s, ref image, ref disposeImage);

			// A PictureHolder picture takes the image path even when it yields no image.
			if (image != null || picHolder != null)
			{
				DrawAsImage(graphics, ref vdp, image, picHolder);
				if (disposeImage)
					image.Dispose();
			}
			else if (Field.RTF)
			{
				DrawAsRtf(graphics, ref vdp, s);
			}
			else if (Field.CheckBox != CheckBoxEnum.None)
			{
				DrawAsCheckBox(graphics, ref vdp, s);
			}
			else
			{
				// Only non-calculated text is passed through Field.Format with the report culture;
				// calculated text is drawn as it is.
				if (!Field.Calculated)
					s = C1.Win.C1Document.Utils.FormatValueC1Report(Field.Format, Field.ParentReport.ActualCulture, s);
				DrawAsText(graphics, ref vdp, s);
			}
		}

		#endregion ** Drawing related
	}
}
