 /*
  * Shows HTML-formatted label text in an HtmlElement inside a RowPanel. The label itself is not
  * focusable, and a mnemonic moves focus to a neighbouring sibling. Both the Text setter and
  * ApplyStyleSet push the component's FontPadding flag into every unlocked style of the parsed
  * HTML tree and update the inner panel's automatic width.
  */
 using C1.Framework;
 using C1.Framework.Html;
 using System;
 using System.Windows.Forms;
 using HtmlElement = C1.Framework.Html.HtmlElement;

namespace C1.Win.InputPanel
{
    class XInputHtmlLabel
        : XInputElement
    {
        private HtmlElement _htmlElement;
        private RowPanel _innerPanel;

        internal XInputHtmlLabel(InputHtmlLabel inputLabel)
            : base(inputLabel)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            this.Focusable = false;
            // No line break is requested around the label.
            this.Break = BreakType.None;

            _htmlElement = new HtmlElement(new Style(), false);
            _htmlElement.ShowHotKeys = true;
            _htmlElement.Html = string.Empty;
            _innerPanel = new RowPanel();

            _innerPanel.Children.Add(_htmlElement);
            this.Children.Add(_innerPanel);
        }

        internal string Text
        {
            get => _htmlElement.Html;
            set
            {
                // The style is read before setting Html and assigned back afterwards, so it is
                // kept across the text change.
                var s = _htmlElement.Style;
                _htmlElement.Html = value;
                _htmlElement.Style = s;
                var style = this.InputComponent.Style;

                // Children is checked for null because SetFontPadding reads the child list without
                // checking it.
                if (_htmlElement.Children != null)
                {
                    SetFontPadding(_htmlElement, style.FontPadding);
                }

                UpdatePanelWidth();
            }
        }

        internal void UpdatePanelWidth()
        {
            // Skipped while the component is initializing or when the inner panel has a fixed
            // width; otherwise it runs only for an auto-width label or any alignment other than
            // Spread.
            if (!this.InputComponent.Initializing && _innerPanel.AutoWidth)
            {
                if (this.AutoWidth
                    || this.InputComponent.EffectiveHorizontalAlign != InputContentAlignment.Spread)
                {
                    // A fixed width is assigned first so that setting -1 is a real change, moving
                    // the width from fixed back to automatic.
                    _innerPanel.Width = 10000;
                    _innerPanel.Width = -1;
                }
            }
        }

        internal override int ElementHeight
        {
            get => _innerPanel.AutoHeight ? -1 : _innerPanel.Height;
            set
            {
                // The same fixed-then-automatic step as UpdatePanelWidth when -1 (automatic) is
                // requested.
                if (value == -1)
                {
                    _innerPanel.Height = 10000;
                }
                _innerPanel.Height = value;
            }
        }

        internal override int ElementWidth
        {
            get => _innerPanel.AutoWidth ? -1 : _innerPanel.Width;
            set
            {
                if (value == -1)
                {
                    _innerPanel.Width = 10000;
                }
                _innerPanel.Width = value;
            }
        }

        internal override Element ContentElement => _innerPanel;

        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            var xss = (XStyleSet)ds.Owner;
            var cs = xss.InputStyle.ColorSet;
            switch (ds.Name)
            {
                case "OuterText":
                    if (!te.IsEnabled)
                    {
                        ds.ForeColor = cs[StyleColor.DisabledText];
                    }
                    else
                    {
                        ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.Text]);
                    }
                    break;
                default:
                    return false;
            }
            return true;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            this.UpdateHW();
            this.UpdatePanelWidth();

            var _ = xss.InputStyle;

            var style = InputComponent.Style;
            this.Style = style.GetElementStyle(this, xss[XCoreStyles.SpreadContents]);

            // allows for padding to be updated dynamically.
            _innerPanel.Style = xss[XCoreStyles.SpreadContents];
            // Clearing and restoring the markup makes the second assignment a change, so the
            // content is rebuilt before the new text style and padding are applied.
            var temp = _htmlElement.Html;
            _htmlElement.Html = string.Empty;
            _htmlElement.Html = temp;
            _htmlElement.Style = style.GetTextStyle(xss[XCoreStyles.OuterText], false);

            if (_htmlElement.Children != null)
            {
                SetFontPadding(_htmlElement, style.FontPadding);
            }
        }

        /// <summary>
        /// Depth-first walk over the whole element tree that sets FontPadding on every child style
        /// that exists and is not locked; the caller must pass an element whose Children is not
        /// null.
        /// </summary>
        private static void SetFontPadding(Element e, bool value)
        {
            var es = e.Children;
            for (var i = 0; i < es.Count; i += 1)
            {
                var c = es[i];
                if (c.Style != null && !c.Style.Locked)
                {
                    c.Style.FontPadding = value;
                }
                if (c.Children != null)
                {
                    SetFontPadding(c, value);
                }
            }
        }

        public override void OnClick(EventArgs e) => this.InputComponent.RaiseClick(true);

        internal override bool WantsMnemonic(char charCode)
        {
            // Unlike the group header, there is no collapsed check here.
            return this.IsEnabled
                && this.IsVisible
                && Control.IsMnemonic(charCode, this.Text);
        }

        internal override bool ProcessMnemonic(char charCode)
        {
            // Tries only the next sibling and then the previous one, and returns true at the first
            // that accepts focus.
            var sibs = this.Parent.Children;
            var indexOfMe = sibs.IndexOf(this);
            if (indexOfMe > -1)
            {
                if (indexOfMe < sibs.Count - 1)
                {
                    if (sibs[indexOfMe + 1] is XInputElement xie && xie.FocusIfAvailable(false))
                    {
                        return true;
                    }
                }

                if (indexOfMe > 0)
                {
                    if (sibs[indexOfMe - 1] is XInputElement xie && xie.FocusIfAvailable(false))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
