/*
 * A small popup form for editing one chart symbol. Its properties read and write the child
 * controls directly, so the values live in the controls rather than in fields. On load the outline
 * checkbox follows whether OutlineColor is empty. Toggling the checkbox enables the outline
 * controls and sets the outline color to Black or Empty, so Empty means "no outline" to callers.
 * Every edit repaints btnSample, which draws a live preview; clicking the sample closes the form,
 * and CanClose refuses while a child picker dialog is open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Win.FlexReport.Chart;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class SymbolEditorForm : C1.Win.FlexReport.FlexObjectDesigners.Common.PanelForm
	{
		private C1.Win.FlexReport.FlexObjectDesigners.Common.ColorPickerButton btnColor;
		private System.Windows.Forms.CheckBox cbOutline;
		private C1.Win.FlexReport.FlexObjectDesigners.Common.ColorPickerButton btnOutlineColor;

		private System.Windows.Forms.Label lblSize;
		private SymbolShapeButton btnShape;
		private System.Windows.Forms.Button btnSample;
		private System.Windows.Forms.NumericUpDown udSize;
		private System.Windows.Forms.NumericUpDown udOutlineWidth;
		private System.Windows.Forms.Label lblOutlineWidth;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Color _defColor = Color.Black;

		internal SymbolEditorForm()
		{
			InitializeComponent();			
		}

		internal SymbolEditorForm(Control owner) : base(owner)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// localize form
			StringsManager.LocalizeControl(typeof(C1.Win.FlexReport.FlexDesigner.Strings), this, typeof(SymbolEditorForm));

			// After localization the form is made one font height shorter.
			this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - FontHeight);

			// Only this constructor localizes and positions the form near its owner; the
			// parameterless one does neither.
			if (owner != null)
				PlaceForm(owner, this);

			AdjustDropDownControls();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region properties
		/// <summary>
		/// Write-only; the sample uses it in place of a transparent fill.
		/// </summary>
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
		/// InitializeComponent sets no bounds, so the NumericUpDown defaults of 0 to 100 apply. A
		/// value outside that range makes the setter throw ArgumentOutOfRangeException.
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
		/// A null selection in btnShape is reported as NoSymbol.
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

		#region Designer generated code
		private void InitializeComponent()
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
			this.btnColor.Click += new System.EventHandler(this.btnShape_Click);
			// 
			// cbOutline
			// 
			this.cbOutline.Location = new System.Drawing.Point(10, 155);
			this.cbOutline.Name = "cbOutline";
			this.cbOutline.Size = new System.Drawing.Size(96, 22);
			this.cbOutline.TabIndex = 5;
			this.cbOutline.Text = "Outline";
			this.cbOutline.CheckedChanged += new System.EventHandler(this.cbOutline_CheckedChanged);
			// 
			// btnOutlineColor
			// 
			this.btnOutlineColor.Location = new System.Drawing.Point(10, 179);
			this.btnOutlineColor.Name = "btnOutlineColor";
			this.btnOutlineColor.Size = new System.Drawing.Size(115, 23);
			this.btnOutlineColor.TabIndex = 6;
			this.btnOutlineColor.Text = "Color";
			this.btnOutlineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnOutlineColor.Click += new System.EventHandler(this.btnShape_Click);
			// 
			// btnSample
			// 
			this.btnSample.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSample.Location = new System.Drawing.Point(10, 9);
			this.btnSample.Name = "btnSample";
			this.btnSample.Size = new System.Drawing.Size(115, 51);
			this.btnSample.TabIndex = 0;
			this.btnSample.Click += new System.EventHandler(this.btnSample_Click);
			this.btnSample.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSample_Paint);
			// 
			// udSize
			// 
			this.udSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udSize.Location = new System.Drawing.Point(77, 123);
			this.udSize.Name = "udSize";
			this.udSize.Size = new System.Drawing.Size(48, 21);
			this.udSize.TabIndex = 4;
			this.udSize.ValueChanged += new System.EventHandler(this.btnShape_Click);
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
			this.btnShape.Click += new System.EventHandler(this.btnShape_Click);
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
			this.udOutlineWidth.ValueChanged += new System.EventHandler(this.btnShape_Click);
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
		#endregion Designer generated code

		// if any color dialog is opened, we don't want to close this form
		protected override bool CanClose
		{
			get
			{
				return !btnColor.IsDialog && !btnOutlineColor.IsDialog && !btnShape.IsDialog;
			}
		}

		public System.Windows.Forms.DialogResult ShowDialog()
		{
			// Callers read the properties back after this returns.
			return ShowDialogInternal();
		}

		private void SymbolEditorForm_Load(object sender, System.EventArgs e)
		{
			// The handler is called directly because CheckedChanged fires only when the value
			// actually changes. This way the enabled states and outline color are applied even
			// when Checked stays false.
			cbOutline.Checked = !this.OutlineColor.IsEmpty;
			cbOutline_CheckedChanged(this, new EventArgs());
		}

		private void btnSample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (Shape == ChartSymbolShape.NoSymbol)
				return;
			// A transparent fill is previewed in _defColor.
			Color color = Color == Color.Transparent ? _defColor : Color;
			SymbolDraw s = new SymbolDraw(Shape, color, SymbolSize);
			// Only emptiness is checked here, so a transparent outline color still reaches the
			// preview.
			if (!OutlineColor.IsEmpty)
			{
				s.Color2 = OutlineColor;
				s.Size2 = OutlineWidth;
			}
			// Caps keep the preview inside the 115x51 sample: size 40 is drawn at 30 and width 8
			// at 5.
			if (s.Size > 30) s.Size = 30;
			if (s.Size2 > 5) s.Size2 = 5;
			s.Draw(e.Graphics, new PointF(btnSample.ClientRectangle.Location.X + 
				btnSample.ClientRectangle.Width/2, btnSample.ClientRectangle.Location.Y + 
				btnSample.ClientRectangle.Height/2));
			s.Dispose();
		}

		/// <summary>
		/// Shared handler for both color buttons, the shape button and both up-downs; it only
		/// repaints the sample.
		/// </summary>
		private void btnShape_Click(object sender, System.EventArgs e)
		{
			btnSample.Invalidate();
		}

		private void cbOutline_CheckedChanged(object sender, System.EventArgs e)
		{
			btnOutlineColor.Enabled = cbOutline.Checked;
			udOutlineWidth.Enabled = cbOutline.Checked;
			lblOutlineWidth.Enabled = cbOutline.Checked;

			// Checking with no color yet picks Black. Unchecking clears the color to Empty, which
			// the edit button reads as no outline.
			if (cbOutline.Checked)
				btnOutlineColor.Color = OutlineColor.IsEmpty ? Color.Black : OutlineColor;
			else
				btnOutlineColor.Color = Color.Empty;

			btnSample.Invalidate();
		}

		private void btnSample_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
