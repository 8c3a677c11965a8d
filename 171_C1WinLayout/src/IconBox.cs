/*
 * A flat, borderless 16×16 button used for header icons, colored from the helper's theme and
 * switched to the hot color while hovered. The image it draws comes from InnerImage when set, so
 * callers can replace the picture without touching the base background image.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Layout
{
    [ToolboxItem(false)]
    public class IconBox : Button
    {
        private ControlLayoutHelper _helper;

        public IconBox()
        {
            UpdateAppearance();
        }

        internal IconBox(ControlLayoutHelper helper) : this()
        {
            Helper = helper;
        }

        internal ControlLayoutHelper Helper
        {
            get { return _helper; }
            // Applies the theme color only when a different, non-null helper is assigned;
            // reassigning the same helper does nothing.
            set
            {
                if (!ReferenceEquals(_helper, value))
                {
                    _helper = value;
                    if (_helper != null)
                        BackColor = _helper.Theme.ContainerHeader.BackColor;
                }
            }
        }

        /// <summary>
        /// Also called by the caption strip on every layout pass, which resets size and style each
        /// time; the theme color is skipped until a helper is set.
        /// </summary>
        internal virtual void UpdateAppearance()
        {
            Size = new Size(16, 16);
            BackgroundImageLayout = ImageLayout.Zoom;
            TabStop = false;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            if (Helper != null)
                BackColor = Helper.Theme.ContainerHeader.BackColor;
        }

        internal Image InnerImage { get; set; }

        /// <summary>
        /// The getter prefers InnerImage, while the setter writes only the base property, so a
        /// value set here stays hidden while InnerImage is non-null.
        /// </summary>
        public override Image BackgroundImage
        {
            get { return InnerImage ?? base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            if (Helper != null)
                BackColor = Helper.Theme.ContainerHeader.Hot.BackColor;
        }
        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            if (Helper != null)
                BackColor = Helper.Theme.ContainerHeader.BackColor;
        }
    }
}
