/*
 * Edits a gradient centre, a point whose X and Y each lie in 0..100, using an editor, its
 * drop-down form and the user control that form hosts. The ThemeTree GradientCenterEditor parses
 * and formats the text and creates the drop-down form. When shown, the form resets the preview
 * colours, loads the owner's point into the hosted BackgroundEditor control, using (50,50) when
 * there is none, and picks the value or reference tab. The OK button commits the point through
 * SetValue, and a chosen reference commits through SetRef; both close the drop-down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Themes.Utils;
using GardeRel.Classes;

namespace GardeRel.Controls.ThemeTree.Editors
{
	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class GradientCenterDropDownControl : UserControl
	{
		#region ** fields

		/// <summary>
		/// Internal so the hosting form can wire the button's Click and read or write the preview's
		/// GradientCenter.
		/// </summary>
		internal C1.Win.Input.C1Button btnOk;
		internal GardeRel.Controls.BackgroundEditor.GradientCenterEditor gceMain;

		private System.ComponentModel.IContainer components;

		#endregion

		#region ** ctor

		public GradientCenterDropDownControl()
		{
			// This call is required by the Windows Form Designer.
			this.InitializeComponent();

			// Localizes with GradientCenterDropDownForm as the resource key type rather than this
			// control's own type.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(GardeRel.Strings), this, typeof(GradientCenterDropDownForm));
		}

		#endregion

		#region ** private

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gceMain = new GardeRel.Controls.BackgroundEditor.GradientCenterEditor();
			this.btnOk = new C1.Win.Input.C1Button();
			this.SuspendLayout();
			// 
			// gceMain
			// 
			this.gceMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gceMain.BackColor = System.Drawing.Color.AliceBlue;
			this.gceMain.Location = new System.Drawing.Point(3, 3);
			this.gceMain.Name = "gceMain";
			this.gceMain.Size = new System.Drawing.Size(288, 180);
			this.gceMain.TabIndex = 10;
			this.gceMain.VisualStyle = VisualStyle.Office2007Blue;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(210, 319);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 30);
			this.btnOk.TabIndex = 9;
			this.btnOk.Text = "OK";
			// 
			// GradientCenterDropDownControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.gceMain);
			this.Name = "GradientCenterDropDownControl";
			this.Size = new System.Drawing.Size(300, 380);
			((System.ComponentModel.ISupportInitialize)(this.btnOk)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#endregion
	}

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class GradientCenterDropDownForm : ThemeTreeDropDownForm
	{
		#region ** fields

		private GradientCenterDropDownControl _settingsControl;

		private System.ComponentModel.IContainer components;

		#endregion

		#region ** ctor

		public GradientCenterDropDownForm(C1.Win.Input.Base.C1DropDownControlBase dropDownOwner)
			: base(dropDownOwner)
		{
			this._settingsControl = new GradientCenterDropDownControl();
			this._settingsControl.gceMain.Init();

			this.Control = this._editorDockingTab;
			this._editorDockingTab.SetCustomControl(this._settingsControl, 0, "Value");

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(GardeRel.Strings), this, typeof(ThemeTreeDropDownForm));

			this.ReferenceControl.ReferenceSelected += new EventHandler(this.referenceControl_ReferenceSelected);

			// Unlike the font drop-down, a value is committed only on OK, so dragging the centre
			// in the preview writes nothing until then.
			this._settingsControl.btnOk.Click += new EventHandler(this.btnOk_Click);
		}

		#endregion

		#region ** overrides

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (this.Visible)
			{
				// Resets the preview's colours and blend on every showing, so settings from an
				// earlier use do not carry over.
				this._settingsControl.gceMain.InterpolationColors = null;
				this._settingsControl.gceMain.Blend = null;
				this._settingsControl.gceMain.CenterColor = Color.White;
				this._settingsControl.gceMain.SurroundColor = Color.Black;

				// Loading the point and choosing the tab happen between BeginUpdate and EndUpdate.
				this.BeginUpdate();
				Point value;
				try
				{
					// No stored value gives null and falls back to (50,50); a stored value that is
					// not a Point makes the owner's cast throw, which also falls back to (50,50).
					value = this.OwnerControl.Value ?? new Point(50, 50);
				}
				catch
				{
					value = new Point(50, 50);
				}
				this.Value = value;

				// The reference tab is chosen only when references are allowed and the stored
				// value is a non-null reference; otherwise the value tab opens.
				if (this.AllowReference && this.OwnerControl.ThemeValueInfo.ValueType == ThemeValueType.Ref && this.OwnerControl.ThemeValueInfo.Ref != null)
				{
					this._editorDockingTab.SelectedTab = this._editorDockingTab.ReferenceTab;
					this.ReferenceControl.Focus();
				}
				else
				{
					this._editorDockingTab.SelectedTab = this._editorDockingTab.ValueTab;
					this._settingsControl.Focus();
				}
				this.EndUpdate();
			}
		}

		#endregion

		#region ** properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point Value
		{
			get
			{
				// Reads and writes the hosted preview directly; the form keeps no copy of the
				// point.
				return this._settingsControl.gceMain.GradientCenter;
			}
			set
			{
				this._settingsControl.gceMain.GradientCenter = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GardeRel.Controls.ThemeTree.Editors.GradientCenterEditor OwnerControl
		{
			get { return ((GradientCenterEditor)(base.OwnerControl)); }
		}

		#endregion

		#region ** handlers

		private void referenceControl_ReferenceSelected(object sender, EventArgs e)
		{
			this.OwnerControl.SetRef(this.ReferenceControl.Reference);
			this.CloseDropDown(true);
		}
		
		private void btnOk_Click(object sender, EventArgs e)
		{
			this.OwnerControl.SetValue(this.Value);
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			// 
			// GradientCenterDropDownForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(300, 380);
			this.Name = "GradientCenterDropDownForm";
			this.Text = "EnumDropDownForm";
			this.ResumeLayout(false);
		}

		#endregion

		#endregion
	}

	public class GradientCenterEditor : ThemeTreeEditor
	{
		#region ** ctor

		public GradientCenterEditor()
		{
			this.ButtonsSettings.DropDownButton.Visible = true;

			// Only digits and the comma are allowed, matching the "X,Y" text parsed below with no
			// signs.
			this.m_AllowedChars = ",0123456789";
		}

		#endregion

		#region ** overrides

		protected override C1.Framework.IDropDownForm CreateDropDownForm()
		{
			return new GradientCenterDropDownForm(this);
		}

		protected override bool TextToValue(ref TextToValueArgs e)
		{
			// Empty text becomes an empty value only when CanBeEmpty is set; otherwise it is
			// rejected.
			if (string.IsNullOrEmpty(e.Text))
			{
				if (this.CanBeEmpty)
				{
					e.EmptyValue = true;
					return true;
				}
				else
				{
					return false;
				}
			}

			Point p;
			if (!C1.Win.Themes.Utils.Utils.TryPointFromString(e.Text, out p))
				return false;
			// Both coordinates must fall within 0..100 inclusive: "50,100" is accepted and
			// "50,101" is rejected.
			if (p.X < 0 || p.X > 100 || p.Y < 0 || p.Y > 100)
				return false;

			e.Value = p;
			return true;
		}

		protected override void ValueToText(ref ValueToTextArgs e)
		{
			e.Text = C1.Win.Themes.Utils.Utils.PointToString((Point)e.Value);
		}
		#endregion

		#region ** properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point? Value
		{
			get
			{
				if (this.ThemeValueInfo == null || !this.ThemeValueInfo.HasValue)
					return null;
				// Null means nothing is stored, which the drop-down maps to (50,50).
				return (Point)this.ThemeValueInfo.Value;
			}
		}

		#endregion
	}
}
