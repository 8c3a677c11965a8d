/*
 * Lets the designer edit and draw a plain text field. The formatting getters and setters act
 * directly on the field's font, color and alignment, and the in-place editor reads and writes Text
 * as a string. DrawContent renders either the raw expression or the formatted value, clipped to
 * the content bounds computed by the base class.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Document;
using C1.Win.C1Document.Info;
using C1.Win.C1Document.Util;
using C1.Win.Interop;
using DXR=C1.Win.C1Document.Util.DXRendererRect;
using DXRC=C1.Win.C1Document.Util.DXRendererRectCollection;
using SD=System.Drawing;

namespace C1.Win.FlexReport.FlexDesigner
{
	internal class TextFieldDesigner : FieldBaseDesigner
	{
		public TextFieldDesigner(C1FlexReportDesigner owner, TextField field): base(owner, field)
		{
		}

		public TextField Field
		{
			get { return (TextField)base.Field; }
		}

		public override C1.Win.CalviNix.ContextActionCollection GetContextActions()
		{
			C1.Win.CalviNix.ContextActionCollection col = new C1.Win.CalviNix.ContextActionCollection();

			// Only one action is offered: editing the Text property as an expression.
			C1.Win.CalviNix.CalviNix cmdEditExpression = MakeEditExpressionAction(Field, "Text");
			col.Commands.Add(cmdEditExpression);

			return col;
		}

		public override void CopyStyleFrom(FieldBase source)
		{
			// The base style is copied first; the type tests then run in this order and each
			// branch returns, so a source matching an earlier test never reaches a later one. Only
			// the TextFieldBase branch copies TextFitMode, and the RtfField branch copies just
			// alignment, font and color.
			base.CopyStyleFrom(source);
			if (source is Field)
			{
				Field f = (Field)source;
				Field.Align = f.Align;
				Field.Font = f.Font;
				Field.ForeColor = f.ForeColor;
				Field.TextAngle = f.TextAngle;
				Field.WordWrap = f.WordWrap;
				Field.WritingMode = f.WritingMode;
				Field.LineSpacing = f.LineSpacing;
				return;
			}
			if (source is TextFieldBase)
			{
				TextFieldBase f = (TextFieldBase)source;
				Field.Align = f.Align;
				Field.Font = f.Font;
				Field.ForeColor = f.ForeColor;
				Field.TextAngle = f.TextAngle;
				Field.WordWrap = f.WordWrap;
				Field.WritingMode = f.WritingMode;
				Field.LineSpacing = f.LineSpacing;
				Field.TextFitMode = f.TextFitMode;
				return;
			}
			if (source is RtfField)
			{
				RtfField f = (RtfField)source;
				Field.Align = f.Align;
				Field.Font = f.Font;
				Field.ForeColor = f.ForeColor;
				return;
			}
		}

		public override string Description
		{
			get
			{
				return GetDataboundDesc();
			}
		}

		public override bool IsDataBound
		{
			get
			{
				// A field counts as data bound when its Text holds an expression rather than a
				// literal value.
				return Field.Text.IsExpression;
			}
		}

		public override ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
		{
			// For a literal, Text is the value only if it is a string; any other value type yields
			// null.
			return new ScriptEditorExpressionInfo()
			{
				PropertyName = "Text",
				Text = Field.Text.IsExpression ? Field.Text.Expression : Field.Text.Value as string,
				IsExpression = Field.Text.IsExpression
			};
		}

		public override bool SupportsInPlaceTextEditing
		{
			get { return true; }
		}

		public override void SetupInPlaceTextEditor(FieldEditor editor)
		{
			SetupInPlaceTextEditor(editor, Field.Font, Field.ForeColor);
		}

		public override string InPlaceText
		{
			get { return (string)Field.Text; }
			set { Field.Text = (ScriptObjectValue)value; }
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
			// With absolute false the size is an offset: a 10 point font with size 2 becomes 12,
			// and size -2 makes it 8.
			if (absolute)
				Field.Font.Size = size;
			else
				Field.Font.Size += size;
		}

		public override void SetFontStyle(bool? bold, bool? italic, bool? underline)
		{
			// A null argument leaves that style unchanged, so callers can set one style without
			// touching the others.
			if (bold != null)
				Field.Font.Bold = (bool)bold;
			if (italic != null)
				Field.Font.Italic = (bool)italic;
			if (underline != null)
				Field.Font.Underline = (bool)underline;
		}

		public override void SetForeColor(SD.Color foreColor)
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

		public override SD.Color? GetForeColor()
		{
			return Field.ForeColor;
		}

		public override DesignerUtil.TextAlignHorz? GetTextAlignHorz()
		{
			return DesignerUtil.GetHorzAlign(Field.Align);
		}

		protected override void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			var sov = Field.Text;
			// Nothing is drawn when the text value would not be serialized.
			if (!sov.ShouldSerialize()) return;

			string text;
			object val;
			// Expressions are shown as their source text; literal values are formatted with the
			// field's Format and the report's culture.
			if (sov.IsExpression)
			{
				text = sov.Expression;
				val = text;
			}
			else
			{
				val = sov.Value;
				text = Utils.FormatValueC1Report(Field.Format, Field.ParentReport.ActualCulture, val);
			}

			// An empty or null result leaves the field blank apart from its background and border.
			if (string.IsNullOrEmpty(text))
				return;

			// The layout object comes from the graphics and is reset by BuildTextLayout before
			// this field's text is added.
			C1TextLayout tl = graphics.TextLayout;
			BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height,
				Field.Align, val, Field.WritingMode, Field.ActualRightToLeft, Field.WordWrap, Field.LineSpacing, Field.TextAngle);
			tl.TextFitMode = Field.TextFitMode;
			tl.AddText(text, GetTextFormat(Field.Font, Field.ForeColor));

			// Clipping to the content bounds keeps overflowing text inside the padding.
			using (graphics.SetClip(vdp.ContentBoundsPx))
			{
				tl.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
			}
		}
	}
}
