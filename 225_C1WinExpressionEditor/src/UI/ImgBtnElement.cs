/*
 * A clickable button that draws a font glyph, used for the operator buttons. The constructor turns
 * the given text into a C1FontIcon cell whose style is named "ImgeCell", which the owning
 * ButtonPanelElement matches to color the glyph. Mouse events set the hot and pressed states; a
 * left release that follows a left press on this button raises the click, and OnClick then calls
 * the stored handler. UpdateStyle copies the theme into the style and gives the hot and pressed
 * states the same padding and margins, so the button keeps its size as its state changes.
 */
using System;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.ExpressionEditor.Model;
using C1.Win.ExpressionEditor.Util;

namespace C1.Win.ExpressionEditor.UI
{
    internal class ImgBtnElement : ButtonElement, IStyledPanelElement
    {
        public delegate void ClickHandler();

        private ButtonPanelElement _owner;
        private ClickHandler _clickHandler;

        public ImgBtnElement(string name, string text, ButtonPanelElement owner, ClickHandler func)
        {
            Name = name;
            _owner = owner;
            _clickHandler = func;
            HitTestable = true;
            var icon = new C1FontIcon { Text = text };
            ImageCell = IconElement.CreateElement(icon);
            // Cell size comes from HighDpiHelper for a base of 16.
            ImageCell.Size = HighDpiHelper.GetSize(16);
            // The style name must match the one ButtonPanelElement tests for when it colors the
            // glyph.
            ImageCell.Style = new Style(this)
                              {
                                  Name = "ImgeCell",
                                  HorizontalAlignment = Alignment.Center,
                              };
            this.Children.Add(ImageCell);
            UpdateStyle();
        }

        #region properties

        protected IconElement ImageCell { get; private set; }
        public string Name { get; private set; }


        public ClickHandler ClickFunction
        {
            get
            {
                return _clickHandler;
            }
            set
            {
                _clickHandler = value;
            }
        }
        #endregion

        public ExpressionEditorPanelTheme Theme
        {
            get
            {
                return _owner.Theme;
            }
        }

        public void UpdateStyle()
        {
            if (Style == null)
                Style = new Style(this) { Name = "Button" };
            Theme.ImageButton.ApplyToStyle(Style);
            // Hot and pressed reuse the normal spacing so the button does not shift or resize when
            // hovered or pressed.
            Style.Hot.Padding = Style.Padding;
            Style.Hot.Margins = Style.Margins;
            Style.Pressed.Padding = Style.Padding;
            Style.Pressed.Margins = Style.Margins;
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            ImgBtnElement element = targetElement as ImgBtnElement;
            if (element != null)
            {
                // Pressed wins over hot; the chosen state's background, text color and border are
                // copied into the dynamic style.
                Style style = Theme.ImageButton.GetStyle();
                if (element.IsPressed)
                {
                    style = style.Pressed;
                }
                else if (element.IsHot)
                {
                    style = style.Hot;
                }
                ds.BackBrushProvider = style.BackBrushProvider;
                ds.ForeColor = style.ForeColor;
                ds.Border = style.Border;
                ds.BorderBrush = style.BorderBrush;
                return true;
            }
            else
            {
                return base.UpdateStyle(ds, targetElement);
            }
        }

        #region override methods

        public override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // A null handler throws here, so one must be supplied at construction or through
            // ClickFunction.
            _clickHandler();
        }

        public override void OnMouseEnter(EventArgs e)
        {            
            IsHot = true;
        }

        public override void OnMouseLeave(EventArgs e)
        {
            // A focused button stays hot after the pointer leaves.
            if (!Focused)
            IsHot = false;            
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            IsPressed = true;
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // IsPressed is only set by a left press on this button, so a release that did not
                // start here raises no click.
                if (IsPressed)
                {
                    OnClick();
                }
                // Cleared on every left release, whether or not a click was raised.
                IsPressed = false;
            }            
        }
        #endregion
    }
}
