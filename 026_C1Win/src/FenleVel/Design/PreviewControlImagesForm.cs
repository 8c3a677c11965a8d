/*
 * A designer drop-down form that lets the user pick a toolbar image set for a print preview
 * control, with one row per ImageSetEnum value. The constructor takes the designer-built template
 * row m_pnlOneSet out of its group box and builds a copy per enum value with _makeSet. It stacks
 * the copies vertically and grows the group box, reset link and form by the extra height. Each
 * row's radio button carries its enum value in Tag. RefreshControlsValues checks the button that
 * matches Control.ImageSet, and a click writes that Tag back through SetValue("ImageSet"). The
 * reset link sets ImageSet to Flat inside change notifications.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.FenleVel;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// Contains the face of <see cref="C1PrintPreviewControl"/> toolbar images form.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class PreviewControlImagesForm : DropDownFormBase
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox m_grpImageSets;
		private System.Windows.Forms.PictureBox m_pboxIm6;
		private System.Windows.Forms.PictureBox m_pboxIm5;
		private System.Windows.Forms.PictureBox m_pboxIm4;
		private System.Windows.Forms.PictureBox m_pboxIm3;
		private System.Windows.Forms.PictureBox m_pboxIm1;
		private System.Windows.Forms.PictureBox m_pboxIm2;
		private System.Windows.Forms.RadioButton m_rbtnSetName;
		private System.Windows.Forms.Panel m_pnlOneSet;
		private System.Windows.Forms.Label m_lblMore;

		/// <summary>
		/// Holds the radio buttons of every row. Each button sits in its own panel, and WinForms
		/// makes radio buttons exclusive only within one container, so RefreshControlsValues must
		/// set Checked on all of them.
		/// </summary>
		private List<RadioButton> _rbuttons = new List<RadioButton>();

		/// <summary>
		/// Gives images to the template's picture boxes in their Controls order, so m_pboxIm1 gets
		/// FileOpen and m_pboxIm6 gets PageContinuous.
		/// </summary>
		private static FenleVelActionEnum[] s_showImages = new FenleVelActionEnum[]{
			FenleVelActionEnum.FileOpen,
			FenleVelActionEnum.FileSave,
			FenleVelActionEnum.PageSetup,
			FenleVelActionEnum.Print,
			FenleVelActionEnum.PageSingle,
			FenleVelActionEnum.PageContinuous
										};
		public PreviewControlImagesForm()
		{
			InitializeComponent();
			SuspendLayout();
			m_pbxImage.Image = FenleVelDesignerBase.s_imageSetImage;
			var _sets = System.Enum.GetValues(typeof(ImageSetEnum));
			int _top = m_pnlOneSet.Top;
			// The extra pixel leaves a one-pixel gap between stacked rows: the 24-pixel template
			// gives a 25-pixel step.
			int _height = m_pnlOneSet.Height + 1;

			// Removing the template from its parent keeps it off screen; only its bounds and
			// children are read.
			m_pnlOneSet.Parent = null; // will clone it
			foreach (ImageSetEnum _set in _sets)
			{
				var _pnl = _makeSet(_set, m_pnlOneSet);
				_pnl.Top = _top;
				m_grpImageSets.Controls.Add(_pnl);
				_top += _height;
			}
			// The growth beyond the single row the designer layout already allowed for. With four
			// values, rows start at 19 and step by 25, so _top ends at 119 and _delta is 119 - 19
			// - 25 = 75.
			int _delta = _top - m_pnlOneSet.Top - _height;
			m_grpImageSets.Height += _delta;
			m_lblResetToDefault.Top += _delta;
			Height += _delta;
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, GetType());
			this.ResumeLayout(true);
		}
		/// <summary>
		/// Builds a row by walking the template's children in order. The radio button gets the set
		/// name and the set as Tag, each picture box up to s_showImages.Length gets the next action
		/// image, and labels keep their text. Other control types, and picture boxes beyond the
		/// array, are skipped.
		/// </summary>
		private Panel _makeSet(ImageSetEnum set, Panel tpl)
		{
			Panel pnl = new Panel();
			pnl.Bounds = tpl.Bounds;
			pnl.BorderStyle = tpl.BorderStyle;
			int ii = 0;
			foreach (Control ctl in tpl.Controls)
			{
				if (ctl is RadioButton)
				{
					var rb = new RadioButton();
					rb.Bounds = ctl.Bounds;
					rb.AutoSize = true;
					rb.Text = set.ToString();
					rb.Tag = set;
					// Click, not CheckedChanged, is used so that setting Checked in
					// RefreshControlsValues does not write the property back.
					rb.Click += new EventHandler(rbutton_Click);
					_rbuttons.Add(rb);
					pnl.Controls.Add(rb);
				}
				else if (ctl is PictureBox && ii < s_showImages.Length)
				{
					var pb = new PictureBox();
					pb.Bounds = ctl.Bounds;
					pb.Image = FenleVelAction.GetImage(set, s_showImages[ii++]);
					pnl.Controls.Add(pb);
				}
				else if (ctl is Label)
				{
					var pb = new Label();
					pb.Bounds = ctl.Bounds;
					pb.Text = ctl.Text;
					pnl.Controls.Add(pb);
				}
			}
			return pnl;
		}
		protected override void RefreshControlsState()
		{
			// Flat is the value the reset link writes, so the link is disabled once the property
			// already holds it.
			m_lblResetToDefault.Enabled = this.Control.ImageSet != ImageSetEnum.Flat;
		}
		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();
			foreach (RadioButton rb in _rbuttons) 
			{
				// Unboxes the enum stored in Tag by _makeSet.
				rb.Checked = Control.ImageSet == (ImageSetEnum)rb.Tag;
			}
		}
		/// <summary>
		/// Gets the specified <see cref="C1PrintPreviewControl"/>.
		/// </summary>
		public C1PrintPreviewControl Control
		{
			get
			{
				return (C1PrintPreviewControl)base.Control;
			}
		}
		private void rbutton_Click(object sender, EventArgs e) 
		{
			if (UpdateLocked)
				return;
			var rb = sender as RadioButton;
			if (rb == null)
				return;
			SetValue("ImageSet", rb.Tag);
			// Updates the reset link's enabled state for the new selection.
			RefreshControlsState();
		}
		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (UpdateLocked)
				return;
			try
			{
				// If the change service refuses, its message is shown and ImageSet is left
				// unchanged.
				Designer.ComponentChangeService.OnComponentChanging(this.Control, null);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				return;
			}
			Control.ImageSet = ImageSetEnum.Flat;
			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);
			FullRefresh();
		}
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_grpImageSets = new System.Windows.Forms.GroupBox();
			this.m_pnlOneSet = new System.Windows.Forms.Panel();
			this.m_lblMore = new System.Windows.Forms.Label();
			this.m_pboxIm5 = new System.Windows.Forms.PictureBox();
			this.m_rbtnSetName = new System.Windows.Forms.RadioButton();
			this.m_pboxIm6 = new System.Windows.Forms.PictureBox();
			this.m_pboxIm3 = new System.Windows.Forms.PictureBox();
			this.m_pboxIm4 = new System.Windows.Forms.PictureBox();
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.m_pboxIm2 = new System.Windows.Forms.PictureBox();
			this.m_pboxIm1 = new System.Windows.Forms.PictureBox();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.m_grpImageSets.SuspendLayout();
			this.m_pnlOneSet.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm1)).BeginInit();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size(277, 23);
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
			this.m_pnlContent.Controls.Add(this.m_grpImageSets);
			this.m_pnlContent.Size = new System.Drawing.Size(277, 78);
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(237, 17);
			this.m_lblFormCaption.TabIndex = 0;
			this.m_lblFormCaption.Text = "Toolbar Images";
			// 
			// m_grpImageSets
			// 
			this.m_grpImageSets.Controls.Add(this.m_pnlOneSet);
			this.m_grpImageSets.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpImageSets.Location = new System.Drawing.Point(12, 6);
			this.m_grpImageSets.Name = "m_grpImageSets";
			this.m_grpImageSets.Size = new System.Drawing.Size(253, 50);
			this.m_grpImageSets.TabIndex = 0;
			this.m_grpImageSets.TabStop = false;
			this.m_grpImageSets.Text = "Presets";
			// 
			// m_pnlOneSet
			// 
			this.m_pnlOneSet.Controls.Add(this.m_lblMore);
			this.m_pnlOneSet.Controls.Add(this.m_rbtnSetName);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm1);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm2);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm3);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm4);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm5);
			this.m_pnlOneSet.Controls.Add(this.m_pboxIm6);
			this.m_pnlOneSet.Location = new System.Drawing.Point(6, 19);
			this.m_pnlOneSet.Name = "m_pnlOneSet";
			this.m_pnlOneSet.Size = new System.Drawing.Size(241, 24);
			this.m_pnlOneSet.TabIndex = 0;
			// 
			// m_lblMore
			// 
			this.m_lblMore.AutoSize = true;
			this.m_lblMore.Location = new System.Drawing.Point(220, 5);
			this.m_lblMore.Name = "m_lblMore";
			this.m_lblMore.Size = new System.Drawing.Size(16, 13);
			this.m_lblMore.TabIndex = 1;
			this.m_lblMore.Text = "...";
			// 
			// m_pboxIm5
			// 
			this.m_pboxIm5.Location = new System.Drawing.Point(176, 4);
			this.m_pboxIm5.Name = "m_pboxIm5";
			this.m_pboxIm5.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm5.TabIndex = 1;
			this.m_pboxIm5.TabStop = false;
			// 
			// m_rbtnSetName
			// 
			this.m_rbtnSetName.AutoSize = true;
			this.m_rbtnSetName.Location = new System.Drawing.Point(3, 3);
			this.m_rbtnSetName.Name = "m_rbtnSetName";
			this.m_rbtnSetName.Size = new System.Drawing.Size(85, 17);
			this.m_rbtnSetName.TabIndex = 0;
			this.m_rbtnSetName.TabStop = true;
			this.m_rbtnSetName.Text = "radioButton1";
			this.m_rbtnSetName.UseVisualStyleBackColor = true;
			// 
			// m_pboxIm6
			// 
			this.m_pboxIm6.Location = new System.Drawing.Point(198, 4);
			this.m_pboxIm6.Name = "m_pboxIm6";
			this.m_pboxIm6.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm6.TabIndex = 1;
			this.m_pboxIm6.TabStop = false;
			// 
			// m_pboxIm3
			// 
			this.m_pboxIm3.Location = new System.Drawing.Point(132, 4);
			this.m_pboxIm3.Name = "m_pboxIm3";
			this.m_pboxIm3.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm3.TabIndex = 1;
			this.m_pboxIm3.TabStop = false;
			// 
			// m_pboxIm4
			// 
			this.m_pboxIm4.Location = new System.Drawing.Point(154, 4);
			this.m_pboxIm4.Name = "m_pboxIm4";
			this.m_pboxIm4.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm4.TabIndex = 1;
			this.m_pboxIm4.TabStop = false;
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(12, 59);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 1;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// m_pboxIm2
			// 
			this.m_pboxIm2.Location = new System.Drawing.Point(110, 4);
			this.m_pboxIm2.Name = "m_pboxIm2";
			this.m_pboxIm2.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm2.TabIndex = 1;
			this.m_pboxIm2.TabStop = false;
			// 
			// m_pboxIm1
			// 
			this.m_pboxIm1.Location = new System.Drawing.Point(88, 4);
			this.m_pboxIm1.Name = "m_pboxIm1";
			this.m_pboxIm1.Size = new System.Drawing.Size(16, 16);
			this.m_pboxIm1.TabIndex = 1;
			this.m_pboxIm1.TabStop = false;
			// 
			// PreviewControlImagesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(277, 101);
			this.Name = "PreviewControlImagesForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.m_grpImageSets.ResumeLayout(false);
			this.m_pnlOneSet.ResumeLayout(false);
			this.m_pnlOneSet.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pboxIm1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
