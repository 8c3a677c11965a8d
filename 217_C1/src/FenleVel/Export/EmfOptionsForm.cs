/*
 * Adds one option to the base export dialog: whether EmfPlus metafiles are converted to EmfOnly.
 * EmfPlusToEmfOnly reads and writes its checkbox directly.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.FenleVel.Export
{
	/// <summary>
	/// Options form for Emf exporter.
	/// </summary>
	[C1.Win.Localization.EndUserLocalizeOptions]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	public partial class EmfOptionsForm : ExportOptionsFormBase
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
		public EmfOptionsForm()
		{
            InitializeComponent();

            // Localization runs after InitializeComponent so the controls it relabels already
            // exist.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.FenleVel.Localization.Strings), this, typeof(EmfOptionsForm));
		}

		/// <summary>
        /// Convert EmfPlus metafiles to EmfOnly.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EmfPlusToEmfOnly
		{
			get
			{
                // No coercion is applied, so the property reflects the checkbox exactly.
                return m_chkEmfPlusToEmfOnly.Checked;
			}
			set
			{
                m_chkEmfPlusToEmfOnly.Checked = value;
			}
		}
	}
}
