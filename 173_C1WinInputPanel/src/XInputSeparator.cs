/*
 * Draws a separator line as one child panel. Inside a menu it uses the menu item separator style
 * with a zoomed height of 3 and width -1; elsewhere it uses the component's element style with
 * contents centered vertically. It takes no focus, and a click only raises the component's Click
 * event.
 */
using C1.Framework;
using System;

namespace C1.Win.InputPanel
{
    internal class XInputSeparator : XInputElement
    {
        RowPanel _linePanel;

        internal XInputSeparator(InputSeparator inputSeparator)
            : base(inputSeparator)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // A separator is never a focus target.
            Focusable = false;
            _linePanel = new RowPanel();
            Children.Add(_linePanel);
        }

        internal override int ElementHeight
        {
            // -1 reports auto height; otherwise the line panel's fixed height.
            get { return _linePanel.AutoHeight ? -1 : _linePanel.Height; }
            set { _linePanel.Height = value; ; }
        }

        internal override int ElementWidth
        {
            get { return _linePanel.AutoWidth ? -1 : _linePanel.Width; }
            set { _linePanel.Width = value; ; }
        }

        internal override Element ContentElement
        {
            get { return _linePanel; }
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            UpdateHW();
            InputStyle style = xss.InputStyle;
            if (IsHostedInMenu)
            {
                this.Style = xss[XCoreStyles.SpreadContents];
                _linePanel.Style = xss[XMenuStyles.ItemSeparator];
                // The menu height is zoomed from 3 pixels, so the separator scales with the menu.
                Height = xss.Zoom(3);
                Width = -1;
            }
            else
            {
                CustomStyle custom = InputComponent.Style;
                this.Style = custom.GetElementStyle(this, xss[XCoreStyles.MiddleAlignedContents]);
                _linePanel.Style = xss[XElementStyles.InputSeparator];
            }
        }

        public override void OnClick(EventArgs e)
        {
            InputComponent.RaiseClick(true);
        }
    }
}
