/*
 * Shows a fixed print dialog where the user picks a print style, either the whole project or a
 * date range, and page settings, all backed by the shared PrintInfo. The constructor fills the
 * style list from PrintInfo's print type, and the last entry doubles as a slot for loading a
 * custom style file. Print and Preview validate the dates and the style; on failure they set
 * DialogResult to None so the form stays open, and Preview returns Retry to tell itself apart from
 * Print's OK. Page Setup builds a temporary PrintDocument from PrintInfo's current page settings
 * and writes the accepted result back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.GanttView.C1Scheduler;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView.Printing
{
	internal class PrintOptionsForm : Form
	{
		private IContainer components;
		private GroupBox grpPrintStyle;
		private ListBox lstStyles;
		private Button btnStyleSettings;
		private GroupBox grpPrintRange;
		private Label lblEnd;
		private Label lblStart;
		private DateTimePicker dtpEnd;
		private DateTimePicker dtpStart;
		private Button btnPreview;
		private Button btnCancel;
		private Button btnPrint;
		private RadioButton rbPrintSpecificDates;
		private RadioButton rbPrintEntireProject;
		private Button btnPageSetup;
		/// <summary>
		/// Shared print state: the source of the owner's font, page settings, print type and
		/// preview helper, and the receiver of page setup results.
		/// </summary>
		private PrintInfo _printInfo;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
            this.grpPrintStyle = new System.Windows.Forms.GroupBox();
            this.btnStyleSettings = new System.Windows.Forms.Button();
            this.lstStyles = new System.Windows.Forms.ListBox();
            this.grpPrintRange = new System.Windows.Forms.GroupBox();
            this.rbPrintSpecificDates = new System.Windows.Forms.RadioButton();
            this.rbPrintEntireProject = new System.Windows.Forms.RadioButton();
            this.lblEnd = new System.Windows.Forms.Label();
            this.lblStart = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnPageSetup = new System.Windows.Forms.Button();
            this.grpPrintStyle.SuspendLayout();
            this.grpPrintRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPrintStyle
            // 
            this.grpPrintStyle.Controls.Add(this.btnPageSetup);
            this.grpPrintStyle.Controls.Add(this.btnStyleSettings);
            this.grpPrintStyle.Controls.Add(this.lstStyles);
            this.grpPrintStyle.Location = new System.Drawing.Point(14, 14);
            this.grpPrintStyle.Name = "grpPrintStyle";
            this.grpPrintStyle.Size = new System.Drawing.Size(381, 214);
            this.grpPrintStyle.TabIndex = 0;
            this.grpPrintStyle.TabStop = false;
            this.grpPrintStyle.Text = "Print style";
            // 
            // btnStyleSettings
            // 
            this.btnStyleSettings.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStyleSettings.Location = new System.Drawing.Point(281, 152);
            this.btnStyleSettings.Name = "btnStyleSettings";
            this.btnStyleSettings.Size = new System.Drawing.Size(90, 25);
            this.btnStyleSettings.TabIndex = 1;
            this.btnStyleSettings.Text = "&Settings...";
            this.btnStyleSettings.UseVisualStyleBackColor = true;
            this.btnStyleSettings.Click += new System.EventHandler(this.btnStyleSettings_Click);
            // 
            // lstStyles
            // 
            this.lstStyles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstStyles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstStyles.FormattingEnabled = true;
            this.lstStyles.IntegralHeight = false;
            this.lstStyles.ItemHeight = 45;
            this.lstStyles.Location = new System.Drawing.Point(7, 22);
            this.lstStyles.Name = "lstStyles";
            this.lstStyles.ScrollAlwaysVisible = true;
            this.lstStyles.Size = new System.Drawing.Size(268, 186);
            this.lstStyles.TabIndex = 0;
            this.lstStyles.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstStyles_DrawItem);
            this.lstStyles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstStyles_MouseDoubleClick);
            // 
            // grpPrintRange
            // 
            this.grpPrintRange.Controls.Add(this.rbPrintSpecificDates);
            this.grpPrintRange.Controls.Add(this.rbPrintEntireProject);
            this.grpPrintRange.Controls.Add(this.lblEnd);
            this.grpPrintRange.Controls.Add(this.lblStart);
            this.grpPrintRange.Controls.Add(this.dtpEnd);
            this.grpPrintRange.Controls.Add(this.dtpStart);
            this.grpPrintRange.Location = new System.Drawing.Point(12, 240);
            this.grpPrintRange.Name = "grpPrintRange";
            this.grpPrintRange.Size = new System.Drawing.Size(383, 121);
            this.grpPrintRange.TabIndex = 2;
            this.grpPrintRange.TabStop = false;
            this.grpPrintRange.Text = "Print &range";
            // 
            // rbPrintSpecificDates
            // 
            this.rbPrintSpecificDates.AutoSize = true;
            this.rbPrintSpecificDates.Location = new System.Drawing.Point(208, 22);
            this.rbPrintSpecificDates.Name = "rbPrintSpecificDates";
            this.rbPrintSpecificDates.Size = new System.Drawing.Size(124, 19);
            this.rbPrintSpecificDates.TabIndex = 7;
            this.rbPrintSpecificDates.TabStop = true;
            this.rbPrintSpecificDates.Text = "Print specific dates";
            this.rbPrintSpecificDates.UseVisualStyleBackColor = true;
            this.rbPrintSpecificDates.CheckedChanged += new System.EventHandler(this.rbPrintSpecificDates_CheckedChanged);
            // 
            // rbPrintEntireProject
            // 
            this.rbPrintEntireProject.AutoSize = true;
            this.rbPrintEntireProject.Location = new System.Drawing.Point(14, 22);
            this.rbPrintEntireProject.Name = "rbPrintEntireProject";
            this.rbPrintEntireProject.Size = new System.Drawing.Size(123, 19);
            this.rbPrintEntireProject.TabIndex = 7;
            this.rbPrintEntireProject.TabStop = true;
            this.rbPrintEntireProject.Text = "Print entire project";
            this.rbPrintEntireProject.UseVisualStyleBackColor = true;
            this.rbPrintEntireProject.CheckedChanged += new System.EventHandler(this.rbPrintEntireProject_CheckedChanged);
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(11, 84);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(30, 15);
            this.lblEnd.TabIndex = 2;
            this.lblEnd.Text = "&End:";
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new System.Drawing.Point(11, 57);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(34, 15);
            this.lblStart.TabIndex = 0;
            this.lblStart.Text = "S&tart:";
            // 
            // dtpEnd
            // 
            this.dtpEnd.Location = new System.Drawing.Point(95, 80);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(200, 23);
            this.dtpEnd.TabIndex = 3;
            // 
            // dtpStart
            // 
            this.dtpStart.Location = new System.Drawing.Point(95, 53);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(200, 23);
            this.dtpStart.TabIndex = 1;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(239, 372);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(75, 25);
            this.btnPreview.TabIndex = 7;
            this.btnPreview.Text = "&Preview...";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(320, 372);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnPrint
            // 
            this.btnPrint.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnPrint.Location = new System.Drawing.Point(158, 372);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 25);
            this.btnPrint.TabIndex = 5;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnPageSetup
            // 
            this.btnPageSetup.Location = new System.Drawing.Point(281, 183);
            this.btnPageSetup.Name = "btnPageSetup";
            this.btnPageSetup.Size = new System.Drawing.Size(90, 25);
            this.btnPageSetup.TabIndex = 2;
            this.btnPageSetup.Text = "Page Setup";
            this.btnPageSetup.UseVisualStyleBackColor = true;
            this.btnPageSetup.Click += new System.EventHandler(this.btnPageSetup_Click);
            // 
            // PrintOptionsForm
            // 
            this.AcceptButton = this.btnPrint;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(407, 409);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.grpPrintRange);
            this.Controls.Add(this.grpPrintStyle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintOptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Print";
            this.grpPrintStyle.ResumeLayout(false);
            this.grpPrintRange.ResumeLayout(false);
            this.grpPrintRange.PerformLayout();
            this.ResumeLayout(false);

		}
		internal PrintOptionsForm()
		{
			InitializeComponent();
			Localize();
		}
		/// <summary>
		/// Each of the first three list slots holds defaultStyle when PrintInfo's type matches that
		/// slot, and otherwise the built-in style. The fourth holds defaultStyle for a Custom type,
		/// or else the load-custom prompt string, which becomes a PrintStyle once a file is picked.
		/// </summary>
		public PrintOptionsForm(PrintInfo printInfo, PrintStyle defaultStyle):this()
		{
			_printInfo = printInfo;

			this.Font = _printInfo.Owner.GetDialogFont();

			lstStyles.Items.Add(_printInfo.PrintType == PrintType.General ? defaultStyle : PrintStyle.General);
			lstStyles.Items.Add(_printInfo.PrintType == PrintType.LegendEveryPage ? defaultStyle : PrintStyle.LegendEveryPage);
			lstStyles.Items.Add(_printInfo.PrintType == PrintType.LegendLastPage ? defaultStyle : PrintStyle.LegendLastPage);
			if(_printInfo.PrintType != PrintType.Custom)
			{
				lstStyles.Items.Add(C1.Win.GanttView.Localization.Strings.Print.Options_LoadCustomStyle);
			}
			else
			{
				lstStyles.Items.Add(defaultStyle);
			}

			// Count is always four at this point, so only the null check matters.
			if(defaultStyle != null && lstStyles.Items.Count > 0)
			{
				lstStyles.SelectedItem = defaultStyle;
			}

			// Setting both radio buttons fires their CheckedChanged handlers, which enable or
			// disable the date pickers to match.
			rbPrintEntireProject.Checked = printInfo.PrintEntireProject;
			rbPrintSpecificDates.Checked = !printInfo.PrintEntireProject;
		}
		#region public properties

		public DateTime StartDate
		{
			// Drops the time of day, so the range starts at midnight.
			get {return dtpStart.Value.Date;}
			set { dtpStart.Value = value;}
		}
		
		public DateTime EndDate
		{
			get	
			{
				DateTime result = dtpEnd.Value.Date;
				// Pins the end to 23:59 of the chosen day so that day falls inside the range;
				// picking the same day for start and end gives a range of 23 hours 59 minutes.
				result = new DateTime(result.Year, result.Month, result.Day, 23, 59, 0);
				return result;
			}
			set { dtpEnd.Value = value;}
		}

		public PrintStyle SelectedStyle
		{
			get {return lstStyles.SelectedItem as PrintStyle;}
		}

		public bool PrintEntireProject
		{
			get	{return rbPrintEntireProject.Checked;}
		}
		#endregion

		private void Localize()
		{
			this.Text = Strings.Print.Options_Print;
			grpPrintStyle.Text = Strings.Print.Options_PrintStyle;
			btnStyleSettings.Text = Strings.Print.Options_Settings;
			grpPrintRange.Text = Strings.Print.Options_PrintRange;
			lblStart.Text = Strings.Print.Options_Start;
			lblEnd.Text = Strings.Print.Options_End;
			btnPrint.Text = Strings.Print.Options_Print;
			btnCancel.Text = Strings.Common.Cancel;
			btnPreview.Text = Strings.Print.Options_Preview;
			btnPageSetup.Text = Strings.Print.Options_PageSetup;
			rbPrintEntireProject.Text = Strings.Print.Options_PrintEntireProject;
			rbPrintSpecificDates.Text = Strings.Print.Options_PrintSpecificDates;
		}

		private bool CheckTimes()
		{
			// Compares the normalised properties, so equal start and end days pass.
			if(EndDate < StartDate)
			{
				MessageBox.Show(C1.Win.GanttView.Localization.Strings.Print.Options_DateRangeInvalid, Application.ProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		private void LoadCustomStyle()
		{
			// The custom slot is always the last list item; a cancelled file dialog leaves it
			// unchanged.
			int lastStyleIndex = this.lstStyles.Items.Count - 1;

			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "C1D files (*.c1d;*.c1dx)|*.c1d;*.c1dx|All files (*.*)|*.*";
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;

			if(dlg.ShowDialog() == DialogResult.OK)
			{
				PrintStyle newStyle = new PrintStyle(dlg.FileName);
				newStyle.StyleName = C1.Win.GanttView.Localization.Strings.Print.Options_Custom;
				// Replacing the item changes what SelectedStyle returns for that slot, and
				// Invalidate repaints it with its name and preview.
				this.lstStyles.Items[lastStyleIndex] = newStyle;
				this.lstStyles.Invalidate();
			}
		}

		/// <summary>
		/// Builds a throwaway PrintDocument for the page setup dialog. It copies the printer's
		/// device handles and the stored colour, orientation and margins, then matches paper
		/// source, resolution and paper size against what that printer offers, so the dialog opens
		/// showing the stored choices.
		/// </summary>
		private PrintDocument MakePageSettingsPrintDocument(PrinterSettings printerSettings)
		{
			#region Инициализация

			PrintDocument doc = new PrintDocument();

			// Set up the printer.
			doc.PrinterSettings.SetHdevnames(printerSettings.GetHdevnames());
			doc.PrinterSettings.SetHdevmode(printerSettings.GetHdevmode());

			// Set up the default page settings from the dialog.
			PageSettings dlgPgSettings = _printInfo.CurrentPageSettings;
			doc.DefaultPageSettings.Color = dlgPgSettings.Color;
			doc.DefaultPageSettings.Landscape = dlgPgSettings.Landscape;
			doc.DefaultPageSettings.Margins.Left = dlgPgSettings.Margins.Left;
			doc.DefaultPageSettings.Margins.Right = dlgPgSettings.Margins.Right;
			doc.DefaultPageSettings.Margins.Top = dlgPgSettings.Margins.Top;
			doc.DefaultPageSettings.Margins.Bottom = dlgPgSettings.Margins.Bottom;

			#endregion

			#region Выбор тумбы принтера

			PaperSource dlgPaperSource = null;
			// Custom sources are matched by RawKind, because all custom sources share the same
			// Kind.
			if (dlgPgSettings.PaperSource.Kind == PaperSourceKind.Custom)
			{
				foreach (PaperSource paperSource in doc.PrinterSettings.PaperSources)
				{
					if (paperSource.Kind == PaperSourceKind.Custom &&
						paperSource.RawKind == dlgPgSettings.PaperSource.RawKind)
					{
						dlgPaperSource = paperSource;
						break;
					}
				}
			}
			else
			{
				foreach (PaperSource paperSource in doc.PrinterSettings.PaperSources)
				{
					if (paperSource.Kind == dlgPgSettings.PaperSource.Kind)
					{
						dlgPaperSource = paperSource;
						break;
					}
				}
			}

			// No source on the printer matched, so a new one with the stored name and RawKind is
			// used.
			if (dlgPaperSource == null)
			{
				// Didn't find a match. Use the same RawKind in case this
				// is a custom type.
				dlgPaperSource = new PaperSource();
				dlgPaperSource.SourceName = dlgPgSettings.PaperSource.SourceName;
				dlgPaperSource.RawKind = dlgPgSettings.PaperSource.RawKind;
			}
			doc.DefaultPageSettings.PaperSource = dlgPaperSource;

			#endregion

			#region Выбор разрешения принтера

			if (dlgPgSettings.PrinterResolution != null &&
				dlgPgSettings.PrinterResolution.Kind == PrinterResolutionKind.Custom)
			{
				// Custom kind. Search that x and y are the same.
				PrinterResolution printerResolution = new PrinterResolution();
				printerResolution.Kind = dlgPgSettings.PrinterResolution.Kind;
				printerResolution.X = dlgPgSettings.PrinterResolution.X;
				printerResolution.Y = dlgPgSettings.PrinterResolution.Y;
				doc.DefaultPageSettings.PrinterResolution = printerResolution;
			}
			else
			{
				// Standard kinds take the printer's own entry; with no match the document keeps
				// its default resolution.
				foreach (PrinterResolution printerResolution in doc.PrinterSettings.PrinterResolutions)
				{
					if (printerResolution.Kind == dlgPgSettings.PrinterResolution.Kind)
					{
						doc.DefaultPageSettings.PrinterResolution = printerResolution;
						break;
					}
				}
			}

			#endregion

			#region Выбор размера страницы

			// Custom paper sizes are not copied, so the document keeps its default size. A
			// standard size is assigned only if the printer lists it and the default differs.
			if (dlgPgSettings.PaperSize.Kind != PaperKind.Custom)
			{
				foreach (PaperSize size in doc.PrinterSettings.PaperSizes)
				{
					if (size.Kind == dlgPgSettings.PaperSize.Kind &&
						doc.DefaultPageSettings.PaperSize.Kind != dlgPgSettings.PaperSize.Kind)
					{
						// This broke the match-up of kind fields between dlgPgSettings and doc!
						doc.DefaultPageSettings.PaperSize = dlgPgSettings.PaperSize;
						break;
					}
				}
			}

			#endregion

			return doc;
		}

		private void ShowPageSetup()
		{
			if(_printInfo.CheckPrinterInstalled())
			{
				using (PrintDocument doc = MakePageSettingsPrintDocument(
					_printInfo.CurrentPageSettings.PrinterSettings))
				{
					using (PageSetupDialog pageSettingsDialog
						= new PageSetupDialog())
					{
						pageSettingsDialog.Document = doc;

						// In metric regions the margins are converted from hundredths of an inch
						// to tenths of a millimetre before the dialog is shown; a margin of 100
						// (one inch) becomes 254.
						if (RegionInfo.CurrentRegion.IsMetric)
						{
							pageSettingsDialog.PageSettings.Margins.Left = (int)Math.Round(
								pageSettingsDialog.PageSettings.Margins.Left / 100f * 25.4f * 10f);
							pageSettingsDialog.PageSettings.Margins.Top = (int)Math.Round(
								pageSettingsDialog.PageSettings.Margins.Top / 100f * 25.4f * 10f);
							pageSettingsDialog.PageSettings.Margins.Right = (int)Math.Round(
								pageSettingsDialog.PageSettings.Margins.Right / 100f * 25.4f * 10f);
							pageSettingsDialog.PageSettings.Margins.Bottom = (int)Math.Round(
								pageSettingsDialog.PageSettings.Margins.Bottom / 100f * 25.4f * 10f);
						}
						if (pageSettingsDialog.ShowDialog() == DialogResult.OK)
						{
							// Only an accepted dialog replaces the stored page settings; the using
							// blocks dispose the temporary document and the dialog either way.
							_printInfo.CurrentPageSettings = pageSettingsDialog.PageSettings;
						}
					}
				}
			}
			else
			{
				MessageBox.Show(C1.Win.GanttView.Localization.Strings.Print.Alert_NoPrintersAreInstalled, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#region Control	events

		private void btnStyleSettings_Click(object sender, EventArgs e)
		{
			_printInfo.EditPrintStyleSettings();
		}

		private void btnPrint_Click(object sender, EventArgs e)
		{
			// btnPrint's DialogResult is OK, so resetting it to None keeps the form open when the
			// dates or the style fail.
			if(!CheckTimes() || !CheckStyle())
			{
				this.DialogResult = DialogResult.None;
			}
						
		}

		private void btnPreview_Click(object sender, EventArgs e)
		{
			// Preview needs the preview helper loaded; without it the form stays open with an
			// error and no validation runs.
			if( !_printInfo.PreviewHelper.Loaded )
			{
				MessageBox.Show(C1.Win.GanttView.Localization.Strings.Print.Alert_LoadWinPreviewAssembly, "RenvaLin",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Retry marks a preview request as distinct from Print's OK.
			if(!CheckTimes() || !CheckStyle())
			{
				this.DialogResult = DialogResult.None;
			}
			else
				this.DialogResult = DialogResult.Retry;
				
		}
		private bool CheckStyle()
		{
			if(SelectedStyle == null)
			{
				MessageBox.Show(this, C1.Win.GanttView.Localization.Strings.Print.Options_LoadCustomStyleAlert, "RenvaLin");
				return false;
			}

			return true;
		}
		private void lstStyles_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Items that are not PrintStyle, such as the load-custom prompt, are drawn as plain
			// text centred vertically.
			PrintStyle printStyle = this.lstStyles.Items[e.Index] as PrintStyle;
			e.DrawBackground();

			if(printStyle == null) // 'Custom' or 'Load UserStyle...' was selected
			{
				TextRenderer.DrawText(e.Graphics, this.lstStyles.Items[e.Index].ToString(), this.Font, e.Bounds, this.ForeColor, Color.Transparent, TextFormatFlags.VerticalCenter);

				e.DrawFocusRectangle();
			}
			else
			{
				int leftOffset = 2;
				int topOffset = 2;
				if(printStyle.PreviewImage != null)
				{
					// Scales the preview to 40 pixels tall, keeping its aspect ratio, then moves
					// the name right of it and down to 20. An 80x60 image gets a width of about
					// 53.3, putting the text at x offset 58.
					float width = 40f / (float)printStyle.PreviewImage.Height * (float)printStyle.PreviewImage.Width;
					e.Graphics.DrawImage(printStyle.PreviewImage, (float)(e.Bounds.X + leftOffset), (float)(e.Bounds.Y + topOffset), width, 40f);
					topOffset = 20;
					leftOffset = leftOffset + (int)width + 3;
				}
				using (Brush brush = new SolidBrush(e.ForeColor))
				{
					e.Graphics.DrawString(printStyle.StyleName, e.Font, brush, e.Bounds.X + leftOffset, e.Bounds.Y + topOffset);
				}
				
				e.DrawFocusRectangle();
			}
		}

		private void rbPrintEntireProject_CheckedChanged(object sender, EventArgs e)
		{
			// Each handler acts only when its own radio button becomes checked; switching fires
			// both, and the newly checked one sets the pickers' state.
			if(this.rbPrintEntireProject.Checked)
			{
				this.dtpStart.Enabled = false;
				this.dtpEnd.Enabled = false;
			}
		}

		private void rbPrintSpecificDates_CheckedChanged(object sender, EventArgs e)
		{
			if(this.rbPrintSpecificDates.Checked)
			{
				this.dtpStart.Enabled = true;
				this.dtpEnd.Enabled = true;
			}
		}

		private void lstStyles_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			int index = this.lstStyles.IndexFromPoint(new Point(e.X, e.Y));
			// Double-clicking the last item opens the file picker even when it already holds a
			// loaded custom style, so a new file replaces it.
			if(index == this.lstStyles.Items.Count - 1)
			{
				this.LoadCustomStyle();
			}
		}

		private void btnPageSetup_Click(object sender, EventArgs e)
		{
			this.ShowPageSetup();
		}
		#endregion
	}
}
