using System.Collections.Generic;
using C1.Util;
using C1.Win.C1Document;
using C1.Win.C1Document.Util;
using sd = System.Drawing;
using C1.Win.FlexReport;
using C1.Win.CalviNix;

namespace C1.Win.FlexReport.FlexDesigner
{
	#region BarCodeFieldDesigner
	internal class BarCodeFieldDesigner : FieldBaseDesigner
	{
		/// <summary>
		/// Design-time behaviour for barcode fields: context actions, style copying, in-place text
		/// editing, text styling and a drawn preview.
		/// </summary>
		public BarCodeFieldDesigner(C1FlexReportDesigner owner, BarCodeField field)
			: base(owner, field)
		{
			// do nothing
		}

		#region Model interface
		public BarCodeField Field
		{
			get
			{
				return (BarCodeField)base.Field;
			}
		}

		public override ContextActionCollection GetContextActions()
		{
			ContextActionCollection actions = new ContextActionCollection();
			C1.Win.CalviNix.CalviNix command = MakeEditExpressionAction(this.Field, "Text");
			actions.Commands.Add(command);
			return actions;
		}

		public override void CopyStyleFrom(FieldBase source)
		{
			base.CopyStyleFrom(source);
			BarCodeField barSource = source as BarCodeField;
			if (barSource == null)
			{
				return;
			}
			// Barcode options are copied only between barcode fields; other sources pass on just
			// the common style from the base class.
			this.Field.BarcodeOptions.AssignFrom(barSource.BarcodeOptions);
			this.Field.Align = barSource.Align; // trim doesn't really apply
			this.Field.Font = barSource.Font;
			this.Field.ForeColor = barSource.ForeColor;
		}

		// This returns a description of the type of field - D0027948
		public override string Description
		{
			get
			{
				// Combines the bound or unbound wording with the barcode type name.
				return string.Format(Strings.FieldDesigners.BarCodeField.DescriptionFmt, GetDataboundDesc(), this.Field.BarCode);
			}
		}

		public override bool IsDataBound
		{
			get
			{
				// A barcode counts as data-bound only when its Text is an expression.
				return this.Field.Text.IsExpression;
			}
		}

		public override ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
		{
			ScriptEditorExpressionInfo scriptInfo = new ScriptEditorExpressionInfo()
			{
				PropertyName = "Text",
				Text = this.Field.Text.IsExpression ? this.Field.Text.Expression : this.Field.Text.Value,
				IsExpression = this.Field.Text.IsExpression
			};
			return scriptInfo;
		}
		#endregion

		#region In-place Editing

		/// <summary>
		/// Gets a value that tells whether the field supports in-place editing of the text area
		/// by the user at design-time.
		/// </summary>
		/// <remarks>
		/// Must match the return value of SetInPlaceEditColors.
		/// </remarks>
		public override bool SupportsInPlaceTextEditing
		{
			get { return true; }
		}

		/// <summary>
		/// Initializes properties of the control used for in-place text editing.
		/// </summary>
		/// <param name="editor">The editor control.</param>
		/// <remarks>
		/// Must match the return value of SupportsInPlaceTextEditing.
		/// </remarks>
		public override void SetupInPlaceTextEditor(FieldEditor editor)
		{
			SetupInPlaceTextEditor(editor, this.Field.Font, this.Field.ForeColor);
		}

		/// <summary>
		/// Gets or sets the field's text, used for in-place editing.
		/// </summary>
		public override string InPlaceText
		{
			// Relies on an implicit conversion from the Text value to string; for an expression
			// this gives whatever that conversion yields.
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
				// Relative change: a negative size shrinks the font, and no lower bound is checked
				// here.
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
			// A single field always has a value, so null is never returned here.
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
		#endregion

		#region Formatting and static visual
		// Default values for the different BarCodes
		private static readonly Dictionary<BarCodeEnum, string> s_DefaultBarCodeValues;

		/// <summary>
		/// Sample values per symbology, drawn in the designer when the real text is an expression
		/// and unknown until run time. Some types get a longer sample because their encodings need
		/// a certain length.
		/// </summary>
		static BarCodeFieldDesigner()
		{
			s_DefaultBarCodeValues = new Dictionary<BarCodeEnum, string>();
			// None has no sample, so an expression-bound field of this type draws with empty text.
			s_DefaultBarCodeValues.Add(BarCodeEnum.None, string.Empty);
			s_DefaultBarCodeValues.Add(BarCodeEnum.Auto, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Aztec, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Codabar, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Code11, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Code39, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Code39Ext, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Code128, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Code128A, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Code128B, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Code128C, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Code39Std, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.DataMatrix, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.EAN13, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.EAN8, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.EANVEND, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.BPO, "555551237");
			s_DefaultBarCodeValues.Add(BarCodeEnum.CanadaPost, "123456789123");
			s_DefaultBarCodeValues.Add(BarCodeEnum.DataBarLimited, "1234567");
			s_DefaultBarCodeValues.Add(BarCodeEnum.USPS, "12345678912");
			s_DefaultBarCodeValues.Add(BarCodeEnum.FIM, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.GS1DataBarStandard, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.GS1DataBarOmnidirectional, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.GS1DataBarTruncated, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.GS1DataBarStacked, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.GS1DataBarStackedOmnidirectional, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.GS1DataBarExpanded, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.GS1DataBarExpandedStacked, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.GS1128, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.ITF14, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.KIX, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Industrial2of5, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Interleaved2of5, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.MaxiCode, "12345678");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Matrix2of5, "12345678");
			s_DefaultBarCodeValues.Add(BarCodeEnum.PDF417, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.PDF417Compact, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.PlanetCodes, "123456");
			s_DefaultBarCodeValues.Add(BarCodeEnum.Postnet, "00300123456123456789");
		}

		/// <summary>
		/// This method is used to validate if the text on a barcode field has a proper
		/// value to represent the encoding used.
		/// </summary>
		/// <param name="barCode">The type of barcode.</param>
		/// <returns>Returns a valid string. If there is no validition then it returns string.Empty</returns>
		public static string GetValidBarCodeText(BarCodeEnum barCode)
		{
			// Throws KeyNotFoundException for any barcode type missing from the table, so a newly
			// added enum value needs an entry.
			return s_DefaultBarCodeValues[barCode];
		}

		// Draws the contained fields.
		protected override void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			string barCodeText;
			// Expression text cannot be evaluated at design time, so a sample valid for the chosen
			// symbology is drawn in its place.
			if (this.Field.Text.IsExpression)
			{
				barCodeText = GetValidBarCodeText(this.Field.BarCode);
			}
			else
			{
				barCodeText = this.Field.Text;
			}
			this.DrawBarCodeContent(graphics, ref vdp, barCodeText, this.Field.BarCode, this.Field.BarcodeOptions, 
				this.Field.Font, this.Field.ForeColor, this.Field.Align, this.Field.ActualRightToLeft);
		}
		#endregion
	}
	#endregion
}
