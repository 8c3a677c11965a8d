/*
 * Edits a solid-color theme background through a single color editor with a label. Init loads the
 * color of the given background and configures the editor. Edits raise OnChanged unless updates
 * are locked. IsValid rejects a missing color, and GetBackground builds a new solid background
 * from the chosen theme color.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Win.Themes;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree.Editors;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.BackgroundEditor
{
   [ToolboxItem(true)]
   [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
   [DoNotObfuscateType]
   public class ThemeSolidBackgroundEditor : ThemeBackgroundEditorBase
   {
      private System.ComponentModel.IContainer components;
      private ColorEditor ceSolidColor;
      private C1.Win.Input.C1Label c1Label1;

      public ThemeSolidBackgroundEditor()
         : base()
      {
         InitializeComponent();

         // Localizes the control texts, which InitializeComponent must have created first.
         C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeSolidBackgroundEditor));

         ceSolidColor.ButtonsSettings.CustomButton.Visible = false;
      }

      public override void Init(ThemeHandler themeHandler, ThemeSectionPropBag themeSection, BackgroundFlags backgroundFlags, ThemeBackgroundType allowedTypes, ThemeBackground themeBackground)
      {
         base.Init(themeHandler, themeSection, backgroundFlags, allowedTypes, themeBackground);
         // The cast throws InvalidCastException unless the given background is a
         // ThemeSolidBackground.
         ThemeSolidBackground background = (ThemeSolidBackground)themeBackground;
         // Transparency is offered only when BackgroundFlags, read after base.Init, contains
         // AllowTransparency.
         ceSolidColor.AllowTransparent = (BackgroundFlags & BackgroundFlags.AllowTransparency) != 0;
         ceSolidColor.Link = new SimpleLink(ThemeHandler, ThemeSection, ValueConverter.Color, ThemeValueInfo.NoValue);
         ceSolidColor.ThemeValue = background.Color;
      }

      public override bool IsValid()
      {
         // When no color is chosen, the color editor gets focus and an error message is shown
         // before false is returned.
         if (!ceSolidColor.Value.HasValue)
         {
            this.ActiveControl = ceSolidColor;
            Utils.Utils.MError(this, Strings.BackgroundEditor.Solid.ColorNotSpecified);
            return false;
         }
         return true;
      }

      public override ThemeBackground GetBackground()
      {
         ThemeColorValue color = ceSolidColor.ThemeValue;
         // Null when no theme color has been chosen.
         if (color == null)
            return null;
         ThemeSolidBackground background = new ThemeSolidBackground(color);
         return background;
      }

      /// <summary>
      /// Hidden from the property grid and from designer code generation, while still giving code
      /// direct access to the color editor.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public ColorEditor SolidColor
      {
         get { return ceSolidColor; }
      }

      private void ceSolidColor_ThemeValueChanged(object sender,EventArgs e)
      {
         // No change notification is raised while updates are locked.
         if (UpdateLocked)
            return;
         OnChanged();
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
            components.Dispose();
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.ceSolidColor = new ColorEditor();
         this.c1Label1 = new C1.Win.Input.C1Label();
         this.SuspendLayout();

         this.ceSolidColor.Location = new Point(50, 4);
         this.ceSolidColor.Name = "ceSolidColor";
         this.ceSolidColor.Size = new Size(247, 25);
         this.ceSolidColor.TabIndex = 0;
         this.ceSolidColor.Tag = null;
         this.ceSolidColor.ThemeValueChanged += new EventHandler(this.ceSolidColor_ThemeValueChanged);
         this.ceSolidColor.ButtonsSettings.ModalButton.Visible = false;
         this.ceSolidColor.ButtonsSettings.CustomButton.Visible = false;

         this.c1Label1.AutoSize = true;
         this.c1Label1.ForeColor = Color.Black;
         this.c1Label1.Location = new Point(3, 4);
         this.c1Label1.Name = "c1Label1";
         this.c1Label1.Size = new Size(40, 25);
         this.c1Label1.TabIndex = 1;
         this.c1Label1.Tag = null;
         this.c1Label1.Text = "Color:";
         this.c1Label1.TextAlign = ContentAlignment.MiddleLeft;

         this.AutoScaleDimensions = new SizeF(96F, 96F);
         this.AutoScaleMode = AutoScaleMode.Dpi;
         this.Controls.Add(this.c1Label1);
         this.Controls.Add(this.ceSolidColor);
         this.Name = "ThemeSolidBackgroundEditor";
         this.Size = new Size(300, 273);
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
