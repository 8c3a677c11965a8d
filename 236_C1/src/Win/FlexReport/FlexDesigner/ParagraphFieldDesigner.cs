/*
 * Adapts a ParagraphField for the report designer. It offers an Edit command, copies styles from
 * other field kinds, exposes the paragraph content as one editable string, reads and writes font,
 * color and alignment, and draws a preview. The text-style getters scan every ParagraphText item
 * in Field.Content and return null for a property when the items disagree; when Content is empty
 * they fall back to the field's own Font or ForeColor. DrawContent puts every ParagraphText run
 * into one shared text layout and shows expressions in braces instead of evaluating them.
 */
using System.Drawing;
using C1.Win.CalviNix;
using C1.Win.C1Document;
using C1.Win.Interop;
using System;
using System.Text;
using System.Linq;
using C1.Win.C1Document.Util;

namespace C1.Win.FlexReport.FlexDesigner
{
	/// <summary>
	/// Specialization of FieldDesigner designed for use with ParagraphField fields (see ParagraphField).
	/// </summary>
	internal class ParagraphFieldDesigner : FieldBaseDesigner
	{
		/// <summary>
		/// Provides a specialization of FieldDesigner for use with ParagraphField fields.
		/// </summary>
		public ParagraphFieldDesigner(C1FlexReportDesigner owner, ParagraphField field)
			: base(owner, field)
		{
		}

		/// <summary>
		/// Gets the ParagraphField that this ParagraphFieldDesigner encapsulates.
		/// </summary>
		public ParagraphField Field
		{
			get
			{
				return (ParagraphField)base.Field;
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
			CalviNix editAction = new CalviNix();
			editAction.Text = Strings.FieldDesigners.Common.Edit;
			// The Edit command is always enabled and simply hands off to the owner's
			// StartEditingField.
			editAction.Click += (s_, e_) => { _owner.StartEditingField(); };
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
			// Only the first matching branch runs. TextFitMode is copied only from a TextFieldBase
			// that is not a Field, and an RtfField that matches neither earlier test supplies just
			// alignment, font and color.
			if (source is Field)
			{
				Field fld = (Field) source;
				Field.Align = fld.Align;
				Field.Font = fld.Font;
				Field.ForeColor = fld.ForeColor;
				Field.TextAngle = fld.TextAngle;
				Field.WordWrap = fld.WordWrap;
				Field.WritingMode = fld.WritingMode;
				Field.LineSpacing = fld.LineSpacing;
			}
			else if (source is TextFieldBase)
			{
				TextFieldBase fld = (TextFieldBase) source;
				Field.Align = fld.Align;
				Field.Font = fld.Font;
				Field.ForeColor = fld.ForeColor;
				Field.TextAngle = fld.TextAngle;
				Field.WordWrap = fld.WordWrap;
				Field.WritingMode = fld.WritingMode;
				Field.LineSpacing = fld.LineSpacing;
				Field.TextFitMode = fld.TextFitMode;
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
				return Strings.FieldDesigners.ParagraphField.DescriptionFmt;
			}
		}
		public override bool IsDataBound
		{
			get 
			{
				// The field counts as data-bound as soon as any ParagraphText item holds an
				// expression; other item kinds are skipped.
				foreach (ParagraphItem pi in Field.Content)
				{
					ParagraphText pt = pi as ParagraphText;
					if (pt != null && pt.Text.IsExpression) 
					{
						return true;
					}
				}
				return false;
			}
		}

		public override ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
		{
			// Returns null, so this field kind supplies no expression information.
			return null;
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
			// The editor is set up with the field-level Font and ForeColor, not with the
			// formatting of individual items.
			SetupInPlaceTextEditor(editor, Field.Font, Field.ForeColor);
		}

		public override string InPlaceText
		{
			get 
			{
				// Concatenate all of the ParagraphText ; ignore others
				StringBuilder sb = new StringBuilder();
				// Only ParagraphText items contribute, in content order, so non-text items are
				// dropped from the edited string.
				Field.Content.Where(i_ => i_ is ParagraphText).ToList().ForEach(pi_ => sb.Append((string)((ParagraphText)pi_).Text));
				return sb.ToString();
			}
			set 
			{
				// Assigning replaces the whole content with a single ParagraphText, so the earlier
				// items, with their own fonts, colors and any non-text items, are removed.
				Field.Content.Clear();
				Field.Content.Add(new ParagraphText { Text = value });
			}
		}

		public override bool CanSetTextStyles
		{
			get { return true; }
		}

		public override void SetFontName(string fontName)
		{
			// Only the font name is supplied; the remaining SetFont arguments are left null.
			Field.SetFont(fontName, null, true, null, null, null, null, null);
		}
		public override void SetFontSize(float size, bool absolute)
		{
			// Only the size and the caller's absolute flag are passed; the style arguments stay
			// null.
			Field.SetFont(null, size, absolute, null, null, null, null, null);
		}
		public override void SetFontStyle(bool? bold, bool? italic, bool? underline)
		{
			Field.SetFont(null, null, true, bold, italic, underline, null, null);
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
			// An empty paragraph reports the field-level font name.
			if (Field.Content.Count <= 0)
			{
				return Field.Font.Name;
			}

			// Example: items in Arial, Arial, Tahoma return null at the third item, while Arial,
			// Arial returns "Arial". If Content has items but none is a ParagraphText, name stays
			// null and null is returned.
			string name = null;
			foreach (ParagraphItem pi in Field.Content)
			{
				ParagraphText pt = pi as ParagraphText;
				if (pt != null)
				{
					if (name == null)
					{
						name = pt.Font.Name;
					}
					else if (name != pt.Font.Name)
					{
						return null;
					}
				}
			}
			return name;
		}

		public override float? GetFontSize()
		{
			if (Field.Content.Count <= 0)
			{
				return Field.Font.Size;
			}

			// Same pattern as GetFontName: sizes 10 and 12 give null, meaning mixed sizes, and
			// null also results when no ParagraphText exists.
			float? size = null;
			foreach (ParagraphItem pi in Field.Content)
			{
				ParagraphText pt = pi as ParagraphText;
				if (pt != null)
				{
					if (size == null)
					{
						size = pt.Font.Size;
					}
					else if (size.Value != pt.Font.Size)
					{
						return null;
					}
				}
			}
			return size;
		}

		public override void GetFontStyle(out bool? bold, out bool? italic, out bool? underline)
		{
			if (Field.Content.Count <= 0)
			{
				bold = Field.Font.Bold;
				italic = Field.Font.Italic;
				underline = Field.Font.Underline;
				return;
			}

			// first marks whether a ParagraphText has been seen. Once a flag becomes null it stays
			// null for the rest of the loop because each comparison checks for null first.
			// Example: bold true, false, true ends as null.
			bool first = true;
			bold = italic = underline = null;
			foreach (ParagraphItem pi in Field.Content)
			{
				ParagraphText pt = pi as ParagraphText;
				if (pt != null)
				{
					if (first)
					{
						bold = pt.Font.Bold;
						italic = pt.Font.Italic;
						underline = pt.Font.Underline;
						first = false;
					}
					else
					{
						if (bold != null && bold.Value != pt.Font.Bold) { bold = null; }
						if (italic != null && italic.Value != pt.Font.Italic) { italic = null; }
						if (underline != null && underline.Value != pt.Font.Underline) { underline = null; }
					}
				}
			}
		}

		public override Color? GetForeColor()
		{
			if (Field.Content.Count <= 0)
			{
				return Field.ForeColor;
			}

			// Null means either mixed colors or no ParagraphText item at all.
			Color? fore = null;
			foreach (ParagraphItem pi in Field.Content)
			{
				ParagraphText pt = pi as ParagraphText;
				if (pt != null)
				{
					if (fore == null)
					{
						fore = pt.ForeColor;
					}
					else if (fore.Value != pt.ForeColor)
					{
						return null;
					}
				}
			}
			return fore;
		}

		public override DesignerUtil.TextAlignHorz? GetTextAlignHorz()
		{
			// Horizontal alignment comes only from the field's Align; items are not consulted.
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
			// An empty paragraph draws nothing, not even an empty layout.
			if (Field.Content.Count <= 0)
			{
				return;
			}

			AlignHorzEnum horz;
			AlignVertEnum vert;
			Utils.FieldAlignEnumToDocAlign(Field.Align, null, out horz, out vert);
			C1TextLayout layout = graphics.TextLayout;
			// The layout is sized to the content bounds in pixels and configured before any run is
			// added. Every run therefore shares one alignment, writing mode, wrapping, line
			// spacing and angle.
			BuildTextLayout(graphics, layout, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height,
				horz, vert, Field.WritingMode, Field.ActualRightToLeft, Field.WordWrap, Field.LineSpacing, Field.TextAngle);
			layout.TextFitMode = Field.TextFitMode;

			foreach (ParagraphItem pi in Field.Content)
			{
				ParagraphText pt = pi as ParagraphText;
				if (pt != null)
				{
					ScriptObjectValue text = pt.Text;
					string txt;
					if (text.IsExpression)
					{
						// Expressions are not evaluated here: an expression Price*2 is shown as
						// "{Price*2}", because the doubled braces in the format string produce
						// literal braces.
						txt = string.Format ("{{{0}}}", pt.Text.Expression);
					}
					else
					{
						txt = text.ValueAsString;
					}

					// Each run keeps its own font and color, and its Background becomes the format
					// brush.
					C1TextFormat fmt = GetTextFormat (pt.Font, pt.ForeColor);
					fmt.Brush = pt.Background;
					layout.AddText (txt, fmt);
				}
			}

			// Clipping to the content bounds keeps overflowing text inside the field. Layout and
			// drawing start at the content's top-left corner.
			using (graphics.SetClip(vdp.ContentBoundsPx))
			{
				layout.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
			}
		}
		#endregion
	}
}
