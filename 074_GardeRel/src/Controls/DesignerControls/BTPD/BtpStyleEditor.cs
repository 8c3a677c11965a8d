/*
 * Shows and edits one style entry of a theme, namely its font, background, fore color and border
 * color, each through its own linked sub-editor, with a caption and a small live preview. Init
 * must run first: after the base call, each sub-editor gets a direct link to the matching property
 * of the style bag. UpdateControl refreshes the caption and preview, and UpdateValueFromLink has
 * all four sub-editors reload from their links. Any sub-editor change, or a reference edit the
 * dialog reports as made, invalidates the preview, which repaints from the sub-editors' current
 * values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Win.SuperTooltip;
using C1.Win.Themes;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree.Editors;
using GardeRel.Dialogs;
using GardeRel.Utils;

namespace GardeRel.Controls.DesignerControls.BTPD
{
    ///-----------------------------------------------------------------------
    /// <summary>
    ///   Control BtpStyleEditor for editing StylePropBag.
    /// <para>
    ///   Editing options (using editors): FontEditor, BackgroundEditor, ColorEditor.
    /// </para>
    ///
    /// <seealso cref="BaseThemePropertiesEditor" />
    /// <seealso cref="BtpEditorBase" />
    /// <seealso cref="StylePropBag" />
    /// </summary>
    ///-----------------------------------------------------------------------
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class BtpStyleEditor : BtpEditorBase
    {
        #region Private properties --------------------------------------------------------------------
          #region Controls -----------------------------------------------------------------------------
          private System.ComponentModel.IContainer components;
          [EndUserLocalizeOptions(true)]
          private C1.Win.SuperTooltip.C1SuperLabel lblCaption;
            private System.Windows.Forms.Label c1Label2;
            private FontEditor feFont;
            private GardeRel.Controls.ThemeTree.Editors.BackgroundEditor beBackground;
            private ColorEditor ceForeColor;
            private ColorEditor ceBorderColor;
            private C1.Win.Input.C1Button btnReference;
            private System.Windows.Forms.Label c1Label3;
            private System.Windows.Forms.Label c1Label4;
            private System.Windows.Forms.Label c1Label5;
        private Panel pnlPreview;
        #endregion Controls --------------------------------------------------------------------------

        #endregion Private properties -----------------------------------------------------------------

        #region Constructor ---------------------------------------------------------------------------
        public BtpStyleEditor()
        {
            InitializeComponent();
            // Replaces the texts set while building the controls with localized resource strings.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(GardeRel.Properties.Strings), this, typeof(BtpStyleEditor));
        }
        #endregion Constructor ------------------------------------------------------------------------

        #region Private methods -----------------------------------------------------------------------

        /// <summary>
        /// Rebuilds the header text from the style's display name, fitted to the label's current
        /// width; with no bag or no handler an empty name is used. It runs on UpdateControl and on
        /// every label resize, since the result depends on the width.
        /// </summary>
        private void UpdateLabel()
        {
            if (StylePropBag == null || ThemeHandler == null)
            {
                lblCaption.Text = GetHeaderLabelCaption(string.Empty, lblCaption.Width);
                return;
            }
            lblCaption.Text = GetHeaderLabelCaption(GardeRel.Utils.Utils.GetItemDisplayName(StylePropBag), lblCaption.Width);
        }


        #endregion Private methods --------------------------------------------------------------------

        #region Public methods ------------------------------------------------------------------------

        /// <summary>
        /// Initializes editor.
        /// </summary>
        /// <param name="owner">Request owner.</param>
        /// <param name="themeItem">StylePropBag to perform editing</param>
        public override void Init(BaseThemePropertiesEditor owner, ThemeItem themeItem)
        {
            // The base call comes first; every access below goes through StylePropBag, a plain
            // cast of ThemeItem, so an item of another type throws InvalidCastException and a null
            // item throws on the first property read.
            base.Init(owner, themeItem);

            feFont.Link = new ThemePropDirectLink(ThemeHandler, StylePropBag.Font);
            beBackground.Link = new ThemePropDirectLink(ThemeHandler, StylePropBag.Background);
            ceForeColor.Link = new ThemePropDirectLink(ThemeHandler, StylePropBag.ForeColor);
            ceBorderColor.Link = new ThemePropDirectLink(ThemeHandler, StylePropBag.BorderColor);
        }

        /// <summary>
        /// Populates controls from StylePropBag.
        /// </summary>
        public override void UpdateControl()
        {
            base.UpdateControl();

            // The caption and preview are refreshed after the base update.
            UpdateLabel();
            pnlPreview.Invalidate();
        }

        /// <summary>
        /// Populates from ThemeHandler cache bypassing the ThemeHandler's BeginUpdateContent() and EndUpdateContent() calls.
        /// </summary>
        public override void UpdateValueFromLink()
        {
            // Each of the four sub-editors reloads its value from its own link, one after another.
            base.UpdateValueFromLink();

            feFont.UpdateValueFromLink();
            beBackground.UpdateValueFromLink();
            ceForeColor.UpdateValueFromLink();
            ceBorderColor.UpdateValueFromLink();
        }
        #endregion Public methods ---------------------------------------------------------------------

        #region Public properties ---------------------------------------------------------------------

        /// <summary>
        /// Returns StylePropBag from ThemeItem property (the "to be editted" object).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StylePropBag StylePropBag
        {
            // Cast without a type check: a null ThemeItem gives null, any other non-style item
            // throws.
            get { return (StylePropBag)(ThemeItem); }
        }
        #endregion Public properties ------------------------------------------------------------------

        #region Event handlers ------------------------------------------------------------------------

        #region Controls --------------------------------------------------------------------------

        /// <summary>
        /// The caption text is fitted to the width, so it is rebuilt on each resize.
        /// </summary>
        private void lblCaption_Resize(object sender, EventArgs e)
        {
            UpdateLabel();
        }
        #endregion Controls ---------------------------------------------------------------------------

        #endregion Event handlers ---------------------------------------------------------------------

        private void btnReference_Click(object sender, EventArgs e)
        {
            // The preview is redrawn only when the dialog reports that the reference was changed.
            if (EditReferenceDialog.DoEditReference(StylePropBag, ThemeHandler))
            {
                pnlPreview.Invalidate();
            }
        }

        private void pnlPreview_Paint(object sender, PaintEventArgs e)
        {
            // Paints from the sub-editors' current values, not from the bag, so it reflects edits
            // at once.
            if (StylePropBag == null) return;

            var borderColor = ceBorderColor.Value;
            var foreColor = ceForeColor.Value;
            var background = beBackground.Value;
            var font = feFont.Value;

            var r = pnlPreview.ClientRectangle;

            // A border is drawn only when it is set, not empty and not Color.Transparent; the area
            // then shrinks one pixel per side. With a 104 by 24 client area the frame spans 0..103
            // by 0..23 and the rest is drawn inside 1,1 with size 102 by 22.
            if (borderColor != null && !borderColor.Value.IsEmpty && borderColor.Value != Color.Transparent)
            {
                using (var pen = new Pen(borderColor.Value))
                {
                    e.Graphics.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
                }
                r.Inflate(-1, -1);
            }

            // The background is drawn in every case, and the call's result is not checked.
            Utils.Utils.DrawBackground(e.Graphics, background, r);
            if (font != null && foreColor != null)
            {
                // Text needs a font, a visible fore color and a handler; it is the style's display
                // name, centered on one line, cut with an ellipsis when too long, with an
                // ampersand shown as is.
                if (!foreColor.Value.IsEmpty && foreColor.Value != Color.Transparent && ThemeHandler != null)
                {
                    // The theme font is turned into a Font object for this paint only and disposed
                    // right after.
                    using (Font displayFont = font.Value.ToFont())
                    {
                        TextRenderer.DrawText(e.Graphics, Utils.Utils.GetItemDisplayName(StylePropBag),
                            displayFont, r, foreColor.Value,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter        // centering
                            | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);                // not wrapping
                    }
                }
            }
        }

        /// <summary>
        /// Shared ThemeValueChanged handler for all four sub-editors, not only the font editor.
        /// </summary>
        private void feFont_ThemeValueChanged(object sender, EventArgs e)
        {
            pnlPreview.Invalidate();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the labels and the four sub-editors in two columns, with the preview in the
        /// top-right corner; the caption resize and each sub-editor's change are wired to the
        /// handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BtpStyleEditor));
            this.lblCaption = new C1.Win.SuperTooltip.C1SuperLabel();
            this.c1Label2 = new System.Windows.Forms.Label();
            this.feFont = new GardeRel.Controls.ThemeTree.Editors.FontEditor();
            this.beBackground = new GardeRel.Controls.ThemeTree.Editors.BackgroundEditor();
            this.ceForeColor = new GardeRel.Controls.ThemeTree.Editors.ColorEditor();
            this.ceBorderColor = new GardeRel.Controls.ThemeTree.Editors.ColorEditor();
            this.btnReference = new C1.Win.Input.C1Button();
            this.c1Label3 = new System.Windows.Forms.Label();
            this.c1Label4 = new System.Windows.Forms.Label();
            this.c1Label5 = new System.Windows.Forms.Label();
            this.pnlPreview = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCaption.Images.Add(new C1.Win.SuperTooltip.ImageEntry("CaptionImage.png", ((System.Drawing.Image)(resources.GetObject("lblCaption.Images")))));
            this.lblCaption.Location = new System.Drawing.Point(3, 3);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(114, 27);
            this.lblCaption.TabIndex = 9;
            this.lblCaption.Text = "<table width=\"200px\">\r\n<tr>\r\n<td width=\"22px\"><img src=\'res://CaptionImage.png\'>" +
    "</td><td>Header<hr></td>\r\n</tr>\r\n</table>";
            this.lblCaption.UseMnemonic = false;
            this.lblCaption.Resize += new System.EventHandler(this.lblCaption_Resize);
            // 
            // c1Label2
            // 
            this.c1Label2.Location = new System.Drawing.Point(3, 36);
            this.c1Label2.Name = "c1Label2";
            this.c1Label2.Size = new System.Drawing.Size(83, 20);
            this.c1Label2.TabIndex = 10;
            this.c1Label2.Text = "Font:";
            this.c1Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // feFont
            // 
            this.feFont.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.feFont.Location = new System.Drawing.Point(92, 36);
            this.feFont.Name = "feFont";
            this.feFont.Size = new System.Drawing.Size(135, 18);
            this.feFont.TabIndex = 11;
            this.feFont.Tag = null;
            this.feFont.ThemeValueChanged += new System.EventHandler(this.feFont_ThemeValueChanged);
            // 
            // beBackground
            // 
            this.beBackground.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.beBackground.Location = new System.Drawing.Point(92, 62);
            this.beBackground.Name = "beBackground";
            this.beBackground.Size = new System.Drawing.Size(135, 18);
            this.beBackground.TabIndex = 12;
            this.beBackground.Tag = null;
            this.beBackground.ThemeValueChanged += new System.EventHandler(this.feFont_ThemeValueChanged);
            // 
            // ceForeColor
            // 
            this.ceForeColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ceForeColor.Location = new System.Drawing.Point(92, 88);
            this.ceForeColor.Name = "ceForeColor";
            this.ceForeColor.Size = new System.Drawing.Size(135, 18);
            this.ceForeColor.TabIndex = 13;
            this.ceForeColor.Tag = null;
            this.ceForeColor.ThemeValueChanged += new System.EventHandler(this.feFont_ThemeValueChanged);
            // 
            // ceBorderColor
            // 
            this.ceBorderColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ceBorderColor.Location = new System.Drawing.Point(92, 114);
            this.ceBorderColor.Name = "ceBorderColor";
            this.ceBorderColor.Size = new System.Drawing.Size(135, 18);
            this.ceBorderColor.TabIndex = 14;
            this.ceBorderColor.Tag = null;
            this.ceBorderColor.ThemeValueChanged += new System.EventHandler(this.feFont_ThemeValueChanged);
            // 
            // btnReference
            // 
            this.btnReference.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReference.Location = new System.Drawing.Point(152, 140);
            this.btnReference.Name = "btnReference";
            this.btnReference.Size = new System.Drawing.Size(75, 23);
            this.btnReference.TabIndex = 16;
            this.btnReference.Text = "Reference...";
            this.btnReference.Click += new System.EventHandler(this.btnReference_Click);
            // 
            // c1Label3
            // 
            this.c1Label3.Location = new System.Drawing.Point(3, 62);
            this.c1Label3.Name = "c1Label3";
            this.c1Label3.Size = new System.Drawing.Size(83, 20);
            this.c1Label3.TabIndex = 17;
            this.c1Label3.Text = "Background:";
            this.c1Label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // c1Label4
            // 
            this.c1Label4.Location = new System.Drawing.Point(3, 88);
            this.c1Label4.Name = "c1Label4";
            this.c1Label4.Size = new System.Drawing.Size(83, 20);
            this.c1Label4.TabIndex = 18;
            this.c1Label4.Text = "Fore color:";
            this.c1Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // c1Label5
            // 
            this.c1Label5.Location = new System.Drawing.Point(3, 114);
            this.c1Label5.Name = "c1Label5";
            this.c1Label5.Size = new System.Drawing.Size(83, 20);
            this.c1Label5.TabIndex = 19;
            this.c1Label5.Text = "Border color:";
            this.c1Label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlPreview
            // 
            this.pnlPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPreview.Location = new System.Drawing.Point(123, 6);
            this.pnlPreview.Name = "pnlPreview";
            this.pnlPreview.Size = new System.Drawing.Size(104, 24);
            this.pnlPreview.TabIndex = 20;
            this.pnlPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPreview_Paint);
            // 
            // BtpStyleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlPreview);
            this.Controls.Add(this.c1Label5);
            this.Controls.Add(this.c1Label4);
            this.Controls.Add(this.c1Label3);
            this.Controls.Add(this.btnReference);
            this.Controls.Add(this.ceBorderColor);
            this.Controls.Add(this.ceForeColor);
            this.Controls.Add(this.beBackground);
            this.Controls.Add(this.feFont);
            this.Controls.Add(this.c1Label2);
            this.Controls.Add(this.lblCaption);
            this.Name = "BtpStyleEditor";
            this.Size = new System.Drawing.Size(230, 166);
            this.ResumeLayout(false);
        }
    }
}
