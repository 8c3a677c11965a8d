/*
 * Windows Forms control that hosts the ColorPickerDropDownElement. It passes color, visibility and
 * style calls straight through to the element and raises its own ColorChanged when the element's
 * color changes. With AutoSize on, the control's preferred size is taken from the element, so the
 * drop-down fits its content.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Themes;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Pickers.ColorPicker.Styles;

namespace C1.Win.Input.Pickers.ColorPicker
{
    internal class DropDownColorView : XView, IColorHolder, IColor, IShowTransparentOrEmpty, IStyled
    {
        private ColorPickerDropDownElement _element;

        public DropDownColorView()
        {
            BorderStyle = BorderStyle.None;
            ScrollBars = ScrollBars.None;
            AutoSize = true;
            _element = new ColorPickerDropDownElement();
            // The element's event is forwarded through OnColorChanged so that subscribers receive
            // this control, not the element, as sender.
            _element.ColorChanged += new EventHandler(OnColorChanged);
            Element = _element;
        }

        public event EventHandler ColorChanged;

        public Color Color
        {
            get
            {
                return _element.Color;
            }
            set
            {
                _element.Color = value;
            }
        }

        public void ShowEmpty(bool show)
        {
            _element.ShowEmpty(show);
        }

        public void ShowTransparent(bool show)
        {
            _element.ShowTransparent(show);
        }

        public void ApplyStyle(C1.Win.Themes.BaseStyle style, int dpi)
        {
            _element.ApplyStyle(style, dpi);
        }

        public override Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            if (AutoSize)
                return _element.GetPreferredSize(proposedSize);

            return base.GetPreferredSize(proposedSize);
        }

        private void OnColorChanged(object sender, EventArgs e)
        {
            // Subscribers are read and invoked directly, so there is nothing to do when no one has
            // subscribed.
            if (ColorChanged != null)
                ColorChanged(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A new delegate to the same instance method removes the subscription added in the
                // constructor, because delegate equality compares target and method.
                _element.ColorChanged -= new EventHandler(OnColorChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Accessibility is supplied by DropDownAccessibleObject for this control.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new DropDownAccessibleObject(this);
        }
    }
}
