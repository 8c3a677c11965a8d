/*
 * Shows a 3×3 grid of radio-style glyph buttons, one for each ContentAlignment, and exposes the
 * pressed one as a ContentAlignment Value. A click goes through OnAlignmentChanged, which
 * unpresses the previously selected glyph, records the clicked one and raises ValueChanged. The
 * Value setter does the same from code, but raises ValueChanged only when the selection actually
 * moves. ApplyStyle walks the grid rows and gives each styled cell a scaled one-unit border in its
 * fore colour for every visual state. Dispose detaches the click handler from all nine glyphs.
 */
using C1.Framework;
using C1.Util;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.RulesManager.View
{
    internal class AlignmentPanelElement : GridPanel, IDisposable, IValuableElement<System.Drawing.ContentAlignment>, IStyledElement
    {
        /// <summary>
        /// The glyph currently pressed, or null when nothing is selected; the Value getter maps it
        /// back to a ContentAlignment by reference comparison with the nine fields below.
        /// </summary>
        private GlyphElement _selected;
        private GlyphElement _topLeft;
        private GlyphElement _topCenter;
        private GlyphElement _topRight;
        private GlyphElement _middleLeft;
        private GlyphElement _middleCenter;
        private GlyphElement _middleRight;
        private GlyphElement _bottomLeft;
        private GlyphElement _bottomCenter;
        private GlyphElement _bottomRight;

        public AlignmentPanelElement()
        {
            // ApplyStyle writes theme values into Style and sets its border, so Style must exist
            // before any theme is applied.
            Style = new C1.Framework.Style();
            // Every glyph is a radio-type button with a 24-size icon; exclusivity between them is
            // enforced by OnAlignmentChanged and the Value setter, not by the buttons themselves.
            _topLeft = new GlyphElement(ImageHolder.Instance.AlignTopLeft.ToC1Icon(24), ButtonType.Radio);
            _topCenter = new GlyphElement(ImageHolder.Instance.AlignTop.ToC1Icon(24), ButtonType.Radio);
            _topRight = new GlyphElement(ImageHolder.Instance.AlignTopRight.ToC1Icon(24), ButtonType.Radio);
            _middleLeft = new GlyphElement(ImageHolder.Instance.AlignLeft.ToC1Icon(24), ButtonType.Radio);
            _middleCenter = new GlyphElement(ImageHolder.Instance.AlignMiddle.ToC1Icon(24), ButtonType.Radio);
            _middleRight = new GlyphElement(ImageHolder.Instance.AlignRight.ToC1Icon(24), ButtonType.Radio);
            _bottomLeft = new GlyphElement(ImageHolder.Instance.AlignBottomLeft.ToC1Icon(24), ButtonType.Radio);
            _bottomCenter = new GlyphElement(ImageHolder.Instance.AlignBottom.ToC1Icon(24), ButtonType.Radio);
            _bottomRight = new GlyphElement(ImageHolder.Instance.AlignBottomRight.ToC1Icon(24), ButtonType.Radio);
            // All nine glyphs share one handler, which tells them apart by the sender.
            _topLeft.Click += OnAlignmentChanged;
            _topCenter.Click += OnAlignmentChanged;
            _topRight.Click += OnAlignmentChanged;
            _middleLeft.Click += OnAlignmentChanged;
            _middleCenter.Click += OnAlignmentChanged;
            _middleRight.Click += OnAlignmentChanged;
            _bottomLeft.Click += OnAlignmentChanged;
            _bottomCenter.Click += OnAlignmentChanged;
            _bottomRight.Click += OnAlignmentChanged;

            // The first index is the row (top, middle, bottom) and the second is the column (left,
            // center, right), so each glyph sits where its alignment points.
            this[0, 0].Element = _topLeft;
            this[0, 1].Element = _topCenter;
            this[0, 2].Element = _topRight;
            this[1, 0].Element = _middleLeft;
            this[1, 1].Element = _middleCenter;
            this[1, 2].Element = _middleRight;
            this[2, 0].Element = _bottomLeft;
            this[2, 1].Element = _bottomCenter;
            this[2, 2].Element = _bottomRight;
        }

        /// <summary>
        /// Keeps at most one glyph pressed: if a different glyph was clicked, the old one is
        /// unpressed and the sender becomes the selection. A sender that is not a GlyphElement
        /// leaves the selection null.
        /// </summary>
        private void OnAlignmentChanged(object s, EventArgs e)
        {
            if(_selected != s)
            {
                if (_selected != null)
                    _selected.IsPressed = false;
                _selected = s as GlyphElement;
            }
            // Raised on every click, including a repeated click on the already selected glyph; the
            // Value setter, by contrast, only raises it on a real change.
            ValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Applies the theme first, then overrides border, margins and border colour in all four
        /// states so that a pressed glyph shows a frame.
        /// </summary>
        private void ApplyStyleToItem(IStyledElement item, RulesManagerStyles theme)
        {
            item.ApplyStyle(theme);
            var border = HighDpi.Scale(1);
            var paddingBorder = border * 2;
            // Margins grow by twice the border width so the added border has room. For example, a
            // scaled border of 2 turns margins 3 wide and 3 high into 7 and 7.
            var margins = new Thickness(item.Style.Margins.Width + paddingBorder, item.Style.Margins.Height + paddingBorder);
            item.Style.Border = border;
            item.Style.Margins = margins;
            // In each state the border colour follows that state's fore colour, so hot and pressed
            // frames pick up the themed foreground.
            item.Style.BorderColor = item.Style.ForeColor;
            item.Style.Hot.Border = border;
            item.Style.Hot.Margins = margins;
            item.Style.Hot.BorderColor = item.Style.Hot.ForeColor;
            item.Style.Pressed.Border = border;
            item.Style.Pressed.Margins = margins;
            item.Style.Pressed.BorderColor = item.Style.Pressed.ForeColor;
            item.Style.HotPressed.Border = border;
            item.Style.HotPressed.Margins = margins;
            item.Style.HotPressed.BorderColor = item.Style.HotPressed.ForeColor;
        }

        public event EventHandler ValueChanged;

        public ContentAlignment Value
        {
            get
            {
                if (_selected == _topLeft)
                    return ContentAlignment.TopLeft;
                else if (_selected == _topCenter)
                    return ContentAlignment.TopCenter;
                else if (_selected == _topRight)
                    return ContentAlignment.TopRight;
                else if (_selected == _middleLeft)
                    return ContentAlignment.MiddleLeft;
                else if (_selected == _middleCenter)
                    return ContentAlignment.MiddleCenter;
                else if (_selected == _middleRight)
                    return ContentAlignment.MiddleRight;
                else if (_selected == _bottomLeft)
                    return ContentAlignment.BottomLeft;
                else if (_selected == _bottomCenter)
                    return ContentAlignment.BottomCenter;
                else if (_selected == _bottomRight)
                    return ContentAlignment.BottomRight;
                // Reached only when _selected is null; 0 is not one of the nine named
                // ContentAlignment values.
                return 0;
            }
            set
            {
                // The old glyph is unpressed before the switch, so a value outside the nine cases
                // leaves no glyph pressed.
                if (_selected != null)
                    _selected.IsPressed = false;

                // The previous selection is kept so that ValueChanged fires only when the selected
                // glyph differs. Re-setting the current alignment unpresses it and presses it
                // again silently.
                var old = _selected;
                switch (value)
                {
                    case ContentAlignment.TopLeft:
                        _topLeft.IsPressed = true;
                        _selected = _topLeft;
                        break;
                    case ContentAlignment.TopCenter:
                        _topCenter.IsPressed = true;
                        _selected = _topCenter;
                        break;
                    case ContentAlignment.TopRight:
                        _topRight.IsPressed = true;
                        _selected = _topRight;
                        break;
                    case ContentAlignment.MiddleLeft:
                        _middleLeft.IsPressed = true;
                        _selected = _middleLeft;
                        break;
                    case ContentAlignment.MiddleCenter:
                        _middleCenter.IsPressed = true;
                        _selected = _middleCenter;
                        break;
                    case ContentAlignment.MiddleRight:
                        _middleRight.IsPressed = true;
                        _selected = _middleRight;
                        break;
                    case ContentAlignment.BottomLeft:
                        _bottomLeft.IsPressed = true;
                        _selected = _bottomLeft;
                        break;
                    case ContentAlignment.BottomCenter:
                        _bottomCenter.IsPressed = true;
                        _selected = _bottomCenter;
                        break;
                    case ContentAlignment.BottomRight:
                        _bottomRight.IsPressed = true;
                        _selected = _bottomRight;
                        break;
                    // Any other value, such as 0 or a combination of flags, clears the selection.
                    default:
                        _selected = null;
                        break;
                }
                if(old != _selected)
                    ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A null theme leaves every style untouched.
        /// </summary>
        public void ApplyStyle(RulesManagerStyles theme)
        {
            if(theme == null)
            {
                return;
            }

            // The panel's children are GridRow objects; each styled cell element inside them gets
            // the theme plus the border overrides.
            foreach (GridRow r in Children)
                foreach (var child in r.Children)
                {
                    if (child is IStyledElement e)
                    {
                        ApplyStyleToItem(e, theme);
                    }
                }
           
            // The panel itself takes the drop-down form style and then a fixed border of 1.
            theme?.DropDowns.Form.ApplyToStyle(Style);
            Style.Border = 1;
            SetDirty();
        }

        /// <summary>
        /// RightToLeft is forced back to false so the grid never mirrors and a left glyph stays on
        /// the left.
        /// </summary>
        protected override void OnRightToLeftChanged()
        {
            base.OnRightToLeftChanged();
            this.RightToLeft = false;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the click subscriptions are removed here; the glyph elements themselves are not
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(_topLeft!= null)
                {
                    _topLeft.Click -= OnAlignmentChanged;
                }
                if (_topCenter != null)
                {
                    _topCenter.Click -= OnAlignmentChanged;
                }
                if (_topRight != null)
                {
                    _topRight.Click -= OnAlignmentChanged;
                }
                if (_middleLeft != null)
                {
                    _middleLeft.Click -= OnAlignmentChanged;
                }
                if (_middleCenter != null)
                {
                    _middleCenter.Click -= OnAlignmentChanged;
                }
                if (_middleRight != null)
                {
                    _middleRight.Click -= OnAlignmentChanged;
                }
                if (_bottomLeft != null)
                {
                    _bottomLeft.Click -= OnAlignmentChanged;
                }
                if (_bottomCenter != null)
                {
                    _bottomCenter.Click -= OnAlignmentChanged;
                }
                if (_bottomRight != null)
                {
                    _bottomRight.Click -= OnAlignmentChanged;
                }
            }
        }
    }
}
