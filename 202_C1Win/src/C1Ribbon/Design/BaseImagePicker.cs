/*
 * Holds the image a designer drop-down is editing and raises two events for the hosting editor.
 * Selected signals that a choice is final, and EditValue asks for the full image editor. Either
 * event is skipped when it has no handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon.Design
{
    internal class BaseImagePicker : UserControl
    {
        private Image _elementImage;

        public BaseImagePicker() : base() { }
        public BaseImagePicker(Image image)
            : base()
        {
            _elementImage = image;
        }

        public Image ElementImage
        {
            get { return _elementImage; }
            set { _elementImage = value; }
        }

        public event EventHandler Selected;
        internal void OnSelected()
        {
            if (Selected != null)
            {
                Selected(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValue;
        internal void OnEditValue()
        {
            if (EditValue != null)
            {
                EditValue(this, EventArgs.Empty);
            }
        }
    }
}
