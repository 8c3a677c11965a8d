/*
 * Edits a two-color gradient, using two color editors for the ends and a ThemeBlendEditor for the
 * blend. Init casts the given GradientColors to TwoColorGradient and loads both colors and the
 * blend. GetColors builds a new TwoColorGradient from the editors' theme values and
 * tbeBlend.GetBlend. A color edit updates the blend's start and end colors through
 * UpdateStartEndColors. Color and blend edits raise Changed through the inherited OnChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.Themes;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.BackgroundEditor
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [ToolboxItem(true)]
    public class TwoColorsEditor : GradientColorsEditor
    {
        private System.ComponentModel.IContainer components;

        private C1.Win.Input.C1Label lblColor1;
        private ThemeTree.Editors.ColorEditor ceColor1;
        private C1.Win.Input.C1Label lblColor2;
        private ThemeTree.Editors.ColorEditor ceColor2;
        private ThemeBlendEditor tbeBlend;

        public TwoColorsEditor()
        {
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(TwoColorsEditor));
        }

        /// <summary>
        /// Passes both colors to the blend editor. If either color is unset, black and white are
        /// used instead.
        /// </summary>
        private void UpdateStartEndColors()
        {
            var startColor = ceColor1.Value;
            var endColor = ceColor2.Value;
            if (startColor != null && endColor != null)
            {
                tbeBlend.StartColor = startColor.Value;
                tbeBlend.EndColor = endColor.Value;
            }
            else
            {
                tbeBlend.StartColor = Color.Black;
                tbeBlend.EndColor = Color.White;
            }
        }

        /// <summary>
        /// Calls the base Init before the code below reads ThemeHandler, ThemeSection and
        /// BackgroundFlags.
        /// </summary>
        public override void Init(ThemeGradientBackgroundEditor owner, GradientColors colors)
        {
            base.Init(owner, colors);

            // The explicit cast throws InvalidCastException for any other GradientColors type.
            var twoColorGradient = (TwoColorGradient)colors;

            // Transparent colors are allowed only when the AllowTransparent bit is set in
            // BackgroundFlags.
            ceColor1.AllowTransparent = ((BackgroundFlags & BackgroundFlags.AllowTransparent) != 0);
            ceColor1.Link = new ThemeTree.Editors.SimpleLink(ThemeHandler, ThemeSection, ValueConverter.Color, Classes.ThemeValueInfo.NoValue);
            ceColor1.ThemeValue = twoColorGradient.Color1;

            ceColor2.AllowTransparent = ((BackgroundFlags & BackgroundFlags.AllowTransparent) != 0);
            ceColor2.Link = new ThemeTree.Editors.SimpleLink(ThemeHandler, ThemeSection, ValueConverter.Color, Classes.ThemeValueInfo.NoValue);
            ceColor2.ThemeValue = twoColorGradient.Color2;

            // Runs after both colors are loaded, so the blend editor gets the loaded colors.
            UpdateStartEndColors();

            tbeBlend.Init(ThemeHandler, ThemeSection);
            ThemeBlend themeBlend;
            // A blend value that cannot be read as a ThemeBlend is loaded as ThemeBlend.Default.
            if (twoColorGradient.Blend.TryGetValue(out themeBlend))
            {
                tbeBlend.SetBlend(themeBlend);
            }
            else
            {
                tbeBlend.SetBlend(ThemeBlend.Default);
            }
        }

        /// <summary>
        /// Runs the base checks first, then requires both colors. The first missing color gets
        /// focus and an error message, and checking stops there.
        /// </summary>
        public override bool IsValid()
        {
            if (!base.IsValid())
            {
                return false;
            }

            if (ceColor1.Value == null)
            {
                ceColor1.Focus();
                Utils.Utils.MError(this, Strings.BackgroundEditor.ColorOfGradientNotSpecified);
                return false;
            }
            if (ceColor2.Value == null)
            {
                ceColor2.Focus();
                Utils.Utils.MError(this, Strings.BackgroundEditor.ColorOfGradientNotSpecified);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null if either color is unset, so callers use IsValid first to get a message.
        /// Otherwise the blend is wrapped in a ThemeBlendValue; an untouched linear ramp comes back
        /// as ThemeBlend.Default.
        /// </summary>
        public override GradientColors GetColors()
        {
            if (ceColor1.Value == null)
            {
                return null;
            }
            if (ceColor2.Value == null)
            {
                return null;
            }

            return new TwoColorGradient(
                ceColor1.ThemeValue,
                ceColor2.ThemeValue,
                new ThemeBlendValue(tbeBlend.GetBlend()));
        }

        #region Properties

        /// <summary>
        /// The getter reads only the first color editor. The setter updates both.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool AllowTransparent
        {
            get
            {
                return ceColor1.AllowTransparent;
            }
            set
            {
                ceColor1.AllowTransparent = value;
                ceColor2.AllowTransparent = value;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Forwards blend edits as Changed unless updates are locked.
        /// </summary>
        private void tbeBlend_Changed(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }

            OnChanged();
        }

        #endregion

        #region Control Event Handlers

        /// <summary>
        /// Both color editors are wired to this handler, so a change to either one updates the
        /// blend editor's colors and raises Changed.
        /// </summary>
        private void ceColor1_ThemeValueChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }

            UpdateStartEndColors();

            OnChanged();
        }

        #endregion

        #region Component Designer generated code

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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblColor1 = new C1.Win.Input.C1Label();
            this.ceColor1 = new ThemeTree.Editors.ColorEditor();
            this.lblColor2 = new C1.Win.Input.C1Label();
            this.ceColor2 = new ThemeTree.Editors.ColorEditor();
            this.tbeBlend = new ThemeBlendEditor();
            ((System.ComponentModel.ISupportInitialize)(this.lblColor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceColor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblColor2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceColor2)).BeginInit();
            this.SuspendLayout();
            // 
            // lblColor1
            // 
            this.lblColor1.Location = new System.Drawing.Point(3, 5);
            this.lblColor1.Name = "lblColor1";
            this.lblColor1.Size = new System.Drawing.Size(55, 25);
            this.lblColor1.Styles.Default.ForeColor = System.Drawing.Color.Black;
            this.lblColor1.TabIndex = 0;
            this.lblColor1.Text = "Color1:";
            this.lblColor1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ceColor1
            // 
            this.ceColor1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ceColor1.Location = new System.Drawing.Point(60, 3);
            this.ceColor1.Name = "ceColor1";
            this.ceColor1.Size = new System.Drawing.Size(237, 25);
            this.ceColor1.TabIndex = 1;
            this.ceColor1.ThemeValueChanged += new System.EventHandler(this.ceColor1_ThemeValueChanged);
            this.ceColor1.ButtonsSettings.ModalButton.Visible = false;
            this.ceColor1.ButtonsSettings.CustomButton.Visible = false;
            // 
            // lblColor2
            // 
            this.lblColor2.Location = new System.Drawing.Point(3, 40);
            this.lblColor2.Name = "lblColor2";
            this.lblColor2.Size = new System.Drawing.Size(55, 25);
            this.lblColor2.Styles.Default.ForeColor = System.Drawing.Color.Black;
            this.lblColor2.TabIndex = 2;
            this.lblColor2.Text = "Color2:";
            this.lblColor2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ceColor2
            // 
            this.ceColor2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ceColor2.Location = new System.Drawing.Point(60, 40);
            this.ceColor2.Name = "ceColor2";
            this.ceColor2.Size = new System.Drawing.Size(237, 25);
            this.ceColor2.TabIndex = 3;
            this.ceColor2.ThemeValueChanged += new System.EventHandler(this.ceColor1_ThemeValueChanged);
            this.ceColor2.ButtonsSettings.ModalButton.Visible = false;
            this.ceColor2.ButtonsSettings.CustomButton.Visible = false;
            // 
            // tbeBlend
            // 
            this.tbeBlend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.tbeBlend.BackColor = System.Drawing.Color.AliceBlue;
            this.tbeBlend.Location = new System.Drawing.Point(0, 70);
            this.tbeBlend.Name = "tbeBlend";
            this.tbeBlend.Size = new System.Drawing.Size(300, 115);
            this.tbeBlend.TabIndex = 4;
            this.tbeBlend.VisualStyle = GardeRel.VisualStyle.Office2007Blue;
            this.tbeBlend.Changed += new System.EventHandler(this.tbeBlend_Changed);
            // 
            // TwoColorsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblColor2);
            this.Controls.Add(this.lblColor1);
            this.Controls.Add(this.tbeBlend);
            this.Controls.Add(this.ceColor2);
            this.Controls.Add(this.ceColor1);
            this.Name = "TwoColorsEditor";
            this.Size = new System.Drawing.Size(300, 180);
            ((System.ComponentModel.ISupportInitialize)(this.lblColor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceColor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblColor2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceColor2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
