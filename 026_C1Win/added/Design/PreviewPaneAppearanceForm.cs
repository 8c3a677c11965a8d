// The appearance page of the preview pane, in no part, written from its callers (the pane
// designer's and the page gaps glyph's Appearance buttons) after the pane's other pages: the pane's back colour,
// the pages' fill colour and the padding between pages (with margins shown, and hidden).
namespace C1.Win.FenleVel.Design
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Util.Design;

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class PreviewPaneAppearanceForm : PreviewPaneFormBase
    {
        private readonly ColorPicker m_cpikBackColor = new ColorPicker();
        private readonly ColorPicker m_cpikPagesFillColor = new ColorPicker();
        private readonly NumericUpDown m_numPaddingWidth = new NumericUpDown();
        private readonly NumericUpDown m_numPaddingHeight = new NumericUpDown();
        private readonly NumericUpDown m_numPaddingSmallWidth = new NumericUpDown();
        private readonly NumericUpDown m_numPaddingSmallHeight = new NumericUpDown();

        public PreviewPaneAppearanceForm()
        {
            SuspendLayout();
            AddRow(0, "Back color", m_cpikBackColor, null);
            AddRow(1, "Pages fill color", m_cpikPagesFillColor, null);
            AddRow(2, "Pages padding", m_numPaddingWidth, m_numPaddingHeight);
            AddRow(3, "Pages padding small", m_numPaddingSmallWidth, m_numPaddingSmallHeight);
            ResumeLayout(false);
            m_cpikBackColor.ValueChanged += delegate { SetValue("BackColor", m_cpikBackColor.Value); };
            m_cpikPagesFillColor.ValueChanged += delegate { SetValue("PagesFillColor", m_cpikPagesFillColor.Value); };
            EventHandler padding = delegate
            {
                SetValue("PagesPadding", new Size((int)m_numPaddingWidth.Value, (int)m_numPaddingHeight.Value));
            };
            m_numPaddingWidth.ValueChanged += padding;
            m_numPaddingHeight.ValueChanged += padding;
            EventHandler paddingSmall = delegate
            {
                SetValue("PagesPaddingSmall", new Size((int)m_numPaddingSmallWidth.Value, (int)m_numPaddingSmallHeight.Value));
            };
            m_numPaddingSmallWidth.ValueChanged += paddingSmall;
            m_numPaddingSmallHeight.ValueChanged += paddingSmall;
            m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneAppearance;
            m_lblFormCaption.Text = DesignStrings.PreviewPane.AppearanceToolTip;
        }

        private void AddRow(int row, string text, Control first, Control second)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(8, 12 + row * 27);
            label.Text = text;
            m_pnlContent.Controls.Add(label);
            first.Location = new Point(130, 8 + row * 27);
            first.Size = new Size(second == null ? 140 : 66, 21);
            m_pnlContent.Controls.Add(first);
            if (second != null)
            {
                second.Location = new Point(204, 8 + row * 27);
                second.Size = new Size(66, 21);
                m_pnlContent.Controls.Add(second);
            }
            NumericUpDown number = first as NumericUpDown;
            if (number != null)
                number.Maximum = ((NumericUpDown)second).Maximum = 1000;
        }

        protected override void RefreshControlsValues()
        {
            base.RefreshControlsValues();
            m_cpikBackColor.Value = Control.BackColor;
            m_cpikPagesFillColor.Value = Control.PagesFillColor;
            m_numPaddingWidth.Value = Control.PagesPadding.Width;
            m_numPaddingHeight.Value = Control.PagesPadding.Height;
            m_numPaddingSmallWidth.Value = Control.PagesPaddingSmall.Width;
            m_numPaddingSmallHeight.Value = Control.PagesPaddingSmall.Height;
        }
    }
}
