/*
 * Popup editor for a chart symbol's fill color, shape, size and outline, with a sample button that
 * previews the result. Its public properties read and write the child controls directly. Values
 * set before ShowDialog therefore appear in the controls, and the caller reads the edited values
 * back from them afterwards. Each edit control's change event repaints the sample, and clicking
 * the sample closes the form. On load, the outline checkbox is checked only when OutlineColor is
 * not empty, and unchecking it clears that color to Empty.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using SmartAssembly.Attributes;

using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexObjectDesigners.Common;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class SymbolEditorForm : PanelForm
    {
        ColorPickerButton btnColor;
        CheckBox cbOutline;
        ColorPickerButton btnOutlineColor;
        Label lblSize;
        SymbolShapeButton btnShape;
        Button btnSample;
        NumericUpDown udSize;
        NumericUpDown udOutlineWidth;
        Label lblOutlineWidth;
        Container components;

        /// <summary>
        /// Fill used by the preview when Color is Transparent; it can only be written, through
        /// DefColor.
        /// </summary>
        Color _defColor = Color.Black;

        internal SymbolEditorForm() : base()
        {
            InitializeComponent();
        }
        internal SymbolEditorForm(Control owner)
            : base(owner)
        {
            _defColor = Color.Black;

            InitializeComponent();
            
            Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(SymbolEditorForm));
            // The form is made one font height shorter than its designed size before it is placed
            // relative to the owner.
            Size = new Size(Size.Width, Size.Height - FontHeight);
            if (owner != null) 
                DropDownForm.PlaceForm(owner, this);		

            this.AdjustDropDownControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Editable properties
        internal Color DefColor
        {
            set { _defColor = value; }
        }
        public Color Color
        {
            get
            {
                return btnColor.Color;
            }
            set
            {
                btnColor.Color = value;
            }
        }
        public Color OutlineColor
        {
            get
            {
                return btnOutlineColor.Color;
            }
            set
            {
                btnOutlineColor.Color = value;
            }
        }
        /// <summary>
        /// InitializeComponent sets no Minimum or Maximum, so udSize and udOutlineWidth keep the
        /// NumericUpDown default range of 0 to 100. Setting a value outside that range throws
        /// ArgumentOutOfRangeException, and the getters truncate the decimal value to int.
        /// </summary>
        public int SymbolSize
        {
            get
            {
                return (int)udSize.Value;
            }
            set
            {
                udSize.Value = value;
            }
        }
        public int OutlineWidth
        {
            get
            {
                return (int)udOutlineWidth.Value;
            }
            set
            {
                udOutlineWidth.Value = value;
            }
        }
        /// <summary>
        /// A shape button with no selection reads as NoSymbol; a null Value is how
        /// InitializeComponent leaves it.
        /// </summary>
        public ChartSymbolShape Shape
        {
            get
            {
                if (btnShape.Value == null)
                    return ChartSymbolShape.NoSymbol;
                return (ChartSymbolShape)btnShape.Value;
            }
            set
            {
                btnShape.Value = value;
            }
        }
        #endregion

        void InitializeComponent()
        {
            this.btnColor = new C1.Win.FlexReport.FlexObjectDesigners.Common.ColorPickerButton();
            this.cbOutline = new System.Windows.Forms.CheckBox();
            this.btnOutlineColor = new C1.Win.FlexReport.FlexObjectDesigners.Common.ColorPickerButton();
            this.btnSample = new System.Windows.Forms.Button();
            this.udSize = new System.Windows.Forms.NumericUpDown();
            this.lblSize = new System.Windows.Forms.Label();
            this.btnShape = new C1.Win.FlexReport.FlexObjectDesigners.Chart.SymbolShapeButton();
            this.lblOutlineWidth = new System.Windows.Forms.Label();
            this.udOutlineWidth = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.udSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOutlineWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // btnColor
            // 
            this.btnColor.Location = new System.Drawing.Point(10, 67);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(115, 23);
            this.btnColor.TabIndex = 1;
            this.btnColor.Text = "Color";
            this.btnColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnColor.Click += new System.EventHandler(btnShape_Click);
            // 
            // cbOutline
            // 
            this.cbOutline.Location = new System.Drawing.Point(10, 155);
            this.cbOutline.Name = "cbOutline";
            this.cbOutline.Size = new System.Drawing.Size(96, 22);
            this.cbOutline.TabIndex = 5;
            this.cbOutline.Text = "Outline";
            this.cbOutline.CheckedChanged += new System.EventHandler(cbOutline_CheckedChanged);
            // 
            // btnOutlineColor
            // 
            this.btnOutlineColor.Location = new System.Drawing.Point(10, 179);
            this.btnOutlineColor.Name = "btnOutlineColor";
            this.btnOutlineColor.Size = new System.Drawing.Size(115, 23);
            this.btnOutlineColor.TabIndex = 6;
            this.btnOutlineColor.Text = "Color";
            this.btnOutlineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOutlineColor.Click += new System.EventHandler(btnShape_Click);
            // 
            // btnSample
            // 
            this.btnSample.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSample.Location = new System.Drawing.Point(10, 9);
            this.btnSample.Name = "btnSample";
            this.btnSample.Size = new System.Drawing.Size(115, 51);
            this.btnSample.TabIndex = 0;
            this.btnSample.Click += new System.EventHandler(btnSample_Click);
            this.btnSample.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSample_Paint);
            // 
            // udSize
            // 
            this.udSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.udSize.Location = new System.Drawing.Point(77, 123);
            this.udSize.Name = "udSize";
            this.udSize.Size = new System.Drawing.Size(48, 21);
            this.udSize.TabIndex = 4;
            this.udSize.ValueChanged += new System.EventHandler(btnShape_Click);
            // 
            // lblSize
            // 
            this.lblSize.Location = new System.Drawing.Point(10, 123);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(57, 21);
            this.lblSize.TabIndex = 3;
            this.lblSize.Text = "Size:";
            this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnShape
            // 
            this.btnShape.Location = new System.Drawing.Point(10, 95);
            this.btnShape.Name = "btnShape";
            this.btnShape.Size = new System.Drawing.Size(115, 23);
            this.btnShape.TabIndex = 2;
            this.btnShape.Text = "Shape";
            this.btnShape.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnShape.Value = null;
            this.btnShape.Click += new System.EventHandler(btnShape_Click);
            // 
            // lblOutlineWidth
            // 
            this.lblOutlineWidth.Location = new System.Drawing.Point(10, 207);
            this.lblOutlineWidth.Name = "lblOutlineWidth";
            this.lblOutlineWidth.Size = new System.Drawing.Size(57, 21);
            this.lblOutlineWidth.TabIndex = 7;
            this.lblOutlineWidth.Text = "Width:";
            this.lblOutlineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // udOutlineWidth
            // 
            this.udOutlineWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.udOutlineWidth.Location = new System.Drawing.Point(77, 207);
            this.udOutlineWidth.Name = "udOutlineWidth";
            this.udOutlineWidth.Size = new System.Drawing.Size(48, 21);
            this.udOutlineWidth.TabIndex = 8;
            this.udOutlineWidth.ValueChanged += new System.EventHandler(btnShape_Click);
            // 
            // SymbolEditorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(140, 235);
            this.Controls.Add(this.lblOutlineWidth);
            this.Controls.Add(this.udOutlineWidth);
            this.Controls.Add(this.btnShape);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.udSize);
            this.Controls.Add(this.btnSample);
            this.Controls.Add(this.btnOutlineColor);
            this.Controls.Add(this.cbOutline);
            this.Controls.Add(this.btnColor);
            this.MinimumSize = new System.Drawing.Size(146, 241);
            this.Name = "SymbolEditorForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.SymbolEditorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.udSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOutlineWidth)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The form reports that it cannot close while any of its three picker buttons has IsDialog
        /// set.
        /// </summary>
        protected override bool CanClose
        {
            get
            {
                return !btnColor.IsDialog && !btnOutlineColor.IsDialog && !btnShape.IsDialog;
            }
        }

        public DialogResult ShowDialog()
        {
            return this.ShowDialogInternal();
        }
        /// <summary>
        /// The handler is called explicitly because assigning Checked its current value raises no
        /// CheckedChanged. Without this call, when there is no outline, the enabled states would
        /// not be synced.
        /// </summary>
        private void SymbolEditorForm_Load(object sender, EventArgs e)
        {
            cbOutline.Checked = !OutlineColor.IsEmpty;
            cbOutline_CheckedChanged(this, new EventArgs());
        }
        private void btnSample_Paint(object sender, PaintEventArgs e)
        {
            // The preview draws nothing for NoSymbol and caps the size at 30 and the outline width
            // at 5, which are larger limits than the edit button uses. Here the outline applies
            // whenever OutlineColor is not empty, including Transparent. The centre uses integer
            // division, for example (57, 25) for the 115 by 51 sample button.
            if (Shape == ChartSymbolShape.NoSymbol)
                return;
            Color colr = Color == Color.Transparent ? _defColor : Color;
            SymbolDraw symDrawer = new SymbolDraw(Shape, colr, SymbolSize);
            if (!OutlineColor.IsEmpty)
            {
                symDrawer.Color2 = OutlineColor;
                symDrawer.Size2 = OutlineWidth;
            }
            if (symDrawer.Size > 30)
                symDrawer.Size = 30;
            if (symDrawer.Size2 > 5)
                symDrawer.Size2 = 5;
            symDrawer.Draw(e.Graphics, new PointF(btnSample.ClientRectangle.Location.X + btnSample.ClientRectangle.Width / 2, btnSample.ClientRectangle.Location.Y + btnSample.ClientRectangle.Height / 2));
            symDrawer.Dispose();
        }

        /// <summary>
        /// This handler is shared by both color buttons, the shape button and both numeric boxes,
        /// so any edit redraws the sample.
        /// </summary>
        private void btnShape_Click(object sender, EventArgs e)
        {
            btnSample.Invalidate();
        }

        private void cbOutline_CheckedChanged(object sender, EventArgs e)
        {
            btnOutlineColor.Enabled = cbOutline.Checked;
            udOutlineWidth.Enabled = cbOutline.Checked;
            lblOutlineWidth.Enabled = cbOutline.Checked;
            // Checking keeps an existing outline color or starts with Black. Unchecking sets
            // Empty, which both the Load handler and the edit button treat as no outline.
            if (cbOutline.Checked)
                btnOutlineColor.Color = !OutlineColor.IsEmpty ? OutlineColor : Color.Black;
            else
                btnOutlineColor.Color = Color.Empty;
            btnSample.Invalidate();
        }

        /// <summary>
        /// Clicking the sample closes the form, after which the caller reads the values back.
        /// </summary>
        private void btnSample_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
