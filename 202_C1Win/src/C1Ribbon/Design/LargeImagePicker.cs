/*
 * Drop-down picker for large ribbon images. It combines a combo of preset images, which
 * PresetImageManager supplies and draws, with an import button. Committing a combo choice stores
 * that item's image, or null when the item's ImageIndex is 0, and then raises Selected. The button
 * raises EditValue so the hosting editor can open the full image editor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Ribbon.Classes;
using C1.Win.C1Ribbon.Localization;
using System.Collections.Generic;

namespace C1.Win.C1Ribbon.Design
{
    internal partial class LargeImagePicker : BaseImagePicker
    {
        public LargeImagePicker(Image image)
            : base(image)
        {
            InitializeComponent();

            importImageButton.Text = DesignStrings.MiscStrings.Import;

            List<PresetImageItem> list = PresetImageManager.GetImageItems(true, image);
            ComboBox.ObjectCollection items = presetImageCombo.Items;
            for (int i = 0; i < list.Count; i++)
            {
                items.Add(list[i]);
            }
            // SelectionChangeCommitted is hooked after this initial selection and fires only on
            // user commits. The starting selection therefore does not overwrite the image passed
            // to the constructor.
            presetImageCombo.SelectedIndex = 0;
            presetImageCombo.SelectionChangeCommitted += new EventHandler(presetImageCombo_SelectionChangeCommitted);
        }

        #region Event handlers

        private void presetImageCombo_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            PresetImageManager.DrawComboItem(presetImageCombo, e);
        }

        private void presetImageCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            PresetImageItem selectedItem = (PresetImageItem)presetImageCombo.SelectedItem;
            ElementImage = (selectedItem.ImageIndex != 0) ? selectedItem.Image : null;
            OnSelected();
        }

        private void importImageButton_Click(object sender, EventArgs e)
        {
            OnEditValue();
        }

        #endregion
    }
}
