/*
 * Backs the options dialog for XLS export, built on ComplexExporterOptionsForm. Its public
 * properties read and write the dialog's controls directly, so the controls hold the only copy of
 * each option. ProcessPaginated and the two CheckedChanged handlers keep the controls consistent:
 * data-only export can't be combined with paginated output or fixed positioning. Page-per-sheet,
 * content type and tolerance are usable only for paginated output.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.Localization;

using C1.FenleVel;
using C1.FenleVel.Export;
using C1.FenleVel.Export.Xls;
using C1.FenleVel.Localization;


namespace C1.FenleVel.Export
{
    /// <summary>
    /// Represents the form of Xls Export Dialog.
    /// </summary>
	[EndUserLocalizeOptions]
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
	public class XlsOptionsForm : ComplexExporterOptionsForm
	{
		/// <summary>
		/// Disposed in Dispose only when not null.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Init XlsOptionsForm.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public XlsOptionsForm()
		{
            // The controls must exist before localization runs, so InitializeComponent comes
            // first.
            InitializeComponent();
			// Localizes this form's controls using XlsOptionsForm's own resources from Strings.
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(XlsOptionsForm));
		}

		/// <summary>
		/// Runs the base handling first, then updates the controls that depend on it.
		/// Page-per-sheet is enabled only when paginated. Data-only is enabled only when neither
		/// paginated nor fixed positioning is checked.
		/// </summary>
		protected override void ProcessPaginated()
		{
			base.ProcessPaginated ();
			if (m_chkPaginated.Checked)
			{
				m_chkPagePerSheet.Enabled = true;
			}
			else
			{
				// The box is unchecked as well as disabled, so a stale tick can't survive once
				// pagination is off.
				m_chkPagePerSheet.Enabled = m_chkPagePerSheet.Checked = false;
			}

            if (m_chkPaginated.Checked || m_chkFixedPositioning.Checked)
            {
                // Unchecking data-only here fires m_chkDataOnly_CheckedChanged, whose else branch
                // re-enables the paginated and fixed-positioning boxes.
                m_chkDataOnly.Enabled = m_chkDataOnly.Checked = false;
            }
            else
            {
                m_chkDataOnly.Enabled = true;
            }

			// Content type and tolerance follow the Paginated property rather than the checkbox
			// directly.
			m_grpDocContentType.Enabled = Paginated;
			m_rbtnContentAuto.Enabled = Paginated;
			m_rbtnContentText.Enabled = Paginated;
			m_rbtnContentTable.Enabled = Paginated;
			m_lblTolerance.Enabled = Paginated;
			m_numTolerance.Enabled = Paginated;
		}

		#region Public Properties

		/// <summary>
        /// Gets or sets the type of the document content.
		/// Possible values: Auto, Text, Table.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual XlsBookContentEnum BookContent
		{
			get
			{
				// Checks the buttons in the order Auto, Text, Table and returns the first one
				// checked.
				if (m_rbtnContentAuto.Checked)
				{
					return XlsBookContentEnum.Auto;
				}
				else if (m_rbtnContentText.Checked)
				{
					return XlsBookContentEnum.Text;
				}
				else if (m_rbtnContentTable.Checked)
				{
					return XlsBookContentEnum.Table;
				}
				// Returns Auto when no button is checked.
				return XlsBookContentEnum.Auto;
			}
			set
			{
				// Exactly one button ends up checked. Any value other than Text or Table selects
				// Auto. For example, Table gives Text=false, Table=true, Auto=false.
				m_rbtnContentText.Checked = (value == XlsBookContentEnum.Text);
				m_rbtnContentTable.Checked = (value == XlsBookContentEnum.Table);
				m_rbtnContentAuto.Checked = 
					(value != XlsBookContentEnum.Text) &&
					(value != XlsBookContentEnum.Table);
			}
		}

		/// <summary>
		/// Gets or sets the font scaling.
		/// Font Scaling Value.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual float FontScaling
		{
			get
			{
				// The setter's decimal must lie within the control's Minimum and Maximum, or
				// NumericUpDown throws ArgumentOutOfRangeException.
				return (float)m_numFontScaling.Value;
			}
			set
			{
				m_numFontScaling.Value = (decimal)value;
			}
		}

		/// <summary>
		/// Gets or sets a tolerance to detect text bounds (in points).
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int Tolerance
		{
			get
			{
				// Casting to int drops any fraction. The setter has the same range limit as
				// FontScaling.
				return (int)m_numTolerance.Value;
			}
			set
			{
				m_numTolerance.Value = (decimal)value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether each page should be written to the single sheet.
		/// If PagePerSheet is true then each page will be in a single sheet.
		/// If PagePerSheet is false then each page will appear after the previous page in the current sheet.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool PagePerSheet
		{
			get
			{
				// Returns false whenever the output isn't paginated, whatever the checkbox shows.
				if (!Paginated)
				{
					return false;
				}
				return m_chkPagePerSheet.Checked;
			}
			set
			{
				if (!Paginated)
				{
					// Forces false when not paginated, so the checkbox can't be set on for
					// unpaginated output.
					value = false;
				}
				m_chkPagePerSheet.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether only the data is exported. If DataOnly is true then
		/// the layout is ignored. A grid filled with data is exported.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool DataOnly
		{
			get
			{
				// Data-only export applies only to a C1PrintDocument. For any other document the
				// getter returns false and the setter stores false.
				if (!(Document is C1PrintDocument))
				{
					return false;
				}
				return m_chkDataOnly.Checked;
			}
			set
			{
				if (!(Document is C1PrintDocument))
				{
					value = false;
				}
				m_chkDataOnly.Checked = value;
			}
		}
		#endregion

        /// <summary>
        /// Handles <see cref="m_chkDataOnly"/>.<see cref="CheckBox.CheckedChanged"/>.
		/// This handler disables Paginated and Fixed Positioning checkboxes.
        /// </summary>
		private void m_chkDataOnly_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_chkDataOnly.Checked)
			{
				// Clearing these boxes fires their own handlers. ProcessPaginated then re-syncs
				// the dependent controls before the boxes are locked.
				m_chkPaginated.Checked = m_chkFixedPositioning.Checked = false;
				ProcessPaginated();
				m_chkPaginated.Enabled = m_chkFixedPositioning.Enabled = false;
			}
			else
			{
				// Unchecking data-only unlocks both layout options again.
				m_chkPaginated.Enabled = m_chkFixedPositioning.Enabled = true;
			}
		}

        /// <summary>
        /// Handles <see cref="SimpleExporterOptionsForm.m_chkFixedPositioning"/>.<see cref="CheckBox.CheckedChanged"/>.
		/// This handler disables Data only checkbox.
        /// </summary>
		private void m_chkFixedPositioning_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_chkFixedPositioning.Checked)
			{
				// Data-only is cleared along with being disabled. That fires
				// m_chkDataOnly_CheckedChanged, which re-enables paginated and fixed positioning.
				m_chkDataOnly.Enabled = m_chkDataOnly.Checked = false;
			}
			else
			{
				m_chkDataOnly.Enabled = true;
			}
		}

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			// Managed components are released only when disposing explicitly. Base disposal runs
			// in every case.
			if (disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_grpDocContentType = new System.Windows.Forms.GroupBox();
			this.m_rbtnContentTable = new System.Windows.Forms.RadioButton();
			this.m_rbtnContentText = new System.Windows.Forms.RadioButton();
			this.m_rbtnContentAuto = new System.Windows.Forms.RadioButton();
			this.m_lblFontsSizeDelta = new System.Windows.Forms.Label();
			this.m_numFontScaling = new System.Windows.Forms.NumericUpDown();
			this.m_numTolerance = new System.Windows.Forms.NumericUpDown();
			this.m_lblTolerance = new System.Windows.Forms.Label();
			this.m_chkPagePerSheet = new System.Windows.Forms.CheckBox();
			this.m_chkDataOnly = new System.Windows.Forms.CheckBox();
			this.m_grpDocContentType.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numFontScaling)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numTolerance)).BeginInit();
			this.SuspendLayout();
			// 
			// m_chkFixedPositioning
			// 
			this.m_chkFixedPositioning.CheckedChanged += new System.EventHandler(this.m_chkFixedPositioning_CheckedChanged);
			// 
			// m_chkOpenXmlDocument
			// 
			this.m_chkOpenXmlDocument.Location = new System.Drawing.Point(12, 253);
			this.m_chkOpenXmlDocument.TabIndex = 8;
			// 
			// m_btnOk
			// 
			this.m_btnOk.Location = new System.Drawing.Point(216, 301);
			this.m_btnOk.TabIndex = 12;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Location = new System.Drawing.Point(297, 301);
			this.m_btnCancel.TabIndex = 13;
			// 
			// m_btnDocumentInfo
			// 
			this.m_btnDocumentInfo.Location = new System.Drawing.Point(12, 301);
			this.m_btnDocumentInfo.TabIndex = 10;
			this.m_btnDocumentInfo.Visible = false;
			// 
			// m_chkPreview
			// 
			this.m_chkPreview.Location = new System.Drawing.Point(12, 277);
			this.m_chkPreview.TabIndex = 9;
			// 
			// m_btnOutputRange
			// 
			this.m_btnOutputRange.Location = new System.Drawing.Point(114, 301);
			this.m_btnOutputRange.TabIndex = 11;
			// 
			// m_grpDocContentType
			// 
			this.m_grpDocContentType.Controls.Add(this.m_rbtnContentTable);
			this.m_grpDocContentType.Controls.Add(this.m_rbtnContentText);
			this.m_grpDocContentType.Controls.Add(this.m_rbtnContentAuto);
			this.m_grpDocContentType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpDocContentType.Location = new System.Drawing.Point(12, 59);
			this.m_grpDocContentType.Name = "m_grpDocContentType";
			this.m_grpDocContentType.Size = new System.Drawing.Size(360, 96);
			this.m_grpDocContentType.TabIndex = 2;
			this.m_grpDocContentType.TabStop = false;
			this.m_grpDocContentType.Text = " Type of document content: ";
			// 
			// m_rbtnContentTable
			// 
			this.m_rbtnContentTable.AutoSize = true;
			this.m_rbtnContentTable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbtnContentTable.Location = new System.Drawing.Point(6, 67);
			this.m_rbtnContentTable.Name = "m_rbtnContentTable";
			this.m_rbtnContentTable.Size = new System.Drawing.Size(187, 18);
			this.m_rbtnContentTable.TabIndex = 2;
			this.m_rbtnContentTable.Text = "Table (document is mostly tables)";
			// 
			// m_rbtnContentText
			// 
			this.m_rbtnContentText.AutoSize = true;
			this.m_rbtnContentText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbtnContentText.Location = new System.Drawing.Point(6, 43);
			this.m_rbtnContentText.Name = "m_rbtnContentText";
			this.m_rbtnContentText.Size = new System.Drawing.Size(170, 18);
			this.m_rbtnContentText.TabIndex = 1;
			this.m_rbtnContentText.Text = "Text (document is mostly text)";
			// 
			// m_rbtnContentAuto
			// 
			this.m_rbtnContentAuto.AutoSize = true;
			this.m_rbtnContentAuto.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbtnContentAuto.Location = new System.Drawing.Point(6, 19);
			this.m_rbtnContentAuto.Name = "m_rbtnContentAuto";
			this.m_rbtnContentAuto.Size = new System.Drawing.Size(113, 18);
			this.m_rbtnContentAuto.TabIndex = 0;
			this.m_rbtnContentAuto.Text = "Auto (autodetect)";
			// 
			// m_lblFontsSizeDelta
			// 
			this.m_lblFontsSizeDelta.AutoSize = true;
			this.m_lblFontsSizeDelta.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblFontsSizeDelta.Location = new System.Drawing.Point(69, 189);
			this.m_lblFontsSizeDelta.Name = "m_lblFontsSizeDelta";
			this.m_lblFontsSizeDelta.Size = new System.Drawing.Size(145, 13);
			this.m_lblFontsSizeDelta.TabIndex = 5;
			this.m_lblFontsSizeDelta.Text = "Change fonts size by (points):";
			this.m_lblFontsSizeDelta.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_numFontScaling
			// 
			this.m_numFontScaling.DecimalPlaces = 1;
			this.m_numFontScaling.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.m_numFontScaling.Location = new System.Drawing.Point(227, 187);
			this.m_numFontScaling.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            65536});
			this.m_numFontScaling.Minimum = new decimal(new int[] {
            35,
            0,
            0,
            -2147418112});
			this.m_numFontScaling.Name = "m_numFontScaling";
			this.m_numFontScaling.Size = new System.Drawing.Size(64, 20);
			this.m_numFontScaling.TabIndex = 6;
			this.m_numFontScaling.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			// 
			// m_numTolerance
			// 
			this.m_numTolerance.Location = new System.Drawing.Point(227, 161);
			this.m_numTolerance.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.m_numTolerance.Name = "m_numTolerance";
			this.m_numTolerance.Size = new System.Drawing.Size(64, 20);
			this.m_numTolerance.TabIndex = 4;
			// 
			// m_lblTolerance
			// 
			this.m_lblTolerance.AutoSize = true;
			this.m_lblTolerance.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblTolerance.Location = new System.Drawing.Point(14, 163);
			this.m_lblTolerance.Name = "m_lblTolerance";
			this.m_lblTolerance.Size = new System.Drawing.Size(200, 13);
			this.m_lblTolerance.TabIndex = 3;
			this.m_lblTolerance.Text = "Tolerance detecting text bounds (points):";
			this.m_lblTolerance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_chkPagePerSheet
			// 
			this.m_chkPagePerSheet.AutoSize = true;
			this.m_chkPagePerSheet.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkPagePerSheet.Location = new System.Drawing.Point(12, 229);
			this.m_chkPagePerSheet.Name = "m_chkPagePerSheet";
			this.m_chkPagePerSheet.Size = new System.Drawing.Size(126, 18);
			this.m_chkPagePerSheet.TabIndex = 7;
			this.m_chkPagePerSheet.Text = "One page per sheet";
			// 
			// m_chkDataOnly
			// 
			this.m_chkDataOnly.AutoSize = true;
			this.m_chkDataOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkDataOnly.Location = new System.Drawing.Point(227, 229);
			this.m_chkDataOnly.Name = "m_chkDataOnly";
			this.m_chkDataOnly.Size = new System.Drawing.Size(108, 18);
			this.m_chkDataOnly.TabIndex = 7;
			this.m_chkDataOnly.Text = "Export data only";
			this.m_chkDataOnly.CheckedChanged += new System.EventHandler(this.m_chkDataOnly_CheckedChanged);
			// 
			// XlsOptionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(383, 336);
			this.Controls.Add(this.m_chkDataOnly);
			this.Controls.Add(this.m_chkPagePerSheet);
			this.Controls.Add(this.m_lblTolerance);
			this.Controls.Add(this.m_numTolerance);
			this.Controls.Add(this.m_numFontScaling);
			this.Controls.Add(this.m_lblFontsSizeDelta);
			this.Controls.Add(this.m_grpDocContentType);
			this.Name = "XlsOptionsForm";
			this.Text = "Save as XLS";
			this.Controls.SetChildIndex(this.m_chkOpenXmlDocument, 0);
			this.Controls.SetChildIndex(this.m_chkFixedPositioning, 0);
			this.Controls.SetChildIndex(this.m_chkPaginated, 0);
			this.Controls.SetChildIndex(this.m_btnOutputRange, 0);
			this.Controls.SetChildIndex(this.m_btnOk, 0);
			this.Controls.SetChildIndex(this.m_chkPreview, 0);
			this.Controls.SetChildIndex(this.m_btnCancel, 0);
			this.Controls.SetChildIndex(this.m_grpDocContentType, 0);
			this.Controls.SetChildIndex(this.m_lblFontsSizeDelta, 0);
			this.Controls.SetChildIndex(this.m_numFontScaling, 0);
			this.Controls.SetChildIndex(this.m_numTolerance, 0);
			this.Controls.SetChildIndex(this.m_lblTolerance, 0);
			this.Controls.SetChildIndex(this.m_btnDocumentInfo, 0);
			this.Controls.SetChildIndex(this.m_chkPagePerSheet, 0);
			this.Controls.SetChildIndex(this.m_chkDataOnly, 0);
			this.m_grpDocContentType.ResumeLayout(false);
			this.m_grpDocContentType.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numFontScaling)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numTolerance)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Controls

		/// <summary>
		/// Group Document Content Type.
		/// </summary>
		protected System.Windows.Forms.GroupBox m_grpDocContentType;

		/// <summary>
		/// Radio Auto.
		/// </summary>
		protected System.Windows.Forms.RadioButton m_rbtnContentAuto;

		/// <summary>
		/// Radio Text.
		/// </summary>
		protected System.Windows.Forms.RadioButton m_rbtnContentText;

		/// <summary>
		/// Radio Table.
		/// </summary>
		protected System.Windows.Forms.RadioButton m_rbtnContentTable;

		/// <summary>
		/// Label Font Size Delta.
		/// </summary>
		protected System.Windows.Forms.Label m_lblFontsSizeDelta;

		/// <summary>
		/// Font Scaling Numeric UpDown.
		/// </summary>
		protected System.Windows.Forms.NumericUpDown m_numFontScaling;

		/// <summary>
		/// Label Tolerance.
		/// </summary>
		protected System.Windows.Forms.Label m_lblTolerance;

		/// <summary>
		/// Tolerance Numeric UpDown.
		/// </summary>
		protected System.Windows.Forms.NumericUpDown m_numTolerance;

		/// <summary>
		/// Check Box Page Per Sheet.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkPagePerSheet;

		/// <summary>
		/// Check Box Data Only.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkDataOnly;
		#endregion
    }
}
