/*
 * Registers RTF and DOCX as export formats built on the same RtfExporter. DocxExportProvider
 * inherits every RTF setting, including stream export, any output range and the document info
 * fields. It accepts only C1PrintDocument objects and types, and it creates the exporter with
 * OpenXmlDocument set.
 */
using System;
using C1.Win.C1Document;

namespace C1.FenleVel.Export
{
	public class RtfExportProvider : Export.ComplexExportProvider
	{
		///<inheritdoc/>
		public override Exporter NewExporter()
		{
			return new RtfExporter();
		}
		public override bool CanExportRange(OutputRangeTypeEnum range)
		{
			// Every range type is accepted.
			return true;
		}
		public override int PreferredOrdinal
		{
			get { return 30; }
		}
		public override string FormatName
		{
			get { return Localization.Strings.Export.RtfFormatName; }
		}
		public override string DefaultExtension
		{
			get { return "rtf"; }
		}
		public override DocumentInfoFields SupportedDocumentInfoFields
		{
			get { return DocumentInfoFields.Title |
				DocumentInfoFields.Author |
				DocumentInfoFields.Operator |
				DocumentInfoFields.Manager |
				DocumentInfoFields.Company |
				DocumentInfoFields.Subject |
				DocumentInfoFields.Comment |
				DocumentInfoFields.CreationTime |
				DocumentInfoFields.RevisionTime |
				DocumentInfoFields.Creator |
				DocumentInfoFields.Keywords; }
		}
		public override bool CanExportToStream
		{
			get { return true; }
		}
		public override bool CanShowOptions
		{
			get { return true; }
		}
		public override Type DefaultOptionsFormClass
		{
			get { return typeof(RtfOptionsForm); }
		}
		protected internal override bool ShouldEnsureGeneratedDocument
		{
			get { return false; }
		}
	}

	public class DocxExportProvider : RtfExportProvider
	{
		public override bool CanExportObject(object obj)
		{
			// Any object that is not a C1PrintDocument is refused.
			if (Utils.IsC1PrintDocument(obj))
			{
				return true;
			}
			return false;
		}
		public override bool CanExportType(Type documentType)
		{
			return Utils.IsC1PrintDocumentType(documentType);
		}
		public override Exporter NewExporter()
		{
			// The OpenXmlDocument flag is the only difference from the exporter the RTF provider
			// creates.
			return new RtfExporter() { OpenXmlDocument = true };
		}
		public override int PreferredOrdinal
		{
			get { return 31; }
		}
		public override string FormatName
		{
			get { return Localization.Strings.Export.DocxFormatName; }
		}
		public override string DefaultExtension
		{
			get { return "docx"; }
		}
		public override Type DefaultOptionsFormClass
		{
			// The DOCX options form replaces the RTF one; the other provider settings come from
			// RtfExportProvider.
			get { return typeof(DocxOptionsForm); }
		}
	}
}
