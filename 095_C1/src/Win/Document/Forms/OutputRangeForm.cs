/*
 * Dialog for choosing which pages to output: all pages, a from/to range or a typed page list, each
 * optionally inverted. The caller seeds it with SetOutputRange, shows it, and reads the choice
 * back through BuildOutputRange. Editing the spinners or the list text selects the matching radio
 * button. The OK handler checks the chosen option and sets DialogResult only when it passes, so a
 * bad entry keeps the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using C1.Win.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Document.Forms
{
	[EndUserLocalizeOptions]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	public class OutputRangeForm : BaseForm
	{
		private IContainer components;

		public OutputRangeForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the controls it localizes already exist.
			StringsManager.LocalizeControl(typeof(Strings), (Control)this, typeof(OutputRangeForm));
		}

		protected RadioButton m_rbtnAll;
		protected RadioButton m_rbtnPageRange;
		protected RadioButton m_rbtnPageList;
		protected Label m_lblFrom;
		protected NumericUpDown m_numFromPageNumber;
		protected Label m_lblTo;
		protected NumericUpDown m_numToPageNumber;
		protected TextBox m_txtPageList;
		protected CheckBox m_chkInverted;
		protected Button m_btnOk;
		protected Button m_btnCancel;

		/// <summary>
		/// Null means no upper page limit; the OK handler then skips the page-list bounds check.
		/// </summary>
		private int? _maxPageNumber;

		public virtual void SetOutputRange(OutputRange range, int? maxPageNumber)
		{
			_maxPageNumber = maxPageNumber;

			// Maximum must be set before any Value below, because NumericUpDown throws when Value
			// falls outside Minimum..Maximum; a null limit becomes int.MaxValue.
			m_numFromPageNumber.Maximum = maxPageNumber ?? int.MaxValue;
			m_numToPageNumber.Maximum = m_numFromPageNumber.Maximum;

			switch (range.Type)
			{
				case OutputRangeType.All:
					m_rbtnAll.Checked = true;
					break;
				case OutputRangeType.PageList:
					m_rbtnPageList.Checked = true;
					// Setting the text also fires the TextChanged handler, which re-checks the
					// same radio button.
					m_txtPageList.Text = range.ToString();
					break;
				case OutputRangeType.PageRange:
					m_rbtnPageRange.Checked = true;
					m_numFromPageNumber.Value = range.FromPage;
					m_numToPageNumber.Value = range.ToPage;
					break;
			}

			// Applies whichever option was selected above.
			m_chkInverted.Checked = range.Inverted;
		}

		/// <summary>
		/// Returns null if no radio button is checked; spinner values come from decimals that the
		/// Maximum keeps within int range.
		/// </summary>
		public virtual OutputRange BuildOutputRange()
		{
			if (m_rbtnAll.Checked)
			{
				if (m_chkInverted.Checked)
					return OutputRange.AllInverted;
				else
					return OutputRange.All;
			}
			else if (m_rbtnPageRange.Checked)
				return new OutputRange((int)m_numFromPageNumber.Value, (int)m_numToPageNumber.Value, m_chkInverted.Checked);
			else if (m_rbtnPageList.Checked)
				return new OutputRange(m_txtPageList.Text, m_chkInverted.Checked);
			else
				return null;
		}

		/// <summary>
		/// A non-null customType wins; either type must derive from OutputRangeForm or the cast
		/// throws.
		/// </summary>
		public static OutputRangeForm CreateForm(Type customType, Type defaultType)
		{
			if (customType != null)
				return (OutputRangeForm)Activator.CreateInstance(customType);

			return (OutputRangeForm)Activator.CreateInstance(defaultType);
		}

		public bool AllowAll
		{
			get { return m_rbtnAll.Enabled; }
			set { m_rbtnAll.Enabled = value; }
		}

		public bool AllowPageRange
		{
			get
			{
				return m_rbtnPageRange.Enabled;
			}
			set
			{
				// The label and both spinners are toggled together with the radio button.
				m_rbtnPageRange.Enabled = value;
				m_lblFrom.Enabled = value;
				m_numFromPageNumber.Enabled = value;
				m_lblTo.Enabled = value;
				m_numToPageNumber.Enabled = value;
			}
		}

		public bool AllowPageList
		{
			get
			{
				return m_rbtnPageList.Enabled;
			}
			set
			{
				m_rbtnPageList.Enabled = value;
				m_txtPageList.Enabled = value;
			}
		}

		public bool AllowInverted
		{
			get { return m_chkInverted.Enabled; }
			set { m_chkInverted.Enabled = value; }
		}

		/// <summary>
		/// Wired to both spinners' ValueChanged, so editing either one selects the range option.
		/// </summary>
		private void m_numFromPageNumber_ValueChanged(object sender, EventArgs e)
		{
			m_rbtnPageRange.Checked = true;
		}

		private void m_txtPagesList_TextChanged(object sender, EventArgs e)
		{
			m_rbtnPageList.Checked = true;
		}

		private void m_btnOk_Click(object sender, EventArgs e)
		{
			if (m_rbtnPageRange.Checked)
			{
				// For example, from 5 to 3 shows the error, moves focus to the from spinner and
				// leaves the dialog open.
				if ((int)m_numFromPageNumber.Value > (int)m_numToPageNumber.Value)
				{
					ActiveControl = m_numFromPageNumber;
					MessageBox.Show(this, Strings.PageRangeInvalidRange, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			else if (m_rbtnPageList.Checked)
			{
				OutputRange r;
				// Parsed here only for validation; r is then checked against pages
				// 1.._maxPageNumber.
				if (!OutputRange.TryParse(m_txtPageList.Text, out r))
				{
					ActiveControl = m_txtPageList;
					MessageBox.Show(this, Strings.PageRangeSyntaxError, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				else if (_maxPageNumber.HasValue && !r.InRange(1, _maxPageNumber.Value))
				{
					// Reached when the list parses but names a page past the maximum, such as page
					// 15 of 10.
					ActiveControl = m_txtPageList;
					MessageBox.Show(this, string.Format(Strings.PageRangeOutOfRange, r.ToString(), _maxPageNumber.Value), Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			// Setting DialogResult closes the modal dialog, and the caller can then call
			// BuildOutputRange.
			DialogResult = DialogResult.OK;
		}

		#region IDisposable interface

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			// Must call base Dispose!
			base.Dispose(disposing);
		}

		#endregion IDisposable interface

		#region Windows.Forms designer generated code

		/// <summary>
		/// Required method for Windows.Forms designer support - Remove all code in method and
		/// modify it using the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_rbtnAll = new System.Windows.Forms.RadioButton();
			this.m_rbtnPageRange = new System.Windows.Forms.RadioButton();
			this.m_rbtnPageList = new System.Windows.Forms.RadioButton();
			this.m_lblFrom = new System.Windows.Forms.Label();
			this.m_numFromPageNumber = new System.Windows.Forms.NumericUpDown();
			this.m_lblTo = new System.Windows.Forms.Label();
			this.m_numToPageNumber = new System.Windows.Forms.NumericUpDown();
			this.m_txtPageList = new System.Windows.Forms.TextBox();
			this.m_chkInverted = new System.Windows.Forms.CheckBox();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_numFromPageNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numToPageNumber)).BeginInit();
			this.SuspendLayout();
			// 
			// m_rbtnAll
			// 
			this.m_rbtnAll.AutoSize = true;
			this.m_rbtnAll.Checked = true;
			this.m_rbtnAll.Location = new System.Drawing.Point(12, 12);
			this.m_rbtnAll.Name = "m_rbtnAll";
			this.m_rbtnAll.Size = new System.Drawing.Size(36, 17);
			this.m_rbtnAll.TabIndex = 0;
			this.m_rbtnAll.TabStop = true;
			this.m_rbtnAll.Text = "All";
			// 
			// m_rbtnPageRange
			// 
			this.m_rbtnPageRange.AutoSize = true;
			this.m_rbtnPageRange.Location = new System.Drawing.Point(12, 39);
			this.m_rbtnPageRange.Name = "m_rbtnPageRange";
			this.m_rbtnPageRange.Size = new System.Drawing.Size(55, 17);
			this.m_rbtnPageRange.TabIndex = 1;
			this.m_rbtnPageRange.Text = "Pages";
			// 
			// m_rbtnPageList
			// 
			this.m_rbtnPageList.AutoSize = true;
			this.m_rbtnPageList.Location = new System.Drawing.Point(12, 66);
			this.m_rbtnPageList.Name = "m_rbtnPageList";
			this.m_rbtnPageList.Size = new System.Drawing.Size(70, 17);
			this.m_rbtnPageList.TabIndex = 2;
			this.m_rbtnPageList.Text = "Pages list";
			// 
			// m_lblFrom
			// 
			this.m_lblFrom.AutoSize = true;
			this.m_lblFrom.Location = new System.Drawing.Point(90, 41);
			this.m_lblFrom.Name = "m_lblFrom";
			this.m_lblFrom.Size = new System.Drawing.Size(27, 13);
			this.m_lblFrom.TabIndex = 3;
			this.m_lblFrom.Text = "from";
			// 
			// m_numFromPageNumber
			// 
			this.m_numFromPageNumber.Location = new System.Drawing.Point(120, 37);
			this.m_numFromPageNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.m_numFromPageNumber.Name = "m_numFromPageNumber";
			this.m_numFromPageNumber.Size = new System.Drawing.Size(68, 20);
			this.m_numFromPageNumber.TabIndex = 4;
			this.m_numFromPageNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.m_numFromPageNumber.ValueChanged += new System.EventHandler(this.m_numFromPageNumber_ValueChanged);
			// 
			// m_lblTo
			// 
			this.m_lblTo.AutoSize = true;
			this.m_lblTo.Location = new System.Drawing.Point(194, 41);
			this.m_lblTo.Name = "m_lblTo";
			this.m_lblTo.Size = new System.Drawing.Size(16, 13);
			this.m_lblTo.TabIndex = 5;
			this.m_lblTo.Text = "to";
			// 
			// m_numToPageNumber
			// 
			this.m_numToPageNumber.Location = new System.Drawing.Point(212, 37);
			this.m_numToPageNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.m_numToPageNumber.Name = "m_numToPageNumber";
			this.m_numToPageNumber.Size = new System.Drawing.Size(68, 20);
			this.m_numToPageNumber.TabIndex = 6;
			this.m_numToPageNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.m_numToPageNumber.ValueChanged += new System.EventHandler(this.m_numFromPageNumber_ValueChanged);
			// 
			// m_txtPageList
			// 
			this.m_txtPageList.Location = new System.Drawing.Point(91, 64);
			this.m_txtPageList.Name = "m_txtPageList";
			this.m_txtPageList.Size = new System.Drawing.Size(189, 20);
			this.m_txtPageList.TabIndex = 7;
			this.m_txtPageList.TextChanged += new System.EventHandler(this.m_txtPagesList_TextChanged);
			// 
			// m_chkInverted
			// 
			this.m_chkInverted.AutoSize = true;
			this.m_chkInverted.Location = new System.Drawing.Point(12, 110);
			this.m_chkInverted.Name = "m_chkInverted";
			this.m_chkInverted.Size = new System.Drawing.Size(92, 17);
			this.m_chkInverted.TabIndex = 8;
			this.m_chkInverted.Text = "Inverted order";
			// 
			// m_btnOk
			// 
			this.m_btnOk.Location = new System.Drawing.Point(124, 138);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(75, 23);
			this.m_btnOk.TabIndex = 9;
			this.m_btnOk.Text = "&OK";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(205, 138);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 10;
			this.m_btnCancel.Text = "&Cancel";
			// 
			// OutputRangeForm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 172);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_chkInverted);
			this.Controls.Add(this.m_txtPageList);
			this.Controls.Add(this.m_numToPageNumber);
			this.Controls.Add(this.m_lblTo);
			this.Controls.Add(this.m_numFromPageNumber);
			this.Controls.Add(this.m_lblFrom);
			this.Controls.Add(this.m_rbtnPageList);
			this.Controls.Add(this.m_rbtnPageRange);
			this.Controls.Add(this.m_rbtnAll);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OutputRangeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Pages";
			((System.ComponentModel.ISupportInitialize)(this.m_numFromPageNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numToPageNumber)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion Windows.Forms designer generated code
	}
}
