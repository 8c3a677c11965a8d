/*
 * Scrollable root element of the input panel control: it wraps a GaldaZoPanel, hosts an
 * XInputLayoutPanel as scroll content and puts arrow glyph images into the line buttons of both
 * scroll bars. Appearance values set from outside are stored here; changes to colors, border and
 * background image call ReapplyTheme on the control, and most of them also raise a change event.
 * ApplyTheme gets the lazily built and refreshed XStyleSet, ApplyStyleSet assigns styles to the
 * panel, the scroll bars and each item's XInputElement, and UpdateStyle fills the dynamic styles
 * from the stored values. The panel owns its back and border brushes and disposes them when they
 * are replaced or in Dispose.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.InputPanel;

namespace C1.Win.InputPanel
{
	internal class XInputPanel : ScrollBarPanel, IToolTipElement, IBrushProvider
	{
		/// <summary>
		/// The owning control; it supplies padding, spacing, font, items and the style-refresh
		/// flag, and receives theme and change notifications.
		/// </summary>
		private GaldaZoPanel _inputPanel;

		/// <summary>
		/// Built on first access to the XStyleSet property and reused afterwards.
		/// </summary>
		private XStyleSet _xStyleSet;
		private XInputLayoutPanel _layoutPanel;
		private ImageElement _scrollUpArrow;
		private ImageElement _scrollDownArrow;
		private ImageElement _scrollLeftArrow;
		private ImageElement _scrollRightArrow;

		private string _toolTip = string.Empty;
		private Color _backColor = Color.Empty;
		private Color _foreColor = Color.Empty;
		/// <summary>
		/// Non-null only while _backColor is non-empty; UpdateStyle uses this to decide whether the
		/// panel or the theme supplies the background.
		/// </summary>
		private Brush _backBrush;
		private Image _backgroundImage;
		private ImageLayout _backgroundImageLayout;
		private Color _borderColor = Color.Empty;
		private int _borderThickness;
		private Image _vThumbHandle;
		private Image _hThumbHandle;
		/// <summary>
		/// Follows the same rule as _backBrush, but for _borderColor; the constructor creates it
		/// from the default border color.
		/// </summary>
		private Brush _borderBrush;

        internal XInputPanel(GaldaZoPanel inputPanel)
        {
            _inputPanel = inputPanel;

            _borderColor = InputStyle.BorderDefaultColor;
            _backgroundImageLayout = ImageLayout.Tile;
            _borderBrush = new SolidBrush(_borderColor);

            this.HitTestable = true;
            // Scroll bars are requested in both directions; the arrow images below go inside each
            // bar's line buttons, where UpdateStyle tells them apart by element identity.
            base.ScrollBars = ScrollBars.Both;

            _scrollUpArrow = new ImageElement();
            _scrollDownArrow = new ImageElement();

            var vScrollBar = base.ScrollBarVertical;
            vScrollBar.LineUpButton.Children.Add(_scrollUpArrow);
            vScrollBar.LineDownButton.Children.Add(_scrollDownArrow);

            _scrollLeftArrow = new ImageElement();
            _scrollRightArrow = new ImageElement();

            var hScrollBar = base.ScrollBarHorizontal;
            // On the horizontal bar, LineUpButton holds the left arrow and LineDownButton the
            // right arrow.
            hScrollBar.LineUpButton.Children.Add(_scrollLeftArrow);
            hScrollBar.LineDownButton.Children.Add(_scrollRightArrow);

            _layoutPanel = new XInputLayoutPanel(this);
            base.ContentElement = _layoutPanel;
        }

        bool IBrushProvider.DisposeBrushAfterUse
        {
            // False because the returned brush is _backBrush, which stays owned by the panel and
            // is disposed only by the BackColor setter or Dispose.
            get { return false; }
        }

        Brush IBrushProvider.GetBrush(Rectangle brushRect)
        {
            return _backBrush;
        }

        Color IBrushProvider.GetBrushColor()
        {
            return _backColor;
        }

        string IToolTipElement.ToolTipText
        {
            get { return _toolTip; }
        }

        internal string ToolTipText
        {
            get
            {
                return _toolTip;
            }
            set
            {
                // Null becomes empty, so IToolTipElement.ToolTipText never returns null.
                _toolTip = value ?? string.Empty;
            }
        }

        internal Image BackgroundImage
        {
            get 
            { 
                return _backgroundImage; 
            }
            set
            {
                // This is a reference comparison; assigning the same image skips the theme reapply
                // and the event.
                if (_backgroundImage != value)
                {
                    _backgroundImage = value;
                    _inputPanel.ReapplyTheme();
                    _inputPanel.RaiseBackgroundImageChanged();
                }
            }
        }

        internal ImageLayout BackgroundImageLayout
        {
            get
            {
                return _backgroundImageLayout;
            }
            set
            {
                if (_backgroundImageLayout != value)
                {
                    _backgroundImageLayout = value;
                    _inputPanel.ReapplyTheme();
                    _inputPanel.RaiseBackgroundImageLayoutChanged();
                }
            }
        }

        internal Color BackColor
        {
            get 
            { 
                return _backColor; 
            }
            set
            {
                if (_backColor != value)
                {
                    // The old brush is disposed before it is replaced; an empty color leaves
                    // _backBrush null, which makes UpdateStyle fall back to the theme's Panel
                    // brush.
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

					_inputPanel.ReapplyTheme();
                    _inputPanel.RaiseBackColorChanged();
                }
            }
        }

        internal Color ForeColor
        {
            get 
            { 
                return _foreColor; 
            }
            set
            {
                if (_foreColor != value)
                {
                    _foreColor = value;
                    _inputPanel.ReapplyTheme();
                    _inputPanel.RaiseForeColorChanged();
                }
            }
        }

        internal int BorderThickness
        {
            get
            {
                return _borderThickness;
            }
            set
            {
                // Only the theme is reapplied, with no change event; zero or a negative value
                // turns off both the border in UpdateStyle and the extra padding in ApplyStyleSet.
                if (_borderThickness != value)
                {
                    _borderThickness = value;
                    _inputPanel.ReapplyTheme();
                }
            }
        }

        internal Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                if (_borderColor != value)
                {
                    if (_borderBrush != null)
                    {
                        _borderBrush.Dispose();
                        _borderBrush = null;
                    }

                    _borderColor = value;
                    // An empty color leaves no border brush, so UpdateStyle sets no border even
                    // when BorderThickness is positive.
                    if (!value.IsEmpty)
                    {
                        _borderBrush = new SolidBrush(value);
                    }

                    _inputPanel.ReapplyTheme();
                }
            }
        }

        internal XStyleSet XStyleSet
        {
            get
            {
                // Built lazily; when the control's StyleSetNeedsRefresh flag is set, UpdateStyles
                // runs once and the flag is cleared, so later reads reuse the styles until the
                // control sets the flag again.
                if (_xStyleSet == null)
                {
                    _xStyleSet = new XStyleSet(_inputPanel);
                }

                if (_inputPanel.StyleSetNeedsRefresh)
                {
                    _xStyleSet.UpdateStyles();
                    _inputPanel.StyleSetNeedsRefresh = false;
                }

                return _xStyleSet;
            }
        }

        internal GaldaZoPanel InputPanel
        {
            get
            {
                return _inputPanel;
            }
        }

        internal XInputLayoutPanel InnerPanel
        {
            get
            {
                return _layoutPanel;
            }
        }

        #region Members - Overridden

        /// <summary>
        /// Releases the brushes and thumb images the panel holds; each field is set to null, so a
        /// repeated call finds nothing to dispose.
        /// </summary>
        internal void Dispose()
        {
            if (_backBrush != null)
            {
                _backBrush.Dispose();
                _backBrush = null;
            }

            if (_borderBrush != null)
            {
                _borderBrush.Dispose();
                _borderBrush = null;
            }

            if(_vThumbHandle != null)
            {
                _vThumbHandle.Dispose();
                _vThumbHandle = null;
            }

            if(_hThumbHandle != null)
            {
                _hThumbHandle.Dispose();
                _hThumbHandle = null;
            }
        }

        internal void ApplyTheme()
        {
            // Goes through the XStyleSet property, so any pending style refresh happens before
            // styles are assigned.
            ApplyStyleSet(this.XStyleSet);
        }

		/// <summary>
		/// Fills a dynamic style chosen by its name and returns true only for the names handled
		/// here.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			XStyleSet xss = (XStyleSet)ds.Owner;
			InputStyle style = xss.InputStyle;
			StyleColorSet colors = style.ColorSet;

			switch (ds.Name)
			{
				case "InputPanel":
					if (_backBrush != null)
					{
						// The panel itself is the brush provider and hands out _backBrush and
						// _backColor through IBrushProvider.
						ds.BackBrushProvider = this;
					}
					else
					{
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.Panel);
					}

					if ((_borderThickness > 0) && (_borderBrush != null))
					{
						// The border is set only when the thickness is positive and a brush
						// exists; ApplyStyleSet adds the same zoomed thickness to the padding.
						ds.Border = xss.ZoomThick(_borderThickness);
						ds.BorderBrush = _borderBrush;
					}

					ds.BackImage = _backgroundImage;
					break;
				case "VScrollArrow":
					{
						// Both vertical arrows share the VScrollArrow style, so identity picks the
						// glyph: the up arrow gets ArrowUp and any other element gets ArrowDown.
						StyleGlyph arrowDir = ((te == _scrollUpArrow) ? StyleGlyph.ArrowUp : StyleGlyph.ArrowDown);

						if (te.IsEnabled)
						{
							ds.BackImage = style.GlyphSet.GetColored(arrowDir, style.ColorSet[StyleColor.ScrollBarArrow], ds.RightToLeft);
						}
						else
						{
							ds.BackImage = style.GlyphSet.GetColored(arrowDir, style.ColorSet[StyleColor.ScrollBarArrowDisabled], ds.RightToLeft);
						}

					}
					break;
				case "HScrollArrow":
					{
						// Same rule as the vertical case: the left arrow gets ArrowLeft and any
						// other element gets ArrowRight.
						StyleGlyph arrowDir = ((te == _scrollLeftArrow) ? StyleGlyph.ArrowLeft : StyleGlyph.ArrowRight);

						if (te.IsEnabled)
						{
							ds.BackImage = style.GlyphSet.GetColored(arrowDir, style.ColorSet[StyleColor.ScrollBarArrow], ds.RightToLeft);
						}
						else
						{
							ds.BackImage = style.GlyphSet.GetColored(arrowDir, style.ColorSet[StyleColor.ScrollBarArrowDisabled], ds.RightToLeft);
						}
					}
					break;
				case "VScrollBarButton":
				case "HScrollBarButton":
					{
						ds.Border = new Thickness(1);

						StyleColor borderColor;

						// States are checked in priority order: disabled, then pressed, then hot,
						// then normal. A pressed button that is also hot therefore shows the
						// pressed brush and border.
						if (!te.IsEnabled)
						{
							borderColor = StyleColor.ScrollBarButtonDisabledBorder;
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonDisabled);
						}
						else if (te.IsPressed)
						{
							borderColor = StyleColor.ScrollBarButtonPressedBorder;
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonPressed);
						}
						else if (te.IsHot)
						{
							borderColor = StyleColor.ScrollBarButtonHotBorder;
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonHot);
						}
						else
						{
							borderColor = StyleColor.ScrollBarButtonBorder;
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButton);
						}

						ds.BorderBrush = colors.GetBrush(borderColor);
					}
					break;
				case "VScrollBarThumb":
				case "HScrollBarThumb":
					{
						// A disabled thumb gets no border or brush here and keeps what its thumb
						// style already defines.
						if (te.IsEnabled)
						{
							ds.Border = new Thickness(1);

							StyleColor thumbBorderColor;

							if (te.IsPressed)
							{
								thumbBorderColor = StyleColor.ScrollBarThumbPressedBorder;
								ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbPressed);
							}
							else if (te.IsHot)
							{
								thumbBorderColor = StyleColor.ScrollBarThumbHotBorder;
								ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbHot);
							}
							else
							{
								thumbBorderColor = StyleColor.ScrollBarThumbBorder;
								ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumb);
							}

							ds.BorderBrush = colors.GetBrush(thumbBorderColor);
						}

					}
					break;
				case "VScrollBarPage":
					ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarTrack);
					break;
				case "HScrollBarPage":
					ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarTrack);
					break;
				default:
					return false;
			}

			return true;

		}

        internal void ApplyStyleSet(XStyleSet xss)
        {
            InputStyle style = xss.InputStyle;

            Style panelStyle;

            // Cloned so the zoomed ChildSpacing written next goes to a private copy, not the
            // object held by the style set; the panel style below is cloned for the same reason
            // before its Padding is changed.
            _layoutPanel.Style = xss[XElementStyles.InnerPanel].Clone();
            _layoutPanel.Style.ChildSpacing = xss.ZoomSize(_inputPanel.ChildSpacing);
			panelStyle = xss[XElementStyles.InputPanel].Clone();
			panelStyle.Padding = xss.ZoomThick(_inputPanel.Padding);

			if (_borderThickness > 0)
			{
				// Padding grows by the zoomed border thickness, so content starts inside the
				// border that UpdateStyle draws.
				panelStyle.Padding = panelStyle.Padding.Inflate(xss.Zoom(_borderThickness));
			}

            // Maps the WinForms ImageLayout to the element's image scaling; None and Center also
            // set the alignment, while Tile, Stretch and Zoom keep the alignment from the cloned
            // style.
            switch (_backgroundImageLayout)
            {
                case ImageLayout.None:
                    panelStyle.BackImageScaling = ImageScaling.None;
                    panelStyle.BackImageAlignment = ImageAlignment.TopLeft;
                    break;
                case ImageLayout.Tile:
                    panelStyle.BackImageScaling = ImageScaling.Tile;
                    break;
                case ImageLayout.Center:
                    panelStyle.BackImageScaling = ImageScaling.None;
                    panelStyle.BackImageAlignment = ImageAlignment.Center;
                    break;
                case ImageLayout.Stretch:
                    panelStyle.BackImageScaling = ImageScaling.Stretch;
                    break;
                case ImageLayout.Zoom:
                    panelStyle.BackImageScaling = ImageScaling.Zoom;
                    break;
            }

			panelStyle.Font = _inputPanel.Font;
			this.Style = panelStyle;

			var vScrollBar = base.ScrollBarVertical;
			// The thumb size follows the visible proportion, and the bar scales with the style
			// set's font zoom factor.
			vScrollBar.ProportionalThumb = true;
			vScrollBar.ZoomFactor = xss.FontZoomFactor;
            vScrollBar.Style = xss[XDropDownStyles.VScrollBar];

            _scrollUpArrow.Style = xss[XDropDownStyles.VScrollArrow];
            _scrollUpArrow.Size = xss.ZoomSize(style.GlyphSet.GetSize(StyleGlyph.ArrowUp));

            _scrollDownArrow.Style = xss[XDropDownStyles.VScrollArrow];
            _scrollDownArrow.Size = xss.ZoomSize(style.GlyphSet.GetSize(StyleGlyph.ArrowDown));

            vScrollBar.LineUpButton.Style = xss[XDropDownStyles.VScrollBarButton];
            vScrollBar.LineDownButton.Style = xss[XDropDownStyles.VScrollBarButton];
            vScrollBar.PageUpButton.Style = xss[XDropDownStyles.VScrollBarPage];
            vScrollBar.PageDownButton.Style = xss[XDropDownStyles.VScrollBarPage];
            vScrollBar.Thumb.Style = xss[XDropDownStyles.VScrollBarThumb];
			vScrollBar.Thumb.Image = null;

			var hScrollBar = base.ScrollBarHorizontal;
			hScrollBar.ProportionalThumb = true;
			hScrollBar.ZoomFactor = xss.FontZoomFactor;
            hScrollBar.Style = xss[XDropDownStyles.HScrollBar];

            _scrollLeftArrow.Style = xss[XDropDownStyles.HScrollArrow];
            _scrollLeftArrow.Size = xss.ZoomSize(style.GlyphSet.GetSize(StyleGlyph.ArrowLeft));

            _scrollRightArrow.Style = xss[XDropDownStyles.HScrollArrow];
            _scrollRightArrow.Size = xss.ZoomSize(style.GlyphSet.GetSize(StyleGlyph.ArrowRight));

            hScrollBar.LineUpButton.Style = xss[XDropDownStyles.HScrollBarButton];
            hScrollBar.LineDownButton.Style = xss[XDropDownStyles.HScrollBarButton];
            hScrollBar.PageUpButton.Style = xss[XDropDownStyles.HScrollBarPage];
            hScrollBar.PageDownButton.Style = xss[XDropDownStyles.HScrollBarPage];
            hScrollBar.Thumb.Style = xss[XDropDownStyles.HScrollBarThumb];
			hScrollBar.Thumb.Image = null;

			// Each item's element is restyled with the same style set, so one ApplyTheme call
			// covers the whole panel.
			foreach (InputComponent inputComponent in _inputPanel.Items)
			{
				XInputElement xInputElement= inputComponent.XInputElement;
				xInputElement.ApplyStyleSet(xss);
			}
        }

		public override void Layout(Graphics g)
        {
            base.Layout(g);

			// OnLayoutCompleted may change the panel; if the panel is left dirty, a second layout
			// runs, with no second OnLayoutCompleted call.
			_inputPanel.OnLayoutCompleted();

			if (base.IsDirty)
			{
				base.Layout(g);
			}
		}
        #endregion
    }
}
