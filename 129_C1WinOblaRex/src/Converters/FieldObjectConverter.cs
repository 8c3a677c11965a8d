/*
 * Converts a Crystal Reports field object into a FlexReport field of one of two types. The
 * constructor decides once, from the source's duplicate suppression and its data source text,
 * whether a legacy Field is needed. CreateField and ImportReportObject both read that flag, so the
 * import path always matches the field type that was created. The base import supplies geometry,
 * visibility, hyperlink, condition scripts and borders, and the chosen path then adds alignment,
 * font, color, expression and number format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.C1Document;
using C1.Win.FlexReport;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
	internal class FieldObjectConverter : ReportObjectConverter
	{
		/// <summary>
		/// True when the source hides duplicates, references a running total such as "{#Total}", or
		/// has a data source starting with "PercentOfSum"; those features are set only on the
		/// legacy Field type.
		/// </summary>
		private readonly bool _createLegacyField;

		internal FieldObjectConverter(ImportContext context, ISCRReportObject crObject)
			: base(context, crObject)
		{
			var crField = crObject as FieldObject;
			_createLegacyField = IsHideDuplicates(crField) || IsRunningSum(crField) || IsPercentOfSum(crField);
		}

		public override FieldBase CreateField()
		{
			if (_createLegacyField)
			{
				return new C1.Win.FlexReport.Field();
			}

			return new TextField();
		}

		public override void ImportReportObject(C1.Win.FlexReport.SubSection flexSubSection, C1.Win.FlexReport.FieldBase flexField)
		{
			// Runs first so the name and bounds are in place before the type-specific settings are
			// applied.
			base.ImportReportObject(flexSubSection, flexField);

			if (_createLegacyField)
			{
				ImportReportObjectAsLegacyField(flexSubSection, flexField);
			}
			else
			{
				ImportReportObjectAsTextField(flexSubSection, flexField);
			}
		}

		private void ImportReportObjectAsLegacyField(C1.Win.FlexReport.SubSection flexSubSection, C1.Win.FlexReport.FieldBase flexField)
		{
			var field = flexField as C1.Win.FlexReport.Field;
			var crField = CrObject as FieldObject;

			var format = ((ISCRFieldObject)crField).Format;

			field.Align = Utils.ConvertAlignmentEnum(((ISCRObjectFormat)format).HorizontalAlignment);
			Utils.ConvertFont(((ISCRFontColor)((ISCRFieldObject)crField).FontColor).Font, field.Font);
			field.ForeColor = Utils.ConvertColorFromUint(((ISCRFontColor)((ISCRFieldObject)crField).FontColor).Color);
			// Legacy fields hold the bare expression and are marked Calculated, whereas the text
			// field path prefixes the expression with "=" instead.
			field.Text = Context.GetExpression(((ISCRFieldObject)crField).DataSource);
			field.Calculated = true;
			field.Format = Utils.GetFormat(((ISCRFieldObject)crField).FieldValueType, ((ISCRFieldObject)crField).FieldFormat);

			if (IsHideDuplicates(crField))
			{
				field.HideDuplicates = true;
			}

			if (IsRunningSum(crField))
			{
				// Strips the leading "{#" and the trailing "}": for "{#Total}" (length 8),
				// Substring(2, 5) gives "Total".
				var formulaName = ((ISCRFieldObject)crField).DataSource.Substring(2, ((ISCRFieldObject)crField).DataSource.Length - 3);
				int index = ((ISCRFields)Context.CrDataDef.RunningTotalFields).Find(formulaName, CrFieldDisplayNameTypeEnum.crFieldDisplayNameName, CeLocale.ceLocaleUserDefault);
				// A negative index means the name is not among the report's running total fields,
				// and the field is then left without a running sum.
				if (index >= 0)
				{
					field.RunningSum = RunningSumEnum.All;
				}
			}

			if (IsPercentOfSum(crField))
			{
				List<C1.Win.FlexReport.Field> flexFields;

				// Fields with the same expression text are grouped in one list in the shared
				// context, keyed by that text.
				if (Context.PercentOfSumFields.TryGetValue(field.Text, out flexFields))
				{
					flexFields.Add(field);
				}
				else
				{
					Context.PercentOfSumFields.Add(field.Text, new List<C1.Win.FlexReport.Field> { field });
				}
			}
		}

		private void ImportReportObjectAsTextField(C1.Win.FlexReport.SubSection flexSubSection, C1.Win.FlexReport.FieldBase flexField)
		{
			var field = flexField as TextField;
			var crField = CrObject as FieldObject;

			var format = ((ISCRObjectFormat)((ISCRFieldObject)crField).Format);
			field.Align = Utils.ConvertAlignmentEnum(((ISCRObjectFormat)format).HorizontalAlignment);
			Utils.ConvertFont(((ISCRFontColor)((ISCRFieldObject)crField).FontColor).Font, field.Font);
			field.ForeColor = Utils.ConvertColorFromUint(((ISCRFontColor)((ISCRFieldObject)crField).FontColor).Color);
			// The leading "=" marks the text as an expression to evaluate rather than literal
			// text.
			field.Text = "=" + Context.GetExpression(((ISCRFieldObject)crField).DataSource);
			field.Format = Utils.GetFormat(((ISCRFieldObject)crField).FieldValueType, ((ISCRFieldObject)crField).FieldFormat);
		}

		private bool IsHideDuplicates(ISCRFieldObject crFieldObject)
		{
			return ((ISCRCommonFieldFormat)((ISCRFieldFormat)crFieldObject.FieldFormat).CommonFormat).EnableSuppressIfDuplicated;
		}

		private bool IsRunningSum(ISCRFieldObject crFieldObject)
		{
			return ((crFieldObject.DataSource.StartsWith("{#")) && (crFieldObject.DataSource.EndsWith("}")));
		}

		private bool IsPercentOfSum(ISCRFieldObject crFieldObject)
		{
			return crFieldObject.DataSource.StartsWith("PercentOfSum");
		}
	}
}
