/*
 * Draws and handles the caption-bar window buttons (help, minimize, maximize, close) for a ribbon
 * form. The constructor adds four WindowButtonElement children in a fixed order, and the
 * HelpButton, MinimizeButton, MaximizeButton and CloseButton properties read them back by index 0
 * to 3. Callers store visibility and enabled flags through UpdateButtonState and the window state
 * through WindowStateChanged. ApplyStyleSet or ApplyTheme then pushes those flags onto the
 * buttons, while UpdateStyle and RenderChildren read them on each style update and paint.
 * ApplyTheme may create DPI-scaled bitmaps, which CleanImages disposes at the start of the next
 * ApplyStyleSet or ApplyTheme. Clicks release mouse capture, clear the button's hot and pressed
 * state, and forward to the IC1RibbonForm.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon {

	internal class XRibbonWindowButtons : XRibbonElement {
		/// <summary>
		/// Flags stored by UpdateButtonState. Help has a visible flag but no enabled flag, so it is
		/// always styled as enabled.
		/// </summary>
		private bool _helpVisible;
		private bool _minimizeVisible;
		private bool _minimizeEnabled;
		private bool _maximizeVisible;
		private bool _maximizeEnabled;
		private bool _closeVisible;
		private bool _closeEnabled;

		/// <summary>
		/// Set by WindowStateChanged. When true, the minimize or maximize button shows the restore
		/// glyph, image and tooltip instead of its own.
		/// </summary>
		private bool _showMinimizeAsRestore;
		private bool _showMaximizeAsRestore;

		/// <summary>
		/// True only when ApplyTheme created scaled bitmaps for that button's normal, hot and
		/// pressed images. CleanImages disposes those bitmaps and resets the flag.
		/// </summary>
		private bool _helpImageSet;
		private bool _minImageSet;
		private bool _maxImageSet;
		private bool _closeImageSet;

		/// <summary>
		/// A ButtonElement tagged with its FormButtonStyle, which UpdateStyle switches on and the
		/// accessible name reports. Its mouse overrides implement press-then-release-inside click
		/// behavior.
		/// </summary>
		private class WindowButtonElement : ButtonElement, IRibbonAccessibleElement {
			internal FormButtonStyle FormButtonStyle;

            private ElementAccessibleObject _accObject;

			/// <summary>
			/// Set on a left-button press of an enabled, hot button. Cleared on any left-button
			/// release or when capture is lost.
			/// </summary>
			private bool _mouseDownOccured;

			internal WindowButtonElement(FormButtonStyle formButtonStyle)
				: base(null, null) {
				FormButtonStyle = formButtonStyle;
			}

            #region IRibbonAccessibleElement

            Element IRibbonAccessibleElement.Element {
                get {
                    return this;
                }
            }

            AccessibleObject IRibbonAccessibleElement.AccessibleObject {
                get {
                    // The accessible object is created lazily on first request and the same
                    // instance is returned afterwards.
                    if (_accObject == null) {
                        _accObject = new ElementAccessibleObject(this);
                    }
                    return _accObject;
                }
            }

            AccessibleRole IRibbonAccessibleElement.Role {
                get {
                    return AccessibleRole.PushButton;
                }
            }

            string IRibbonAccessibleElement.Name {
                get {
                    // The enum member name is used as the accessible name, e.g. "Close" for
                    // FormButtonStyle.Close.
                    return FormButtonStyle.ToString();
                }
            }

            string IRibbonAccessibleElement.Value {
                get {
                    return string.Empty;
                }
                set {
                    // do nothing
                }
            }

            AccessibleStates IRibbonAccessibleElement.State {
                get {
                    AccessibleStates ret = AccessibleStates.None;

                    // Unavailable is the only state ever reported, and only when the button is
                    // disabled.
                    if (!IsEnabled) {
                        ret |= AccessibleStates.Unavailable;
                    }

                    return ret;
                }
            }

            ArrayList IRibbonAccessibleElement.Children {
                get {
                    return null;
                }
            }
            string IRibbonAccessibleElement.DefaultAction {
                get {
                    return "Click";
                }
            }
            void IRibbonAccessibleElement.DoDefaultAction() {
                // Runs the same OnClick path that a mouse release inside the button uses.
                OnClick();
            }

            void IRibbonAccessibleElement.Focus() {
                // do nothing - no focus concept...
            }

            #endregion IRibbonAccessibleElement

            /// <summary>
            /// Internal use only
            /// </summary>
            /// <param name="e"></param>
            public override void OnMouseMove(MouseEventArgs e) {
				base.OnMouseMove(e);
				// While a left press is in progress, hot and pressed both follow whether the
				// pointer is over the element. Dragging off the button un-presses it, and dragging
				// back re-presses it.
				if (_mouseDownOccured) {
					IsHot = IsPressed = RibbonUtil.IsElementHot(this);
				}
			}

			/// <summary>
			/// Internal use only
			/// </summary>
            /// <param name="e"></param>
            public override void OnMouseDown(MouseEventArgs e) {
				// Presses on a disabled button, or one the pointer is not over, are swallowed
				// entirely and the base handler is not called.
				if (IsEnabled && IsHot) {
					if (e.Button == MouseButtons.Left) {
						_mouseDownOccured = true;
					}
					base.OnMouseDown(e);
				}
			}

            /// <summary>
            /// Internal use only
            /// </summary>
            /// <param name="e"></param>
            public override void OnMouseUp(MouseEventArgs e) {
				// A click needs all of these together: enabled, currently pressed, left button, a
				// recorded press, and the pointer still over the element.
				if (IsEnabled && IsPressed && e.Button == MouseButtons.Left && _mouseDownOccured && RibbonUtil.IsElementHot(this)) {
					OnClick();
				}
				// The press flag is cleared on every left-button release, whether or not a click
				// fired.
				if (e.Button == MouseButtons.Left) {
					_mouseDownOccured = false;
				}
			}

            /// <summary>
            /// Internal use only
            /// </summary>
            /// <param name="e"></param>
            public override void OnMouseLostCapture(MouseEventArgs e) {
				// Losing capture cancels the pending press, so a later release cannot produce a
				// click.
				_mouseDownOccured = false;
			}
		}

		/// <summary>
		/// The order of the Children.Add calls fixes the indices the button properties rely on.
		/// Only help and close get tooltips here, because the minimize and maximize tooltips depend
		/// on the restore flags and are set in ApplyStyleSet and ApplyTheme.
		/// </summary>
		internal XRibbonWindowButtons(IRibbonItem ribbonItem) : base(ribbonItem) {
            ButtonElement button;

			button = new WindowButtonElement(FormButtonStyle.Help);
            button.ToolTipText = Localization.Strings.WindowButtons.Help;
			button.Click += new EventHandler(HelpButton_Click);
			Children.Add(button);

			button = new WindowButtonElement(FormButtonStyle.Minimize);
			button.Click += new EventHandler(MinimizeButton_Click);
			Children.Add(button);

			button = new WindowButtonElement(FormButtonStyle.Maximize);
			button.Click += new EventHandler(MaximizeButton_Click);
			Children.Add(button);

			button = new WindowButtonElement(FormButtonStyle.Close);
            button.ToolTipText = Localization.Strings.WindowButtons.Close;
			button.Click += new EventHandler(CloseButton_Click);
			Children.Add(button);
		}

		#region Public Properties

		internal override bool IsDraggable {
			get {
				return false;
			}
		}

		/// <summary>
		/// Reads the child by position. This breaks if children are inserted before or reordered
		/// after the constructor.
		/// </summary>
		internal ButtonElement HelpButton {
			get {
				return (ButtonElement)Children[0];
			}
		}

		internal ButtonElement MinimizeButton {
			get {
				return (ButtonElement)Children[1];
			}
		}

		internal ButtonElement MaximizeButton {
			get {
				return (ButtonElement)Children[2];
			}
		}

		internal ButtonElement CloseButton {
			get {
				return (ButtonElement)Children[3];
			}
		}

		/// <summary>
		/// Both the visible and enabled flags must be true; either one false gives false.
		/// </summary>
		internal bool MaximizeVisibleAndEnabled {
			get {
				return _maximizeVisible && _maximizeEnabled;
			}
		}
		#endregion // Public Properties

		/// <summary>
		/// Only stores the flags. No restyling or repaint happens until ApplyStyleSet, ApplyTheme,
		/// UpdateStyle or RenderChildren reads them.
		/// </summary>
		internal void UpdateButtonState(bool helpVisible, bool minimizeVisible, bool minimizeEnabled, bool maximizeVisible,
			bool maximizeEnabled, bool closeVisible, bool closeEnabled) {
			_helpVisible = helpVisible;
			_minimizeVisible = minimizeVisible;
			_minimizeEnabled = minimizeEnabled;
			_maximizeVisible = maximizeVisible;
			_maximizeEnabled = maximizeEnabled;
			_closeVisible = closeVisible;
			_closeEnabled = closeEnabled;
		}

		internal void WindowStateChanged(FormWindowState state) {
			// At most one flag can be true. For example, Maximized sets only
			// _showMaximizeAsRestore, and Normal clears both.
			_showMinimizeAsRestore = (state == FormWindowState.Minimized);
			_showMaximizeAsRestore = (state == FormWindowState.Maximized);
		}

		/// <summary>
		/// Internal use only
		/// </summary>
		public override void RenderChildren(Graphics g, Rectangle r) {
			// When the ribbon is enabled, the children paint normally. When it is disabled and at
			// least one button is visible, the ribbon form paints the buttons at the ribbon's Left
			// and Top; with no form, nothing is drawn.
			C1Ribbon rib = (C1Ribbon)RibbonItem.RibbonControl;
			if (rib.Enabled) {
				base.RenderChildren(g, r);
			} else if (_helpVisible || _maximizeVisible || _minimizeVisible || _closeVisible) {
				IC1RibbonForm form = rib.RibbonForm;
				if (form != null) {
					form.RenderWindowButtons(g, rib.Left, rib.Top);
				}
			}
		}

		/// <summary>
		/// Picks the glyph from the button kind and restore flags, then picks a color with pressed
		/// taking priority over hot, then normal. Example: on a maximized window whose caption is
		/// inactive, an enabled, idle maximize button gets RestoreButton tinted with
		/// FormInactiveGlyph. Always returns true.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te) {
			RibbonStyle rs = ((XStyleSet) ds.Owner).RibbonStyle;
			StyleColorSet scs = rs.ColorSet;

			StyleGlyph sg = StyleGlyph.None;
			bool bEnabled = true;
			switch (((WindowButtonElement)te).FormButtonStyle) {
				case FormButtonStyle.Help:
					sg = StyleGlyph.HelpButton;
					break;
				case FormButtonStyle.Close:
					sg = StyleGlyph.CloseButton;
					bEnabled = _closeEnabled;
					break;
				case FormButtonStyle.Minimize:
					sg = (_showMinimizeAsRestore ? StyleGlyph.RestoreButton : StyleGlyph.MinimizeButton);
					bEnabled = _minimizeEnabled;
					break;
				case FormButtonStyle.Maximize:
					sg = (_showMaximizeAsRestore ? StyleGlyph.RestoreButton : StyleGlyph.MaximizeButton);
					bEnabled = _maximizeEnabled;
					break;
			}

			Color c;
			if (te.IsPressed) {
				// Buttons hosted inside the application menu pane use the FormAppMenu color and
				// brush variants.
				if (IsInAppMenuWholeForm) {
					c = scs[StyleColor.FormAppMenuPressedGlyph];
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormAppMenuPressedButton);
				}
				else {
					c = scs[StyleColor.FormPressedGlyph];
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
				}
			} else if (te.IsHot) {
				if (IsInAppMenuWholeForm) {
					c = scs[StyleColor.FormAppMenuHotGlyph];
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormAppMenuHotButton);
				}
				else {
					c = scs[StyleColor.FormHotGlyph];
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormHotButton);
				}
			} else {
				// The disabled color is used only in the idle state. Hot and pressed buttons get
				// the same colors whether or not they are enabled.
				XRibbon xribbon = ((C1Ribbon)RibbonItem.RibbonControl).XRibbon;
				if (IsInAppMenuWholeForm) {
					c = scs[bEnabled ? (xribbon.CaptionActive ? StyleColor.FormAppMenuNormalGlyph : StyleColor.FormAppMenuInactiveGlyph) :
						StyleColor.FormAppMenuDisabledGlyph];
				}
				else {
					c = scs[bEnabled ? (xribbon.CaptionActive ? StyleColor.FormNormalGlyph : StyleColor.FormInactiveGlyph) :
						StyleColor.FormDisabledGlyph];
				}
			}

			// The chosen glyph is rendered in color c, and the style's RightToLeft value is passed
			// through.
			ds.BackImage = rs.GlyphSet.GetColored(sg, c, ds.RightToLeft);
		    // The FormButtonOffsetY in this border matches the extra FormButtonOffsetY that
		    // ApplyStyleSet adds to the button height.
		    ds.Border = new Thickness(0, rs.ConstSet[StyleConst.FormButtonOffsetY], 0, 0);

			return true;
		}

		internal override void ApplyStyleSet(XStyleSet xss) {
			// Disposes any bitmaps made by an earlier ApplyTheme before the button styles are
			// replaced below.
			CleanImages();
			RibbonStyle rs = xss.RibbonStyle;
			Height = rs.ConstSet[StyleConst.FormTitleHeight];
			Style = xss[XFormAreaStyles.WindowButtonArea];

			// Width is FormButtonWidth, and height is FormButtonOffsetY plus FormButtonHeight.
			Size buttonSize = new Size(rs.ConstSet[StyleConst.FormButtonWidth],
                rs.ConstSet[StyleConst.FormButtonOffsetY] + rs.ConstSet[StyleConst.FormButtonHeight]);
			ButtonElement button = HelpButton;
			// A hidden button only has Visible cleared. Its size and style are left as they were.
			if (!_helpVisible) {
				button.Visible = false;
			} else {
				button.Size = buttonSize;
				button.Style = xss[XFormAreaStyles.WindowButton];
				button.Visible = true;
			}
			button = MinimizeButton;
			if (!_minimizeVisible) {
				button.Visible = false;
			} else {
				button.Enabled = _minimizeEnabled;
				button.Size = buttonSize;
				button.Style = xss[XFormAreaStyles.WindowButton];
				button.Visible = true;
				// The tooltip follows the restore flag, so WindowStateChanged must run before this
				// method for the text to match the window.
				if (!_showMinimizeAsRestore) {
					button.ToolTipText = Localization.Strings.WindowButtons.Minimize;
				} else {
					button.ToolTipText = Localization.Strings.WindowButtons.RestoreUp;
				}
			}
			button = MaximizeButton;
			if (!_maximizeVisible) {
				button.Visible = false;
			} else {
				button.Enabled = _maximizeEnabled;
				button.Size = buttonSize;
				button.Style = xss[XFormAreaStyles.WindowButton];
				button.Visible = true;
				if (!_showMaximizeAsRestore) {
					button.ToolTipText = Localization.Strings.WindowButtons.Maximize;
				} else {
					button.ToolTipText = Localization.Strings.WindowButtons.RestoreDown;
				}
			}
			button = CloseButton;
			if (!_closeVisible) {
				button.Visible = false;
			} else {
				button.Enabled = _closeEnabled;
				button.Size = buttonSize;
				button.Style = xss[XFormAreaStyles.WindowButton];
				button.Visible = true;
			}
		}

		/// <summary>
		/// Image-based path: buttons take composite background-plus-glyph images from the
		/// ThemeImages set for the theme's visual style, rather than colored glyphs.
		/// </summary>
		internal override void ApplyTheme(RibbonTheme theme) {
			XRibbon xRibbon = XRibbon;
			VisualStyle visualStyle = theme.VisualStyle;
			ThemeImages imgs = ThemeImages.GetInstance(visualStyle);
			CleanImages();
			Height = -1;
			Style s = theme[RibbonStyles.WindowButtonArea].Clone();
			// The caption bar image, chosen by caption activity, is set only when
			// RibbonUtil.Is2010Style is false.
			if (!RibbonUtil.Is2010Style(visualStyle)) {
				s.BackImage = imgs.GetFormImage(xRibbon.CaptionActive ? FormImage.CaptionBarActive : FormImage.CaptionBarInactive);
			}
			Style = s;
            // Button size comes from FormUtil constants scaled by Util.SizeScale.
            Size buttonSize = Util.SizeScale(FormUtil.FormButtonWidth, FormUtil.FormButtonHeight);

			Style bs;
			ButtonElement button = HelpButton;
			if (!_helpVisible) {
				button.Visible = false;
			} else {
				// Each visible button gets a fresh Style with Hot and Pressed sub-styles. The
				// normal image is chosen in priority order: disabled, then inactive caption, then
				// normal. Help has no disabled case.
				bs = new Style();
				bs.Hot = new Style();
				bs.Pressed = new Style();
				if (xRibbon.CaptionActive) {
					bs.BackImage = imgs.GetButton(FormImage.ButtonNormalBackground, FormImage.HelpButtonNormal);
				} else {
					bs.BackImage = imgs.GetButton(FormImage.ButtonInactiveBackground, FormImage.HelpButtonInactive);
				}
				bs.Hot.BackImage = imgs.GetButton(FormImage.ButtonHotBackground, FormImage.HelpButtonHot);
				bs.Pressed.BackImage = imgs.GetButton(FormImage.ButtonPressedBackground, FormImage.HelpButtonPressed);
                // At a non-default DPI, each of the three images is copied into a scaled Bitmap
                // and the flag is set so CleanImages can dispose the copies later. At default DPI
                // the ThemeImages images are used directly, the flag stays false, and CleanImages
                // leaves them alone.
                if (Util.DpiMode != RibbonUtil.DpiOptionValues.Default) {
                    var img = bs.BackImage;
                    bs.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    img = bs.Hot.BackImage;
                    bs.Hot.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    img = bs.Pressed.BackImage;
                    bs.Pressed.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    _helpImageSet = true;
                }
				button.Style = bs;
				button.Size = buttonSize;
				button.Visible = true;
			}
			button = MinimizeButton;
			if (!_minimizeVisible) {
				button.Visible = false;
			}
			else {
				button.Enabled = _minimizeEnabled;
				bs = new Style();
				bs.Hot = new Style();
				bs.Pressed = new Style();
				// In the restore case, the restore images replace the minimize images, using the
				// same disabled, inactive and normal order.
				if (!_showMinimizeAsRestore) {
					if (!_minimizeEnabled) {
						bs.BackImage = imgs.GetButton(FormImage.ButtonInactiveBackground, FormImage.MinimizeButtonDisabled);
					}
					else if (!xRibbon.CaptionActive) {
						bs.BackImage = imgs.GetButton(FormImage.ButtonInactiveBackground, FormImage.MinimizeButtonInactive);
					}
					else {
						bs.BackImage = imgs.GetButton(FormImage.ButtonNormalBackground, FormImage.MinimizeButtonNormal);
					}
					bs.Hot.BackImage = imgs.GetButton(FormImage.ButtonHotBackground, FormImage.MinimizeButtonHot);
					bs.Pressed.BackImage = imgs.GetButton(FormImage.ButtonPressedBackground, FormImage.MinimizeButtonPressed);

					button.ToolTipText = C1.Win.C1Ribbon.Localization.Strings.WindowButtons.Minimize;
				}
				else {
					if (!_minimizeEnabled) {
						bs.BackImage = imgs.GetButton(FormImage.ButtonInactiveBackground, FormImage.RestoreButtonDisabled);
					}
					else if (!xRibbon.CaptionActive) {
						bs.BackImage = imgs.GetButton(FormImage.ButtonInactiveBackground, FormImage.RestoreButtonInactive);
					}
					else {
						bs.BackImage = imgs.GetButton(FormImage.ButtonNormalBackground, FormImage.RestoreButtonNormal);
					}
					bs.Hot.BackImage = imgs.GetButton(FormImage.ButtonHotBackground, FormImage.RestoreButtonHot);
					bs.Pressed.BackImage = imgs.GetButton(FormImage.ButtonPressedBackground, FormImage.RestoreButtonPressed);

					button.ToolTipText = C1.Win.C1Ribbon.Localization.Strings.WindowButtons.RestoreUp;
				}
                if (Util.DpiMode != RibbonUtil.DpiOptionValues.Default) {
                    var img = bs.BackImage;
                    bs.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    img = bs.Hot.BackImage;
                    bs.Hot.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    img = bs.Pressed.BackImage;
                    bs.Pressed.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    _minImageSet = true;
                }
				button.Style = bs;
				button.Size = buttonSize;
				button.Visible = true;
			}
			button = MaximizeButton;
			if (!_maximizeVisible) {
				button.Visible = false;
			}
			else {
				button.Enabled = _maximizeEnabled;
				bs = new Style();
				bs.Hot = new Style();
				bs.Pressed = new Style();
				// Same selection as for minimize, keyed on _showMaximizeAsRestore and
				// _maximizeEnabled, with RestoreDown as the restore tooltip.
				if (!_showMaximizeAsRestore) {
					if (!_maximizeEnabled) {
						bs.BackImage = imgs.GetButton(FormImage.ButtonInactiveBackground, FormImage.MaximizeButtonDisabled);
					}
					else if (!xRibbon.CaptionActive) {
						bs.BackImage = imgs.GetButton(FormImage.ButtonInactiveBackground, FormImage.MaximizeButtonInactive);
					}
					else {
						bs.BackImage = imgs.GetButton(FormImage.ButtonNormalBackground, FormImage.MaximizeButtonNormal);
					}
					bs.Hot.BackImage = imgs.GetButton(FormImage.ButtonHotBackground, FormImage.MaximizeButtonHot);
					bs.Pressed.BackImage = imgs.GetButton(FormImage.ButtonPressedBackground, FormImage.MaximizeButtonPressed);

					button.ToolTipText = C1.Win.C1Ribbon.Localization.Strings.WindowButtons.Maximize;
				}
				else {
					if (!_maximizeEnabled) {
						bs.BackImage = imgs.GetButton(FormImage.ButtonInactiveBackground, FormImage.RestoreButtonDisabled);
					}
					else if (!xRibbon.CaptionActive) {
						bs.BackImage = imgs.GetButton(FormImage.ButtonInactiveBackground, FormImage.RestoreButtonInactive);
					}
					else {
						bs.BackImage = imgs.GetButton(FormImage.ButtonNormalBackground, FormImage.RestoreButtonNormal);
					}
					bs.Hot.BackImage = imgs.GetButton(FormImage.ButtonHotBackground, FormImage.RestoreButtonHot);
					bs.Pressed.BackImage = imgs.GetButton(FormImage.ButtonPressedBackground, FormImage.RestoreButtonPressed);

					button.ToolTipText = C1.Win.C1Ribbon.Localization.Strings.WindowButtons.RestoreDown;
				}
                if (Util.DpiMode != RibbonUtil.DpiOptionValues.Default) {
                    var img = bs.BackImage;
                    bs.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    img = bs.Hot.BackImage;
                    bs.Hot.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    img = bs.Pressed.BackImage;
                    bs.Pressed.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    _maxImageSet = true;
                }
				button.Style = bs;
				button.Size = buttonSize;
				button.Visible = true;
			}
			button = CloseButton;
			if (!_closeVisible) {
				button.Visible = false;
			}
			else {
				button.Enabled = _closeEnabled;
				bs = new Style();
				bs.Hot = new Style();
				bs.Pressed = new Style();

				// The close button uses its own backgrounds for the normal, hot and pressed
				// states. It falls back to the shared inactive background when disabled or when
				// the caption is inactive.
				if (!_closeEnabled) {
					bs.BackImage = imgs.GetButton(FormImage.ButtonInactiveBackground, FormImage.CloseButtonDisabled);
				}
				else if (!xRibbon.CaptionActive) {
					bs.BackImage = imgs.GetButton(FormImage.ButtonInactiveBackground, FormImage.CloseButtonInactive);
				}
				else {
					bs.BackImage = imgs.GetButton(FormImage.CloseButtonNormalBackground, FormImage.CloseButtonNormal);
				}
				bs.Hot.BackImage = imgs.GetButton(FormImage.CloseButtonHotBackground, FormImage.CloseButtonHot);
				bs.Pressed.BackImage = imgs.GetButton(FormImage.CloseButtonPressedBackground, FormImage.CloseButtonPressed);
                if (Util.DpiMode != RibbonUtil.DpiOptionValues.Default) {
                    var img = bs.BackImage;
                    bs.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    img = bs.Hot.BackImage;
                    bs.Hot.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    img = bs.Pressed.BackImage;
                    bs.Pressed.BackImage = new Bitmap(img, Util.SizeScale(img.Size)); // img to change DPI
                    _closeImageSet = true;
                }
				button.Style = bs;
				button.Size = buttonSize;
				button.Visible = true;
			}
		}

		/// <summary>
		/// For each flagged button: clears the flag, then disposes and nulls its normal, hot and
		/// pressed images. This assumes the button still carries the Style that ApplyTheme
		/// assigned, since it disposes whatever images that Style holds.
		/// </summary>
		private void CleanImages() {
			if (_helpImageSet) {
				_helpImageSet = false;
				Style s = HelpButton.Style;
				s.BackImage.Dispose();
				s.Hot.BackImage.Dispose();
				s.Pressed.BackImage.Dispose();
				s.BackImage = null;
				s.Hot.BackImage = null;
				s.Pressed.BackImage = null;
			}
			if (_minImageSet) {
				_minImageSet = false;
				Style s = MinimizeButton.Style;
				s.BackImage.Dispose();
				s.Hot.BackImage.Dispose();
				s.Pressed.BackImage.Dispose();
				s.BackImage = null;
				s.Hot.BackImage = null;
				s.Pressed.BackImage = null;
			}
			if (_maxImageSet) {
				_maxImageSet = false;
				Style s = MaximizeButton.Style;
				s.BackImage.Dispose();
				s.Hot.BackImage.Dispose();
				s.Pressed.BackImage.Dispose();
				s.BackImage = null;
				s.Hot.BackImage = null;
				s.Pressed.BackImage = null;
			}
			if (_closeImageSet) {
				_closeImageSet = false;
				Style s = CloseButton.Style;
				s.BackImage.Dispose();
				s.Hot.BackImage.Dispose();
				s.Pressed.BackImage.Dispose();
				s.BackImage = null;
				s.Hot.BackImage = null;
				s.Pressed.BackImage = null;
			}
		}

		// Window buttons are in ApplicationMenu
		private bool IsInAppMenuWholeForm {
			// True when any ancestor found by GetParentOfType is an XRibbonAppMenuPane.
			get {
				return GetParentOfType(typeof(XRibbonAppMenuPane)) != null;
			}
		}

		/// <summary>
		/// Does nothing when the ribbon has no RibbonForm. Otherwise it releases mouse capture and
		/// clears hot and pressed, so the button does not keep its pressed look, before asking the
		/// form to act.
		/// </summary>
		private void HelpButton_Click(object sender, EventArgs e) {
			IC1RibbonForm form = ((C1Ribbon)RibbonItem.RibbonControl).RibbonForm;
			if (form != null) {
				C1.Util.Win.Win32.ReleaseCapture();
				HelpButton.IsPressed = false;
				HelpButton.IsHot = false;
				form.ClickHelp();
			}
		}

		/// <summary>
		/// Same sequence as the help handler, ending in ClickMinimize.
		/// </summary>
		private void MinimizeButton_Click(object sender, EventArgs e) {
			IC1RibbonForm form = ((C1Ribbon)RibbonItem.RibbonControl).RibbonForm;
			if (form != null) {
				C1.Util.Win.Win32.ReleaseCapture();
				MinimizeButton.IsPressed = false;
				MinimizeButton.IsHot = false;
				form.ClickMinimize();
			}
		}

		/// <summary>
		/// Same sequence, ending in ClickMaximize. The form decides whether this maximizes or
		/// restores.
		/// </summary>
		private void MaximizeButton_Click(object sender, EventArgs e) {
			IC1RibbonForm form = ((C1Ribbon)RibbonItem.RibbonControl).RibbonForm;
			if (form != null) {
				C1.Util.Win.Win32.ReleaseCapture();
				MaximizeButton.IsPressed = false;
				MaximizeButton.IsHot = false;
				form.ClickMaximize();
			}
		}

		/// <summary>
		/// Same sequence, ending in ClickClose.
		/// </summary>
		private void CloseButton_Click(object sender, EventArgs e) {
			IC1RibbonForm form = ((C1Ribbon)RibbonItem.RibbonControl).RibbonForm;
			if (form != null) {
                C1.Util.Win.Win32.ReleaseCapture();
				CloseButton.IsPressed = false;
				CloseButton.IsHot = false;
				form.ClickClose();
			}
		}
	}
}
