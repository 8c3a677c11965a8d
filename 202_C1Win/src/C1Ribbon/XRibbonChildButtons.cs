/*
 * Supplies the minimize, restore and close buttons that a ribbon shows for a child window, as
 * ribbon elements rather than native controls. The constructor builds the three buttons once and
 * wires each click to a handler that forwards the command to the ribbon's form. ShowButtons and
 * HideButtons only change which of the buttons sit in Children. Styling comes from either
 * ApplyStyleSet or ApplyTheme, and both first call CleanImages, which disposes any scaled bitmaps
 * that ApplyTheme created and flagged through DisposeSmallImage. UpdateStyle chooses each button's
 * glyph and colors from its state when it is styled.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using C1.Framework;

using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonChildButtons : XRibbonElement
	{
		#region ** object model
		internal XRibbonChildButtons(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
			// The buttons are created once and reused, so their handlers and tool tips survive
			// every show and hide. The restore button uses the Maximize form-button style.
			_minimizeButton = new ChildButtonElement(FormButtonStyle.Minimize);
			_minimizeButton.Click += new EventHandler(MinimizeButton_Click);
			_minimizeButton.ToolTipText = Strings.WindowButtons.MinimizeWindow;

			_restoreButton = new ChildButtonElement(FormButtonStyle.Maximize);
			_restoreButton.Click += new EventHandler(RestoreButton_Click);
			_restoreButton.ToolTipText = Strings.WindowButtons.RestoreWindow;

			_closeButton = new ChildButtonElement(FormButtonStyle.Close);
			_closeButton.Click += new EventHandler(CloseButton_Click);
			_closeButton.ToolTipText = Strings.WindowButtons.Close;
		}

		internal override void Dispose()
		{
			// Images are released first, so bitmaps scaled by ApplyTheme are disposed before the
			// element goes away.
			CleanImages();
			base.Dispose();
		}
		#endregion

		#region ** properties
		#region ** IsDraggable
		internal override bool IsDraggable
		{
			get { return false; }
		}
		#endregion
		#endregion

		#region ** methods
		internal void ShowButtons(Form childForm)
		{
			// The child list is rebuilt on every call, so calling again with another form replaces
			// the earlier set. With ControlBox false no button is added. Otherwise close is always
			// added, while minimize and restore follow MinimizeBox and MaximizeBox, in the order
			// minimize, restore, close.
			Children.Clear();

			if (childForm.ControlBox)
			{
				if (childForm.MinimizeBox)
					Children.Add(_minimizeButton);
				if (childForm.MaximizeBox)
					Children.Add(_restoreButton);

				Children.Add(_closeButton);
			}
		}

		internal void HideButtons()
		{
			Children.Clear();
		}

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			StyleGlyph g = StyleGlyph.None;
			// The glyph depends on which button is being styled, and any other element gets
			// StyleGlyph.None.
			if (te == _closeButton)
				g = StyleGlyph.CloseButton;
			else if (te == _minimizeButton)
				g = StyleGlyph.MinimizeButton;
			else if (te == _restoreButton)
				g = StyleGlyph.RestoreButton;

			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet cs = rs.ColorSet;
			Color c;

			// Pressed wins over hot. In the idle state the background brush is left unset, and the
			// glyph color depends on whether the ribbon caption is active.
			if (te.IsPressed)
			{
				c = cs[StyleColor.FormPressedGlyph];
				ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
			}
			else if (te.IsHot)
			{
				c = cs[StyleColor.FormHotGlyph];
				ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormHotButton);
			}
			else
			{
				XRibbon x = ((C1Ribbon)(object)RibbonItem).XRibbon;
				c = cs[x.CaptionActive ? StyleColor.FormActiveGlyph : StyleColor.FormInactiveGlyph];
			}

			ds.BackImage = rs.GlyphSet.GetColored(g, c, ds.RightToLeft);
			return true;
		}

		private void CleanImages()
		{
			// Images are disposed only when ApplyTheme made private scaled copies. The theme's own
			// images are just detached, because the theme still holds them.
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				_minimizeButton.Image.Dispose();
				_restoreButton.Image.Dispose();
				_closeButton.Image.Dispose();
			}

			_minimizeButton.Image = null;
			_restoreButton.Image = null;
			_closeButton.Image = null;
		}
		#endregion

		#region ** Style methods
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			CleanImages();

			RibbonStyle rs = xss.RibbonStyle;
			Height = rs.ConstSet[StyleConst.TabAreaHeight];
			Style = xss[XRibbonStyles.ChildButtonArea];

			Size s = new Size(rs.ConstSet[StyleConst.MdiChildButtonWidth], rs.ConstSet[StyleConst.SmallItemHeight]);
			_minimizeButton.Size = s;
			_minimizeButton.Style = xss[XFormAreaStyles.WindowButton];

			_restoreButton.Size = s;
			_restoreButton.Style = xss[XFormAreaStyles.WindowButton];

			_closeButton.Size = s;
			_closeButton.Style = xss[XFormAreaStyles.WindowButton];
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			Height = -1;

			// The theme style is cloned so that the Office 2010 or 2007 margins change only this
			// area and not the theme's shared style.
			Style s = theme[RibbonStyles.ChildWindowButtonArea].Clone();
			if (theme.IsOffice2010Style)
				s.Margins = Util.ThickScale(0, 0, 0, 2);
			else if (theme.IsOffice2007Style)
				s.Margins = Util.ThickScale(1, 1, 0, 2);
			Style = s;

			CleanImages();

			_minimizeButton.Style = theme[RibbonStyles.ChildWindowButton];
			_minimizeButton.Width = Util.Scale(22);
			_minimizeButton.Height = Util.Scale(22);

			_restoreButton.Style = theme[RibbonStyles.ChildWindowButton];
			_restoreButton.Width = Util.Scale(22);
			_restoreButton.Height = Util.Scale(22);

			_closeButton.Style = theme[RibbonStyles.ChildWindowButton];
			_closeButton.Width = Util.Scale(22);
			_closeButton.Height = Util.Scale(22);

			// In the default DPI mode the theme images are used as they are. Otherwise all three
			// buttons get new bitmaps at the close image's size passed through Util.SizeScale, and
			// the flag makes the next CleanImages dispose them.
			if(Util.DpiMode == DpiMode.Default)
			{
				_minimizeButton.Image = theme.ChildWindowMinimize;
				_restoreButton.Image = theme.ChildWindowRestore;
				_closeButton.Image = theme.ChildWindowClose;
			}
			else
			{
				var size = Util.SizeScale(theme.ChildWindowClose.Size);
				_minimizeButton.Image = new System.Drawing.Bitmap(theme.ChildWindowMinimize, size);
				_restoreButton.Image = new System.Drawing.Bitmap(theme.ChildWindowRestore, size);
				_closeButton.Image = new System.Drawing.Bitmap(theme.ChildWindowClose, size);
				DisposeSmallImage = true;
			}
		}
		#endregion

		#region ** event handlers
		private void MinimizeButton_Click(object sender, EventArgs e)
		{
			// The click reaches the form only when the ribbon is hosted on a ribbon form;
			// otherwise it is dropped.
			IC1RibbonForm form = ((C1Ribbon)(object)RibbonItem.RibbonControl).RibbonForm;
			if (form != null)
				form.ClickChildMinimize();
		}

		private void RestoreButton_Click(object sender, EventArgs e)
		{
			IC1RibbonForm form = ((C1Ribbon)(object)RibbonItem.RibbonControl).RibbonForm;
			if (form != null)
				form.ClickChildRestore();
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			IC1RibbonForm form = ((C1Ribbon)(object)RibbonItem.RibbonControl).RibbonForm;
			if (form != null)
				form.ClickChildClose();
		}
		#endregion

		#region ** ChildButtonElement
		/// <summary>
		/// Adds accessibility to a plain button. Its mouse handling fires a click only when a left
		/// press and the following release both happen over the same enabled button.
		/// </summary>
		private class ChildButtonElement : ButtonElement, IRibbonAccessibleElement
		{
			internal ChildButtonElement(FormButtonStyle formButtonStyle)
				: base((Style)null, null)
			{
				_formButtonStyle = formButtonStyle;
			}

			#region IRibbonAccessibleElement

			Element IRibbonAccessibleElement.Element
			{
				get { return this; }
			}

			AccessibleObject IRibbonAccessibleElement.AccessibleObject
			{
				get
				{
					if (_accObject == null)
						_accObject = new ElementAccessibleObject(this);
					return _accObject;
				}
			}

			AccessibleRole IRibbonAccessibleElement.Role
			{
				get { return AccessibleRole.PushButton; }
			}

			string IRibbonAccessibleElement.Name
			{
				get
				{
					// Maximize style reports the name "Restore"; other styles report their enum
					// name.
					if (_formButtonStyle == FormButtonStyle.Maximize)
						return "Restore";
					else
						return _formButtonStyle.ToString();
				}
			}
			string IRibbonAccessibleElement.Value
			{
				get { return string.Empty; }
				set { }
			}
			AccessibleStates IRibbonAccessibleElement.State
			{
				get
				{
					AccessibleStates s = AccessibleStates.None;
					if (!IsEnabled) s |= AccessibleStates.Unavailable;

					return s;
				}
			}
			ArrayList IRibbonAccessibleElement.Children
			{
				get { return null; }
			}
			string IRibbonAccessibleElement.DefaultAction
			{
				get { return "Click"; }
			}
			void IRibbonAccessibleElement.DoDefaultAction()
			{
				OnClick();
			}
			void IRibbonAccessibleElement.Focus()
			{
			}
			#endregion

			#region ** overrides
			/// <summary>
			/// After a left press, hot and pressed follow whether the pointer is over the button.
			/// Dragging off shows the button released, and dragging back shows it pressed again.
			/// </summary>
			public override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);

				if (_mouseDownOccured)
				{
					IsHot = IsPressed = RibbonUtil.IsElementHot(this);
				}
			}

			public override void OnMouseDown(MouseEventArgs e)
			{
				// Presses on a disabled button, or on one the pointer is not over, skip even the
				// base handler; only a left press arms the click.
				if (IsEnabled && IsHot)
				{
					if (e.Button == MouseButtons.Left)
						_mouseDownOccured = true;
					base.OnMouseDown(e);
				}
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				if (IsEnabled && IsPressed && e.Button == MouseButtons.Left)
				{
					// The flag is cleared on every left release and on lost capture, so a later
					// release cannot click without a new press.
					if (_mouseDownOccured && RibbonUtil.IsElementHot(this))
						OnClick();
				}
				if (e.Button == MouseButtons.Left)
					_mouseDownOccured = false;
			}

			public override void OnMouseLostCapture(MouseEventArgs e)
			{
				_mouseDownOccured = false;
			}
			#endregion

			#region ** fields
			private FormButtonStyle _formButtonStyle;
			private ElementAccessibleObject _accObject;
			private bool _mouseDownOccured;
			#endregion
		}
		#endregion

		#region ** fields
		private ButtonElement _minimizeButton;
		private ButtonElement _restoreButton;
		private ButtonElement _closeButton;
		#endregion
	}
}
