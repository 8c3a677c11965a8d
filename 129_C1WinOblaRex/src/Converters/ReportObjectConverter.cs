/*
 * Holds the conversion steps shared by every report object converter: a subclass supplies its
 * FlexReport field through CreateField and calls ImportReportObject here before adding its own
 * settings. The shared import copies name, bounds, suppression, can-grow, keep-together,
 * close-at-page-break and hyperlink. It then turns certain condition formulas into script appended
 * to the parent section's OnFormat, and finally copies border and background and may add a drop
 * shadow. The shadow is a separate shape field added to the same subsection.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using C1.Win.C1Document;
using C1.Win.FlexReport;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
	internal abstract class ReportObjectConverter
	{
		/// <summary>
		/// Width of the shadow border; the shadow is also shifted by half of it, 30, to the right
		/// and down.
		/// </summary>
		protected const int c_dropShadowBorderWidth = 60;

		protected ReportObjectConverter(ImportContext context, ISCRReportObject crObject)
		{
			Context = context;
			CrObject = crObject;
		}

		#region Properties

		protected ImportContext Context
		{
			get;
			private set;
		}
		protected ISCRReportObject CrObject
		{
			get;
			private set;
		}
		#endregion

		#region Abstraction Methods

		public abstract FieldBase CreateField();

		#endregion

		/// <summary>
		/// True only for a formula made of a single parameter reference: "{?Show}" passes, while
		/// "{?A} and {?B}" fails because its first "}" is not the last character.
		/// </summary>
		private static bool ContainsSingleParameterOnly(string formula)
		{
			return (formula.StartsWith("{?") && formula.IndexOf('}') == formula.Length - 1);
		}

		/// <summary>
		/// Translates only conditions that consist of one parameter, each into a line of script
		/// naming the field; for example, a suppress condition "{?Show}" on field Text1 yields
		/// "Text1.Visible=Not [Show]". Any other formula is ignored.
		/// </summary>
		private void ImportFormatConditionFormula(C1.Win.FlexReport.SubSection flexSubSection, C1.Win.FlexReport.FieldBase flexField)
		{
			var conditionFormulas = ((ISCRObjectFormat)CrObject.Format).ConditionFormulas;

			// With no condition formulas, the section's OnFormat is left untouched.
			if (conditionFormulas.Count == 0)
			{
				return; // Nothing to import
			}

			var formatEventScript = new StringBuilder();
			var conditionFormula = (ConditionFormula)conditionFormulas[CrObjectFormatConditionFormulaTypeEnum.crESuppressObjectConditionFormula];

			if (conditionFormula != null && conditionFormula.Text != null)
			{
				if (ContainsSingleParameterOnly(conditionFormula.Text))
				{
					formatEventScript.Append(flexField.Name);
					formatEventScript.Append(".Visible=Not ");

					// Substring(2, Length - 3) drops the "{?" prefix and the closing "}", leaving
					// the parameter name, which is placed inside square brackets.
					formatEventScript.Append("[" +
						conditionFormula.Text.Substring(2, conditionFormula.Text.Length - 3) + "]");
					formatEventScript.Append("\r\n");
				}
			}

			conditionFormula = (ConditionFormula)conditionFormulas[CrObjectFormatConditionFormulaTypeEnum.crECanGrowObjectConditionFormula];

			if (conditionFormula != null && conditionFormula.Text != null)
			{
				if (ContainsSingleParameterOnly(conditionFormula.Text))
				{
					formatEventScript.Append(flexField.Name);

					// The Iif maps a true parameter to 1 and a false one to 0 for the field's
					// AutoHeight.
					formatEventScript.Append(
						string.Format(".AutoHeight=Iif([{0}],{1},{2})", conditionFormula.Text.Substring(2, conditionFormula.Text.Length - 3),
							1, 0));
					formatEventScript.Append("\r\n");
				}
			}

			conditionFormula = (ConditionFormula)conditionFormulas[CrObjectFormatConditionFormulaTypeEnum.crECloseAtPageBreakConditionFormula];

			if (conditionFormula != null && conditionFormula.Text != null)
			{
				if (ContainsSingleParameterOnly(conditionFormula.Text))
				{
					formatEventScript.Append(flexField.Name);

					formatEventScript.Append(
						string.Format(".BordersSplitVertMode=Iif([{0}],{1},{2})", conditionFormula.Text.Substring(2, conditionFormula.Text.Length - 3),
							1, 0));
					formatEventScript.Append("\r\n");
				}
			}

			conditionFormula = (ConditionFormula)conditionFormulas[CrObjectFormatConditionFormulaTypeEnum.crEKeepTogetherConditionFormula];

			if (conditionFormula != null && conditionFormula.Text != null)
			{
				if (ContainsSingleParameterOnly(conditionFormula.Text))
				{
					formatEventScript.Append(flexField.Name);

					// For keep-together, the values are 2 when the parameter is true and 1
					// otherwise.
					formatEventScript.Append(
						string.Format(".SplitHorzBehavior=Iif([{0}],{1},{2})", conditionFormula.Text.Substring(2, conditionFormula.Text.Length - 3),
							2, 1));
					formatEventScript.Append("\r\n");
				}
			}

			conditionFormula = (ConditionFormula)conditionFormulas[CrObjectFormatConditionFormulaTypeEnum.crEHorizontalAlignmentConditionFormula];

			if (conditionFormula != null && conditionFormula.Text != null)
			{
				if (ContainsSingleParameterOnly(conditionFormula.Text))
				{
					formatEventScript.Append(flexField.Name);

					formatEventScript.Append(".Align=");

					formatEventScript.Append(
						"[" + conditionFormula.Text.Substring(2, conditionFormula.Text.Length - 3) + "]");
					formatEventScript.Append("\r\n");
				}
			}

			conditionFormula = (ConditionFormula)conditionFormulas[CrObjectFormatConditionFormulaTypeEnum.crEHyperLinkConditionFormula];

			if (conditionFormula != null && conditionFormula.Text != null)
			{
				// The hyperlink condition is not written to the script; it becomes the Url
				// expression of the link target assigned in ImportReportObject.
				if (ContainsSingleParameterOnly(conditionFormula.Text))
				{
					((ReportLinkTargetUrl)flexField.Hyperlink.LinkTarget).Url.Expression = "[" + conditionFormula.Text.Substring(2, conditionFormula.Text.Length - 3) + "]";
				}
			}

			// Appends with += so scripts from several fields in the same section accumulate; each
			// generated line ends with "\r\n" to keep the lines apart.
			flexSubSection.ParentSection.OnFormat += formatEventScript.ToString();
		}

		public virtual void ImportReportObject(C1.Win.FlexReport.SubSection flexSubSection, C1.Win.FlexReport.FieldBase flexField)
		{
			// The name is set before the condition import because the generated script refers to
			// the field by this name.
			flexField.Name = CrObject.Name;
			flexField.Left = CrObject.Left;
			flexField.Top = CrObject.Top;
			flexField.Width = CrObject.Width;
			flexField.Height = CrObject.Height;
			ObjectFormat flexObjFormat = CrObject.Format;
			flexField.Visible = !((ISCRObjectFormat)flexObjFormat).EnableSuppress;
			flexField.AutoHeight = ((ISCRObjectFormat)flexObjFormat).EnableCanGrow ?
				AutoSizeBehavior.CanGrow : AutoSizeBehavior.None;
			flexField.SplitVertBehavior = ((ISCRObjectFormat)flexObjFormat).EnableKeepTogether ? SplitBehavior.Never : SplitBehavior.KeepTogether;
			flexField.BordersSplitVertMode = ((ISCRObjectFormat)flexObjFormat).EnableCloseAtPageBreak ?
				BordersSplitMode.SplitSingleBorders : BordersSplitMode.SplitKeepBordersTogether;

			// Fix Hyperlink
			if (!string.IsNullOrEmpty(((ISCRObjectFormat)flexObjFormat).HyperlinkText))
			{
				flexField.Hyperlink.LinkTarget = new ReportLinkTargetUrl(((ISCRObjectFormat)flexObjFormat).HyperlinkText);
			}

			// Condition formulas are imported after the hyperlink target is assigned, since the
			// hyperlink condition writes into that target.
			ImportFormatConditionFormula(flexSubSection, flexField);

			// Border import runs last because the shadow field copies the field's final bounds,
			// name and ZOrder.
			ImportFieldBorder(flexSubSection, flexField);
		}

		protected void ImportFieldBorder(C1.Win.FlexReport.SubSection flexSubSection, C1.Win.FlexReport.FieldBase flexField)
		{
			// Lines and boxes get no border, background or shadow here.
			if (CrObject.Kind == CrReportObjectKindEnum.crReportObjectKindLine || CrObject.Kind == CrReportObjectKindEnum.crReportObjectKindBox)
			{
				return;
			}

			var objectBorder = CrObject.Border;
			Color backColor = Utils.ConvertColorFromUint(((ISCRBorder)objectBorder).BackgroundColor);

			// A white source background is not copied, so the field keeps the back color it
			// already has.
			if (backColor.ToArgb() != Color.White.ToArgb())
			{
				flexField.BackColor = backColor;
			}

			Color flexBorderColor = Utils.ConvertColorFromUint(((ISCRBorder)objectBorder).BorderColor);
			flexField.Border.Color = flexBorderColor;

			flexField.Border.Left.Style = Utils.ConvertLineStyle(((ISCRBorder)objectBorder).LeftLineStyle);
			// The width is derived from the line style rather than read from a separate thickness
			// value.
			flexField.Border.Left.Width = Utils.GetLineWidth(((ISCRBorder)objectBorder).LeftLineStyle);

			flexField.Border.Top.Style = Utils.ConvertLineStyle(((ISCRBorder)objectBorder).TopLineStyle);
			flexField.Border.Top.Width = Utils.GetLineWidth(((ISCRBorder)objectBorder).TopLineStyle);

			flexField.Border.Right.Style = Utils.ConvertLineStyle(((ISCRBorder)objectBorder).RightLineStyle);
			flexField.Border.Right.Width = Utils.GetLineWidth(((ISCRBorder)objectBorder).RightLineStyle);

			flexField.Border.Bottom.Style = Utils.ConvertLineStyle(((ISCRBorder)objectBorder).BottomLineStyle);
			flexField.Border.Bottom.Width = Utils.GetLineWidth(((ISCRBorder)objectBorder).BottomLineStyle);

			if (((ISCRBorder)objectBorder).HasDropShadow)
			{
				flexSubSection.Fields.Add(CreateShadowField(flexField, flexBorderColor));
			}
		}
		
		/// <summary>
		/// Builds a copy of the field's bounds shifted 30 right and 30 down, one step lower in
		/// ZOrder and named with an "sh" suffix. Only its right and bottom borders are drawn, solid
		/// and 60 wide, so they show as a shadow edge behind the field.
		/// </summary>
		protected FieldBase CreateShadowField(FieldBase flexField, Color borderColor)
		{
			// shift graphic field for shadowing
			var bounds = new C1.Win.Interop.Rect(flexField.Left,
												flexField.Top,
												flexField.Width,
												flexField.Height);
			bounds.Offset(c_dropShadowBorderWidth / 2.0, c_dropShadowBorderWidth / 2.0);

			var shadowField = new ShapeField
			{
				Name = flexField.Name + "sh",
				Left = bounds.Left,
				Top = bounds.Top,
				Width = bounds.Width,
				Height = bounds.Height,
				ZOrder = flexField.ZOrder - 1,
			};
			// FlexReport uses Border.Right/Bottom for using graphic lines
			// but Documents have a single Shape
			shadowField.Border.Color = borderColor;
			shadowField.Border.Width = c_dropShadowBorderWidth;
			shadowField.Border.Right.Style = DashStyle.Solid;
			shadowField.Border.Bottom.Style = DashStyle.Solid;

			return shadowField;
		}
	}
}
