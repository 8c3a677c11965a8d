#region Usings

using C1.Util;
using C1.Win.C1Document;
using C1.Win.C1Document.Util;
using C1.Win.Interop;
using sd = System.Drawing;

#endregion

namespace C1.Win.FlexReport.FlexDesigner
{
	#region CheckBoxFieldDesigner
	/// <summary>
	/// Design-time behaviour for checkbox fields, covering data-bound detection, style copying from
	/// other field types, in-place caption editing and drawing the check mark with its caption.
	/// </summary>
	internal class CheckBoxFieldDesigner : FieldBaseDesigner
	{
		public CheckBoxFieldDesigner(C1FlexReportDesigner owner, CheckBoxField field)
			: base(owner, field)
		{
			// do nothing
		}

		#region Model interface
		public CheckBoxField Field
		{
			get
			{
				return (CheckBoxField)base.Field;
			}
		}

		public override ContextActionCollection GetContextActions()
		{
			ContextActionCollection actions = new ContextActionCollection();
#pragma warning disable CS0618 // Type or member is obsolete
			var command = MakeEditExpressionAction(this.Field, "Text");
			actions.Commands.Add(command);
#pragma warning restore CS0618 // Type or member is obsolete
			return actions;
		}

		// This returns a description of the type of field - D0027948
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
				// Bound if either the checked state or the caption comes from an expression.
				if ((bool)this.Field.Value.IsExpression || (bool)this.Field.Text.IsExpression)
				{
					return true;
				}

				// Check-mark images matter only with the Image style; a picture held in a data
				// field makes the item data-bound too.
				if (this.Field.CheckMark.Style == CheckMarkStyle.Image)
				{
					PictureHolder checkedImage = this.Field.CheckMark.CheckedImage as PictureHolder;
					if (checkedImage != null && checkedImage.Type == PictureHolderType.Field)
					{
						return true;
					}
					PictureHolder uncheckedImage = this.Field.CheckMark.UncheckedImage as PictureHolder;
					if (uncheckedImage != null && uncheckedImage.Type == PictureHolderType.Field)
					{
						return true;
					}
					PictureHolder indeterminateImage = this.Field.CheckMark.IndeterminateImage as PictureHolder;
					if (indeterminateImage != null && indeterminateImage.Type == PictureHolderType.Field)
					{
						return true;
					}
				}
				return false;
			}
		}

		public override void CopyStyleFrom(FieldBase source)
		{
			base.CopyStyleFrom(source);
			// Sources are tested most specific first; a CheckBoxField must reach the TextFieldBase
			// branch to copy its check settings, so it must not match an earlier test.
			if (source is Field)
			{
				Field f = (Field)source;
				this.Field.Align = f.Align;
				this.Field.Font = f.Font;
				this.Field.ForeColor = f.ForeColor;
				this.Field.TextAngle = f.TextAngle;
				this.Field.WordWrap = f.WordWrap;
				this.Field.WritingMode = f.WritingMode;
				this.Field.LineSpacing = f.LineSpacing;
			}
			else if (source is TextFieldBase)
			{
				TextFieldBase tf = (TextFieldBase)source;
				this.Field.Align = tf.Align;
				this.Field.Font = tf.Font;
				this.Field.ForeColor = tf.ForeColor;
				this.Field.TextAngle = tf.TextAngle;
				this.Field.WordWrap = tf.WordWrap;
				this.Field.WritingMode = tf.WritingMode;
				this.Field.LineSpacing = tf.LineSpacing;
				this.Field.TextFitMode = tf.TextFitMode;
				if (source is CheckBoxField)
				{
					CheckBoxField c = (CheckBoxField)source;
					this.Field.CheckAlign = c.CheckAlign;
					this.Field.CheckMark.AssignFrom(c.CheckMark);
					this.Field.ThreeState = c.ThreeState;
				}
			}
			else if (source is RtfField)
			{
				// Only text styling carries over from rich text; check-mark and alignment settings
				// that have no rich-text counterpart stay as they are.
				RtfField r = (RtfField)source;
				// NOTE: CheckAlign is left as-is (no notion of it in rtf).
				this.Field.Align = r.Align;
				this.Field.Font = r.Font;
				this.Field.ForeColor = r.ForeColor;
				// CheckMark remains as-is.
				// Text (content) remains as-is.
			}
		}
		#endregion

		#region Text in-place editing

		public override bool SupportsInPlaceTextEditing
		{
			get
			{
				return true;
			}
		}

		public override void SetupInPlaceTextEditor(FieldEditor editor)
		{
			SetupInPlaceTextEditor(editor, this.Field.Font, this.Field.ForeColor);
		}

		public override string InPlaceText
		{
			get { return this.Field.Text; }
			set { this.Field.Text = value; }
		}
		#endregion

		#region Text Style Menu

		/// <summary>
		/// Gets a value that tells whether this field supports MenuTextStyle.
		/// </summary>
		public override bool CanSetTextStyles
		{
			get { return true; }
		}

		/// <summary>
		/// Sets the font name of this field.
		/// </summary>
		/// <param name="fontName">The new font name.</param>
		public override void SetFontName(string fontName)
		{
			this.Field.Font.Name = fontName;
		}

		/// <summary>
		/// Sets the font size of this field, either incrementally or absolutely.
		/// </summary>
		/// <param name="size">The new font size (absolute requires a positive number).</param>
		/// <param name="absolute">Whether the new size is incremental or absolute.</param>
		public override void SetFontSize(float size, bool absolute)
		{
			if (absolute)
			{
				this.Field.Font.Size = size;
			}
			else
			{
				this.Field.Font.Size += size;
			}
		}

		/// <summary>
		/// Sets the font bold, italic and underline settings of this field.
		/// </summary>
		/// <param name="bold">Gets or sets the bold font style. Null means leave as-is.</param>
		/// <param name="italic">Gets or sets the italic font style. Null means leave as-is.</param>
		/// <param name="underline">Gets or sets the underline font style. Null means leave as-is.</param>
		public override void SetFontStyle(
			bool? bold,
			bool? italic,
			bool? underline)
		{
			if (bold != null)
			{
				this.Field.Font.Bold = (bool)bold;
			}
			if (italic != null)
			{
				this.Field.Font.Italic = (bool)italic;
			}
			if (underline != null)
			{
				this.Field.Font.Underline = (bool)underline;
			}
		}

		/// <summary>
		/// Sets the fore color of this field.
		/// </summary>
		/// <param name="foreColor">The new foreground color.</param>
		public override void SetForeColor(sd.Color foreColor)
		{
			this.Field.ForeColor = foreColor;
		}

		/// <summary>
		/// Sets the align of this field, horizontally and vertically.
		/// </summary>
		/// <param name="align">The new align settings.</param>
		/// <param name="horizontal">Whether the new align settings apply horizontally.</param>
		/// <param name="vertical">Whether the new align settings apply vertically.</param>
		public override void SetTextAlign(FieldAlignEnum align, bool horizontal, bool vertical)
		{
			// Only the axes flagged as horizontal and vertical are replaced; the other axis keeps
			// its current alignment.
			this.Field.Align = DesignerUtil.MergeFieldAlign(this.Field.Align, align, horizontal, vertical);
		}

		/// <summary>
		/// Gets the font name of this field.
		/// </summary>
		public override string GetFontName()
		{
			return this.Field.Font.Name;
		}
		/// <summary>
		/// Gets the font size of this field or null if the fields don't have
		/// matching values in a multiple selection.
		/// </summary>
		public override float? GetFontSize()
		{
			return this.Field.Font.Size;
		}

		/// <summary>
		/// Gets the font bold, italic and underline settings of this field.
		/// </summary>
		/// <param name="bold">Gets the bold font style or null if this is a multiple selection
		/// of widely different style.</param>
		/// <param name="italic">Gets the italic font style or null if this is a multiple selection
		/// of widely different style.</param>
		/// <param name="underline">Gets the title font style or null if this is a multiple selection
		/// of widely different style.</param>
		public override void GetFontStyle(
			out bool? bold,
			out bool? italic,
			out bool? underline)
		{
			bold = this.Field.Font.Bold;
			italic = this.Field.Font.Italic;
			underline = this.Field.Font.Underline;
		}
		/// <summary>
		/// Gets the fore color of this field or null if the fields don't have
		/// matching values in a multiple selection.
		/// </summary>
		public override sd.Color? GetForeColor()
		{
			return this.Field.ForeColor;
		}
		/// <summary>
		/// Gets the horizontal align of this field or null if the fields don't have
		/// matching values in a multiple selection.
		/// </summary>
		public override DesignerUtil.TextAlignHorz? GetTextAlignHorz()
		{
			return DesignerUtil.GetHorzAlign(this.Field.Align);
		}
		#endregion

		#region Formatting and static visual
		// Draws the contained fields.
		protected override void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			Size spacing = Size.Empty;
			// -1 and the nulls stand for no current record, since nothing is bound while
			// designing.
			int recId = -1;
			this.Field.GetCheckMarkSize(graphics, recId, null, null, null, ref spacing);
			// The check mark size is given in twips and turned into device pixels at the graphics
			// DPI of each axis.
			spacing = new Size(Utils.FromTwips(spacing.Width, graphics.DpiX), Utils.FromTwips(spacing.Height, graphics.DpiY));
			Rect rectCheckMarkTw = Rect.Empty, rectTextTw = Rect.Empty;
			// NOTE: use 36 twips as the minimum.
			this.Field.GetBounds(spacing, vdp.ContentBoundsPx, Utils.FromTwips(36d, graphics.DpiX), ref rectCheckMarkTw, ref rectTextTw);

			// Draw the checkmark in the designated rectangle.
			C1TextLayout tl = graphics.TextLayout;
			// Image and None styles both go through the image path; a null image draws nothing.
			if (this.Field.CheckMark.Style == CheckMarkStyle.Image || this.Field.CheckMark.Style == CheckMarkStyle.None)
			{
				CheckBoxField.ResImage checkImage = this.Field.GetCheckMarkImage(recId, null);
				ImageAlign imageAlign = Utils.PicturePropsToImageAlign(PictureScaleEnum.Normal, this.Field.CheckAlign);
				if (checkImage != null)
				{
					graphics.DrawImage(checkImage.Image, rectCheckMarkTw, rectCheckMarkTw, imageAlign);
				}
			}
			else
			{
				string checkSymbol = this.Field.GetCheckMarkSymbol(recId);
				if (!string.IsNullOrEmpty(checkSymbol))
				{
					// The symbol is centred with no word wrap, normal spacing and no rotation, so
					// only the caption follows the field's text settings.
					this.BuildTextLayout(
						graphics, // IC1TextMeasurementContext
						tl,
						rectCheckMarkTw.Width, rectCheckMarkTw.Height,
						AlignHorzEnum.Center, AlignVertEnum.Center,
						this.Field.WritingMode, this.Field.ActualRightToLeft,
						false, 100d, 0f);
					tl.AddText(checkSymbol, GetTextFormat(this.Field.CheckMark.Font, this.Field.ForeColor));
					tl.MeasureAndDraw(graphics, rectCheckMarkTw.X, rectCheckMarkTw.Y);
				}
			}

			// Draw the text in the designated rectangle.
			if (!this.Field.Text.ShouldSerialize(null))
			{
				// Nothing is drawn for the caption when Text holds nothing to serialize.
				return; // text is serialized on demand (null for no record), so skip drawing by checking return value
			}
			string text = this.Field.Text.ToString();
			if (!string.IsNullOrEmpty(text))
			{
				AlignHorzEnum docAlignHorz;
				AlignVertEnum docAlignVert;
				Utils.FieldAlignEnumToDocAlign(this.Field.Align, null, out docAlignHorz, out docAlignVert);
				this.BuildTextLayout(
					graphics, // IC1TextMeasurementContext
					tl,
					rectTextTw.Width, rectTextTw.Height,
					docAlignHorz, docAlignVert,
					this.Field.WritingMode, this.Field.ActualRightToLeft, this.Field.WordWrap, this.Field.LineSpacing, this.Field.TextAngle);
				tl.TextFitMode = this.Field.TextFitMode;
				tl.AddText(text, GetTextFormat(this.Field.Font, this.Field.ForeColor));
				// Clipping keeps overflowing or rotated caption text out of the check-mark area
				// and neighbouring fields.
				using (graphics.SetClip(rectTextTw))
				{
					tl.MeasureAndDraw(graphics, rectTextTw.Left, rectTextTw.Top);
				}
			}
		}
		#endregion
	}
	#endregion
}
