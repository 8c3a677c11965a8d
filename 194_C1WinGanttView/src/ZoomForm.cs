/*
 * Modal dialog that picks a zoom span for the view's chart and runs a zoom command for it.
 * AssignView must supply the view before the form loads, because OnLoad reads the chart width and
 * day width. OnLoad preselects the preset that matches the visible day count and pre-fills the
 * custom number and unit. Clicking OK maps the checked option to a duration, selected-task,
 * entire-project or reset command. Reset only fills the custom fields and raises a flag; no
 * command runs until OK is clicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win;
using C1.Win.GanttView.Localization;
using C1.Framework;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Contains zoom options.
	/// </summary>
	internal class ZoomForm : Form
	{
		#region Member variables
		/// <summary>
		/// Chart client width captured in OnLoad and reused by Reset to compute its default day
		/// count.
		/// </summary>
		private int _viewWidth;
		private RenvaLin _view;
		/// <summary>
		/// Raised by Reset and cleared by any later edit of the custom number or unit. While it is
		/// set, OK with Custom runs the reset command instead of a duration zoom.
		/// </summary>
		private bool _isReset;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox cbUnit;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.RadioButton rbCustom;
		private System.Windows.Forms.RadioButton rbEntireProject;
		private System.Windows.Forms.RadioButton rbSelectedTask;
		private System.Windows.Forms.RadioButton rb3Months;
		private System.Windows.Forms.RadioButton rb1Month;
		private System.Windows.Forms.RadioButton rb2Weeks;
		private System.Windows.Forms.RadioButton rb1Week;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion

		#region Constructor
		/// <summary>
		/// The order of the unit items must match the indices used by the switch in btnOK_Click and
		/// by InitCustomDuration.
		/// </summary>
		public ZoomForm()
		{
			// This call is required by the Windows.Forms Designer
			InitializeComponent();

			// Fill unit combobox
			cbUnit.Items.Add(Strings.Zoom.Units_Days);
			cbUnit.Items.Add(Strings.Zoom.Units_Weeks);
			cbUnit.Items.Add(Strings.Zoom.Units_ThirdsOfMonths);
			cbUnit.Items.Add(Strings.Zoom.Units_Months);
			cbUnit.Items.Add(Strings.Zoom.Units_Quarters);
			cbUnit.Items.Add(Strings.Zoom.Units_HalfYears);
			cbUnit.Items.Add(Strings.Zoom.Units_Years);
			Localize();
		}
		#endregion

		#region Protected overrides
		protected override void OnLoad(System.EventArgs e)
		{
			_viewWidth = _view.Chart.ClientSize.Width;
			// The visible span is counted in whole days. For example, a 700-pixel chart with a day
			// width of 100 gives 7 days, which checks the one-week preset.
			int days = (int)Math.Floor(_viewWidth / _view.Chart.DayWidth);
			// The bounds are exclusive: only 7 selects 1 week, 12–16 selects 2 weeks, 27–34
			// selects 1 month, and 85–97 selects 3 months. Any other count selects Custom.
			if (days > 6 && days < 8)
			{
				rb1Week.Checked = true;
			}
			else if (days > 11 && days < 17)
			{
				rb2Weeks.Checked = true;
			}
			else if(days > 26 && days < 35)
			{
				rb1Month.Checked = true;
			}
			else if (days > 84 && days < 98)
			{
				rb3Months.Checked = true;
			}
			else
			{
				rbCustom.Checked = true;
			}
			// The custom fields are filled in every case, so they show the current span even when
			// a preset is checked.
			InitCustomDuration(days);

			if(_view.SelectedTask == null || !_view.SelectedTask.Initialized)
			{
				this.rbSelectedTask.Enabled = false;
			}

			// The handlers are attached only after the fields have been filled. Otherwise the
			// programmatic edits above would force Custom on and override the preset chosen here.
			cbUnit.SelectedIndexChanged += new System.EventHandler(this.cbUnit_SelectedIndexChanged);
			this.txtNumber.TextChanged += new System.EventHandler(this.txtNumber_TextChanged);
			base.OnLoad(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Event handling
		private void btnOK_Click(object sender, EventArgs e)
		{
			// zoom to duration
			if(rb1Week.Checked)
			{
				InvokeZoomToDurationCommand(TimescaleUnits.Weeks, 1);
			}
			else if(rb2Weeks.Checked)
			{
				InvokeZoomToDurationCommand(TimescaleUnits.Weeks, 2);
			}
			else if(rb1Month.Checked)
			{
				InvokeZoomToDurationCommand(TimescaleUnits.Months, 1);
			}
			else if(rb3Months.Checked)
			{
				InvokeZoomToDurationCommand(TimescaleUnits.Months, 3);
			}
			else if(rbCustom.Checked)
			{
				if(this._isReset)
				{
					InvokeResetZoomCommand();
				}
				else
				{
					int days = 0;
					// Empty or non-numeric text fails the parse. The dialog then warns and stays
					// open, because it returns before Close.
					if(Int32.TryParse(txtNumber.Text.ToString(), out days))
					{
						TimescaleUnits units;
						// Index 6, and also -1 when no unit is selected, fall to Years.
						switch(cbUnit.SelectedIndex)
						{
							case 0: units = TimescaleUnits.Days; break;
							case 1: units = TimescaleUnits.Weeks; break;
							case 2: units = TimescaleUnits.ThirdsOfMonths; break;
							case 3: units = TimescaleUnits.Months; break;
							case 4: units = TimescaleUnits.Quarters; break;
							case 5: units = TimescaleUnits.HalfYears; break;
							default: units = TimescaleUnits.Years; break;
						}
						TimeSpan ts = Util.TsToTimeSpan(units, days);
						// The converted span must be at least one day and at most 23790 days. For
						// example, 0 Days gives TotalDays 0, so the warning is shown and the
						// dialog stays open.
						if(ts.TotalDays < 1 || ts.TotalDays > 23790)
						{
							ShowWarning();
							return;
						}
						else
						{
							InvokeZoomToDurationCommand(units, days);
						}
					}
					else
					{
						ShowWarning();
						return;
					}
				}
			}
			else if(rbSelectedTask.Checked)
			{
				new ZoomSelectedTaskCommand(_view).Execute();
			}
			else if(rbEntireProject.Checked)
			{
				new ZoomEntireProjectCommand(_view).Execute();
			}
			// The form closes only after an option has been handled. Warning paths return early so
			// the user can correct the input.
			this.Close();
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			int unitWidth = Util.GetUnitWidthFromFormat(Util.GetDefaultFormat(TimescaleUnits.Days, TierLayer.Bottom, this._view.CultureInfo), 
				_view.Font, _view.CultureInfo);
			// Derives how many default-format day units fit across the chart, rounding up. For
			// example, a width of 300 with a unit width of 40 gives 7.5, which becomes 8.
			int defaultDays = (int)Math.Ceiling((double)_viewWidth / (double)unitWidth);
			this.rbCustom.Checked = true;
			this.txtNumber.Text = defaultDays.ToString();
			this.cbUnit.SelectedIndex = 0;
			// The flag is set last because assigning the text and the index fires the handlers
			// that clear it.
			this._isReset = true;
		}

		private void txtNumber_TextChanged(object sender, EventArgs e)
		{
			_isReset = false;
			this.rbCustom.Checked = true;
		}

		private void cbUnit_SelectedIndexChanged(object sender, EventArgs e)
		{
			_isReset = false;
			this.rbCustom.Checked = true;
		}

		#endregion

		#region Local functions
		private void Localize()
		{
			this.Text = Strings.Zoom.Title;
			this.groupBox1.Text = Strings.Zoom.ZoomTo;
			this.rb1Week.Text = Strings.Zoom.OneWeek;
			this.rb2Weeks.Text = Strings.Zoom.TwoWeeks;
			this.rb1Month.Text = Strings.Zoom.OneMonth;
			this.rb3Months.Text = Strings.Zoom.ThreeMonths;
			this.rbSelectedTask.Text = Strings.Zoom.SelectedTask;
			this.rbEntireProject.Text = Strings.Zoom.EntireProject;
			this.rbCustom.Text = Strings.Zoom.Custom;
			this.btnReset.Text = Strings.Common.Reset;
			this.btnOK.Text = Strings.Common.OK;
			this.btnCancel.Text = Strings.Common.Cancel;
		}

		/// <summary>
		/// Must be called before the form is shown, since OnLoad dereferences _view.
		/// </summary>
		internal void AssignView(RenvaLin renvaLin)
		{
			this._view = renvaLin;
			// Set dialog font.
			this.Font = _view.GetDialogFont();

		}
		
		/// <summary>
		/// Expresses the day count in the unit of the lowest visible tier, truncated by integer
		/// division. For example, 45 days with a Months tier gives 45 / 31 = 1 month.
		/// </summary>
		private void InitCustomDuration(int days)
		{
			switch (_view.Timescale.GetLowestVisibleTier().Units)
			{
				case TimescaleUnits.Years:
					this.txtNumber.Text = (days / 366).ToString();
					this.cbUnit.SelectedIndex = 6;
					break;
				case TimescaleUnits.HalfYears:
					this.txtNumber.Text = (days / 183).ToString();
					this.cbUnit.SelectedIndex = 5;
					break;
				case TimescaleUnits.Quarters:
					this.txtNumber.Text = (days / 91).ToString();
					this.cbUnit.SelectedIndex = 4;
					break;
				case TimescaleUnits.Months:
					this.txtNumber.Text = (days / 31).ToString();
					this.cbUnit.SelectedIndex = 3;
					break;
				case TimescaleUnits.ThirdsOfMonths:
					this.txtNumber.Text = (days / 10).ToString();
					this.cbUnit.SelectedIndex = 2;
					break;
				case TimescaleUnits.Weeks:
					this.txtNumber.Text = (days / 7).ToString();
					this.cbUnit.SelectedIndex = 1;
					break;
				default:
					this.txtNumber.Text = days.ToString();
					this.cbUnit.SelectedIndex = 0;
					break;
			}
		}

		private void ShowWarning()
		{
			MessageBox.Show(Strings.Zoom.CustomTimeError, Strings.Zoom.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		private void InvokeZoomToDurationCommand(TimescaleUnits units, int count)
		{
			new ZoomToDurationCommand(_view, units, count).Execute();
		}

		private void InvokeResetZoomCommand()
		{
			new ResetZoomCommand(_view).Execute();
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbUnit = new System.Windows.Forms.ComboBox();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.rbCustom = new System.Windows.Forms.RadioButton();
			this.rbEntireProject = new System.Windows.Forms.RadioButton();
			this.rbSelectedTask = new System.Windows.Forms.RadioButton();
			this.rb3Months = new System.Windows.Forms.RadioButton();
			this.rb1Month = new System.Windows.Forms.RadioButton();
			this.rb2Weeks = new System.Windows.Forms.RadioButton();
			this.rb1Week = new System.Windows.Forms.RadioButton();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnCancel);
			this.groupBox1.Controls.Add(this.cbUnit);
			this.groupBox1.Controls.Add(this.btnOK);
			this.groupBox1.Controls.Add(this.txtNumber);
			this.groupBox1.Controls.Add(this.btnReset);
			this.groupBox1.Controls.Add(this.rbCustom);
			this.groupBox1.Controls.Add(this.rbEntireProject);
			this.groupBox1.Controls.Add(this.rbSelectedTask);
			this.groupBox1.Controls.Add(this.rb3Months);
			this.groupBox1.Controls.Add(this.rb1Month);
			this.groupBox1.Controls.Add(this.rb2Weeks);
			this.groupBox1.Controls.Add(this.rb1Week);
			this.groupBox1.Location = new System.Drawing.Point(-1, 5);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
			this.groupBox1.Size = new System.Drawing.Size(294, 211);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Zoom to";
			// 
			// cbUnit
			// 
			this.cbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbUnit.FormattingEnabled = true;
			this.cbUnit.Location = new System.Drawing.Point(154, 133);
			this.cbUnit.Margin = new System.Windows.Forms.Padding(2);
			this.cbUnit.Name = "cbUnit";
			this.cbUnit.Size = new System.Drawing.Size(131, 23);
			this.cbUnit.TabIndex = 8;
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(105, 133);
			this.txtNumber.Margin = new System.Windows.Forms.Padding(2);
			this.txtNumber.MaxLength = 4;
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(38, 23);
			this.txtNumber.TabIndex = 7;
			// 
			// rbCustom
			// 
			this.rbCustom.AutoSize = true;
			this.rbCustom.Location = new System.Drawing.Point(16, 135);
			this.rbCustom.Margin = new System.Windows.Forms.Padding(2);
			this.rbCustom.Name = "rbCustom";
			this.rbCustom.Size = new System.Drawing.Size(70, 19);
			this.rbCustom.TabIndex = 6;
			this.rbCustom.TabStop = true;
			this.rbCustom.Text = "&Custom:";
			this.rbCustom.UseVisualStyleBackColor = true;
			// 
			// rbEntireProject
			// 
			this.rbEntireProject.AutoSize = true;
			this.rbEntireProject.Location = new System.Drawing.Point(16, 114);
			this.rbEntireProject.Margin = new System.Windows.Forms.Padding(2);
			this.rbEntireProject.Name = "rbEntireProject";
			this.rbEntireProject.Size = new System.Drawing.Size(95, 19);
			this.rbEntireProject.TabIndex = 5;
			this.rbEntireProject.TabStop = true;
			this.rbEntireProject.Text = "&Entire project";
			this.rbEntireProject.UseVisualStyleBackColor = true;
			// 
			// rbSelectedTask
			// 
			this.rbSelectedTask.AutoSize = true;
			this.rbSelectedTask.Location = new System.Drawing.Point(16, 95);
			this.rbSelectedTask.Margin = new System.Windows.Forms.Padding(2);
			this.rbSelectedTask.Name = "rbSelectedTask";
			this.rbSelectedTask.Size = new System.Drawing.Size(93, 19);
			this.rbSelectedTask.TabIndex = 4;
			this.rbSelectedTask.TabStop = true;
			this.rbSelectedTask.Text = "&Selected task";
			this.rbSelectedTask.UseVisualStyleBackColor = true;
			// 
			// rb3Months
			// 
			this.rb3Months.AutoSize = true;
			this.rb3Months.Location = new System.Drawing.Point(16, 76);
			this.rb3Months.Margin = new System.Windows.Forms.Padding(2);
			this.rb3Months.Name = "rb3Months";
			this.rb3Months.Size = new System.Drawing.Size(75, 19);
			this.rb3Months.TabIndex = 3;
			this.rb3Months.TabStop = true;
			this.rb3Months.Text = "&3 months";
			this.rb3Months.UseVisualStyleBackColor = true;
			// 
			// rb1Month
			// 
			this.rb1Month.AutoSize = true;
			this.rb1Month.Location = new System.Drawing.Point(16, 57);
			this.rb1Month.Margin = new System.Windows.Forms.Padding(2);
			this.rb1Month.Name = "rb1Month";
			this.rb1Month.Size = new System.Drawing.Size(70, 19);
			this.rb1Month.TabIndex = 2;
			this.rb1Month.TabStop = true;
			this.rb1Month.Text = "1 &month";
			this.rb1Month.UseVisualStyleBackColor = true;
			// 
			// rb2Weeks
			// 
			this.rb2Weeks.AutoSize = true;
			this.rb2Weeks.Location = new System.Drawing.Point(16, 38);
			this.rb2Weeks.Margin = new System.Windows.Forms.Padding(2);
			this.rb2Weeks.Name = "rb2Weeks";
			this.rb2Weeks.Size = new System.Drawing.Size(66, 19);
			this.rb2Weeks.TabIndex = 1;
			this.rb2Weeks.TabStop = true;
			this.rb2Weeks.Text = "&2 weeks";
			this.rb2Weeks.UseVisualStyleBackColor = true;
			// 
			// rb1Week
			// 
			this.rb1Week.AutoSize = true;
			this.rb1Week.Location = new System.Drawing.Point(16, 19);
			this.rb1Week.Margin = new System.Windows.Forms.Padding(2);
			this.rb1Week.Name = "rb1Week";
			this.rb1Week.Size = new System.Drawing.Size(61, 19);
			this.rb1Week.TabIndex = 0;
			this.rb1Week.TabStop = true;
			this.rb1Week.Text = "&1 week";
			this.rb1Week.UseVisualStyleBackColor = true;
			// 
			// btnReset
			// 
			this.btnReset.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.btnReset.Location = new System.Drawing.Point(16, 171);
			this.btnReset.Margin = new System.Windows.Forms.Padding(2);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(75, 25);
			this.btnReset.TabIndex = 1;
			this.btnReset.Text = "&Reset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.btnOK.Location = new System.Drawing.Point(122, 171);
			this.btnOK.Margin = new System.Windows.Forms.Padding(2);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.btnCancel.Location = new System.Drawing.Point(210, 171);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ZoomForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(304, 224);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ZoomForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Zoom";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
