// The base of the export filters' option dialogs and the plain dialog base they stand on, in no part of this
// edition: written from their callers (ExportFilter.ShowOptionsDialog, the option forms of the filters, the
// output range form). The base holds the buttons every dialog has (OK, Cancel, document info, output range)
// and the preview box; the derived forms lay out their own controls above them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Document.Forms
{
    /// <summary>The base of the document engine's dialogs: a fixed dialog, centred on its owner, without taskbar button.</summary>
    public class BaseForm : Form
    {
        public BaseForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}

namespace C1.Win.Document.Export
{
    using C1.Win.Document.Forms;

    /// <summary>The base of the options dialogs of the export filters.</summary>
    public class ExportOptionsFormBase : BaseForm
    {
        private ExportFilter _exporter;
        private DocumentInfo _documentInfo;
        private OutputRange _range;
        private int? _maxPageNumber;

        protected Button m_btnOk;
        protected Button m_btnCancel;
        protected Button m_btnDocumentInfo;
        protected Button m_btnOutputRange;
        protected CheckBox m_chkPreview;

        public ExportOptionsFormBase()
        {
            m_btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_btnDocumentInfo = new Button { Text = "Document Info...", Anchor = AnchorStyles.Bottom | AnchorStyles.Left, AutoSize = true };
            m_btnOutputRange = new Button { Text = "Output Range...", Anchor = AnchorStyles.Bottom | AnchorStyles.Left, AutoSize = true };
            m_chkPreview = new CheckBox { Text = "Open the document after exporting", Anchor = AnchorStyles.Bottom | AnchorStyles.Left, AutoSize = true };
            ClientSize = new Size(360, 140);
            m_chkPreview.Location = new Point(8, 76);
            m_btnDocumentInfo.Location = new Point(8, 104);
            m_btnOutputRange.Location = new Point(130, 104);
            m_btnOk.Location = new Point(196, 104);
            m_btnCancel.Location = new Point(278, 104);
            m_btnOutputRange.Click += m_btnOutputRange_Click;
            Controls.AddRange(new Control[] { m_chkPreview, m_btnDocumentInfo, m_btnOutputRange, m_btnOk, m_btnCancel });
            AcceptButton = m_btnOk;
            CancelButton = m_btnCancel;
        }

        /// <summary>
        /// Creates the form of customType (or, when null, of defaultType) for the filter; both must derive from
        /// this class and have a parameterless constructor.
        /// </summary>
        public static ExportOptionsFormBase CreateForm(ExportFilter exporter, Type customType, Type defaultType)
        {
            var form = (ExportOptionsFormBase)Activator.CreateInstance(customType ?? defaultType);
            form._exporter = exporter;
            form.OnExporterAssigned();
            return form;
        }

        /// <summary>Called when the filter has been assigned, before the filter's values are copied to the form.</summary>
        protected virtual void OnExporterAssigned()
        {
        }

        /// <summary>Enables the buttons for what the filter allows; called after the filter's values are copied in.</summary>
        public virtual void Init()
        {
            m_btnOutputRange.Enabled = CanSetOutputRange();
            m_btnDocumentInfo.Enabled = CanSetDocumentInfo();
            m_chkPreview.Enabled = _exporter != null && _exporter.CanShowPreview;
            if (!m_chkPreview.Enabled)
                m_chkPreview.Checked = false;
        }

        /// <summary>Whether the filter exports the range type.</summary>
        protected virtual bool CanExportRange(OutputRangeType rangeType)
        {
            return _exporter != null && _exporter.CanExportRange(rangeType);
        }

        /// <summary>Whether the document info can be set (the SSRS PDF form refuses it for server-side output).</summary>
        protected virtual bool CanSetDocumentInfo()
        {
            return true;
        }

        /// <summary>Whether a range of pages can be chosen: the document has more than one page and the filter exports a page range.</summary>
        protected bool CanSetOutputRange()
        {
            int? max = MaxPageNumber;
            return max != null && max > 1 && (CanExportRange(OutputRangeType.PageRange) || CanExportRange(OutputRangeType.PageList));
        }

        /// <summary>The number of the document's last page, or null when it is not known (the filter sets it).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int? MaxPageNumber
        {
            get { return _maxPageNumber; }
            set { _maxPageNumber = value; }
        }

        private void m_btnOutputRange_Click(object sender, EventArgs e)
        {
            if (!CanSetOutputRange())
                return;
            using (var form = OutputRangeForm.CreateForm(null, typeof(OutputRangeForm)))
            {
                form.AllowPageRange = CanExportRange(OutputRangeType.PageRange);
                form.AllowPageList = CanExportRange(OutputRangeType.PageList);
                form.SetOutputRange(_range ?? OutputRange.All, MaxPageNumber);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    OutputRange range = form.BuildOutputRange();
                    if (range != null)
                        _range = range;
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExportFilter Exporter
        {
            get { return _exporter; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExportProvider ExportProvider
        {
            get { return _exporter == null ? null : _exporter.ExportProvider; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Preview
        {
            get { return m_chkPreview.Checked; }
            set { m_chkPreview.Checked = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DocumentInfo DocumentInfo
        {
            get { return _documentInfo; }
            set { _documentInfo = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OutputRange Range
        {
            get { return _range; }
            set { _range = value; }
        }
    }

    /// <summary>The base of the options dialogs of the image filters.</summary>
    public class ImageOptionsForm : ExportOptionsFormBase
    {
    }
}
