/*
 * Provides a drop-down form for editing a four-sided Padding value, either as
 * Left/Top/Right/Bottom numbers on a value tab or as a reference chosen on a reference tab. Each
 * time the form becomes visible, it loads the owning ThicknessEditor's current value into the four
 * numeric edits. It checks "All" when every side matches and picks the tab from whether the owner
 * holds a reference. While "All" is checked, a change to one side is copied to the others. When
 * changes are posted, the selected tab decides whether the owner receives SetRef or SetValue.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.GaldaZo;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.ThemeTree.Editors
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class ThicknessDropDownForm : ThemeTreeDropDownForm
	{
	 	//---------------------------------------------
		public ThicknessDropDownForm()
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThicknessDropDownForm));
			// Changes are posted on every close, not only on Enter.
			Options = DropDownFormOptionsFlags.NoPostOnEnter | DropDownFormOptionsFlags.AlwaysPostChanges | DropDownFormOptionsFlags.Focus;
		}

		//---------------------------------------------
		private void SetValue(C1NumericEdit src, params C1NumericEdit[] dst)
		{
			// Copies the source value only to the targets whose post-validation accepts it, so a
			// side limited to 0..3 keeps its old value when the source is 5.
			for (int i = 0; i < dst.Length; i++)
				if (dst[i].PostValidation.Validate(src.Value, dst[i].ErrorInfo))
					dst[i].Value = src.Value;
		}

		//---------------------------------------------
	 	protected override void OnPostChanges(EventArgs e)
	 	{
	 		base.OnPostChanges(e);
	 		// The reference tab wins over the numbers, so the numeric edits are ignored while that
	 		// tab is selected.
	 		if (dtMain.SelectedTab == dtpReference)
	 			OwnerControl.SetRef(rddcMain.Reference);
	 		else
	 			OwnerControl.SetValue(Value);
	 	}

		//---------------------------------------------
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				BeginUpdate();
				Padding padding;
				try
				{
					// A null owner value, or any exception while reading it, leaves all four sides
					// at zero.
					padding = OwnerControl.Value ?? Padding.Empty;
				}
				catch
				{
					padding = Padding.Empty;
				}
				Value = padding;
				// Padding (2,2,2,2) checks "All"; (2,0,2,2) clears it.
				cbAll.Checked = padding.Left == padding.Top && padding.Left == padding.Right && padding.Left == padding.Bottom;
				// The reference tab opens only when references are allowed and the owner already
				// holds a non-null reference.
				if (AllowReference && OwnerControl.ThemeValueInfo.ValueType == Classes.ThemeValueType.Ref && OwnerControl.ThemeValueInfo.Ref != null)
				{
					dtMain.SelectedTab = dtpReference;
					FocusControl = rddcMain;
				}
				else
				{
					dtMain.SelectedTab = dtpValue;
					FocusControl = neLeft;
				}
				EndUpdate();
			}
		}

	 	//---------------------------------------------
		protected override ReferenceDropDownControl ReferenceControl
		{
		    get
		    {
				return rddcMain;
			}
		}

		//---------------------------------------------
		protected override C1DockingTab DockingTab
		{
			get
			{
				return dtMain;
			}
		}

	 	//---------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Padding Value
		{
			get
			{
				// Each edit is typed as int, so the casts assume no other value type was stored.
				return new Padding((int)neLeft.Value, (int)neTop.Value, (int)neRight.Value, (int)neBottom.Value);
			}
			set
			{
				neLeft.Value = value.Left;
				neTop.Value = value.Top;
				neRight.Value = value.Right;
				neBottom.Value = value.Bottom;
			}
		}

	 	//---------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ThicknessEditor OwnerControl
		{
			get
			{
				return (ThicknessEditor)base.OwnerControl;
			}
		}
		
		//---------------------------------------------
		private C1NumericEdit _lastFocusedEdit;

		//---------------------------------------------
		private void rddcMain_ReferenceSelected(object sender, EventArgs e)
		{
			CloseDropDown(true);
		}

		//---------------------------------------------
		private void btnOk_Click(object sender, EventArgs e)
		{
			CloseDropDown(true);
		}

		//---------------------------------------------
		private void neLeft_Enter(object sender, EventArgs e)
		{
			// This is the shared Enter handler for all four edits, and cbAll_CheckedChanged uses
			// it to pick which side to copy from.
			_lastFocusedEdit = (C1NumericEdit)sender;
		}

		//---------------------------------------------
		private void neLeft_ValueChanged(object sender, EventArgs e)
		{
			if (UpdateLocked) 
				return;
			
			if (cbAll.Checked)
			{
				// Unlike the other three sides, the left value is assigned directly and skips the
				// targets' validation.
				neTop.Value = neRight.Value = neBottom.Value = neLeft.Value;
			}
		}

		//---------------------------------------------
		private void neRight_ValueChanged(object sender, EventArgs e)
		{
			if (UpdateLocked) 
				return;

			if (cbAll.Checked)
			{
				SetValue(neRight, neTop, neBottom, neLeft);
			}
		}

		//---------------------------------------------
		private void neTop_ValueChanged(object sender, EventArgs e)
		{
			if (UpdateLocked) 
				return;

			if (cbAll.Checked)
			{
				SetValue(neTop, neBottom, neLeft, neRight);
			}
		}

		//---------------------------------------------
		private void neBottom_ValueChanged(object sender, EventArgs e)
		{
			if (UpdateLocked) 
				return;

			if (cbAll.Checked)
			{
				SetValue(neBottom, neLeft, neRight, neTop);
			}
		}

		//---------------------------------------------
		private void cbAll_CheckedChanged(object sender, EventArgs e)
		{
			if (cbAll.Checked)
			{
				// If no edit has been focused yet, checking "All" copies nothing, so the sides can
				// still differ.
				if (_lastFocusedEdit == neLeft)
					SetValue(neLeft, neTop, neRight, neBottom);
				else if (_lastFocusedEdit == neRight)
					SetValue(neRight, neTop, neBottom, neLeft);
				else if (_lastFocusedEdit == neTop)
					SetValue(neTop, neBottom, neLeft, neRight);
				else if (_lastFocusedEdit == neBottom)
					SetValue(neBottom, neLeft, neRight, neTop);
			}
		}

		//---------------------------------------------
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.dtMain = new C1.Win.CalviNix.C1DockingTab();
			this.dtpValue = new C1.Win.CalviNix.C1DockingTabPage();
			this.neBottom = new C1.Win.GaldaZo.C1NumericEdit();
			this.neTop = new C1.Win.GaldaZo.C1NumericEdit();
			this.neRight = new C1.Win.GaldaZo.C1NumericEdit();
			this.neLeft = new C1.Win.GaldaZo.C1NumericEdit();
			this.btnOk = new C1.Win.GaldaZo.C1Button();
			this.c1Label4 = new C1.Win.GaldaZo.C1Label();
			this.c1Label3 = new C1.Win.GaldaZo.C1Label();
			this.c1Label2 = new C1.Win.GaldaZo.C1Label();
			this.c1Label1 = new C1.Win.GaldaZo.C1Label();
			this.cbAll = new C1.Win.GaldaZo.C1CheckBox();
			this.dtpReference = new C1.Win.CalviNix.C1DockingTabPage();
			this.rddcMain = new GardeRel.Controls.ThemeTree.Editors.ReferenceDropDownControl();
			((System.ComponentModel.ISupportInitialize)(this.dtMain)).BeginInit();
			this.dtMain.SuspendLayout();
			this.dtpValue.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.neBottom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.neTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.neRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.neLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1Label4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1Label3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1Label2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
			this.dtpReference.SuspendLayout();
			this.SuspendLayout();
			// 
			// dtMain
			// 
			this.dtMain.Controls.Add(this.dtpValue);
			this.dtMain.Controls.Add(this.dtpReference);
			this.dtMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dtMain.Location = new System.Drawing.Point(0, 0);
			this.dtMain.Name = "dtMain";
			this.dtMain.SelectedIndex = 3;
			this.dtMain.Size = new System.Drawing.Size(300, 380);
			this.dtMain.TabIndex = 2;
			this.dtMain.TabsCanFocus = false;
			this.dtMain.TabsSpacing = 0;
			this.dtMain.VisualStyleBase = C1.Win.CalviNix.VisualStyle.System;
			// 
			// dtpValue
			// 
			this.dtpValue.Controls.Add(this.neBottom);
			this.dtpValue.Controls.Add(this.neTop);
			this.dtpValue.Controls.Add(this.neRight);
			this.dtpValue.Controls.Add(this.neLeft);
			this.dtpValue.Controls.Add(this.btnOk);
			this.dtpValue.Controls.Add(this.c1Label4);
			this.dtpValue.Controls.Add(this.c1Label3);
			this.dtpValue.Controls.Add(this.c1Label2);
			this.dtpValue.Controls.Add(this.c1Label1);
			this.dtpValue.Controls.Add(this.cbAll);
			this.dtpValue.Location = new System.Drawing.Point(2, 25);
			this.dtpValue.Name = "dtpValue";
			this.dtpValue.Size = new System.Drawing.Size(294, 351);
			this.dtpValue.TabIndex = 0;
			this.dtpValue.Text = "Value";
			// 
			// neBottom
			// 
			this.neBottom.AutoOpen = false;
			this.neBottom.DataType = typeof(int);
			this.neBottom.ImagePadding = new System.Windows.Forms.Padding(0);
			this.neBottom.Location = new System.Drawing.Point(205, 76);
			this.neBottom.Name = "neBottom";
			this.neBottom.Size = new System.Drawing.Size(80, 18);
			this.neBottom.TabIndex = 8;
			this.neBottom.Tag = null;
			this.neBottom.VisibleButtons = C1.Win.GaldaZo.DropDownControlButtonFlags.UpDown;
			this.neBottom.ValueChanged += new System.EventHandler(this.neBottom_ValueChanged);
			this.neBottom.Enter += new System.EventHandler(this.neLeft_Enter);
			// 
			// neTop
			// 
			this.neTop.AutoOpen = false;
			this.neTop.DataType = typeof(int);
			this.neTop.ImagePadding = new System.Windows.Forms.Padding(0);
			this.neTop.Location = new System.Drawing.Point(205, 50);
			this.neTop.Name = "neTop";
			this.neTop.Size = new System.Drawing.Size(80, 18);
			this.neTop.TabIndex = 6;
			this.neTop.Tag = null;
			this.neTop.VisibleButtons = C1.Win.GaldaZo.DropDownControlButtonFlags.UpDown;
			this.neTop.ValueChanged += new System.EventHandler(this.neTop_ValueChanged);
			this.neTop.Enter += new System.EventHandler(this.neLeft_Enter);
			// 
			// neRight
			// 
			this.neRight.AutoOpen = false;
			this.neRight.DataType = typeof(int);
			this.neRight.ImagePadding = new System.Windows.Forms.Padding(0);
			this.neRight.Location = new System.Drawing.Point(50, 76);
			this.neRight.Name = "neRight";
			this.neRight.Size = new System.Drawing.Size(80, 18);
			this.neRight.TabIndex = 4;
			this.neRight.Tag = null;
			this.neRight.VisibleButtons = C1.Win.GaldaZo.DropDownControlButtonFlags.UpDown;
			this.neRight.ValueChanged += new System.EventHandler(this.neRight_ValueChanged);
			this.neRight.Enter += new System.EventHandler(this.neLeft_Enter);
			// 
			// neLeft
			// 
			this.neLeft.AutoOpen = false;
			this.neLeft.DataType = typeof(int);
			this.neLeft.ImagePadding = new System.Windows.Forms.Padding(0);
			this.neLeft.Location = new System.Drawing.Point(50, 50);
			this.neLeft.Name = "neLeft";
			this.neLeft.Size = new System.Drawing.Size(80, 18);
			this.neLeft.TabIndex = 2;
			this.neLeft.Tag = null;
			this.neLeft.VisibleButtons = C1.Win.GaldaZo.DropDownControlButtonFlags.UpDown;
			this.neLeft.ValueChanged += new System.EventHandler(this.neLeft_ValueChanged);
			this.neLeft.Enter += new System.EventHandler(this.neLeft_Enter);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(210, 319);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 9;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// c1Label4
			// 
			this.c1Label4.AutoSize = true;
			this.c1Label4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.c1Label4.Location = new System.Drawing.Point(156, 79);
			this.c1Label4.Name = "c1Label4";
			this.c1Label4.Size = new System.Drawing.Size(43, 13);
			this.c1Label4.TabIndex = 7;
			this.c1Label4.Tag = null;
			this.c1Label4.Text = "Bottom:";
			this.c1Label4.TextDetached = true;
			// 
			// c1Label3
			// 
			this.c1Label3.AutoSize = true;
			this.c1Label3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.c1Label3.Location = new System.Drawing.Point(156, 53);
			this.c1Label3.Name = "c1Label3";
			this.c1Label3.Size = new System.Drawing.Size(29, 13);
			this.c1Label3.TabIndex = 5;
			this.c1Label3.Tag = null;
			this.c1Label3.Text = "Top:";
			this.c1Label3.TextDetached = true;
			// 
			// c1Label2
			// 
			this.c1Label2.AutoSize = true;
			this.c1Label2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.c1Label2.Location = new System.Drawing.Point(9, 79);
			this.c1Label2.Name = "c1Label2";
			this.c1Label2.Size = new System.Drawing.Size(35, 13);
			this.c1Label2.TabIndex = 3;
			this.c1Label2.Tag = null;
			this.c1Label2.Text = "Right:";
			this.c1Label2.TextDetached = true;
			// 
			// c1Label1
			// 
			this.c1Label1.AutoSize = true;
			this.c1Label1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.c1Label1.Location = new System.Drawing.Point(9, 53);
			this.c1Label1.Name = "c1Label1";
			this.c1Label1.Size = new System.Drawing.Size(28, 13);
			this.c1Label1.TabIndex = 1;
			this.c1Label1.Tag = null;
			this.c1Label1.Text = "Left:";
			this.c1Label1.TextDetached = true;
			// 
			// cbAll
			// 
			this.cbAll.AutoSize = true;
			this.cbAll.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbAll.Location = new System.Drawing.Point(9, 13);
			this.cbAll.Name = "cbAll";
			this.cbAll.Size = new System.Drawing.Size(37, 17);
			this.cbAll.TabIndex = 0;
			this.cbAll.Text = "All";
			this.cbAll.Value = null;
			this.cbAll.CheckedChanged += new System.EventHandler(this.cbAll_CheckedChanged);
			// 
			// dtpReference
			// 
			this.dtpReference.Controls.Add(this.rddcMain);
			this.dtpReference.Location = new System.Drawing.Point(2, 25);
			this.dtpReference.Name = "dtpReference";
			this.dtpReference.Size = new System.Drawing.Size(294, 351);
			this.dtpReference.TabIndex = 3;
			this.dtpReference.Text = "Reference";
			// 
			// rddcMain
			// 
			this.rddcMain.BackColor = System.Drawing.Color.AliceBlue;
			this.rddcMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rddcMain.Location = new System.Drawing.Point(0, 0);
			this.rddcMain.Name = "rddcMain";
			this.rddcMain.Size = new System.Drawing.Size(294, 351);
			this.rddcMain.TabIndex = 0;
			this.rddcMain.VisualStyle = GardeRel.VisualStyle.Office2007Blue;
			this.rddcMain.ReferenceSelected += new System.EventHandler(this.rddcMain_ReferenceSelected);
			// 
			// ThicknessDropDownForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(300, 380);
			this.Controls.Add(this.dtMain);
			this.Name = "ThicknessDropDownForm";
			this.Text = "EnumDropDownForm";
			((System.ComponentModel.ISupportInitialize)(this.dtMain)).EndInit();
			this.dtMain.ResumeLayout(false);
			this.dtpValue.ResumeLayout(false);
			this.dtpValue.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.neBottom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.neTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.neRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.neLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1Label4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1Label3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1Label2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
			this.dtpReference.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private C1.Win.CalviNix.C1DockingTab dtMain;
		private C1.Win.CalviNix.C1DockingTabPage dtpValue;
		private C1.Win.CalviNix.C1DockingTabPage dtpReference;
		private ReferenceDropDownControl rddcMain;
		private C1.Win.GaldaZo.C1Label c1Label4;
		private C1.Win.GaldaZo.C1Label c1Label3;
		private C1.Win.GaldaZo.C1Label c1Label2;
		private C1.Win.GaldaZo.C1Label c1Label1;
		private C1.Win.GaldaZo.C1CheckBox cbAll;
		private C1.Win.GaldaZo.C1Button btnOk;
		/// <summary>
		/// The four edits are public so that ThicknessEditor can set per-side limits on them.
		/// </summary>
		public C1.Win.GaldaZo.C1NumericEdit neBottom;
		public C1.Win.GaldaZo.C1NumericEdit neTop;
		public C1.Win.GaldaZo.C1NumericEdit neRight;
		public C1.Win.GaldaZo.C1NumericEdit neLeft;
	}
}
