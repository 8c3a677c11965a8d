/*
 * Provides the drop-down for a font-name theme value: a font list on the value tab and the
 * inherited reference picker on the other. Each time the form becomes visible, it refills the
 * recently-used group from the editor's shared static list and the theme-fonts group from the
 * current theme. It then preselects the owner's current value and opens on the reference tab when
 * the stored value is a reference. A mouse-up in the list, or a chosen reference, writes back to
 * the owning FontNameEditor and closes the drop-down.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GardeRel.Classes;

namespace GardeRel.Controls.ThemeTree.Editors
{
	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class FontNameDropDownForm : ThemeTreeDropDownForm
	{
		#region ** fields

		private FontListBox fontListBox1;
		private System.ComponentModel.IContainer components;
		private C1.Win.Command.C1DockingTab dtMain;
		private C1.Win.Command.C1DockingTabPage dtpValue;
		private C1.Win.Command.C1DockingTabPage dtpReference;
		private ReferenceDropDownControl rddcMain;

		#endregion

		#region ** ctor

		public FontNameDropDownForm(C1.Win.Input.Base.C1DropDownControlBase dropDownOwner)
			: base(dropDownOwner)
		{
			this.fontListBox1 = new FontListBox();
			// OnVisibleChanged finds both groups again by caption, so these captions and the ones
			// used there must stay the same strings.
			this.fontListBox1.FontGroups.Add(new FontGroup() { Caption = Strings.FontNameDropDownForm.RecentlyUsedFonts });
			this.fontListBox1.FontGroups.Add(new FontGroup() { Caption = Strings.FontNameDropDownForm.ThemeFonts });
			this.fontListBox1.FontTypes = FontTypes.TrueType | FontTypes.OpenType | FontTypes.FixedSize | FontTypes.VariableSize;

			// Committing happens on mouse-up, so one click both picks a font and writes it to the
			// owner.
			this.fontListBox1.MouseUp += new MouseEventHandler(this.fontListBox1_MouseUp);

			// The form hosts the inherited docking tab; the font list becomes its custom control
			// at index 0.
			this.Control = this._editorDockingTab;
			this._editorDockingTab.SetCustomControl(this.fontListBox1, 0, "Value");

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(GardeRel.Strings), this, typeof(ThemeTreeDropDownForm));

			this.ReferenceControl.ReferenceSelected += new EventHandler(this.referenceControl_ReferenceSelected);
		}

		#endregion

		#region ** overrides

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (this.Visible)
			{
				FontGroup group;
				// Takes the same type lock that FontNameEditor.OnThemeValueChanged holds while
				// reordering UsedFonts, so ToArray copies the list in a consistent state.
				lock (typeof(FontNameEditor))
				{
					group = this.fontListBox1.FontGroups.FindByCaption(Strings.FontNameDropDownForm.RecentlyUsedFonts);
					// An empty recent list sets the group's fonts to null rather than to an empty
					// array.
					if (FontNameEditor.UsedFonts.Count > 0)
						group.Fonts = FontNameEditor.UsedFonts.ToArray();
					else
						group.Fonts = null;
				}

				group = this.fontListBox1.FontGroups.FindByCaption(Strings.FontNameDropDownForm.ThemeFonts);
				if (this.Theme != null)
					group.Fonts = this.Theme.GetUsedFonts();
				else
					group.Fonts = null;

				// Runs after both groups are assigned, so the rebuilt list reflects the fresh
				// recent and theme fonts.
				this.fontListBox1.FillItems();

				// Clearing first means a null owner value, or a ToString that throws, leaves no
				// selection from an earlier opening.
				this.Value = null;
				if (this.OwnerControl.Value != null)
				{
					try
					{
						this.Value = this.OwnerControl.Value.ToString();
					}
					catch
					{
						this.Value = null;
					}
				}

				// The reference tab is chosen only when references are allowed, the stored value
				// is a reference and that reference is non-null; every other case opens on the
				// value tab.
				if (this.AllowReference && this.OwnerControl.ThemeValueInfo.ValueType == ThemeValueType.Ref && this.OwnerControl.ThemeValueInfo.Ref != null)
				{
					this._editorDockingTab.SelectedTab = this._editorDockingTab.ReferenceTab;
					this.ReferenceControl.Focus();
				}
				else
				{
					this._editorDockingTab.SelectedTab = this._editorDockingTab.ValueTab;
					this.fontListBox1.Focus();
				}
			}
		}

		#endregion

		#region ** properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Value
		{
			get { return this.fontListBox1.SelectedFontName; }
			set
			{
				this.fontListBox1.SelectedFontName = value;
			}
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FontNameEditor OwnerControl
		{
			get { return ((FontNameEditor)(base.OwnerControl)); }
		}

		#endregion

		#region ** handlers

		private void fontListBox1_MouseUp(object sender, MouseEventArgs e)
		{
			// Value is the list's SelectedFontName, so whatever row the mouse released on is
			// written as the owner's value.
			this.OwnerControl.SetValue(this.Value);
			this.CloseDropDown(true);
		}

		private void referenceControl_ReferenceSelected(object sender, EventArgs e)
		{
			this.OwnerControl.SetRef(this.ReferenceControl.Reference);
			this.CloseDropDown(true);
		}

		#endregion

		#region ** private

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.dtMain = new C1.Win.Command.C1DockingTab();
			this.dtpValue = new C1.Win.Command.C1DockingTabPage();
			this.fontListBox1 = new GardeRel.Controls.ThemeTree.Editors.FontListBox();
			this.dtpReference = new C1.Win.Command.C1DockingTabPage();
			this.rddcMain = new GardeRel.Controls.ThemeTree.Editors.ReferenceDropDownControl();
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
			this.dtMain.TabIndex = 3;
			this.dtMain.TabsCanFocus = false;
			this.dtMain.TabsSpacing = 0;
			// 
			// dtpValue
			// 
			this.dtpValue.Controls.Add(this.fontListBox1);
			this.dtpValue.Location = new System.Drawing.Point(2, 25);
			this.dtpValue.Name = "dtpValue";
			this.dtpValue.Size = new System.Drawing.Size(294, 351);
			this.dtpValue.TabIndex = 0;
			this.dtpValue.Text = "Value";
			// 
			// fontListBox1
			// 
			this.fontListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fontListBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.fontListBox1.FormattingEnabled = true;
			this.fontListBox1.IntegralHeight = false;
			this.fontListBox1.Location = new System.Drawing.Point(0, 0);
			this.fontListBox1.Name = "fontListBox1";
			this.fontListBox1.Size = new System.Drawing.Size(294, 351);
			this.fontListBox1.TabIndex = 0;
			this.fontListBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.fontListBox1_MouseUp);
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
			this.rddcMain.VisualStyle = VisualStyle.Office2007Blue;
			// 
			// FontNameDropDownForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(300, 380);
			this.Controls.Add(this.dtMain);
			this.Name = "FontNameDropDownForm";
			this.Text = "FontNameDropDownForm";
			((System.ComponentModel.ISupportInitialize)(this.dtMain)).EndInit();
			this.dtMain.ResumeLayout(false);
			this.dtpValue.ResumeLayout(false);
			this.dtpReference.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
