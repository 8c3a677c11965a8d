/*
 * Hosts the reference picker in a drop-down editor form, with a ReferenceDropDownControl on a
 * single docking tab page. The ReferenceControl and DockingTab overrides hand both to
 * ThemeTreeDropDownForm, which manages showing, hiding and the reference tab. The drop-down closes
 * with a commit on Enter when the picker's reference is valid, or when the picker raises
 * ReferenceSelected. Posting then passes the picker's reference to the owning editor through
 * SetRef.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.GaldaZo;
using GardeRel.Classes;
using GardeRel.Utils;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.ThemeTree.Editors
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType()]
	public partial class ReferenceDropDownForm : ThemeTreeDropDownForm
	{
		private System.ComponentModel.IContainer components = null;
		private ReferenceDropDownControl rddcMain;
		private C1.Win.CalviNix.C1DockingTab dtMain;
		private C1.Win.CalviNix.C1DockingTabPage dtpReference;

		public ReferenceDropDownForm()
		{
			InitializeComponent();		
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ReferenceDropDownForm));
			// Enter is not left to the base posting; OnKeyPress handles it so that an invalid
			// reference cannot be committed from the keyboard.
			this.Options = DropDownFormOptionsFlags.Focusable | DropDownFormOptionsFlags.AlwaysPostChanges | DropDownFormOptionsFlags.NoPostOnEnter;
		}
	
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if(e.KeyChar == '\r')
			{
				// Enter is swallowed even when the reference is invalid, so the drop-down stays
				// open and the key goes no further.
				e.Handled = true;
				if(rddcMain.ReferenceValid)
					CloseDropDown(true);
				return;
			}
			base.OnKeyPress(e);
		}

		protected override void OnPostChanges(EventArgs e)
		{			
			base.OnPostChanges(e);
			// The reference is read from the picker at posting time, so the selection at the
			// moment of commit is what the owner receives.
			this.OwnerControl.SetRef(rddcMain.Reference);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if(this.Visible)
			{
				// Focus is moved to the picker on every show so that typed keys, Enter included,
				// reach it.
				this.FocusControl = this.rddcMain;
			}
		}

		protected override ReferenceDropDownControl ReferenceControl
		{
			get { return rddcMain; }
		}

		protected override C1.Win.CalviNix.C1DockingTab DockingTab
		{
			get
			{
				return dtMain;
			}
		}

		private void rddcMain_ReferenceSelected(object sender, EventArgs e)
		{
			CloseDropDown(true);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.rddcMain = new ReferenceDropDownControl();
			this.dtMain = new C1.Win.CalviNix.C1DockingTab();
			this.dtpReference = new C1.Win.CalviNix.C1DockingTabPage();
			((System.ComponentModel.ISupportInitialize)(this.dtMain)).BeginInit();
			this.dtMain.SuspendLayout();
			this.dtpReference.SuspendLayout();
			this.SuspendLayout();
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
			// dtMain
			// 
			this.dtMain.Controls.Add(this.dtpReference);
			this.dtMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dtMain.Location = new System.Drawing.Point(0, 0);
			this.dtMain.Name = "dtMain";
			this.dtMain.SelectedIndex = 3;
			this.dtMain.Size = new System.Drawing.Size(300, 380);
			this.dtMain.TabIndex = 3;
			this.dtMain.TabsCanFocus = false;
			this.dtMain.TabsSpacing = 0;
			this.dtMain.VisualStyleBase = C1.Win.CalviNix.VisualStyle.System;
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
			// ReferenceDropDownForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(300, 380);
			this.Controls.Add(this.dtMain);
			this.Name = "ReferenceDropDownForm";
			this.Text = "ReferenceDropDownForm";
			((System.ComponentModel.ISupportInitialize)(this.dtMain)).EndInit();
			this.dtMain.ResumeLayout(false);
			this.dtpReference.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
