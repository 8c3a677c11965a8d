/*
 * Moves report fields between the designer and the system clipboard under a private clipboard
 * format. Copy wraps the selected fields in a FieldsHolder, serializes them to XML bytes and
 * places those on the clipboard. Paste reads the bytes back, shifts each field off any identical
 * position and gives it a unique name. It then adds the fields to the sub-section of the primary
 * selection, refreshes the designer and selects them. Cut, Copy and Delete all require CanCut,
 * which looks only at whether the first selected item is a brick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Serialization;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport
{
	class ClipboardHandler
	{
		private C1FlexReportDesigner _owner;
		/// <summary>
		/// Registered through DataFormats.GetFormat in Copy; CanPaste and Paste look up data by
		/// this same string.
		/// </summary>
		private const string _clipFormat = "cfC1FlexFields";

		internal ClipboardHandler(C1FlexReportDesigner owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Resolves the primary selection to the sub-section of its band. It returns null when the
		/// selection cannot be located, and that null disables pasting.
		/// </summary>
		SubSection PasteTarget
		{
			get
			{
				var bbid = _owner.Selector.PrimarySelection;
				int iband, ibrick;
				if (bbid.FindBandBrick(_owner, out iband, out ibrick) == false)
					return null;
				return _owner.Bands[iband].SubSection.SubSection;
			}
		}

		public bool CanCut
		{
			get
			{
				if (_owner.Selector.SelectedItemsCount == 0)
					return false;
				return _owner.Selector.SelectedItems.First().IsBrick;
			}
		}

		public bool CanDelete
		{
			get
			{
				if (_owner.Selector.SelectedItemsCount == 0)
					return false;

				// if one of the selected section contains all subsections, we need to prevent deletion.
				var selected = _owner.SelectedSubSections.Distinct().ToList();
				foreach (var s in selected)
				{
					// A section must keep at least one sub-section, so deleting is refused when
					// the selection covers every sub-section of its section.
					if (selected.Count(x => x.ParentSection == s.ParentSection) >= s.ParentSection.SubSections.Count)
						return false;
				}
				return true;
			}
		}

		public bool CanPaste
		{
			get
			{
				if (PasteTarget == null) return false;
				try
				{
					// Clipboard access can throw, for example when another process holds the
					// clipboard, so any failure is reported as nothing to paste.
					return Clipboard.GetDataObject().GetDataPresent(_clipFormat);
				}
				catch
				{
					return false;
				}
			}
		}

		public bool CanCopy
		{
			get
			{
				return _owner.SelectedFields.Count > 0;
			}
		}

		public bool Cut()
		{
			if (CanCut == false)
				return false;
			// Copy must run first because Delete removes the selection, after which SelectedFields
			// would be empty.
			Copy();
			Delete();
			return true;
		}
		public bool Copy()
		{
			if (CanCut == false)
				return false;

			var fields = new FieldsHolder();
			fields.Fields = new List<FieldBase>();
			fields.Fields.AddRange(_owner.SelectedFields);

            byte[] data = null;
			using (var strm = new MemoryStream())
			{
				fields.Serialize(strm);
                data = strm.ToArray();
			}

            // copy to clipboard.
            Clipboard.SetDataObject(
                new DataObject(DataFormats.GetFormat(_clipFormat).Name, data), true);

			return true;
		}
		public bool Delete()
		{
			if (CanCut == false)
				return false;

			_owner.DeleteSelection();
			return true;
		}
		public bool Paste()
		{
			if (!CanPaste)
				return false;

            // get data.
            var data = Clipboard.GetDataObject().GetData(_clipFormat) as byte[];
            if (data == null)
                return false;

            // a helper function that "shifts" coordinates so that items don't overlap.
            Action<FieldBase, SubSection> updatePos = (f_, s_) =>
            {
                var fb = f_.Bounds.ToRectangle();
			    foreach(var f in s_.Fields)
			    {
                    var fbo = f.Bounds.ToRectangle();
                    if (fb == fbo)
                    {
                        f_.Left += 144;
                        f_.Top += 144;
                        fb = f_.Bounds.ToRectangle();
                    }
			    }
            };

            // deserialize.
            var fields = new FieldsHolder();
            using (var strm = new MemoryStream(data))
            {
                fields.Deserialize(strm);
            }

            // add fields.
            var target = PasteTarget;
            var rpt = target.ParentReport;
            if (rpt == null)
                return false;

            var lastAdded = new List<FieldBase>();
            foreach (var f in fields.Fields)
            {
                updatePos(f, target);
                // Uniqueness is checked against the whole report, not just the target sub-section,
                // so pasting into a different section still renames clashes.
                f.Name = DesignerUtil.MakeUniqueFieldName(rpt, f.Name, ignoreCase: true);
                lastAdded.Add(target.Fields.Add(f));
            }
            // Report geometry is validated before the designer rebuilds from the report, so the
            // added fields are placed consistently.
            _owner.ValidateReportGeometry();

            // update and select.
            _owner.UpdateFromReport();

            bool first = true;
            foreach (var f in lastAdded)
            {
                _owner.SelectField(f, first, first, true);
                first = false;
            }

            return true;
		}
    }

    /// <summary>
    /// Wraps a field list so it can pass through C1ReportSerializer as a single object written
    /// under a "Root" element.
    /// </summary>
    public class FieldsHolder : IC1Serializable
    {
        public List<FieldBase> Fields
        {
            get;
            set;
        }

        public void Serialize(Stream stream)
        {
            var xml_writer = new System.Xml.XmlTextWriter(stream, System.Text.Encoding.UTF8);
            var report_serializer = new C1ReportSerializer()
            {
                EmbedSubReports = false,
                EmbedImages = false
            };
            report_serializer.Serialize(xml_writer, this, "Root");
            // Closing flushes the XML into the stream; MemoryStream.ToArray still works on a
            // closed stream, which Copy relies on.
            xml_writer.Close();
        }

        public void Deserialize(Stream stream)
        {
            // The interface Deserialize fills this list through ReadCollection, so it must exist
            // before the serializer runs.
            Fields = new List<FieldBase>();
            XDocumentWrapper xml = XDocumentWrapper.FromStream(stream);
            var report_serializer = new C1ReportSerializer();
            report_serializer.Deserialize(xml.Root.GetFirstChild(), this);
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            writer.WriteCollection("Fields", Fields, false, false, false, true);
        }
        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            if (!reader.ReadProp())
                return;

            reader.ReadCollection(Fields, null);
        }
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
    }
}
