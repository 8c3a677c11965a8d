/*
 * Wraps report fields for the designer: a factory picks a designer subclass from the field's
 * runtime type, and the base class supplies defaults that those subclasses can override. Defaults
 * report no data binding, no in-place editing and no text styles, with setters doing nothing and
 * getters returning null. Shared helpers draw barcodes, image placeholders and subreport summaries
 * inside the content bounds using the graphics' text layout. Other helpers choose readable editor
 * colors by falling back from field to subsection to section background, and build commands for
 * subreport navigation and for expression editing wrapped in undo state.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using C1.Win.CalviNix;
using C1.Win.C1Document;
using C1.Win.Interop;
using C1.Win.C1Document.Util;


namespace C1.Win.FlexReport.FlexDesigner
{
	internal class FieldBaseDesigner : VisualObjectDesigner
	{
		/// <summary>
		/// Checks run in order and the first matching type wins, so a type deriving from another
		/// listed type must be tested before it; anything unmatched, including a null field since
		/// is is false for null, gets a plain FieldBaseDesigner.
		/// </summary>
		static public FieldBaseDesigner MakeFieldDesigner(C1FlexReportDesigner owner, FieldBase field)
		{
			if (field is Field)
				return new FieldDesigner(owner, (Field)field);
			if (field is TextField)
				return new TextFieldDesigner(owner, (TextField)field);
			if (field is ParagraphField)
				return new ParagraphFieldDesigner(owner, (ParagraphField)field);
			if (field is RtfField)
				return new RtfFieldDesigner(owner, (RtfField)field);
			if (field is ImageField)
				return new ImageFieldDesigner(owner, (ImageField)field);
			if (field is BarCodeField)
				return new BarCodeFieldDesigner(owner, (BarCodeField)field);
			if (field is ChartField)
				return new ChartFieldDesigner(owner, (ChartField)field);
			if (field is ShapeField)
				return new ShapeFieldDesigner(owner, (ShapeField)field);
			if (field is SubreportField)
				return new SubreportFieldDesigner(owner, (SubreportField)field);
			if (field is CheckBoxField)
				return new CheckBoxFieldDesigner(owner, (CheckBoxField)field);
			if (field is FlexChartField)
				return new FlexChartFieldDesigner(owner, (FlexChartField)field);
			return new FieldBaseDesigner(owner, field);
		}

		public FieldBaseDesigner(C1FlexReportDesigner owner, FieldBase field)
			: base(owner, field)
		{ }

		/// <summary>
		/// Casts _visual on every access, so it throws if _visual holds something other than a
		/// FieldBase.
		/// </summary>
		public FieldBase Field
		{ get { return (FieldBase)_visual; } }

		/// <summary>
		/// Copies only background, border and the four margins; the border goes through AssignFrom
		/// into the existing Border object instead of replacing the reference.
		/// </summary>
		public virtual void CopyStyleFrom(FieldBase source)
		{
			Field.Background = source.Background;
			Field.Border.AssignFrom(source.Border);
			Field.MarginLeft = source.MarginLeft;
			Field.MarginTop = source.MarginTop;
			Field.MarginRight = source.MarginRight;
			Field.MarginBottom = source.MarginBottom;
		}

		/// <summary>
		/// GetDataboundDesc reads this to pick between the databound and static description text.
		/// </summary>
		public virtual bool IsDataBound
		{ get { return false; } }

		public override string Description
		{ get { return Strings.FieldDesigners.FieldBase.Description; } }

		public virtual ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
		{ return null; }

		/// <summary>
		/// In-place editing is off by default; InPlaceText then reads as null and ignores any value
		/// written to it.
		/// </summary>
		public virtual bool SupportsInPlaceTextEditing
		{ get { return false; } }
		public virtual void SetupInPlaceTextEditor(FieldEditor editor)
		{ }
		public virtual string InPlaceText
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// With text styles unsupported, the setters below do nothing and the getters return null,
		/// so callers must treat null as no value available.
		/// </summary>
		public virtual bool CanSetTextStyles
		{ get { return false; } }
		public virtual void SetFontName(string fontName)
		{ }
		public virtual void SetFontSize(float size, bool absolute)
		{ }
		public virtual void SetFontStyle(bool? bold, bool? italic, bool? underline)
		{ }
		public virtual void SetForeColor(Color foreColor)
		{ }
		public virtual void SetTextAlign(FieldAlignEnum align, bool horizontal, bool vertical)
		{ }
		public virtual void SetSubreport(C1FlexReport subreport)
		{ }
		public virtual string GetFontName()
		{ return null; }
		public virtual float? GetFontSize()
		{ return null; }
		public virtual void GetFontStyle(out bool? bold, out bool? italic, out bool? underline)
		{ bold = null; italic = null; underline = null; }
		public virtual Color? GetForeColor()
		{ return null; }
		public virtual DesignerUtil.TextAlignHorz? GetTextAlignHorz()
		{ return null; }
		public virtual C1FlexReport GetSubreport()
		{ return null; }

		/// <summary>
		/// Padding is the field's margins in left, top, right, bottom order.
		/// </summary>
		public override C1.Win.Interop.Thickness GetPadding()
		{ return new C1.Win.Interop.Thickness(Field.MarginLeft, Field.MarginTop, Field.MarginRight, Field.MarginBottom); }

		/// <summary>
		/// Gives control the field's effective background and the given text color, forcing white
		/// on black when the two match so the text stays readable.
		/// </summary>
		static public void SetControlForeBackColors(FieldBase field, Color textColor, System.Windows.Forms.Control control)
		{
			// A solid brush gives its color and a gradient gives a mix of its two colors; any
			// other brush, including null, counts as white.
			Func<C1Brush, Color> CalcBackColor = delegate(C1Brush b)
			{
				if (b is C1SolidBrush)
					return ((C1SolidBrush)b).Color;
				if (b is C1GradientBrush)
					return Koler.MixColors(
						((C1GradientBrush)b).Color1,
						((C1GradientBrush)b).Color2);
				return System.Drawing.Color.White;
			};

			// Any exception, such as a bad section or subsection index, is swallowed, and colors
			// not yet assigned stay as they were.
			try
			{
				Color backColor = CalcBackColor(field.Background);
				// A fully transparent field background falls back to its subsection, then its
				// section; e.g. a transparent field on a solid gray subsection yields gray.
				if (backColor.A == 0)
				{
					Section section = field.ParentReport.Sections[field._section];
					SubSection subsection = section.SubSections[field._subSectionIndex];
					backColor = CalcBackColor(subsection.Background);
					if (backColor.A == 0)
						backColor = CalcBackColor(section.Background);
				}
				// essential for alpha channel composition, if any
				backColor = Koler.NoAlpha(backColor);
				textColor = Koler.NoAlpha(textColor);
				// The comparison runs after alpha is stripped, so a half-transparent black text on
				// black background still counts as the same color.
				if (Koler.SameColors(backColor, textColor))
				{
					//try to get white background, because there might be unknown items on the report:
					//custom fields, images etc., which have transparent background
					control.BackColor = System.Drawing.Color.White;
					control.ForeColor = System.Drawing.Color.Black;
				}
				else
				{
					control.BackColor = backColor;
					control.ForeColor = textColor;
				}
			}
			catch { } // don't throw
		}

		/// <summary>
		/// Builds a new FontHolder from font and scales its size by the zoom factor, e.g. 10 pt at
		/// zoom 1.5 becomes 15 pt, so the editor text matches the zoomed surface.
		/// </summary>
		protected void SetupInPlaceTextEditor(FieldEditor editor, FontHolder font, Color textColor)
		{
			try
			{
				FontHolder fh = new FontHolder(font, font == null ? null : font.Font);
				// zoom font
				fh.Size *= _owner.ZoomFactor;
				editor.Font = fh.Font;
				SetControlForeBackColors(Field, textColor, editor);
			}
			catch { } // don't throw
		}

		/// <summary>
		/// Returns the databound or static label according to IsDataBound.
		/// </summary>
		protected string GetDataboundDesc()
		{
			return IsDataBound ? Strings.FieldDesigners.Common.Databound : Strings.FieldDesigners.Common.Static;
		}

		/// <summary>
		/// Draws nothing when the barcode type is None; otherwise renders s in pixel units inside
		/// the content bounds.
		/// </summary>
		protected void DrawBarCodeContent(C1DXGraphics graphics, ref VisualDrawParams vdp, string s,
			BarCodeEnum barCode, BarcodeOptions barcodeOptions,
			FontHolder fh, Color foreColor, PictureAlignEnum align, bool rightToLeft)
		{
			if (barCode == BarCodeEnum.None)
				return;

			var textFormat = GetTextFormat(fh, foreColor);

			// Use C1.Win.C1Document.BarcodeExRenderer to draw the barcode
			var renderer = new BarcodeExRenderer(
				graphics,
				barcodeOptions,
				textFormat,
				C1.Win.C1Document.UnitTypeEnum.Pixel,
				false,
				Field.ActualRightToLeft);

			// The single picture alignment is split into separate horizontal and vertical barcode
			// alignments.
			Utils.PictureAlignToBarCodeAlign(align, out BarcodeAlign barcodeAlign, out BarcodeAlign barcodeAlignVert);

			renderer.Draw(
				vdp.ContentBoundsPx,
				s,
				C1.Win.C1Document.Utils.BarCodeEnumToCodeType(barCode),
				barcodeAlign, barcodeAlignVert, null);
		}

		/// <summary>
		/// A real image is drawn aligned to the content bounds and ends the method; with no image
		/// and no pictureHolder nothing is drawn; otherwise an embedded placeholder image is drawn
		/// and overlaid with a caption and the holder's value.
		/// </summary>
		protected void DrawImageContent(C1DXGraphics graphics, ref VisualDrawParams vdp,
			Image image, PictureHolder pictureHolder, PictureScaleEnum pictureScale, PictureAlignEnum pictureAlign, Color foreColor)
		{
			// Computed once from scale and alignment, and used by both the real image and the
			// placeholder.
			ImageAlign ia = Utils.PicturePropsToImageAlign(pictureScale, pictureAlign);
			if (image != null)
			{
				C1.Win.C1Document.C1Image img = new C1.Win.C1Document.C1Image(image);
				((C1.Win.C1Document.Util.C1Graphics)graphics).DrawImage(img, vdp.ContentBoundsPx, new Rect?(vdp.ContentBoundsPx), (IImageAlign)ia);
				return;
			}
			// draw PictureHolder-type image
			if (pictureHolder == null)
				return;
			// draw the designer image
			Image pictureHolderImage =
				Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(
				"C1.Win.FlexReport.Images.PictureHolderDefaultImage.png"));
			((C1.Win.C1Document.Util.C1Graphics)graphics).DrawImage(new C1.Win.C1Document.C1Image(pictureHolderImage), vdp.ContentBoundsPx, new Rect?(vdp.ContentBoundsPx), (IImageAlign)ia);

			// draw some text next to the PictureHolder
			C1TextFormat textFormat = default(C1TextFormat);

			// Text uses the report font's name at a fixed 11 pt, with the report culture.
			textFormat.FontName = Field.ParentReport.Font.Font.Name;
			textFormat.FontSize = 11f;
			textFormat.FontStyle = C1FontStyle.Regular;
			textFormat.FontWeight = C1FontWeight.Normal;
			textFormat.ForeColor = foreColor;
			textFormat.TextDecoration = C1TextDecoration.None;
			textFormat.FontStretch = C1FontStretch.Normal;
			textFormat.Culture = Field.ParentReport.ActualCulture;

			textFormat.BackColor = Color.Transparent; // do not render background

			C1TextLayout tl = ((C1.Win.C1Document.Util.C1Graphics)graphics).TextLayout;
			// The layout is sized to the content bounds and anchored top-left.
			BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height,
				AlignHorzEnum.Left, AlignVertEnum.Top, WritingMode.LeftRightTopBottom, Field.ActualRightToLeft, true, 100, 0);
			// C1TextFormat is a value type here, so tfBold is an independent copy and making it
			// bold leaves textFormat unchanged.
			C1TextFormat tfBold = textFormat;
			tfBold.FontWeight = C1FontWeight.Bold;
			// Each known holder type gives a kind caption on its own line followed by the value in
			// bold; any other type adds no text, leaving only the image.
			switch (pictureHolder.Type)
			{
				case PictureHolderType.Expression:
					tl.AddText(Strings.FieldDesigners.ImageField.Expression + "\r\n", textFormat);
					tl.AddText(pictureHolder.StrValue, tfBold);
					break;
				case PictureHolderType.File:
					tl.AddText(Strings.FieldDesigners.ImageField.File + "\r\n", textFormat);
					tl.AddText(pictureHolder.StrValue, tfBold);
					break;
				case PictureHolderType.Url:
					tl.AddText(Strings.FieldDesigners.ImageField.Url + "\r\n", textFormat);
					tl.AddText(pictureHolder.StrValue, tfBold);
					break;
				case PictureHolderType.Undefined:
					tl.AddText(Strings.FieldDesigners.ImageField.Unknown + "\r\n", textFormat);
					tl.AddText(pictureHolder.StrValue, tfBold);
					break;
			}
			// Clipping keeps long expressions or paths from drawing outside the field.
			using (((C1.Win.C1Document.Util.C1Graphics)graphics).SetClip(vdp.ContentBoundsPx))
			{
				tl.MeasureAndDraw((C1.Win.C1Document.Util.C1Graphics)graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
			}
		}

		/// <summary>
		/// Writes a summary: the caption, then the subreport name in bold or a red not-specified
		/// note, then an optional filter line and an optional parameter count line.
		/// </summary>
		protected void DrawSubreportContent(C1DXGraphics graphics, ref VisualDrawParams vdp,
			C1FlexReport subreport, string filterExpression, ReportParameterValues parameterValues)
		{
			C1TextFormat textFormat = default(C1TextFormat);

			textFormat.FontName = Field.ParentReport.Font.Font.Name;
			textFormat.FontSize = 11f;
			textFormat.FontStyle = C1FontStyle.Regular;
			textFormat.FontWeight = C1FontWeight.Normal;
			textFormat.ForeColor = Color.Black;
			textFormat.TextDecoration = C1TextDecoration.None;
			textFormat.FontStretch = C1FontStretch.Normal;
			textFormat.Culture = Field.ParentReport.ActualCulture;
			textFormat.BackColor = Color.Transparent; // do not render background

			C1TextFormat tfBold = textFormat;
			tfBold.FontWeight = C1FontWeight.Bold;
			// Derived from tfBold, so the not-specified note is bold as well as red.
			C1TextFormat tfRed = tfBold;
			tfRed.ForeColor = Color.Red;

			C1TextLayout tl = ((C1.Win.C1Document.Util.C1Graphics)graphics).TextLayout;
			BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height,
				AlignHorzEnum.Left, AlignVertEnum.Top, WritingMode.LeftRightTopBottom, Field.ActualRightToLeft, true, 100, 0);
			tl.AddText(Strings.FieldDesigners.Field.SubreportText, textFormat);
			if (subreport == null)
				tl.AddText(Strings.NotSpecified, tfRed);
			else
				tl.AddText(subreport.ReportName, tfBold);
			if (!string.IsNullOrEmpty(filterExpression))
			{
				tl.AddText("\r\n" + Strings.FieldDesigners.Field.SubreportFilterText, textFormat);
				tl.AddText(filterExpression, tfBold);
			}
			// The line shows the count in bold followed by formatted text; e.g. 3 values gives a
			// bold 3 and the message formatted with 3.
			if (parameterValues != null && parameterValues.Count > 0)
			{
				tl.AddText("\r\n" + parameterValues.Count.ToString(), tfBold);
				tl.AddText(string.Format(Strings.FieldDesigners.Field.SubreportParameterValues, parameterValues.Count), textFormat);
			}
			using (((C1.Win.C1Document.Util.C1Graphics)graphics).SetClip(vdp.ContentBoundsPx))
			{
				tl.MeasureAndDraw((C1.Win.C1Document.Util.C1Graphics)graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
			}
		}

		/// <summary>
		/// Only sets the command's text; the caller must attach the click behavior.
		/// </summary>
		protected C1.Win.CalviNix.CalviNix MakeLinkSubreportAction()
		{
			return new C1.Win.CalviNix.CalviNix() { Text = Strings.FieldDesigners.SubreportField.LinkSubreport };
		}

		protected C1.Win.CalviNix.CalviNix MakeGoToSubreportAction()
		{
			return new C1.Win.CalviNix.CalviNix() { Text = Strings.FieldDesigners.SubreportField.GoToSubreport };
		}

		/// <summary>
		/// Does nothing if the host offers no services or no subreport design service.
		/// </summary>
		protected void GoToSubreport(C1FlexReport subreport)
		{
			if (_owner.HostServices == null) return;
			ISubreportDesignService sds = _owner.HostServices.GetSubreportDesignService();
			if (sds == null) return;

			sds.GoToSubreport(subreport);
		}

		/// <summary>
		/// Returns null when no script editor service is available, so callers must check for null
		/// before adding the command.
		/// </summary>
		protected C1.Win.CalviNix.CalviNix MakeEditExpressionAction(object exprOwner, string exprName)
		{
			if (_owner.HostServices == null) return null;
			IScriptEditorService scriptEditor = _owner.HostServices.GetScriptEditorService();
			if (scriptEditor == null) return null;

			C1.Win.CalviNix.CalviNix cmd = new C1.Win.CalviNix.CalviNix() { Text = Strings.FieldDesigners.Common.EditExpression };
			cmd.Click += delegate(object s_, ClickEventArgs e_)
			{
				object nativeExpr;

				// The undo state is captured when the command is clicked, before the editor opens;
				// a confirmed edit pushes it as one undo step and a cancelled one discards it, so
				// a cancel leaves no undo entry.
				object savedState = _owner.Undo_CreateSavedState(true);
				if (scriptEditor.EditScript(_owner.Report, _owner.Report.DataSourceName,
					ScriptEditorContextKind.ReportScript,
					exprOwner, exprName, null, true, out nativeExpr))
				{
					_owner.Undo_PushSavedState(savedState, true);
				}
				else
				{
					_owner.Undo_DiscardSavedState(savedState, true);
				}
			};

			return cmd;
		}
	}

}
