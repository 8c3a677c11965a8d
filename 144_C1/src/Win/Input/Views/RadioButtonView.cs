/*
 * Shows a radio button by swapping between checked and unchecked glyphs, each resized to the check
 * box glyph size, and reports the stored state through Checked.
 */
using System.Windows.Forms;
using System.Drawing;

using C1.Framework;

using C1.Win.Input.Resources;
using C1.Win.Input.Utils;
using C1.Win.Input.Base.Views;

namespace C1.Win.Input.Views
{
    internal class RadioButtonView : CheckBoxBaseView, IRadioButtonView
    {
        bool _checked;

        public RadioButtonView()
        {
            // Starts with the unchecked glyph, matching _checked, which stays false until SetChecked is
            // called.
            C1Icon glyph = Glyphs.UncheckedRadio;
            glyph.Size = Utils.Consts.CheckBox_GlyphSize;
            SetIcon(glyph);
        }

        /// <summary>
        /// The glyph is replaced before _checked is updated, and Invalidate then requests a repaint
        /// with the new state.
        /// </summary>
        public void SetChecked(bool isChecked)
        {
            C1Icon glyph = isChecked ? Glyphs.CheckedRadio : Glyphs.UncheckedRadio;
            glyph.Size = Utils.Consts.CheckBox_GlyphSize;
            SetIcon(glyph);
            _checked = isChecked;
            Invalidate();
        }

        protected override bool Checked
        {
            get { return _checked; }
        }

        /// <summary>
        /// Example: a glyph at (4, 4, 16, 16) with a scaled inset of 1 gives a focus rectangle of
        /// (3, 3, 18, 18) in root coordinates. With no icon, Rectangle.Empty is returned.
        /// </summary>
        protected override Rectangle GetIconFocusRectangle()
        {
            if (this.IconPanel.HasChildren)
            {
                var r = IconPanel.Children[0].GetBounds(Root);
                int i = ScaleToDeviceDPI(1);
                r.Inflate(i, i);
                return r;
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// The explicit IButtonBaseView members forward to the element's own pressed, hot and
        /// invalidate members.
        /// </summary>
        bool IButtonBaseView.IsPressed
        {
            get { return IsPressed; }
            set { IsPressed = value; }
        }

        bool IButtonBaseView.IsHot
        {
            get { return IsHot; }
            set { IsHot = value; }
        }

        void IButtonBaseView.Invalidate()
        {
            Invalidate();
        }
    }
}
