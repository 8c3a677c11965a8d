using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GardeRel.Utils;
using C1.Win.Localization;

namespace GardeRel.Controls.BackgroundEditor
{
	[ToolboxItem(true), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]	public class ThemeSolidBackgroundEditor : ThemeBackgroundEditorBase
	{
		private System.ComponentModel.IContainer components = null;
		private GardeRel.Controls.ThemeTree.Editors.ColorEditor ceSolidColor;
        private C1.Win.GaldaZo.C1Label c1Label1;

		public ThemeSolidBackgroundEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Загружаем строки
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeSolidBackgroundEditor));
		}

		public override void Init(GardeRel.Classes.ThemeHandler themeHandler, C1.Win.C1Themes.ThemeSectionPropBag themeSection, C1.Win.C1Themes.BackgroundFlags backgroundFlags, C1.Win.C1Themes.ThemeBackgroundType allowedTypes, C1.Win.C1Themes.ThemeBackground themeBackground)
		{
			base.Init (themeHandler, themeSection, backgroundFlags, allowedTypes, themeBackground);

			C1.Win.C1Themes.ThemeSolidBackground solidBackground = (C1.Win.C1Themes.ThemeSolidBackground)themeBackground;

			// Transparency is allowed where the background allows it (it read "allowed when NoTransparent is set").
			ceSolidColor.AllowTransparent = (BackgroundFlags & C1.Win.C1Themes.BackgroundFlags.AllowTransparent) != 0;
			ceSolidColor.Link = new GardeRel.Controls.ThemeTree.Editors.SimpleLink(ThemeHandler, ThemeSection, C1.Win.C1Themes.ValueConverter.Color, GardeRel.Classes.ThemeValueInfo.NoValue);
			ceSolidColor.ThemeValue = solidBackground.Color;
		}

		public override bool IsValid()
		{
			if (!ceSolidColor.Value.HasValue)
			{
				ActiveControl = ceSolidColor;

				GardeRel.Utils.Utils.MError(this, Strings.BackgroundEditor.Solid.ColorNotSpecified);

				return false;
			}

			return true;
		}

		public override C1.Win.C1Themes.ThemeBackground GetBackground()
		{
			C1.Win.C1Themes.ThemeColorValue backgroundColor = ceSolidColor.ThemeValue;

			return backgroundColor == null ? null : new C1.Win.C1Themes.ThemeSolidBackground(backgroundColor);
		}

		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GardeRel.Controls.ThemeTree.Editors.ColorEditor SolidColor
		{
			get
			{
				return ceSolidColor;
			}
		}

		private void ceSolidColor_ThemeValueChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			OnChanged ();
		}

		#region Designer generated code for C1 controls

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.ceSolidColor = new GardeRel.Controls.ThemeTree.Editors.ColorEditor();
            this.c1Label1 = new C1.Win.GaldaZo.C1Label();
            ((System.ComponentModel.ISupportInitialize)(this.ceSolidColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
            this.SuspendLayout();
            // 
            // ceSolidColor
            // 
            this.ceSolidColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ceSolidColor.ImagePadding = new System.Windows.Forms.Padding(0);
            this.ceSolidColor.Location = new System.Drawing.Point(43, 3);
            this.ceSolidColor.Name = "ceSolidColor";
            this.ceSolidColor.Size = new System.Drawing.Size(194, 18);
            this.ceSolidColor.TabIndex = 0;
            this.ceSolidColor.Tag = null;
            this.ceSolidColor.ThemeValueChanged += new System.EventHandler(this.ceSolidColor_ThemeValueChanged);
            // 
            // c1Label1
            // 
            this.c1Label1.AutoSize = true;
            this.c1Label1.BackColor = System.Drawing.Color.Transparent;
            this.c1Label1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.c1Label1.ForeColor = System.Drawing.Color.Black;
            this.c1Label1.Location = new System.Drawing.Point(3, 4);
            this.c1Label1.Name = "c1Label1";
            this.c1Label1.Size = new System.Drawing.Size(40, 14);
            this.c1Label1.TabIndex = 1;
            this.c1Label1.Tag = null;
            this.c1Label1.Text = "Color:";
            this.c1Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.c1Label1.TextDetached = true;
            this.c1Label1.UseCompatibleTextRendering = true;
            // 
            // ThemeSolidBackgroundEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.c1Label1);
            this.Controls.Add(this.ceSolidColor);
            this.Name = "ThemeSolidBackgroundEditor";
            this.Size = new System.Drawing.Size(300, 273);
            ((System.ComponentModel.ISupportInitialize)(this.ceSolidColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
