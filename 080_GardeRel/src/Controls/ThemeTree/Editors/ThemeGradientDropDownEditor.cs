/*
 * Extends the gradient background editor with a live preview and an OK button for use in a
 * drop-down. Every change repaints the preview. The current side is drawn by a DrawCurrent
 * subscriber when one exists; otherwise it comes from GetBackground, with an invalid-background
 * placeholder when drawing fails. OK stores the background in Value only when IsValid passes and
 * then raises BackgroundSelected, so Value keeps its previous setting (null at first) until a
 * valid confirmation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GardeRel.Controls.BackgroundEditor;
using C1.Win.C1Themes;
using GardeRel.Utils;
using C1.Win.GaldaZo;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public class ThemeGradientDropDownEditor : ThemeGradientBackgroundEditor
	{
		private ThemeBackground _value;
		private DrawPreviewEventHandler _drawInitial;
		private DrawPreviewEventHandler _drawCurrent;
		private EventHandler _backgroundSelected;
		private System.ComponentModel.IContainer components = null;
		private PreviewControl pcPreview;
		private C1.Win.GaldaZo.C1Button btnOk;

		public ThemeGradientDropDownEditor()
		{
			InitializeComponent();
		}

		protected virtual void OnBackgroundSelected()
		{
			if(_backgroundSelected != null)
				_backgroundSelected(this, EventArgs.Empty);			
		}

		protected override void OnChanged()
		{
			pcPreview.Invalidate();
			base.OnChanged();
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeBackground Value
		{
			get { return _value; }
		}
		
		public event DrawPreviewEventHandler DrawInitial
		{
			add { _drawInitial += value; }
			remove { _drawInitial -= value; }
		}

		public event DrawPreviewEventHandler DrawCurrent
		{
			add { _drawCurrent += value; }
			remove { _drawCurrent -= value; }
		}

		public event EventHandler BackgroundSelected
		{
			add { _backgroundSelected += value; }
			remove { _backgroundSelected -= value; }
		}
				
		private void pcPreview_DrawInitial(object sender, DrawPreviewEventArgs e)
		{
			if(_drawInitial != null)
				_drawInitial(sender, e);
		}

		private void pcPreview_DrawCurrent(object sender, DrawPreviewEventArgs e)
		{
			if(_drawCurrent != null)
			{
				_drawCurrent(sender, e);
				return;
			}
			
			ThemeBackground bg = GetBackground();
			// DrawBackground returns false when the background cannot be drawn, and a placeholder
			// in the preview's colours and font is drawn instead.
			if(Utils.Utils.DrawBackground(e.Graphics, bg, e.Bounds))
				return;
			Utils.Utils.DrawInvalidBackground(e.Graphics, e.Bounds, pcPreview.BackColor, pcPreview.ForeColor, pcPreview.Font);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			if(!this.IsValid())
				return;
			// Value is captured here and not on each change, so reading it before OK yields the
			// last confirmed background.
			_value = GetBackground();
			OnBackgroundSelected();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.pcPreview = new PreviewControl();
			this.btnOk = new C1.Win.GaldaZo.C1Button();
			((System.ComponentModel.ISupportInitialize)(this.ceSolidColor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSolidColor)).BeginInit();
			this.SuspendLayout();
			// 
			// pcPreview
			// 
			this.pcPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pcPreview.Location = new System.Drawing.Point(3, 276);
			this.pcPreview.Name = "pcPreview";
			this.pcPreview.Size = new System.Drawing.Size(96, 96);
			this.pcPreview.TabIndex = 32;
			this.pcPreview.Text = "pcPreview";
			this.pcPreview.DrawInitial += new DrawPreviewEventHandler(this.pcPreview_DrawInitial);
			this.pcPreview.DrawCurrent += new DrawPreviewEventHandler(this.pcPreview_DrawCurrent);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(222, 347);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 33;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// ThemeGradientDropDownEditor
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.pcPreview);
			this.Name = "ThemeGradientDropDownEditor";
			this.Size = new System.Drawing.Size(300, 373);
			this.Controls.SetChildIndex(this.pcPreview, 0);
			this.Controls.SetChildIndex(this.btnOk, 0);
			((System.ComponentModel.ISupportInitialize)(this.ceSolidColor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSolidColor)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
