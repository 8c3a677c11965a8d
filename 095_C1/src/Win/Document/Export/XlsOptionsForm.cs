using System;
using System.ComponentModel;
using System.Linq;
using C1.Win.Localization;
using System.Windows.Forms;

namespace C1.Win.Document.Export
{
    partial class XlsOptionsForm
    {
        protected CheckBox m_chkOpenXmlDocument;
        private CheckBox m_chkPictureLayer;
        protected Label m_lblTolerance;
        protected NumericUpDown m_numTolerance;
    }

    /// <summary>
	/// Represents options form for exporting <see cref="XlsFilter"/>.
	/// </summary>
    [EndUserLocalizeOptions]
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class XlsOptionsForm : ExportOptionsFormBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XlsOptionsForm"/> class.
        /// </summary>
        public XlsOptionsForm()
        {
            InitializeComponent();

            // The box is hidden, but PictureLayer still reads and writes its Checked state.
            m_chkPictureLayer.Visible = false;

            StringsManager.LocalizeControl(typeof(FormStrings), this, typeof(XlsOptionsForm));
            // Both string tables are applied to the form, and Strings is applied last.
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(XlsOptionsForm));
        }

        #region protected overridden
        protected override void OnExporterAssigned()
        {
            base.OnExporterAssigned();
            if (this.Exporter != null)
            {
                // The format comes from the exporter, so the user cannot switch it here.
                m_chkOpenXmlDocument.Enabled = false;
                if (this.Exporter.OpenXml)
                {
                    // "XLSX" contains "XLS", so without this check a second Open XML assignment
                    // would turn "Save as XLSX" into "Save as XLSXX".
                    if (!this.Text.Contains("XLSX"))
                        this.Text = this.Text.Replace("XLS", "XLSX");
                }
                else
                {
                    // Only an XLSX caption is reverted. A plain XLS caption is left as is.
                    if (this.Text.Contains("XLSX"))
                        this.Text = this.Text.Replace("XLSX", "XLS");
                }
            }
        }
        #endregion protected overridden

#region Properties
        /// <summary>
        /// Gets the <see cref="XlsFilter"/> to which this form applies the options.
        /// </summary>
        /// <remarks>
        /// Normal user should never need to use this property, it is designed for developer utilizing this form.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public XlsFilter Exporter
        {
            get { return (XlsFilter)base.Exporter; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether whether to Create separate layer for pictures.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PictureLayer
        {
            get { return m_chkPictureLayer.Checked; }
            set { m_chkPictureLayer.Checked = value; }
        }

        /// <summary>
        /// Gets or sets pixels value of tolerance when geting width/height of text fields.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Tolerance
        {
            get { return (int)m_numTolerance.Value; }
            // Accepts 0..10 and throws ArgumentOutOfRangeException outside it. The getter
            // truncates, but the control has no decimal places.
            set { m_numTolerance.Value = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether export document as Open XML document.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool OpenXmlDocument
        {
            get { return m_chkOpenXmlDocument.Checked; }
            set { m_chkOpenXmlDocument.Checked = value; }
        }
#endregion Properties
    }
}
