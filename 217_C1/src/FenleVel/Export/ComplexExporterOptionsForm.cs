/*
 * Lets the user choose pagination, fixed positioning and Open XML output, on top of the base
 * export options. Pagination drives the other controls. When it is on, fixed positioning is forced
 * on and locked, and the output range button is enabled. When it is off, fixed positioning is
 * unlocked but cleared, and the range button is disabled. Documents that Utils.IsC1PrintDocument
 * rejects cannot leave paginated mode, so both the checkbox and the Paginated property are pinned
 * to true for them.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.FenleVel.Export
{
	/// <summary>
	/// Options form for complex exporters.
	/// </summary>
	[C1.Win.Localization.EndUserLocalizeOptions]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	public partial class ComplexExporterOptionsForm : ExportOptionsFormBase
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
		public ComplexExporterOptionsForm()
		{
            InitializeComponent();

            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.FenleVel.Localization.Strings), this, typeof(ComplexExporterOptionsForm));
		}

		/// <summary>
		/// Process paginated checkbox.
		/// </summary>
		protected virtual void ProcessPaginated()
		{
			if (this.Paginated)
			{
				// Paginated output implies fixed positioning, so the box is locked rather than
				// left to the user.
				m_chkFixedPositioning.Enabled = false;
				m_chkFixedPositioning.Checked = true;
				m_btnOutputRange.Enabled = true;
			}
			else
			{
				m_chkFixedPositioning.Enabled = true;
				// Clears any earlier choice, so set FixedPositioning after Paginated or the value
				// is lost.
				m_chkFixedPositioning.Checked = false;
				m_btnOutputRange.Enabled = false;
			}
		}

		/// <summary>
		/// Initializes controls.
		/// </summary>
		protected override void Init()
		{
			// Runs first so that the output range state set afterwards by ProcessPaginated
			// overrides the one chosen by the base class.
			base.Init ();

			if (!AllowNotPaginated)
			{
				m_chkPaginated.Enabled = false;
				m_chkPaginated.Checked = true;
			}
			this.ProcessPaginated();
		}

        /// <summary>
        /// Whether the exporter allows non paginated mode.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowNotPaginated
        {
            get
            {
                return Utils.IsC1PrintDocument(this.Document);
            }
        }

		/// <summary>
		/// Whether to preserve original document pagination.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Paginated
		{
			get
			{
				if (!AllowNotPaginated)
				{
					return true;
				}

				return m_chkPaginated.Checked;
			}
			set
			{
				if (!AllowNotPaginated)
				{
					value = true;
				}
				// CheckedChanged fires only on a real change, so the explicit call below refreshes
				// the dependent controls when the value is unchanged.
				m_chkPaginated.Checked = value;

				this.ProcessPaginated();
			}
		}

		/// <summary>
		/// Whether to preserve fixed document positioning.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool FixedPositioning
		{
			get
			{
				return this.Paginated || m_chkFixedPositioning.Checked;
			}
			set
			{
				if (this.Paginated)
				{
					value = true;
				}

				m_chkFixedPositioning.Checked = value;
			}
		}

        /// <summary>
        /// Whether to export as an Open XML document of DOC(X).
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool OpenXmlDocument
        {
            get
            {
                return m_chkOpenXmlDocument.Checked;
            }
            set
            {
                m_chkOpenXmlDocument.Checked = value;
            }
        }

		private void m_chkPaginated_CheckedChanged(object sender, EventArgs e)
		{
			this.ProcessPaginated();
		}
	}
}
