using System;
using System.ComponentModel;
using C1.Win.Localization;

namespace C1.Win.Document.Export
{
    partial class RtfOptionsForm
    {
        protected System.Windows.Forms.CheckBox m_chkPaged;
        protected System.Windows.Forms.CheckBox m_chkOpenXmlDocument;
        protected System.Windows.Forms.CheckBox m_chkFastOpenXml2007;
    }

    /// <summary>
	/// Represents options form for exporting <see cref="RtfFilter"/>.
	/// </summary>
    [EndUserLocalizeOptions]
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class RtfOptionsForm : ExportOptionsFormBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RtfOptionsForm"/> class.
        /// </summary>
        public RtfOptionsForm()
        {
            InitializeComponent();

			StringsManager.LocalizeControl(typeof(Strings), this, typeof(RtfOptionsForm));
        }

#region protected overridden
        /// <summary>
        /// Runs each time an exporter is set. The same form serves RTF and DOCX, so the caption and
        /// the fast-canvas option follow the exporter's OpenXml flag.
        /// </summary>
        protected override void OnExporterAssigned()
        {
            base.OnExporterAssigned();
            if (this.Exporter != null)
            {
                // The format comes from the exporter, so the user cannot switch it here.
                m_chkOpenXmlDocument.Enabled = false;
                m_chkFastOpenXml2007.Visible = this.Exporter.OpenXml;
                if (this.Exporter.OpenXml)
                {
                    // "Save as RTF" becomes "Save as DOCX". The Contains check leaves the caption
                    // alone if it already names DOCX.
                    if (!this.Text.Contains("DOCX"))
                        this.Text = this.Text.Replace("RTF", "DOCX");
                }
                else
                {
                    if (this.Text.Contains("DOCX"))
                        this.Text = this.Text.Replace("DOCX", "RTF");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether specified range type available for exporting.
        /// </summary>
        /// <param name="rangeType">
        /// Range type to test.
        /// </param>
        /// <returns>
        /// A value indicating whether specified range type available for exporting.
        /// </returns>
        protected override bool CanExportRange(OutputRangeType rangeType)
        {
            // Range choice is refused for any range type when the page count is unknown or at most
            // 1. Otherwise it is allowed only in Paged mode.
            return MaxPageNumber == null || MaxPageNumber <= 1 ? false : 
                m_chkPaged.Checked;
        }
#endregion protected overridden

#region Properties
        /// <summary>
        /// Gets the <see cref="RtfStructureFilter"/> to which this form applies the options.
        /// </summary>
        /// <remarks>
        /// Normal user should never need to use this property, it is designed for developer utilizing this form.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RtfStructureFilter Exporter
        {
            get { return (RtfStructureFilter)base.Exporter; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether export rtf document in Paged mode.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Paged
        {
            get { return m_chkPaged.Checked; }
            set { m_chkPaged.Checked = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether export rtf document as Open XML document.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool OpenXmlDocument
        {
            get { return m_chkOpenXmlDocument.Checked; }
            set { m_chkOpenXmlDocument.Checked = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether export rtf document as compatible mode document with fast canvas.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FastOpenXml2007
        {
            get { return m_chkFastOpenXml2007.Checked; }
            set { m_chkFastOpenXml2007.Checked = value; }
        }
#endregion Properies

#region Event handlers
        private void m_chkPaged_CheckedChanged(object sender, EventArgs e)
        {
            // CanExportRange reads m_chkPaged, so the range button is re-evaluated whenever Paged
            // toggles.
            m_btnOutputRange.Enabled = this.CanSetOutputRange();
        }
#endregion Event handlers
    }
}
