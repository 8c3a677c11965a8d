/*
 * An image picker control that pairs an owner-drawn dropdown of preset images with an Import
 * button. The presets come from PresetImageManager.GetImageItems, given false and the current
 * image, and start on the first entry. Committing a preset sets ElementImage and calls OnSelected.
 * Import calls OnEditValue. Both methods and the property belong to BaseImagePicker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon.Design
{
	internal class SmallImagePicker : BaseImagePicker
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button importImageButton;
		private ComboBox presetImageCombo;

		public SmallImagePicker(Image image) : base(image)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			importImageButton.Text = DesignStrings.MiscStrings.Import;

			List<PresetImageItem> list = PresetImageManager.GetImageItems(false, image);
			ComboBox.ObjectCollection col = presetImageCombo.Items;
			for (int i = 0; i < list.Count; i++)
			{
				col.Add(list[i]);
			}
			// Index 0 is selected without raising SelectionChangeCommitted, since that event fires
			// only on user changes, so opening the picker does not change ElementImage.
			presetImageCombo.SelectedIndex = 0;
			presetImageCombo.SelectionChangeCommitted += new EventHandler(this.presetImageCombo_SelectionChangeCommitted);
		}

		private void presetImageCombo_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			PresetImageManager.DrawComboItem(presetImageCombo, e);
		}

		private void presetImageCombo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			PresetImageItem item = (PresetImageItem)this.presetImageCombo.SelectedItem;
			// A preset with ImageIndex 0 clears the image to null; any other preset supplies its
			// Image.
			ElementImage = (item.ImageIndex == 0) ? null : item.Image;
			OnSelected();
		}

		private void importImageButton_Click(object sender, System.EventArgs e)
		{
			OnEditValue();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.importImageButton = new System.Windows.Forms.Button();
			this.presetImageCombo = new ComboBox();
			this.SuspendLayout();
			// 
			// importImageButton
			// 
			this.importImageButton.AutoSize = true;
			this.importImageButton.BackColor = System.Drawing.SystemColors.Control;
			this.importImageButton.Location = new System.Drawing.Point(183, 5);
			this.importImageButton.Name = "importImageButton";
			this.importImageButton.Size = new System.Drawing.Size(61, 23);
			this.importImageButton.TabIndex = 8;
			this.importImageButton.UseVisualStyleBackColor = true;
			this.importImageButton.Click += new System.EventHandler(this.importImageButton_Click);
			// 
			// presetImageCombo
			//
			this.presetImageCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.presetImageCombo.DropDownHeight = 266;
			this.presetImageCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.presetImageCombo.ItemHeight = 22;
			this.presetImageCombo.Location = new System.Drawing.Point(5, 5);
			this.presetImageCombo.Name = "presetImageCombo";
			this.presetImageCombo.Size = new System.Drawing.Size(172, 28);
			this.presetImageCombo.TabIndex = 4;
			this.presetImageCombo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.presetImageCombo_DrawItem);
			// 
			// SmallImagePicker
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.importImageButton);
			this.Controls.Add(this.presetImageCombo);
			this.Name = "SmallImagePicker";
			this.Size = new System.Drawing.Size(250, 37);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
