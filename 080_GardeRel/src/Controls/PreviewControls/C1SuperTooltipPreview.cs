/*
 * A theme preview panel shows a C1SuperLabel inside a panel, with a C1SuperErrorProvider and a
 * C1SuperTooltip attached to it. The constructor builds the controls and then localizes them.
 * GetPreviewArea maps the child control under a point to a named preview area, or to none.
 * ApplyTheme lets the base class apply the theme first, then passes the same Theme to the label,
 * the tooltip and the error provider.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Win.C1Themes;
using C1.Win.C1SuperTooltip;
using GardeRel.Classes;

namespace GardeRel.Controls.PreviewControls
{
	/// <summary>
	/// Summary description for C1SuperToolTipPreview.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class C1SuperTooltipPreview : ThemePreviewBase
	{
		private System.ComponentModel.IContainer components;
		private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel1;
		private C1.Win.C1SuperTooltip.C1SuperErrorProvider c1SuperErrorProvider1;
		private C1.Win.C1SuperTooltip.C1SuperTooltip c1SuperTooltip1;
		private System.Windows.Forms.Panel panel1;

		/// <summary>
		/// InitializeComponent must run first, because localization works on controls that already
		/// exist.
		/// </summary>
		public C1SuperTooltipPreview()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// initialize strings
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1SuperTooltipPreview));
		}

	
		protected override PreviewArea GetPreviewArea(Control childControl, int x, int y)
		{
			// The error icon window is matched by its runtime type name, so the test is exact and
			// case-sensitive.
			if (childControl.GetType().Name == "ErrorWindow")
			{
				return new PreviewArea(childControl, "C1SuperTooltip\\C1SuperErrorProvider", "C1SuperErrorProvider");
			}
			else if (childControl is C1SuperLabel)
			{
				return new PreviewArea(childControl, "C1SuperTooltip\\C1SuperLabel", "C1SuperLabel");
			}
			
			// Any other child, such as panel1 or the preview background, gives PreviewArea.Empty,
			// so no area is reported for it.
			return PreviewArea.Empty;
		}

		public static string Caption
		{
			get
			{
				return Strings.C1SuperTooltipPreview.Caption;
			}
		}

		public static string Tooltip
		{
			get
			{
				return Strings.C1SuperTooltipPreview.Tooltip;
			}
		}

		public override void ApplyTheme()
		{
			base.ApplyTheme ();
			this.c1SuperLabel1.ThemeChanged(Theme);
			// InitializeComponent sets the error provider's ToolTip to this same c1SuperTooltip1.
			this.c1SuperTooltip1.ThemeChanged(Theme);
			this.c1SuperErrorProvider1.ThemeChanged(Theme);
		}

		protected override void OnActivated()
		{
			base.OnActivated();
		}

		protected override void OnActiveChanged()
		{
			base.OnActiveChanged();
		}

		private void rmiHelp_Click(object sender, System.EventArgs e)
		{
		}

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The error provider and the tooltip were created with this.components, so disposing
			// the container releases them.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1SuperTooltipPreview));
			this.c1SuperLabel1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
			this.c1SuperErrorProvider1 = new C1.Win.C1SuperTooltip.C1SuperErrorProvider(this.components);
			this.c1SuperTooltip1 = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.c1SuperErrorProvider1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// c1SuperLabel1
			// 
			this.c1SuperLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.c1SuperErrorProvider1.SetError(this.c1SuperLabel1, resources.GetString("c1SuperLabel1.Error"));
			this.c1SuperErrorProvider1.SetIconPadding(this.c1SuperLabel1, 10);
			this.c1SuperLabel1.Location = new System.Drawing.Point(3, 3);
			this.c1SuperLabel1.Name = "c1SuperLabel1";
			this.c1SuperLabel1.Size = new System.Drawing.Size(303, 255);
			this.c1SuperLabel1.TabIndex = 4;
			this.c1SuperLabel1.Text = resources.GetString("c1SuperLabel1.Text");
			this.c1SuperTooltip1.SetToolTip(this.c1SuperLabel1, resources.GetString("c1SuperLabel1.ToolTip"));
			this.c1SuperLabel1.UseMnemonic = true;
			// 
			// c1SuperErrorProvider1
			// 
			this.c1SuperErrorProvider1.ContainerControl = this;
			this.c1SuperErrorProvider1.ToolTip = this.c1SuperTooltip1;
			// 
			// c1SuperTooltip1
			// 
			this.c1SuperTooltip1.Font = new System.Drawing.Font("Tahoma", 8F);
			this.c1SuperTooltip1.ShowAlways = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.c1SuperLabel1);
			this.c1SuperErrorProvider1.SetIconAlignment(this.panel1, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.c1SuperErrorProvider1.SetIconPadding(this.panel1, 10);
			this.panel1.Location = new System.Drawing.Point(15, 19);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(344, 261);
			this.panel1.TabIndex = 6;
			// 
			// C1SuperTooltipPreview
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Controls.Add(this.panel1);
			this.Name = "C1SuperTooltipPreview";
			this.Size = new System.Drawing.Size(863, 570);
			((System.ComponentModel.ISupportInitialize)(this.c1SuperErrorProvider1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
