/*
 * Drop-down panel for editing one line style: a sample button on top, then color, pattern and
 * width pickers. The three public line properties pass straight through to the picker buttons, so
 * the form keeps no copy of its own. A picker click invalidates the sample, and its Paint handler
 * redraws the line from the current values. Clicking the sample closes the form. The owner
 * constructor localizes the controls, shortens the form by one font height and places it next to
 * its owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.FlexReport.FlexObjectDesigners.Common;
using ChartLp = C1.Win.FlexReport.Chart.ChartLinePattern;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal partial class LineEditorForm : PanelForm
	{
        /// <summary>
        /// Color used for the sample when LineColor is Transparent.
        /// </summary>
        private Color _defColor = Color.Black;

        internal LineEditorForm()
        {
            this.InitializeComponent();
        }

        internal LineEditorForm(Control owner) : base(owner)
        {
            _defColor = Color.Black;
            InitializeComponent();            
            Localization.StringsManager.LocalizeControl(typeof(FlexDesigner.Strings), this, typeof(LineEditorForm));
            this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - base.FontHeight);

            // Without an owner the form keeps its default position.
            if (owner != null)
                DropDownForm.PlaceForm(owner, this);

            AdjustDropDownControls();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null ) 
            {
                components.Dispose();
            }
			base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnLinePattern = new LinePatternButton();
            this.btnLineColor = new C1.Win.FlexReport.FlexObjectDesigners.Common.ColorPickerButton();
            this.btnLineWidth = new LineWidthButton();
            this.btnSample = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnLinePattern
            // 
            this.btnLinePattern.Location = new System.Drawing.Point(10, 95);
            this.btnLinePattern.Name = "btnLinePattern";
            this.btnLinePattern.Size = new System.Drawing.Size(124, 25);
            this.btnLinePattern.TabIndex = 2;
            this.btnLinePattern.Text = "Pattern";
            this.btnLinePattern.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLinePattern.Value = null;
            this.btnLinePattern.Click += new System.EventHandler(this.btnLineColor_Click);
            // 
            // btnLineColor
            // 
            this.btnLineColor.Location = new System.Drawing.Point(10, 60);
            this.btnLineColor.Name = "btnLineColor";
            this.btnLineColor.Size = new System.Drawing.Size(124, 25);
            this.btnLineColor.TabIndex = 1;
            this.btnLineColor.Text = "Color";
            this.btnLineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLineColor.Click += new System.EventHandler(this.btnLineColor_Click);
            // 
            // btnLineWidth
            // 
            this.btnLineWidth.Location = new System.Drawing.Point(10, 129);
            this.btnLineWidth.Name = "btnLineWidth";
            this.btnLineWidth.Size = new System.Drawing.Size(124, 25);
            this.btnLineWidth.TabIndex = 3;
            this.btnLineWidth.Text = "Width";
            this.btnLineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLineWidth.Value = null;
            this.btnLineWidth.Click += new System.EventHandler(this.btnLineColor_Click);
            // 
            // btnSample
            // 
            this.btnSample.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSample.Location = new System.Drawing.Point(10, 9);
            this.btnSample.Name = "btnSample";
            this.btnSample.Size = new System.Drawing.Size(124, 43);
            this.btnSample.TabIndex = 0;
            this.btnSample.Click += new System.EventHandler(this.button1_Click);
            this.btnSample.Paint += new System.Windows.Forms.PaintEventHandler(this.button1_Paint);
            // 
            // LineEditorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(140, 158);
            this.Controls.Add(this.btnSample);
            this.Controls.Add(this.btnLinePattern);
            this.Controls.Add(this.btnLineColor);
            this.Controls.Add(this.btnLineWidth);
            this.MinimumSize = new System.Drawing.Size(146, 164);
            this.Name = "LineEditorForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);

        }
        #endregion

        private ColorPickerButton btnLineColor;
        private LineWidthButton btnLineWidth;
        private LinePatternButton btnLinePattern;
        private Button btnSample;
        private System.ComponentModel.Container components;

        private const int ButtonPenClipping = 6;

        /// <summary>
        /// Static so LineEditButton can cap its face sample by the same rule: the width may not
        /// exceed the control's client height minus 6. At the designed 43-pixel sample height that
        /// cap is 37, so every width from 1 to 10 passes unchanged.
        /// </summary>
        internal static int LimitPen(Control ctrl, int width)
        {
            int value = ctrl.ClientRectangle.Height - ButtonPenClipping;
            if (width > value) width = value;
            return width;
        }

        /// <summary>
        /// The panel refuses to close while any of the three picker buttons reports IsDialog.
        /// </summary>
        protected override bool CanClose
        {
            get
            {
                return !btnLineColor.IsDialog && !btnLinePattern.IsDialog && !btnLineWidth.IsDialog;
            }
        }

        private void btnLineColor_Click(object sender, System.EventArgs e)
        {            
            btnSample.Invalidate();
        }

        /// <summary>
        /// Delegates to the base class's ShowDialogInternal. LineEditButton waits on this call
        /// before reading the values back.
        /// </summary>
        public DialogResult ShowDialog()
        {
            return ShowDialogInternal();
        }

        private void button1_Paint(object sender, PaintEventArgs e)
        {
            // The None pattern leaves the sample blank.
            if (LinePattern == ChartLp.None) return;

            int width = LimitPen(sender as Control, LineWidth);

            // Transparent falls back to the default color so the sample can be seen.
            Pen pen = new Pen(LineColor == Color.Transparent ? _defColor : LineColor, (float)width);
            pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)LinePattern;
            int y = btnSample.ClientRectangle.Y + btnSample.ClientRectangle.Height / 2;

            // The line spans the sample button with a 5-pixel margin on each side.
            e.Graphics.DrawLine(pen, btnSample.ClientRectangle.Left + 5, y,
                btnSample.ClientRectangle.Right - 5, y);
            pen.Dispose();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        internal Color DefColor
        {
            set { _defColor = value; }
        }

        public Color LineColor
        {
            get
            {
                return btnLineColor.Color;
            }
            set
            {
                btnLineColor.Color = value;
            }
        }

        public int LineWidth
        {
            get
            {
                // Casts the width picker's Value directly, so it expects the picker to hold an
                // int.
                return (int)btnLineWidth.Value;
            }
            set
            {
                btnLineWidth.Value = value;
            }
        }

        public ChartLp LinePattern
        {
            get
            {
                // An empty pattern picker is reported as None.
                if (btnLinePattern.Value != null)
                    return (ChartLp)btnLinePattern.Value;
                else
                    return ChartLp.None;
            }
            set
            {
                btnLinePattern.Value = value;
            }
        }
    }
}
