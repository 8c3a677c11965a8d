/*
 * Edits a font theme item through six child editors, one for each of its name, size, bold, italic,
 * underline and strikeout values. Init binds each child to the matching member of the item, read
 * as FontProp, through a direct link on the shared theme handler, and UpdateValueFromLink later
 * refreshes every child through those links. The header caption is rebuilt from the item's display
 * name when UpdateControl runs or the caption is resized. The reference button opens a dialog for
 * the same item and handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.Themes;
using C1.Win.SuperTooltip;
using GardeRel.Controls.ThemeTree;
using GardeRel.Controls.ThemeTree.Editors;
using GardeRel.Dialogs;
using GardeRel.Utils;
using C1.Win.Input;
using C1.Win.Localization;

namespace GardeRel.Controls.DesignerControls.BTPD
{
    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class BtpFontEditor : BtpEditorBase
    {
        private System.ComponentModel.IContainer components;
        private C1Button btnReference;
        private BoolEditor beStrikeout;
        private BoolEditor beUnderline;
        private BoolEditor beItalic;
        private BoolEditor beBold;
        private FontSizeEditor fseMain;
        private FontNameEditor fneMain;
        [EndUserLocalizeOptions(true)]
        private C1SuperLabel lblCaption;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;

        public BtpFontEditor()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(BtpFontEditor));
        }

        private void UpdateLabel()
        {
            // Before Init, or with no item, the header is still built from an empty name so the
            // caption keeps its layout instead of showing stale text.
            if (FontProp == null || ThemeHandler == null)
            {
                // The caption's current width is passed in, which is why a resize must rebuild the
                // text.
                lblCaption.Text = BtpEditorBase.GetHeaderLabelCaption(String.Empty, lblCaption.Width);
                return;
            }
            lblCaption.Text = BtpEditorBase.GetHeaderLabelCaption(Utils.Utils.GetItemDisplayName(FontProp), lblCaption.Width);
        }

        public override void Init(BaseThemePropertiesEditor owner, ThemeItem themeItem)
        {
            base.Init(owner, themeItem);

            // The FontProp getter casts the item, so a non-font item throws InvalidCastException
            // here, and a null item fails on the member access.
            fneMain.Link = new ThemePropDirectLink(ThemeHandler, FontProp.FontName);
            fseMain.Link = new ThemePropDirectLink(ThemeHandler, FontProp.Size);
            beBold.Link = new ThemePropDirectLink(ThemeHandler, FontProp.Bold);
            beItalic.Link = new ThemePropDirectLink(ThemeHandler, FontProp.Italic);
            beUnderline.Link = new ThemePropDirectLink(ThemeHandler, FontProp.Underline);
            beStrikeout.Link = new ThemePropDirectLink(ThemeHandler, FontProp.Strikeout);
        }

        public override void UpdateControl()
        {
            base.UpdateControl();
            UpdateLabel();
        }

        public override void UpdateValueFromLink()
        {
            // The base refresh runs first, then each child pulls its value through the link that
            // Init gave it.
            base.UpdateValueFromLink();
            fneMain.UpdateValueFromLink();
            fseMain.UpdateValueFromLink();
            beBold.UpdateValueFromLink();
            beItalic.UpdateValueFromLink();
            beUnderline.UpdateValueFromLink();
            beStrikeout.UpdateValueFromLink();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FontProp FontProp
        {
            // The explicit cast gives null for a null item, which UpdateLabel checks for, but it
            // throws for an item of any other type.
            get { return (FontProp)ThemeItem; }
        }

        private void lblCaption_Resize(object sender, EventArgs e)
        {
            // A new width changes what the header builder produces, so the caption text is
            // regenerated on every resize.
            UpdateLabel();
        }

        private void btnReference_Click(object sender, EventArgs e)
        {
            EditReferenceDialog.DoEditReference(FontProp, ThemeHandler);
        }

        protected override void Dispose(bool disposing)
        {
            // Contained components are released only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BtpFontEditor));
            this.btnReference = new C1Button();
            this.beStrikeout = new BoolEditor();
            this.beUnderline = new BoolEditor();
            this.beItalic = new BoolEditor();
            this.beBold = new BoolEditor();
            this.fseMain = new FontSizeEditor();
            this.fneMain = new FontNameEditor();
            this.lblCaption = new C1SuperLabel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.SuspendLayout();
            // 
            // btnReference
            // 
            this.btnReference.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnReference.Location = new Point(152, 163);
            this.btnReference.Name = "btnReference";
            this.btnReference.Size = new Size(75, 23);
            this.btnReference.TabIndex = 15;
            this.btnReference.Text = "Reference...";
            this.btnReference.Click += new EventHandler(this.btnReference_Click);
            // 
            // beStrikeout
            // 
            this.beStrikeout.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.beStrikeout.Location = new Point(111, 137);
            this.beStrikeout.Name = "beStrikeout";
            this.beStrikeout.Size = new Size(116, 18);
            this.beStrikeout.TabIndex = 14;
            this.beStrikeout.Tag = null;
            // 
            // beUnderline
            // 
            this.beUnderline.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.beUnderline.Location = new Point(111, 111);
            this.beUnderline.Name = "beUnderline";
            this.beUnderline.Size = new Size(116, 18);
            this.beUnderline.TabIndex = 13;
            this.beUnderline.Tag = null;
            // 
            // beItalic
            // 
            this.beItalic.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.beItalic.Location = new Point(111, 85);
            this.beItalic.Name = "beItalic";
            this.beItalic.Size = new Size(116, 18);
            this.beItalic.TabIndex = 12;
            this.beItalic.Tag = null;
            // 
            // beBold
            // 
            this.beBold.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.beBold.Location = new Point(111, 59);
            this.beBold.Name = "beBold";
            this.beBold.Size = new Size(116, 18);
            this.beBold.TabIndex = 11;
            this.beBold.Tag = null;
            // 
            // fseMain
            // 
            this.fseMain.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.fseMain.Location = new Point(154, 33);
            this.fseMain.Name = "fseMain";
            this.fseMain.Size = new Size(73, 18);
            this.fseMain.TabIndex = 10;
            this.fseMain.Tag = null;
            // 
            // fneMain
            // 
            this.fneMain.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.fneMain.Location = new Point(3, 33);
            this.fneMain.Name = "fneMain";
            this.fneMain.Size = new Size(145, 18);
            this.fneMain.TabIndex = 9;
            this.fneMain.Tag = null;
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblCaption.Images.Add(new ImageEntry("CaptionImage.png", (Image)resources.GetObject("lblCaption.Images")));
            this.lblCaption.Location = new Point(3, 3);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new Size(224, 27);
            this.lblCaption.TabIndex = 16;
            this.lblCaption.Text = "<table width=\"200px\">\r\n<tr>\r\n<td width=\"22px\"><img src='res://CaptionImage.png'></td><td>Header<hr></td>\r\n</tr>\r\n</table>";
            this.lblCaption.UseMnemonic = false;
            this.lblCaption.Resize += new EventHandler(this.lblCaption_Resize);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(45, 62);
            this.label1.Name = "label1";
            this.label1.Size = new Size(31, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Bold:";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(45, 88);
            this.label2.Name = "label2";
            this.label2.Size = new Size(32, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Italic:";
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(45, 114);
            this.label3.Name = "label3";
            this.label3.Size = new Size(55, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "Underline:";
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(45, 140);
            this.label4.Name = "label4";
            this.label4.Size = new Size(52, 13);
            this.label4.TabIndex = 20;
            this.label4.Text = "Strikeout:";
            // 
            // BtpFontEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.btnReference);
            this.Controls.Add(this.beStrikeout);
            this.Controls.Add(this.beUnderline);
            this.Controls.Add(this.beItalic);
            this.Controls.Add(this.beBold);
            this.Controls.Add(this.fseMain);
            this.Controls.Add(this.fneMain);
            this.Name = "BtpFontEditor";
            this.Size = new Size(230, 189);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
