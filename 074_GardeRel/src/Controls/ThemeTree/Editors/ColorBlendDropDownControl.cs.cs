/*
 * User control for the color-blend drop-down: a ThemeColorBlendEditor sits above None and OK
 * buttons inside a single panel the size of the control. The editor and buttons are internal so
 * that ColorBlendDropDownForm can initialize, load and read the color blend and handle both
 * clicks. This control wires no events of its own.
 */
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GardeRel.Controls.BackgroundEditor;
using C1.Win.Input.Base;
using C1.Win.Input;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.ThemeTree.Editors
{
    /// <summary>
    /// Drop down for ColorBlendEditor
    /// </summary>
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class ColorBlendDropDownControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        internal C1.Win.Input.C1Button btnOk;
        internal ThemeColorBlendEditor cbeMain;
        internal C1.Win.Input.C1Button btnNone;
        private Panel panel1;


        public ColorBlendDropDownControl()
        {
            InitializeComponent();
            // Localized after the buttons exist, using ColorBlendDropDownForm as the type
            // argument.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ColorBlendDropDownForm));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panel1 = new Panel();
            btnOk = new C1Button();
            btnNone = new C1Button();
            cbeMain = new ThemeColorBlendEditor();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)btnOk).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnNone).BeginInit();
            SuspendLayout();
            
            btnOk.Location = new Point(210, 334);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(80, 30);
            btnOk.TabIndex = 2;
            btnOk.Text = "OK";
            
            btnNone.Location = new Point(129, 334);
            btnNone.Name = "btnNone";
            btnNone.Size = new Size(80, 30);
            btnNone.TabIndex = 1;
            btnNone.Text = "None";
            
            cbeMain.BackColor = Color.AliceBlue;
            cbeMain.Location = new Point(3, 3);
            cbeMain.Name = "cbeMain";
            cbeMain.Size = new Size(287, 92);
            cbeMain.TabIndex = 0;
            cbeMain.VisualStyle = VisualStyle.Office2007Blue;
            
            panel1.Controls.Add(btnOk);
            panel1.Controls.Add(btnNone);
            panel1.Controls.Add(cbeMain);
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(300, 380);
            panel1.TabIndex = 0;
            
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(panel1);
            Name = "ColorBlendDropDownControl";
            Size = new Size(300, 380);
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)btnOk).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnNone).EndInit();
            ResumeLayout(false);

        }
    }
}
