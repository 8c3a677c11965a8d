/*
 * Draws a group header as a RowPanel tree: an outer panel holds an inner row of a collapse glyph
 * cell, an optional image cell and a text cell. Property setters store the value only when it
 * changes and then call ReapplyTheme. ApplyStyleSet resolves the displayed image and assigns menu
 * or element styles, and UpdateStyle fills in glyph, text colors and the background for the named
 * dynamic styles. Collapsed toggles when a mouse press and release both fall inside the collapse
 * cell, or on a double-click, and collapsing is forced off when the header is hosted in a combo
 * box or menu. A mnemonic forwards focus to the next focusable sibling.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
    class XInputGroupHeader 
        : XInputElement
        , IImageHolder
        , IBrushProvider
    {
        /// <summary>
        /// The outer panel is the content element and holds the inner row; the inner row's child
        /// order depends on TextAlign.
        /// </summary>
        private RowPanel _outerElement, _innerElement;
        private RowPanel _collapseCell;
        private ImageElement _collapseElement;
        private RowPanel _imageCell;
        private ButtonImageElement _imageElement;
        private RowPanel _textCell;
        private TextElement _textElement;
        /// <summary>
        /// Exists only while _backColor is not empty. It is owned here and disposed in Dispose or
        /// when BackColor changes.
        /// </summary>
        private Brush _backBrush;
        private Color _backColor = Color.Empty;
        /// <summary>
        /// Press point kept so OnMouseUp can require that the press and the release both land in
        /// the collapse cell.
        /// </summary>
        private Point _mouseDown;
        private HotkeyPrefix _hotkeyPrefix = HotkeyPrefix.Show;
        private Size _imageSize = InputUtil.NotSetSize;
        private InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
        private HorizontalAlignment _textAlign;
        private Image _image;
        private InputImageScaling _imageScaling = InputImageScaling.Scale;
        private int _imageIndex = -1;
        private string _imageKey = string.Empty;
        private bool _collapsible;
        private bool _collapsed;

        internal XInputGroupHeader(InputGroupHeader inputGroupHeader)
            : base(inputGroupHeader)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Not focusable itself; ProcessMnemonic passes focus on to a following sibling.
            this.Focusable = false;

            _outerElement = new RowPanel();
            _innerElement = new RowPanel();
            _collapseCell = new RowPanel();
            _collapseElement = new ImageElement();
            _imageCell = new RowPanel();
            _imageElement = new ButtonImageElement(this, false);
            _textCell = new RowPanel();
            _textElement = new TextElement();
            _textElement.Text = string.Empty;

            _collapseCell.Children.Add(_collapseElement);
            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);

            _innerElement.Children.Add(_collapseCell);
            _innerElement.Children.Add(_imageCell);
            _innerElement.Children.Add(_textCell);

            _outerElement.Children.Add(_innerElement);

            this.Children.Add(_outerElement);

            // The glyph cell stays hidden until Collapsible is set, and the image cell until an
            // image is resolved.
            _collapseCell.Visible = false;
            _imageCell.Visible = false;
        }

        internal override void Dispose()
        {
            if (_backBrush != null)
            {
                _backBrush.Dispose();
                _backBrush = null;
            }
        }

        /// <summary>
        /// The brush is owned and reused by this header, so painting code must not dispose it.
        /// </summary>
        bool IBrushProvider.DisposeBrushAfterUse => false;

        /// <summary>
        /// Ignores the rectangle and returns the same solid brush each time, which is null when no
        /// back color is set.
        /// </summary>
        Brush IBrushProvider.GetBrush(Rectangle brushRect) => _backBrush;

        Color IBrushProvider.GetBrushColor() => _backColor;

        Size IImageHolder.ImageSize => ImageSize;

        InputImageAlignment IImageHolder.ImageAlign => ImageAlign;

        InputImageScaling IImageHolder.ImageScaling => ImageScaling;

        internal string Text
        {
            get => _textElement.Text;
            set => _textElement.Text = value;
        }

        internal HotkeyPrefix HotkeyPrefix
        {
            get => _hotkeyPrefix;
            set
            {
                if (_hotkeyPrefix != value)
                {
                    _hotkeyPrefix = value;
                    this.ReapplyTheme();
                }
            }
        }

        internal HorizontalAlignment TextAlign
        {
            get => _textAlign;
            set
            {
                if (_textAlign != value)
                {
                    _textAlign = value;

                    // Rebuilds the inner row's order: Right alignment puts the collapse glyph
                    // last, and any other alignment puts it first.
                    _innerElement.Children.Clear();
                    if (value == HorizontalAlignment.Right)
                    {
                        _innerElement.Children.Add(_imageCell);
                        _innerElement.Children.Add(_textCell);
                        _innerElement.Children.Add(_collapseCell);
                    }
                    else
                    {
                        _innerElement.Children.Add(_collapseCell);
                        _innerElement.Children.Add(_imageCell);
                        _innerElement.Children.Add(_textCell);
                    }

                    this.ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// The image actually shown, set from ApplyStyleSet; assigning null hides the image cell.
        /// </summary>
        internal Image InnerImage
        {
            get => _imageElement.Image;
            set 
            { 
                _imageElement.Image = value;

                // Show only if it has a value
                _imageCell.Visible = value != null;
            }
        }

        internal Image Image
        {
            get => _image;
            set
            {
                if (_image != value)
                {
                    _image = value;
                    this.ReapplyTheme();
                }
            }
        }

        internal int ImageIndex
        {
            get => _imageIndex;
            set
            {
                if (value != _imageIndex)
                {
                    // Index and key exclude each other: a non-negative index clears the key, while
                    // setting -1 leaves the key as it is.
                    if (value >= 0)
                    {
                        _imageKey = String.Empty;
                    }

                    _imageIndex = value;
                    this.ReapplyTheme();
                }
            }
        }

        internal string ImageKey
        {
            get => _imageKey;
            set
            {
                if (value != _imageKey)
                {
                    // A non-empty key resets the index to -1; an empty key leaves the index
                    // unchanged.
                    if (value.Length > 0)
                    {
                        _imageIndex = -1;
                    }

                    _imageKey = value;
                    this.ReapplyTheme();
                }
            }
        }

        internal Size ImageSize
        {
            get => _imageSize;
            set
            {
                // Compared by width and height only.
                if (_imageSize.Width != value.Width || _imageSize.Height != value.Height)
                {
                    _imageSize = value;
                    this.ReapplyTheme();
                }
            }
        }

        internal InputImageAlignment ImageAlign
        {
            get => _imageAlign;
            set
            {
                if (_imageAlign != value)
                {
                    _imageAlign = value;
                    this.ReapplyTheme();
                }
            }
        }

        internal InputImageScaling ImageScaling
        {
            get => _imageScaling;
            set
            {
                if (_imageScaling != value)
                {
                    _imageScaling = value;
                    this.ReapplyTheme();
                }
            }
        }

        internal Color BackColor
        {
            get => _backColor;
            set
            {
                if (_backColor != value)
                {
                    // The old brush is disposed before it is replaced. An empty color leaves no
                    // brush, so GroupHeaderOuter falls back to the theme brush.
                    if (_backBrush != null)
                    {
                        _backBrush.Dispose();
                        _backBrush = null;
                    }

                    _backColor = value;

                    if (!value.IsEmpty)
                    {
                        _backBrush = new SolidBrush(value);
                    }

                    this.ReapplyTheme();
                    // Fires after the theme is reapplied, so handlers see the updated styles.
                    this.InputGroupHeader.RaiseBackColorChanged();
                }
            }
        }

        internal bool Collapsible
        {
            get => _collapsible;
            set
            {
                if (_collapsible != value)
                {
                    _collapsible = value;
                    // The glyph cell's visibility follows this flag.
                    _collapseCell.Visible = value;
                    this.ReapplyTheme();
                }
            }
        }

        internal bool Collapsed
        {
            get => _collapsed;
            set
            {
                if (_collapsed != value)
                {
                    _collapsed = value;

                    // With no panel, only the field changes and the event still fires. Collapsing
                    // first passes null to panel.Focus. The whole panel's theme is then reapplied
                    // rather than just this header's.
                    var panel = this.InputComponent.InputPanel;
                    if (panel != null)
                    {
                        if (value)
                        {
                            panel.Focus(null);
                        }

                        panel.ReapplyTheme();
                    }

                    this.InputGroupHeader.RaiseCollapsedChanged();
                }
            }
        }

        internal override int ElementHeight
        {
            // -1 reports automatic height; assigning -1 makes the outer panel auto-size.
            get => _outerElement.AutoHeight ? -1 : _outerElement.Height;
            set => _outerElement.Height = value;
        }

        internal override Element ContentElement => _outerElement;

        /// <summary>
        /// Returns true for the style names handled here and false for any other name so callers
        /// can fall back.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            var xss = (XStyleSet)ds.Owner;
            var tss = xss.InputStyle;
            var cs = tss.ColorSet;
            switch (ds.Name)
            {
                case "CollapsingGlyph":
                    // Shows the expand glyph while collapsed and the collapse glyph while
                    // expanded, using the disabled glyph color when the header is disabled.
                    var id = _collapsed ? StyleGlyph.ExpandGroup : StyleGlyph.CollapseGroup;
                    var ci = this.IsEnabled ? StyleColor.HeaderGlyph : StyleColor.HeaderGlyphDisabled;
                    ds.BackImage = tss.GlyphSet.GetColored(id, cs[ci], ds.RightToLeft);
                    break;
                case "HeaderText":
                    if (this.IsEnabled)
                    {
                        // Enabled text goes through the component style's GetForeColor with the
                        // theme color as default; disabled text uses the theme's disabled color
                        // directly.
                        ds.ForeColor = this.InputComponent.Style.GetForeColor(cs[StyleColor.HeaderText]);
                    }
                    else
                    {
                        ds.ForeColor = cs[StyleColor.HeaderDisabledText];
                    }
                    break;
                case "MenuHeaderText":
                    if (this.IsEnabled)
                    {
                        ds.ForeColor = this.InputComponent.Style.GetForeColor(cs[StyleColor.MenuHeaderText]);
                    }
                    else
                    {
                        ds.ForeColor = cs[StyleColor.MenuDisabledText];
                    }
                    break;
                // A custom back color makes this header the brush provider; otherwise the theme
                // brush is used, the menu header brush in menu mode and the panel brush elsewhere.
                case "GroupHeaderOuter":
                    if (_backBrush != null)
                    {
                        ds.BackBrushProvider = this;
                    }
                    else
                    {
                        ds.BackBrushProvider = tss.BrushSet.GetBrushProvider(this.MenuItemMode
                            ? StyleBrush.MenuHeader : StyleBrush.Panel);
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

            var tss = xss.InputStyle;

            // The image is resolved first; this sets InnerImage and with it the image cell's
            // visibility before styles are applied.
            this.InnerImage = this.GetInnerImage(this.Image, this.ImageIndex, this.ImageKey);

            var style = this.InputComponent.Style;

            Style s;

            if (this.IsHostedInComboBox || this.IsHostedInMenu)
            {
                this.MenuItemMode = true;

                // collapse button forced off since the group contents are the input panel items
                _collapseCell.Visible = false;
                // The field is written directly, so the Collapsible setter's ReapplyTheme is not
                // triggered again.
                _collapsible = false;

                this.Style = xss[XMenuStyles.GroupHeader];
                _innerElement.Style = xss[XMenuStyles.GroupHeaderInner];
                _textCell.Style = xss[XMenuStyles.HeaderTextCell];
                // Text style is built from the menu header style with the current hotkey prefix
                // copied in.
                var ts = style.GetTextStyle(xss[XCoreStyles.MenuHeaderText], true);
                ts.HotkeyPrefix = this._hotkeyPrefix;
                _textElement.Style = ts;
                s = xss[XMenuStyles.GroupHeaderOuter];
            }
            else
            {
                this.MenuItemMode = false;

                this.Style = style.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);
                _innerElement.Style = xss[XElementStyles.GroupHeaderInner];
                _textCell.Style = xss[XElementStyles.HeaderTextCell];
                var ts = style.GetTextStyle(xss[XCoreStyles.HeaderText], true);
                ts.HotkeyPrefix = this._hotkeyPrefix;
                _textElement.Style = ts;
                s = xss[XElementStyles.GroupHeaderOuter];
            }

            if (_textAlign != HorizontalAlignment.Left)
            {
                // Left alignment keeps the shared style. Other alignments use a clone so the
                // shared style is not changed: Right maps to Alignment.Right and anything else to
                // Center.
                s = (Style)s.Clone();
                s.HorizontalAlignment = _textAlign == HorizontalAlignment.Right ?
                    Alignment.Right : Alignment.Center;
            }

            _outerElement.Style = s;

            if (_collapsible)
            {
                _collapseCell.Style = xss[XElementStyles.CollapsingCell];
                _collapseElement.Style = xss[XElementStyles.CollapsingGlyph];
                // Glyph size is the zoomed collapse glyph size inflated by the glyph element's own
                // style.
                _collapseElement.Size = _collapseElement.Style.Inflate(xss.ZoomSize(tss.GlyphSet.GetSize(StyleGlyph.CollapseGroup)));
            }

            _imageCell.Style = xss[XCoreStyles.ImageCell];
            _imageElement.ApplyStyleSet(xss);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _mouseDown = e.Location;
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (this.Collapsible)
            {
                var panel = this.InputComponent.InputPanel;
                if (panel != null)
                {
                    var r = panel.GetBounds(_collapseCell);

                    // Requiring both points inside means a press outside and release inside, or
                    // the reverse, does not toggle.
                    if (r.Contains(_mouseDown) && r.Contains(e.Location))
                    {
                        this.Collapsed = !this.Collapsed;
                    }
                }
            }

            // Reset after each release so a stale press point is not reused.
            _mouseDown = Point.Empty;
        }

        public override void OnClick(EventArgs e) => this.InputComponent.RaiseClick(true);

        public override void OnDoubleClick(EventArgs e)
        {
            // A double-click anywhere on the header toggles, not only on the glyph cell.
            if (this.Collapsible)
            {
                this.Collapsed = !this.Collapsed;
            }
        }

        internal override bool WantsMnemonic(char charCode)
        {
            // A collapsed header refuses mnemonics, as does a disabled or hidden one.
            return this.IsEnabled
                && this.IsVisible
                && !this.Collapsed
                && Control.IsMnemonic(charCode, this.Text);
        }

        internal override bool ProcessMnemonic(char charCode)
        {
            // Walks forward from the header through its parent's children and focuses the first
            // XInputElement that accepts focus. Returns false if none does or if the header is not
            // found among them.
            var sibs = this.Parent.Children;
            var indexOfMe = sibs.IndexOf(this);
            if (indexOfMe >= 0)
            {
                indexOfMe += 1;
                while (indexOfMe < sibs.Count)
                {
                    if (sibs[indexOfMe] is XInputElement xie && xie.FocusIfAvailable(false))
                    {
                        return true;
                    }

                    indexOfMe += 1;
                }
            }
            return false;
        }

        private InputGroupHeader InputGroupHeader => (InputGroupHeader)InputComponent;
    }
}
