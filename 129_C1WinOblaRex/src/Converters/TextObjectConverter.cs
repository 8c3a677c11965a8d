/*
 * Converts a Crystal Reports text object into a FlexReport paragraph field. After the shared base
 * import, it sets field-level alignment, font and color, then walks every paragraph and its
 * elements. It appends one ParagraphText item per field, text or tab element, each with its own
 * font and color. Paragraphs are separated by a new-line item, and element kinds other than these
 * three add nothing.
 */
using CrystalDecisions.ReportAppServer.ReportDefModel;
using C1.Win.FlexReport;
using C1.Win.C1Document;

namespace C1.Win.OblaRex.Converters
{
	internal class TextObjectConverter : ReportObjectConverter
	{
		internal TextObjectConverter(ImportContext context, ISCRReportObject crObject)
			: base(context, crObject)
		{
		}

		public override FieldBase CreateField()
		{
			return new ParagraphField();
		}

		public override void ImportReportObject(SubSection flexSubSection, FieldBase flexField)
		{
			base.ImportReportObject(flexSubSection, flexField);

			var paragraphField = flexField as ParagraphField;
			var crTextObject = CrObject as TextObject;

			var format = ((ISCRTextObject)crTextObject).Format;

			paragraphField.Align = Utils.ConvertAlignmentEnum(((ISCRObjectFormat)format).HorizontalAlignment);
			Utils.ConvertFont(((ISCRFontColor)((ISCRTextObject)crTextObject).FontColor).Font, paragraphField.Font);
			paragraphField.ForeColor = Utils.ConvertColorFromUint(((ISCRFontColor)((ISCRTextObject)crTextObject).FontColor).Color);

			// Tracks the first paragraph so new-line items go only between paragraphs: three
			// paragraphs produce two new-line items, with none at the start or end.
			bool firstParagraph = true;

			foreach (ISCRParagraph crParagraph in (ISCRParagraphs)((ISCRTextObject)crTextObject).Paragraphs)
			{
				if (firstParagraph)
				{
					firstParagraph = false;
				}
				else
				{
					paragraphField.Content.Add(CreateNewLineItem());
				}

				foreach (ISCRParagraphElement crParElement in (ISCRParagraphElements)crParagraph.ParagraphElements)
				{
					switch (crParElement.Kind)
					{
						case CrParagraphElementKindEnum.crParagraphElementKindField:
							var crParFieldElement = crParElement as ISCRParagraphFieldElement;
							paragraphField.Content.Add(ImportParagraphFieldElement(crParFieldElement));
							break;

						case CrParagraphElementKindEnum.crParagraphElementKindText:
							var crParTextElement = crParElement as ISCRParagraphTextElement;
							paragraphField.Content.Add(ImportParagraphTextElement(crParTextElement));
							break;

						case CrParagraphElementKindEnum.crParagraphElementKindTab:
							paragraphField.Content.Add(ImportParagraphTabElement(crParElement));
							break;
					}
				}
			}
		}

		private ParagraphItem CreateNewLineItem()
		{
			// The leading "=" makes the text an expression that evaluates to a line break rather
			// than literal text.
			var newLine = (new ParagraphText { Text = "=vbNewLine" });
			return newLine;
		}

		private ParagraphItem ImportParagraphFieldElement(ISCRParagraphFieldElement crParFieldElement)
		{
			var paragraphText = new ParagraphText();

			ImportParagraphElement(crParFieldElement, paragraphText);
			
			// Field elements become expressions, and their number format is chosen from the value
			// type the context reports for the same data source.
			paragraphText.Text = "=" + Context.GetExpression(crParFieldElement.DataSource);

			var expressionValueType = Context.GetExpressionValueType(crParFieldElement.DataSource);
			paragraphText.Format = Utils.GetFormat(expressionValueType, crParFieldElement.FieldFormat);

			return paragraphText;
		}

		private ParagraphItem ImportParagraphTextElement(ISCRParagraphTextElement crParTextElement)
		{
			var paragraphText = new ParagraphText();
			
			ImportParagraphElement(crParTextElement, paragraphText);
			// Text elements are copied as literal text, without an "=" prefix.
			paragraphText.Text = crParTextElement.Text;

			return paragraphText;
		}

		private ParagraphItem ImportParagraphTabElement(ISCRParagraphElement crParElement)
		{
			// Uses the same expression approach as new lines, producing a tab character.
			var text = (new ParagraphText { Text = "=vbTab" });
			return text;
		}

		private void ImportParagraphElement(ISCRParagraphElement crParElement, ParagraphText item)
		{
			Utils.ConvertFont(((ISCRFontColor)crParElement.FontColor).Font, item.Font);
			item.ForeColor = Utils.ConvertColorFromUint(((ISCRFontColor)crParElement.FontColor).Color);
		}
	}
}
