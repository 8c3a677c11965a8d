// The options forms the library's own export files name and no part of this edition holds, written from
// their callers: RTF's options form (the base of DocxOptionsForm; the RTF exporter's own options are in RtfExporter.cs,
// which is out), and the document information form of the options form base (ExportOptionsFormBase's "Document info").
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel.Forms;

namespace C1.FenleVel.Export
{
	/// <summary>The options form of the RTF exporter.</summary>
	public partial class RtfOptionsForm : ComplexExporterOptionsForm
	{
		public RtfOptionsForm()
		{
			Text = "Save as RTF";
		}
	}
}

namespace C1.FenleVel.Forms
{
	/// <summary>
	/// Edits a document's information (title, author, subject...): one labelled box per text field; the fields the export
	/// format does not keep (SupportedFields) are disabled.
	/// </summary>
	public class DocumentInfoForm : BaseForm
	{
		private static readonly string[] s_fieldNames = { "Title", "Author", "Subject", "Keywords", "Creator", "Producer", "Operator", "Manager", "Company", "Comment" };
		private static readonly C1.FenleVel.Export.DocumentInfoFields[] s_fields =
		{
			C1.FenleVel.Export.DocumentInfoFields.Title, C1.FenleVel.Export.DocumentInfoFields.Author,
			C1.FenleVel.Export.DocumentInfoFields.Subject, C1.FenleVel.Export.DocumentInfoFields.Keywords,
			C1.FenleVel.Export.DocumentInfoFields.Creator, C1.FenleVel.Export.DocumentInfoFields.Producer,
			C1.FenleVel.Export.DocumentInfoFields.Operator, C1.FenleVel.Export.DocumentInfoFields.Manager,
			C1.FenleVel.Export.DocumentInfoFields.Company, C1.FenleVel.Export.DocumentInfoFields.Comment,
		};

		private readonly TextBox[] _boxes = new TextBox[s_fieldNames.Length];
		private DocumentInfo _source;

		public DocumentInfoForm()
		{
			Text = "Document Information";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(380, 32 + s_fieldNames.Length * 26 + 40);
			for (int i = 0; i < s_fieldNames.Length; i++)
			{
				Label label = new Label();
				label.Text = s_fieldNames[i] + ":";
				label.Location = new Point(12, 15 + i * 26);
				label.Size = new Size(80, 20);
				TextBox box = new TextBox();
				box.Name = "m_txt" + s_fieldNames[i];
				box.Location = new Point(96, 12 + i * 26);
				box.Size = new Size(272, 20);
				_boxes[i] = box;
				Controls.Add(label);
				Controls.Add(box);
			}
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(212, ClientSize.Height - 36);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Location = new Point(293, ClientSize.Height - 36);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>A form of <paramref name="customType"/> (when given; it must derive from this class), else of <paramref name="defaultType"/>.</summary>
		public static DocumentInfoForm CreateForm(Type customType, Type defaultType)
		{
			return (DocumentInfoForm)Activator.CreateInstance(customType ?? defaultType);
		}

		/// <summary>The fields that can be edited (the others are disabled).</summary>
		public C1.FenleVel.Export.DocumentInfoFields SupportedFields
		{
			set
			{
				for (int i = 0; i < s_fields.Length; i++)
					_boxes[i].Enabled = (value & s_fields[i]) != 0;
			}
		}

		/// <summary>Shows the fields of <paramref name="documentInfo"/>.</summary>
		public void SetDocumentInfo(DocumentInfo documentInfo)
		{
			_source = documentInfo;
			string[] values =
			{
				documentInfo.Title, documentInfo.Author, documentInfo.Subject, documentInfo.GetKeywordsAsText(), documentInfo.Creator,
				documentInfo.Producer, documentInfo.Operator, documentInfo.Manager, documentInfo.Company, documentInfo.Comment,
			};
			for (int i = 0; i < values.Length; i++)
				_boxes[i].Text = values[i] ?? string.Empty;
		}

		/// <summary>A new document information with the edited fields (the others as the information shown had them).</summary>
		public DocumentInfo BuildDocumentInfo()
		{
			DocumentInfo result = _source != null ? _source.Clone() : new DocumentInfo();
			result.Title = _boxes[0].Text;
			result.Author = _boxes[1].Text;
			result.Subject = _boxes[2].Text;
			result.SetKeywordsAsText(_boxes[3].Text);
			result.Creator = _boxes[4].Text;
			result.Producer = _boxes[5].Text;
			result.Operator = _boxes[6].Text;
			result.Manager = _boxes[7].Text;
			result.Company = _boxes[8].Text;
			result.Comment = _boxes[9].Text;
			return result;
		}
	}
}
