// The layout page of a toolbar item, in no part, written from its caller (the toolbar item glyph's
// Layout button, ToolBarItemLayoutForm(itemInfo)) after the item's other pages (ToolBarItemMiscForm): the item's
// display style, text-image relation, image and text alignment and image scaling, each a list of its enum's values.
namespace C1.Win.FenleVel.Design
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ToolBarItemLayoutForm : ToolBarItemBaseForm
    {
        // The item's layout properties and their types, in the order shown.
        private static readonly string[] s_propertyNames = { "DisplayStyle", "TextImageRelation", "ImageAlign", "TextAlign", "ImageScaling" };
        private static readonly Type[] s_propertyTypes = { typeof(ToolStripItemDisplayStyle), typeof(TextImageRelation), typeof(ContentAlignment), typeof(ContentAlignment), typeof(ToolStripItemImageScaling) };
        private static readonly string[] s_labels = { "Display style", "Text image relation", "Image align", "Text align", "Image scaling" };

        private readonly ComboBox[] _combos = new ComboBox[s_propertyNames.Length];

        public ToolBarItemLayoutForm()
            : base()
        {
            SuspendLayout();
            for (int i = 0; i < s_propertyNames.Length; ++i)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Location = new Point(8, 12 + i * 27);
                label.Text = s_labels[i];
                ComboBox combo = new ComboBox();
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                combo.Location = new Point(130, 8 + i * 27);
                combo.Size = new Size(140, 21);
                combo.Tag = s_propertyNames[i];
                combo.SelectedIndexChanged += Combo_SelectedIndexChanged;
                _combos[i] = combo;
                m_pnlContent.Controls.Add(label);
                m_pnlContent.Controls.Add(combo);
            }
            ResumeLayout(false);
            m_pbxImage.Image = FenleVelDesignerBase.s_imageLayout;
        }

        public ToolBarItemLayoutForm(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
            : this()
        {
            _itemInfo = itemInfo;
            m_lblFormCaption.Text = DesignStrings.PrintPreviewControl.ToolbarLayoutToolTip;
        }

        protected override void ResetToDefault()
        {
            foreach (string name in s_propertyNames)
                _resetProperty(name);
        }

        protected override void RefreshControlsValues()
        {
            base.RefreshControlsValues();
            for (int i = 0; i < _combos.Length; ++i)
                EnumValue_ComboInit(_combos[i], s_propertyTypes[i], s_propertyNames[i]);
        }

        private void Combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            if (combo.SelectedIndex >= 0)
                _setPropertyValue((string)combo.Tag, combo.Items[combo.SelectedIndex]);
        }
    }
}
