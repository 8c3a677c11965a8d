/*
 * Drop-down form that edits a gradient center point, either on a preview editor tab or as a
 * reference on a second tab. Each time it is shown, it loads the owner's point and opens the tab
 * that matches how the owner stores its value. When changes are posted, the selected tab decides
 * whether the owner gets the reference or the point.
 */
using System;
using System.Reflection;
using C1.Win.GaldaZo;
using GardeRel.Controls.BackgroundEditor;
using SmartAssembly.Attributes;
using System.ComponentModel;
using System.Drawing;

namespace GardeRel.Controls.ThemeTree.Editors
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	public class GradientCenterDropDownForm : ThemeTreeDropDownForm
	{
		private System.ComponentModel.IContainer components = null;
		private C1.Win.CalviNix.C1DockingTab dtMain;
		private C1.Win.CalviNix.C1DockingTabPage dtpValue;
		private C1.Win.CalviNix.C1DockingTabPage dtpReference;
		private ReferenceDropDownControl rddcMain;
		private C1.Win.GaldaZo.C1Button btnOk;
		/// <summary>
		/// Preview editor from the BackgroundEditor namespace, a different type from the ThemeTree
		/// editor returned by OwnerControl; it holds the point that Value reads and writes.
		/// </summary>
		private GardeRel.Controls.BackgroundEditor.GradientCenterEditor gceMain;

		public GradientCenterDropDownForm()
		{
			this.InitializeComponent();

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(GradientCenterDropDownForm));

			this.Options = DropDownFormOptionsFlags.Focusable | DropDownFormOptionsFlags.NoPostOnEnter | DropDownFormOptionsFlags.AlwaysPostChanges;
			this.gceMain.Init();
		}

		protected override void OnPostChanges(EventArgs e)
		{
			base.OnPostChanges(e);
			// The open tab decides what is posted: with the reference tab selected, the point on
			// the value tab is ignored.
			if (this.dtMain.SelectedTab == this.dtpReference)
				this.OwnerControl.SetRef(this.rddcMain.Reference);
			else
				this.OwnerControl.SetValue(this.Value);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (this.Visible)
			{
				this.gceMain.InterpolationColors = null;
				this.gceMain.Blend = null;
				this.gceMain.CenterColor = Color.White;
				this.gceMain.SurroundColor = Color.Black;

				this.BeginUpdate();
				Point center;
				try
				{
					// A read that throws is handled like an empty value, so the form still opens
					// on the middle point.
					center = this.OwnerControl.Value ?? new Point(50, 50);
				}
				catch
				{
					center = new Point(50, 50);
				}
				this.Value = center;

				// The reference tab opens only when references are allowed and the owner holds a
				// non-null reference; otherwise the value tab and its preview get focus.
				if (this.AllowReference && this.OwnerControl.ThemeValueInfo.ValueType == GardeRel.Classes.ThemeValueType.Ref && this.OwnerControl.ThemeValueInfo.Ref != null)
				{
					this.dtMain.SelectedTab = this.dtpReference;
					this.FocusControl = this.rddcMain;
				}
				else
				{
					this.dtMain.SelectedTab = this.dtpValue;
					this.FocusControl = this.gceMain;
				}
				this.EndUpdate();
			}
		}

		protected override ReferenceDropDownControl ReferenceControl
		{
			get { return this.rddcMain; }
		}

		protected override C1.Win.CalviNix.C1DockingTab DockingTab
		{
			get { return this.dtMain; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point Value
		{
			get { return this.gceMain.GradientCenter; }
			set { this.gceMain.GradientCenter = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new GradientCenterEditor OwnerControl
		{
			get { return (GradientCenterEditor)base.OwnerControl; }
		}

		private void rddcMain_ReferenceSelected(object sender, EventArgs e)
		{
			// Picking a reference closes the drop-down at once, just like the OK button.
			this.CloseDropDown(true);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			this.CloseDropDown(true);
		}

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
			this.dtMain = new C1.Win.CalviNix.C1DockingTab();
			this.dtpValue = new C1.Win.CalviNix.C1DockingTabPage();
			this.gceMain = new GardeRel.Controls.BackgroundEditor.GradientCenterEditor();
			this.btnOk = new C1.Win.GaldaZo.C1Button();
			this.dtpReference = new C1.Win.CalviNix.C1DockingTabPage();
			this.rddcMain = new ReferenceDropDownControl();
			((System.ComponentModel.ISupportInitialize)(this.dtMain)).BeginInit();
			this.dtMain.SuspendLayout();
			this.dtpValue.SuspendLayout();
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
			this.dtpValue.Controls.Add(this.gceMain);
			this.dtpValue.Controls.Add(this.btnOk);
			this.dtpValue.Location = new System.Drawing.Point(2, 25);
			this.dtpValue.Name = "dtpValue";
			this.dtpValue.Size = new System.Drawing.Size(294, 351);
			this.dtpValue.TabIndex = 0;
			this.dtpValue.Text = "Value";
			// 
			// gceMain
			// 
			this.gceMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.gceMain.BackColor = System.Drawing.Color.AliceBlue;
			this.gceMain.Location = new System.Drawing.Point(3, 3);
			this.gceMain.Name = "gceMain";
			this.gceMain.Size = new System.Drawing.Size(288, 180);
			this.gceMain.TabIndex = 10;
			this.gceMain.VisualStyle = GardeRel.VisualStyle.Office2007Blue;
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
			// GradientCenterDropDownForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(300, 380);
			this.Controls.Add(this.dtMain);
			this.Name = "GradientCenterDropDownForm";
			this.Text = "EnumDropDownForm";
			((System.ComponentModel.ISupportInitialize)(this.dtMain)).EndInit();
			this.dtMain.ResumeLayout(false);
			this.dtpValue.ResumeLayout(false);
			this.dtpReference.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
