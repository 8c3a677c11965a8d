/*
 * Shows a themed preview user control built around a five-panel split container. One panel holds a
 * nested two-panel container with sample input editors. Another holds a calendar, and a third
 * holds an empty nested container. The constructor builds the control tree, localizes it, then
 * fills the editors with sample values. ApplyTheme runs the base logic first, then pushes the
 * current theme down the whole tree. Caption and Tooltip expose localized text for this preview.
 */
namespace GardeRel.Controls.PreviewControls
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	public class C1SplitContainerPreview : GardeRel.Controls.ThemePreviewBase
	{
		private System.ComponentModel.IContainer components;
		private C1.Win.SplitContainer.C1SplitContainer c1SplitContainer1;
		private C1.Win.SplitContainer.C1SplitterPanel c1SplitterPanel1;
		private C1.Win.SplitContainer.C1SplitterPanel c1SplitterPanel2;
		private C1.Win.SplitContainer.C1SplitContainer c1SplitContainer2;
		private C1.Win.SplitContainer.C1SplitterPanel c1SplitterPanel6;
		private C1.Win.SplitContainer.C1SplitterPanel c1SplitterPanel7;
		private C1.Win.SplitContainer.C1SplitterPanel c1SplitterPanel3;
		private C1.Win.SplitContainer.C1SplitterPanel c1SplitterPanel4;
		private C1.Win.Schedule.C1Calendar c1Calendar1;
		private C1.Win.SplitContainer.C1SplitterPanel c1SplitterPanel5;
		private C1.Win.SplitContainer.C1SplitContainer c1SplitContainer3;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private C1.Win.Input.C1Label c1Label1;
		private C1.Win.Input.C1Label c1Label2;
		private C1.Win.Input.C1Label c1Label7;
		private C1.Win.Input.C1Label c1Label6;
		private C1.Win.Input.C1Label c1Label5;
		private C1.Win.Input.C1Label c1Label4;
		private C1.Win.Input.C1Label c1Label3;
		private C1.Win.Input.C1CheckBox c1CheckBox1;
		private C1.Win.Input.C1Button c1Button1;
		private C1.Win.Calendar.C1DateEdit c1DateEdit1;
		private C1.Win.Input.C1NumericEdit c1NumericEdit1;
		private C1.Win.Input.C1TextBox c1TextBox1;

		public C1SplitContainerPreview()
		{
			this.InitializeComponent();
			// Runs after InitializeComponent so that every child control already exists when the
			// localized strings are applied.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1SplitContainerPreview));

			this.c1TextBox1.Value = "C1TextBox";
			this.c1NumericEdit1.Value = 100;
			// Captured once at construction, so the editor keeps that day even if the control
			// stays open past midnight.
			this.c1DateEdit1.Value = System.DateTime.Today;
			this.c1CheckBox1.Checked = true;
		}

		public override void ApplyTheme()
		{
			base.ApplyTheme();
			// Walks this control and all its descendants, so nested panels and editors get the
			// same theme.
			C1.Win.Themes.C1ThemeController.ApplyThemeToControlTree(this, this.Theme, null, false);
		}

		public static string Caption { get { return Strings.C1SplitContainerPreview.Caption; } }

		public static string Tooltip
		{
			get { return Strings.C1SplitContainerPreview.Tooltip; }
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it stays null and this check skips
			// its disposal.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.c1SplitContainer1 = new C1.Win.SplitContainer.C1SplitContainer();
			this.c1SplitterPanel1 = new C1.Win.SplitContainer.C1SplitterPanel();
			this.c1SplitterPanel2 = new C1.Win.SplitContainer.C1SplitterPanel();
			this.c1SplitContainer2 = new C1.Win.SplitContainer.C1SplitContainer();
			this.c1SplitterPanel6 = new C1.Win.SplitContainer.C1SplitterPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.c1Label1 = new C1.Win.Input.C1Label();
			this.c1SplitterPanel7 = new C1.Win.SplitContainer.C1SplitterPanel();
			this.c1Label7 = new C1.Win.Input.C1Label();
			this.c1Label6 = new C1.Win.Input.C1Label();
			this.c1Label5 = new C1.Win.Input.C1Label();
			this.c1Label4 = new C1.Win.Input.C1Label();
			this.c1Label3 = new C1.Win.Input.C1Label();
			this.c1CheckBox1 = new C1.Win.Input.C1CheckBox();
			this.c1Button1 = new C1.Win.Input.C1Button();
			this.c1DateEdit1 = new C1.Win.Calendar.C1DateEdit();
			this.c1NumericEdit1 = new C1.Win.Input.C1NumericEdit();
			this.c1TextBox1 = new C1.Win.Input.C1TextBox();
			this.c1SplitterPanel3 = new C1.Win.SplitContainer.C1SplitterPanel();
			this.c1SplitterPanel4 = new C1.Win.SplitContainer.C1SplitterPanel();
			this.c1Calendar1 = new C1.Win.Schedule.C1Calendar();
			this.c1SplitterPanel5 = new C1.Win.SplitContainer.C1SplitterPanel();
			this.c1Label2 = new C1.Win.Input.C1Label();
			this.c1SplitContainer3 = new C1.Win.SplitContainer.C1SplitContainer();
			this.c1SplitContainer1.SuspendLayout();
			this.c1SplitterPanel2.SuspendLayout();
			this.c1SplitContainer2.SuspendLayout();
			this.c1SplitterPanel6.SuspendLayout();
			this.c1SplitterPanel7.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.c1SplitterPanel4.SuspendLayout();
			this.c1SplitterPanel5.SuspendLayout();
			this.SuspendLayout();
			// 
			// c1SplitContainer1
			// 
			this.c1SplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1SplitContainer1.Location = new System.Drawing.Point(0, 0);
			this.c1SplitContainer1.Name = "c1SplitContainer1";
			this.c1SplitContainer1.Panels.Add(this.c1SplitterPanel1);
			this.c1SplitContainer1.Panels.Add(this.c1SplitterPanel2);
			this.c1SplitContainer1.Panels.Add(this.c1SplitterPanel3);
			this.c1SplitContainer1.Panels.Add(this.c1SplitterPanel4);
			this.c1SplitContainer1.Panels.Add(this.c1SplitterPanel5);
			this.c1SplitContainer1.Size = new System.Drawing.Size(970, 533);
			this.c1SplitContainer1.TabIndex = 0;
			// 
			// c1SplitterPanel1
			// 
			this.c1SplitterPanel1.Dock = C1.Win.SplitContainer.PanelDockStyle.Left;
			this.c1SplitterPanel1.KeepRelativeSize = false;
			this.c1SplitterPanel1.Location = new System.Drawing.Point(0, 21);
			this.c1SplitterPanel1.Name = "c1SplitterPanel1";
			this.c1SplitterPanel1.Resizable = false;
			this.c1SplitterPanel1.Size = new System.Drawing.Size(80, 512);
			this.c1SplitterPanel1.SizeRatio = 13.223D;
			this.c1SplitterPanel1.TabIndex = 0;
			this.c1SplitterPanel1.Text = "Fixed Panel";
			this.c1SplitterPanel1.Width = 80;
			// 
			// c1SplitterPanel2
			// 
			this.c1SplitterPanel2.Controls.Add(this.c1SplitContainer2);
			this.c1SplitterPanel2.Dock = C1.Win.SplitContainer.PanelDockStyle.Left;
			this.c1SplitterPanel2.Location = new System.Drawing.Point(81, 0);
			this.c1SplitterPanel2.MinWidth = 80;
			this.c1SplitterPanel2.Name = "c1SplitterPanel2";
			this.c1SplitterPanel2.Size = new System.Drawing.Size(389, 533);
			this.c1SplitterPanel2.SizeRatio = 44D;
			this.c1SplitterPanel2.TabIndex = 1;
			this.c1SplitterPanel2.Width = 389;
			// 
			// c1SplitContainer2
			// 
			this.c1SplitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1SplitContainer2.EnlargeCollapsingHandle = true;
			this.c1SplitContainer2.Location = new System.Drawing.Point(0, 0);
			this.c1SplitContainer2.Name = "c1SplitContainer2";
			this.c1SplitContainer2.Panels.Add(this.c1SplitterPanel6);
			this.c1SplitContainer2.Panels.Add(this.c1SplitterPanel7);
			this.c1SplitContainer2.Size = new System.Drawing.Size(389, 533);
			this.c1SplitContainer2.SplitterWidth = 8;
			this.c1SplitContainer2.TabIndex = 0;
			// 
			// c1SplitterPanel6
			// 
			this.c1SplitterPanel6.Collapsible = true;
			this.c1SplitterPanel6.Controls.Add(this.c1Label1);
			this.c1SplitterPanel6.Height = 251;
			this.c1SplitterPanel6.Location = new System.Drawing.Point(0, 21);
			this.c1SplitterPanel6.Name = "c1SplitterPanel6";
			this.c1SplitterPanel6.ResizeWhileDragging = true;
			this.c1SplitterPanel6.Size = new System.Drawing.Size(389, 230);
			this.c1SplitterPanel6.TabIndex = 0;
			this.c1SplitterPanel6.Text = "Panel 1 (nested C1SplitContainer)";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoScroll = true;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.c1Label3, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.c1Label4, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.c1Label5, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.c1Label6, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.c1Label7, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.c1TextBox1, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.c1NumericEdit1, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.c1DateEdit1, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.c1CheckBox1, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.c1Button1, 1, 4);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(389, 242);
			this.tableLayoutPanel1.TabIndex = 10;
			// 
			// c1Label1
			// 
			this.c1Label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1Label1.Location = new System.Drawing.Point(0, 0);
			this.c1Label1.Name = "c1Label1";
			this.c1Label1.Padding = new System.Windows.Forms.Padding(8);
			this.c1Label1.Size = new System.Drawing.Size(389, 230);
			this.c1Label1.TabIndex = 0;
			this.c1Label1.Tag = null;
			this.c1Label1.Text = "Hover your mouse\r\nover the collapsing handle\r\nbelow to preview the tooltip.\r\n\t⇩";
			this.c1Label1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// c1SplitterPanel7
			// 
			this.c1SplitterPanel7.Controls.Add(this.tableLayoutPanel1);
			this.c1SplitterPanel7.Height = 263;
			this.c1SplitterPanel7.Location = new System.Drawing.Point(0, 291);
			this.c1SplitterPanel7.MinHeight = 80;
			this.c1SplitterPanel7.Name = "c1SplitterPanel7";
			this.c1SplitterPanel7.Padding = new System.Windows.Forms.Padding(10);
			this.c1SplitterPanel7.Size = new System.Drawing.Size(389, 242);
			this.c1SplitterPanel7.TabIndex = 0;
			this.c1SplitterPanel7.Text = "Panel 2 (nested C1SplitContainer)";
			// 
			// c1Label7
			// 
			this.c1Label7.AutoSize = true;
			this.c1Label7.Location = new System.Drawing.Point(13, 116);
			this.c1Label7.Name = "c1Label7";
			this.c1Label7.Size = new System.Drawing.Size(56, 13);
			this.c1Label7.TabIndex = 8;
			this.c1Label7.Tag = null;
			this.c1Label7.Text = "C1Button";
			// 
			// c1Label6
			// 
			this.c1Label6.AutoSize = true;
			this.c1Label6.Location = new System.Drawing.Point(13, 90);
			this.c1Label6.Name = "c1Label6";
			this.c1Label6.Size = new System.Drawing.Size(70, 13);
			this.c1Label6.TabIndex = 6;
			this.c1Label6.Tag = null;
			this.c1Label6.Text = "C1CheckBox";
			// 
			// c1Label5
			// 
			this.c1Label5.AutoSize = true;
			this.c1Label5.Location = new System.Drawing.Point(13, 63);
			this.c1Label5.Name = "c1Label5";
			this.c1Label5.Size = new System.Drawing.Size(64, 13);
			this.c1Label5.TabIndex = 4;
			this.c1Label5.Tag = null;
			this.c1Label5.Text = "C1DateEdit";
			// 
			// c1Label4
			// 
			this.c1Label4.AutoSize = true;
			this.c1Label4.Location = new System.Drawing.Point(13, 35);
			this.c1Label4.Name = "c1Label4";
			this.c1Label4.Size = new System.Drawing.Size(82, 13);
			this.c1Label4.TabIndex = 2;
			this.c1Label4.Tag = null;
			this.c1Label4.Text = "C1NumericEdit";
			// 
			// c1Label3
			// 
			this.c1Label3.AutoSize = true;
			this.c1Label3.Location = new System.Drawing.Point(12, 10);
			this.c1Label3.Name = "c1Label3";
			this.c1Label3.Size = new System.Drawing.Size(59, 13);
			this.c1Label3.TabIndex = 0;
			this.c1Label3.Tag = null;
			this.c1Label3.Text = "C1TextBox";
			// 
			// c1CheckBox1
			// 
			this.c1CheckBox1.AutoSize = true;
			this.c1CheckBox1.Location = new System.Drawing.Point(116, 90);
			this.c1CheckBox1.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
			this.c1CheckBox1.Name = "c1CheckBox1";
			this.c1CheckBox1.Size = new System.Drawing.Size(89, 17);
			this.c1CheckBox1.TabIndex = 7;
			this.c1CheckBox1.Text = "C1CheckBox";
			this.c1CheckBox1.Value = null;
			// 
			// c1Button1
			// 
			this.c1Button1.AutoSize = true;
			this.c1Button1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.c1Button1.Location = new System.Drawing.Point(116, 113);
			this.c1Button1.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
			this.c1Button1.Name = "c1Button1";
			this.c1Button1.Size = new System.Drawing.Size(75, 23);
			this.c1Button1.TabIndex = 9;
			this.c1Button1.Text = "C1Button";
			// 
			// c1DateEdit1
			// 
			this.c1DateEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.c1DateEdit1.AutoOpen = false;
			this.c1DateEdit1.Location = new System.Drawing.Point(116, 62);
			this.c1DateEdit1.Margin = new System.Windows.Forms.Padding(3, 5, 10, 5);
			this.c1DateEdit1.Name = "c1DateEdit1";
			this.c1DateEdit1.Size = new System.Drawing.Size(133, 20);
			this.c1DateEdit1.TabIndex = 5;
			this.c1DateEdit1.Tag = null;

			this.c1DateEdit1.Calendar.DayNameLength = 1;
			// 
			// c1NumericEdit1
			// 
			this.c1NumericEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.c1NumericEdit1.Location = new System.Drawing.Point(116, 34);
			this.c1NumericEdit1.Margin = new System.Windows.Forms.Padding(3, 5, 10, 5);
			this.c1NumericEdit1.Name = "c1NumericEdit1";
			this.c1NumericEdit1.Size = new System.Drawing.Size(133, 24);
			this.c1NumericEdit1.TabIndex = 3;
			this.c1NumericEdit1.Tag = null;
			// 
			// c1TextBox1
			// 
			this.c1TextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.c1TextBox1.Location = new System.Drawing.Point(116, 9);
			this.c1TextBox1.Margin = new System.Windows.Forms.Padding(3, 5, 10, 5);
			this.c1TextBox1.Name = "c1TextBox1";
			this.c1TextBox1.Styles.Margins = new C1.Framework.Thickness(3);
			this.c1TextBox1.Size = new System.Drawing.Size(263, 24);
			this.c1TextBox1.TabIndex = 1;
			this.c1TextBox1.Tag = null;
			// 
			// c1SplitterPanel3
			// 
			this.c1SplitterPanel3.Collapsible = true;
			this.c1SplitterPanel3.Dock = C1.Win.SplitContainer.PanelDockStyle.Left;
			this.c1SplitterPanel3.KeepRelativeSize = false;
			this.c1SplitterPanel3.Location = new System.Drawing.Point(474, 21);
			this.c1SplitterPanel3.Name = "c1SplitterPanel3";
			this.c1SplitterPanel3.Size = new System.Drawing.Size(68, 512);
			this.c1SplitterPanel3.SizeRatio = 29.297D;
			this.c1SplitterPanel3.TabIndex = 1;
			this.c1SplitterPanel3.Text = "Absolute Size";
			this.c1SplitterPanel3.Width = 68;
			// 
			// c1SplitterPanel4
			// 
			this.c1SplitterPanel4.AutoScroll = true;
			this.c1SplitterPanel4.AutoScrollMinSize = new System.Drawing.Size(200, 300);
			this.c1SplitterPanel4.Controls.Add(this.c1Calendar1);
			this.c1SplitterPanel4.Height = 264;
			this.c1SplitterPanel4.Location = new System.Drawing.Point(553, 21);
			this.c1SplitterPanel4.MinHeight = 80;
			this.c1SplitterPanel4.MinWidth = 110;
			this.c1SplitterPanel4.Name = "c1SplitterPanel4";
			this.c1SplitterPanel4.Size = new System.Drawing.Size(417, 243);
			this.c1SplitterPanel4.TabIndex = 3;
			this.c1SplitterPanel4.Text = "Panel 3";
			// 
			// c1Calendar1
			// 
			this.c1Calendar1.BoldedDates = new System.DateTime[0];
			this.c1Calendar1.CalendarDimensions = 12;
			this.c1Calendar1.CalendarInfo.EndDayTime = System.TimeSpan.Parse("19:00:00");
			this.c1Calendar1.CalendarInfo.StartDayTime = System.TimeSpan.Parse("07:00:00");
			this.c1Calendar1.CalendarInfo.WorkDays.AddRange(new System.DayOfWeek[] {
            System.DayOfWeek.Monday,
            System.DayOfWeek.Tuesday,
            System.DayOfWeek.Wednesday,
            System.DayOfWeek.Thursday,
            System.DayOfWeek.Friday});
			this.c1Calendar1.CalendarInfo.WeekStart = System.DayOfWeek.Sunday;
			this.c1Calendar1.CalendarInfo.TimeScale = System.TimeSpan.Parse("00:30:00");
			this.c1Calendar1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1Calendar1.Location = new System.Drawing.Point(0, 0);
			this.c1Calendar1.Name = "c1Calendar1";
			this.c1Calendar1.Size = new System.Drawing.Size(400, 300);
			this.c1Calendar1.TabIndex = 0;
			// 
			// c1SplitterPanel5
			// 
			this.c1SplitterPanel5.Controls.Add(this.c1Label2);
			this.c1SplitterPanel5.Controls.Add(this.c1SplitContainer3);
			this.c1SplitterPanel5.Height = 265;
			this.c1SplitterPanel5.Location = new System.Drawing.Point(553, 289);
			this.c1SplitterPanel5.MinHeight = 90;
			this.c1SplitterPanel5.Name = "c1SplitterPanel5";
			this.c1SplitterPanel5.Padding = new System.Windows.Forms.Padding(4);
			this.c1SplitterPanel5.Size = new System.Drawing.Size(417, 244);
			this.c1SplitterPanel5.TabIndex = 2;
			this.c1SplitterPanel5.Text = "Panel 4";
			// 
			// c1Label2
			// 
			this.c1Label2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.c1Label2.Location = new System.Drawing.Point(18, 18);
			this.c1Label2.Name = "c1Label2";
			this.c1Label2.Size = new System.Drawing.Size(380, 208);
			this.c1Label2.TabIndex = 0;
			this.c1Label2.Tag = null;
			this.c1Label2.Text = "Empty nested\r\nC1SplitContainer\r\n(no panels)";
			this.c1Label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// c1SplitContainer3
			// 
			this.c1SplitContainer3.BorderWidth = 2;
			this.c1SplitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1SplitContainer3.Location = new System.Drawing.Point(4, 4);
			this.c1SplitContainer3.Name = "c1SplitContainer3";
			this.c1SplitContainer3.Size = new System.Drawing.Size(409, 236);
			this.c1SplitContainer3.TabIndex = 0;
			// 
			// C1SplitContainerPreview
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.c1SplitContainer1);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "C1SplitContainerPreview";
			this.Size = new System.Drawing.Size(970, 533);
			this.c1SplitContainer1.ResumeLayout(false);
			this.c1SplitterPanel2.ResumeLayout(false);
			this.c1SplitContainer2.ResumeLayout(false);
			this.c1SplitterPanel6.ResumeLayout(false);
			this.c1SplitterPanel7.ResumeLayout(false);
			this.c1SplitterPanel7.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.c1SplitterPanel4.ResumeLayout(false);
			this.c1SplitterPanel5.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
