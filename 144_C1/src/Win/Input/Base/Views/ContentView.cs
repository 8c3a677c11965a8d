/*
 * Lays out one icon and one line of text inside a panel and places them relative to each other
 * according to TextImageRelation and their alignments. Each property setter stores its value, and
 * most of them also mark the view dirty. Layout does real work only while the view is dirty. It
 * first finds the content area: with auto-size on, it grows the panel to fit its children;
 * otherwise it fits the text into the bounds the panel already has. LayoutChildren then splits
 * that area between the icon panel and the text element. The two child elements are created once
 * in the constructor and reused for every layout.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Utils;

namespace C1.Win.Input.Base.Views
{
    /// <summary>Represents an area in the user interface for displaying content.</summary>
    internal class ContentView : BasePanel, IContentView
    {
        /// <summary>
        /// An instance of <see cref="StackPanel"/> element that contains child elements -
        /// icons if any.
        /// </summary>
        private readonly StackPanel _iconPanel;

        /// <summary>An instance of text element displaying a text.</summary>
        private readonly TextElement _textElement;

        /// <summary>Contain <see cref="TextImageRelation"/> property value.</summary>
        private TextImageRelation _textImageRelation;

        /// <summary>Contain <see cref="Icon"/> property value.</summary>
        private C1Icon _icon;

        /// <summary>Contain <see cref="TextAlign"/> property value.</summary>
        private ContentAlignment _textAlign;

        /// <summary>Contain <see cref="ImageAlign"/> property value.</summary>
        private ContentAlignment _imageAlign;

        /// <summary>Contain <see cref="AutoSize"/> property value.</summary>
        private bool _autoSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentView"/>.
        /// </summary>
        public ContentView()
        {
            // The icon panel holds at most one element, which the Icon setter rebuilds. The text
            // element is the only child that shows Text.
            _iconPanel = new StackPanel();
            Children.Add(_iconPanel);

            _textElement = new TextElement();
            Children.Add(_textElement);
            // With word wrap off, the text stays on one line when it is measured. The icon panel
            // gets its own Style object so that ImageAlign has a style to write its alignment
            // into.
            _textElement.Style = new Style { WordWrap = false };
            _iconPanel.Style = new Style();

            // The view only displays content: it takes no keyboard focus and is left out of hit
            // testing.
            Focusable = false;
            HitTestable = false;
        }

        #region Implementation of IContentView

        public StringTrimming Trimming
        {
            // Trimming and HotkeyPrefix write straight into the text element's style and do not
            // call SetDirty.
            get => _textElement.Style.Trimming;
            set => _textElement.Style.Trimming = value;
        }

        public HotkeyPrefix HotkeyPrefix
        {
            get => _textElement.Style.HotkeyPrefix;
            set => _textElement.Style.HotkeyPrefix = value;
        }

        /// <summary>Gets or sets text displaying by the text element.</summary>
        public string Text
        {
            // Text passes through to the text element, and this setter does not call SetDirty.
            get => _textElement.Text;
            set => _textElement.Text = value;
        }

        /// <summary>Gets or sets icon for displaying.</summary>
        public C1Icon Icon
        {
            get => _icon;
            set
            {
                // The comparison is by reference, so assigning the same instance again does
                // nothing and the icon element is not rebuilt. Null empties the panel. If
                // CreateElement returns null, the panel stays empty while _icon still holds the
                // new value.
                if (!ReferenceEquals(_icon, value))
                {
                    _icon = value;
                    _iconPanel.Children.Clear();

                    if (!ReferenceEquals(_icon, null))
                    {
                        var iconElement = IconElement.CreateElement(_icon);
                        if (iconElement != null)
                        {
                            _iconPanel.Children.Add(iconElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a text image relation value - specifies where to draw an image
        /// (need for the button with icon).
        /// </summary>
        public TextImageRelation TextImageRelation
        {
            get => _textImageRelation;
            set
            {
                // Only a real change calls SetDirty(true, true), so the next Layout call runs
                // LayoutChildren again.
                if (_textImageRelation != value)
                {
                    _textImageRelation = value;
                    SetDirty(true, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets text alignment value - specifies alignment for the text element.
        /// </summary>
        public ContentAlignment TextAlign
        {
            get => _textAlign;
            set
            {
                if (_textAlign != value)
                {
                    _textAlign = value;
                    // The alignment is stored on the text element's style. LayoutChildren later
                    // reads it back through RenderStyle to choose how to split the space.
                    StyleEx.SetContentAlignment(_textElement.Style, value);
                    SetDirty(true, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets image alignment value - specifies alignment for the icon panel element.
        /// </summary>
        public ContentAlignment ImageAlign
        {
            get => _imageAlign;
            set
            {
                if (_imageAlign != value)
                {
                    _imageAlign = value;
                    // The image alignment goes into the icon panel's own style, and LayoutChildren
                    // reads it back in the same way.
                    StyleEx.SetContentAlignment(_iconPanel.Style, value);
                    SetDirty(true, true);
                }
            }
        }

        /// <summary>
        /// Sets AutoSize property that specifies whether the control automatically resizes to
        /// fit its contents.
        /// </summary>
        /// <param name="autoSize">New property value.</param>
        public void SetAutoSize(bool autoSize)
        {
            // This flag decides whether LayoutChildren takes the content area from
            // GetAutoSizeChildBounds or from GetChildBounds.
            if (_autoSize != autoSize)
            {
                _autoSize = autoSize;
                SetDirty(true, true);
            }
        }

        #endregion

        #region layout

        /// <inheritdoc cref="Element.Layout"/>
        public override void Layout(Graphics g)
        {
            // A view that is not dirty keeps its current child bounds. Clearing the flag after
            // LayoutChildren makes a repeat call with nothing changed return at once.
            if (IsDirty)
            {
                LayoutChildren(g);
                SetDirty(false);
            }
        }

        /// <inheritdoc cref="Element.LayoutChildren"/>
        protected override void LayoutChildren(Graphics g)
        {
            const int TEXT_IMAGE_SPACING = 2;
            // The 2-pixel gap between the icon and the text is scaled to the device DPI before any
            // sizes are compared.
            int contentSpacing = ScaleToDeviceDPI(TEXT_IMAGE_SPACING);
            Rectangle contentBounds;

            if (_autoSize)
            {
                contentBounds = GetAutoSizeChildBounds(g, contentSpacing);
            }
            else
            {
                contentBounds = GetChildBounds(g, contentSpacing);
            }

            var iconBounds = contentBounds;
            var textBounds = contentBounds;

            // The free space is split evenly and given to the text first. For example, a height of
            // 100 with an icon of 20 and text of 16 gives free = 32, textHeight = 48 and
            // iconHeight = 52. With a height of 30, free = -3, so textHeight stays at 16 and the
            // icon gets the remaining 14.
            double freeHeight = (contentBounds.Height - (_iconPanel.Height + _textElement.Height)) / 2d;
            int textHeight = (int)Math.Max(_textElement.Height + freeHeight, _textElement.Height);
            int iconHeight = contentBounds.Height - textHeight;

            // The widths are split the same way; the mixed-alignment cases use these widths for
            // horizontal relations.
            double freeWidth = (contentBounds.Width - (_iconPanel.Width + _textElement.Width)) / 2d;
            int textWidth = (int)Math.Max(_textElement.Width + freeWidth, _textElement.Width);
            int iconWidth = contentBounds.Width - textWidth;

            Alignment textHorAlign = _textElement.RenderStyle.HorizontalAlignment;
            Alignment iconHorAlign = _iconPanel.RenderStyle.HorizontalAlignment;
            Alignment textVertAlign = _textElement.RenderStyle.VerticalAlignment;
            Alignment iconVertAlign = _iconPanel.RenderStyle.VerticalAlignment;

            // Both rectangles start as the whole content area and are narrowed along one axis
            // only. For Overlay, and for any value not listed, both keep the full area and so
            // overlap.
            switch (_textImageRelation)
            {
                case TextImageRelation.ImageAboveText:
                    // When both are Far, the text keeps its measured height at the bottom and the
                    // icon takes the rest above it, minus the spacing.
                    if (textVertAlign == Alignment.Far && iconVertAlign == Alignment.Far)
                    {
                        textBounds.Height = _textElement.Height;
                        iconBounds.Height = contentBounds.Height - textBounds.Height - contentSpacing;
                        textBounds.Y = iconBounds.Bottom + contentSpacing;
                    }
                    else if (textVertAlign == Alignment.Near && iconVertAlign == Alignment.Near)
                    {
                        // When both are Near, the icon keeps its own height at the top and the
                        // text is moved down by that height plus the spacing.
                        iconBounds.Height = _iconPanel.Height;
                        textBounds.Height = contentBounds.Height - iconBounds.Height;
                        textBounds.Y = iconBounds.Bottom + contentSpacing;
                    }
                    else
                    {
                        // Mixed alignments use the even split computed above. Y is set from
                        // iconHeight, offset by the top of the content area.
                        iconBounds.Height = iconHeight;
                        textBounds.Height = textHeight;
                        textBounds.Y = contentBounds.Y + iconHeight + contentSpacing;
                    }

                    break;
                case TextImageRelation.TextAboveImage:
                    // This mirrors ImageAboveText: when both are Far, the icon keeps its own
                    // height and sits below the text.
                    if (textVertAlign == Alignment.Far && iconVertAlign == Alignment.Far)
                    {
                        iconBounds.Height = _iconPanel.Height;
                        textBounds.Height = contentBounds.Height - iconBounds.Height - contentSpacing;
                        iconBounds.Y = textBounds.Bottom + contentSpacing;
                    }
                    else if (textVertAlign == Alignment.Near && iconVertAlign == Alignment.Near)
                    {
                        // When both are Near, the text keeps its measured height at the top and
                        // the icon starts below it, after the spacing.
                        textBounds.Height = _textElement.Height;
                        iconBounds.Height = contentBounds.Height - textBounds.Height;
                        iconBounds.Y = textBounds.Bottom + contentSpacing;
                    }
                    else
                    {
                        // With mixed alignments, the text takes the first textHeight pixels and
                        // the icon starts after them plus the spacing.
                        iconBounds.Height = iconHeight;
                        iconBounds.Y = contentBounds.Y + textHeight + contentSpacing;
                        textBounds.Height = textHeight;
                    }

                    break;
                case TextImageRelation.ImageBeforeText:
                    // The horizontal cases follow the vertical ones, using widths, X positions and
                    // the horizontal alignments.
                    if (textHorAlign == Alignment.Far && iconHorAlign == Alignment.Far)
                    {
                        textBounds.Width = _textElement.Width;
                        iconBounds.Width = contentBounds.Width - textBounds.Width - contentSpacing;
                        textBounds.X = iconBounds.Right + contentSpacing;
                    }
                    else if (textHorAlign == Alignment.Near && iconHorAlign == Alignment.Near)
                    {
                        iconBounds.Width = _iconPanel.Width;
                        textBounds.Width = contentBounds.Width - iconBounds.Width;
                        textBounds.X = iconBounds.Right + contentSpacing;
                    }
                    else
                    {
                        // With mixed alignments, the icon gets iconWidth on the left and the text
                        // starts after it plus the spacing.
                        iconBounds.Width = iconWidth;
                        textBounds.Width = textWidth;
                        textBounds.X = contentBounds.X + iconWidth + contentSpacing;
                    }

                    break;
                case TextImageRelation.TextBeforeImage:
                    if (textHorAlign == Alignment.Far && iconHorAlign == Alignment.Far)
                    {
                        iconBounds.Width = _iconPanel.Width;
                        textBounds.Width = contentBounds.Width - iconBounds.Width - contentSpacing;
                        iconBounds.X = textBounds.Right + contentSpacing;
                    }
                    else if (textHorAlign == Alignment.Near && iconHorAlign == Alignment.Near)
                    {
                        textBounds.Width = _textElement.Width;
                        iconBounds.Width = contentBounds.Width - textBounds.Width;
                        iconBounds.X = textBounds.Right + contentSpacing;
                    }
                    else
                    {
                        // With mixed alignments, the text gets textWidth on the left and the icon
                        // starts after it plus the spacing.
                        iconBounds.Width = iconWidth;
                        textBounds.Width = textWidth;
                        iconBounds.X = contentBounds.X + textWidth + contentSpacing;
                    }

                    break;
            }

            // These are the only calls that give the children their final positions; everything
            // above only computes the rectangles.
            _iconPanel.SetBounds(g, iconBounds);
            _textElement.SetBounds(g, textBounds);
        }

        /// <summary>Gets the area within this element for the content.</summary>
        /// <param name="g"><see cref="Graphics"/> for parent container.</param>
        /// <param name="contentSpacing">spacing two areas (icon and text).</param>
        /// <returns>New value for <see cref="Element.ContentBounds"/> property.</returns>
        private Rectangle GetAutoSizeChildBounds(Graphics g, int contentSpacing)
        {
            // Both children are laid out at their natural size. Their sizes are added along the
            // stacking axis with the spacing, and the larger one is taken across it. For example,
            // with ImageBeforeText, a 16x16 icon and 40x14 text with a spacing of 2 need a content
            // area of 58x16.
            Rectangle contentBounds = ContentBounds;
            // Despite its name, this is the style of this panel, not of the icon; Inflate below
            // adds the panel's own border and padding.
            Style iconStyle = RenderStyle;

            _iconPanel.Layout(g);
            // Marking the text dirty makes it measure itself again even if nothing on it changed,
            // and AutoWidth lets its width follow the text.
            _textElement.SetDirty();
            _textElement.AutoWidth = true;
            _textElement.Layout(g);

            switch (_textImageRelation)
            {
                case TextImageRelation.ImageAboveText:
                case TextImageRelation.TextAboveImage:
                    contentBounds.Width = Math.Max(_iconPanel.Width, _textElement.Width);
                    contentBounds.Height = _iconPanel.Height + _textElement.Height + contentSpacing;
                    break;
                case TextImageRelation.ImageBeforeText:
                case TextImageRelation.TextBeforeImage:
                    contentBounds.Width = _iconPanel.Width + _textElement.Width + contentSpacing;
                    contentBounds.Height = Math.Max(_iconPanel.Height, _textElement.Height);
                    break;
                case TextImageRelation.Overlay:
                    contentBounds.Width = Math.Max(_iconPanel.Width, _textElement.Width);
                    contentBounds.Height = Math.Max(_iconPanel.Height, _textElement.Height);
                    break;
            }

            contentBounds = iconStyle.Inflate(new Rectangle(Point.Empty, contentBounds.Size));

            // Auto-size only ever grows the panel; a panel that is already larger keeps its size.
            if (Width < contentBounds.Width)
                SetWidth(contentBounds.Width);

            if (Height < contentBounds.Height)
                SetHeight(contentBounds.Height);

            // ContentBounds is read again so that the result reflects any SetWidth or SetHeight
            // call made just above.
            return ContentBounds;
        }

        /// <summary>Gets the area within this element for the content.</summary>
        /// <param name="g"><see cref="Graphics"/> for parent container.</param>
        /// <param name="contentSpacing">spacing two areas (icon and text).</param>
        /// <returns>New value for <see cref="Element.ContentBounds"/> property.</returns>
        private Rectangle GetChildBounds(Graphics g, int contentSpacing)
        {
            // The panel's size stays fixed here; only the text element's width is adjusted to the
            // space that is left.
            Rectangle contentBounds = ContentBounds;

            _iconPanel.Layout(g);
            _textElement.SetDirty();
            _textElement.AutoWidth = true;

            switch (_textImageRelation)
            {
                case TextImageRelation.ImageAboveText:
                case TextImageRelation.TextAboveImage:
                    {
                        // For vertical stacking, the spacing is taken from the height and the text
                        // may use the full width.
                        contentBounds.Height -= contentSpacing;
                        _textElement.Width = contentBounds.Width;
                    }
                    break;
                case TextImageRelation.ImageBeforeText:
                case TextImageRelation.TextBeforeImage:
                    {
                        contentBounds.Width -= contentSpacing;
                        // For example, a width of 100 with a spacing of 2 and an icon 20 wide
                        // leaves 78 for the text. If the icon is wider than the area, the text is
                        // measured against a width of 1 instead of a negative one.
                        int textAvailWidth = contentBounds.Width - _iconPanel.Width;
                        Rectangle textBounds = _textElement.ContentBounds;
                        Style textStyle = _textElement.RenderStyle;

                        textBounds.Size = Measure(textStyle, g, _textElement.Text, textAvailWidth < 0 ? 1 : textAvailWidth);
                        // calculates Rectangle with border and padding - final width
                        textBounds = textStyle.Inflate(textBounds);

                        // The text element is only made narrower, to its measured width; it is
                        // never widened past its current width.
                        if (textBounds.Width <= _textElement.Width)
                            _textElement.Width = textBounds.Width;
                    }
                    break;
            }

            // The text is laid out once, after its width is settled. The returned area has the
            // spacing removed along the stacking axis; Overlay returns ContentBounds unchanged.
            _textElement.Layout(g);
            return contentBounds;
        }
        #endregion

        #region dispose

        /// <inheritdoc cref="Element.FinalizeUI"/>
        protected override void FinalizeUI()
        {
            // The base cleanup runs first. Then the children are detached, the icon panel's own
            // children are cleared and this panel's Style is disposed; the null checks let this
            // run when those are missing.
            base.FinalizeUI();
            this.ClearChildren();

            _iconPanel.Children?.Clear();
            Style?.Dispose();
        }
        #endregion
    }
}
