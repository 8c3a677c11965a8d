/*
 * Shows a label's text, cutting it with a trailing ellipsis when it does not fit, and moves focus
 * to a neighbouring input when its mnemonic is pressed. Word wrap and hotkey prefix are kept on
 * the owner and pushed into the text style by ApplyStyleSet, so changing either one reapplies the
 * theme. While rendering, the inner text element shortens the text one character at a time until
 * it fits. When it cuts the text, it also stores the full text as the owner's ellipsis tooltip.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.InputPanel
{
	internal class XInputLabel : XInputElement
	{
		private TextElement _textElement;
		private HotkeyPrefix _hotkeyPrefix = HotkeyPrefix.Show;
		private bool _wordWrap = true;

		internal XInputLabel(InputLabel inputLabel) : base(inputLabel)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			// Turns on the trimming loop in InputLabelTextElement.RenderContent.
			AutoEllipsis = true;
			Break = BreakType.None;
			Focusable = false;
			_textElement = new InputLabelTextElement(this);
			_textElement.Text = string.Empty;
			Children.Add(_textElement);
		}

		internal override int ElementHeight
		{
			get { return _textElement.AutoHeight ? -1 : _textElement.Height; }
			set { _textElement.Height = value; }
		}

		internal override int ElementWidth
		{
			get { return _textElement.AutoWidth ? -1 : _textElement.Width; }
			set { _textElement.Width = value; }
		}

		internal override Element ContentElement
		{
			get { return _textElement; }
		}

		internal string Text
		{
			get { return _textElement.Text; }
			set { _textElement.Text = value; }
		}

		internal HotkeyPrefix HotkeyPrefix
		{
			get { return _hotkeyPrefix; }
			set
			{
				if (_hotkeyPrefix != value)
				{
					_hotkeyPrefix = value;
					ReapplyTheme();
				}
			}
		}

		internal bool WordWrap
		{
			get
			{
				return _wordWrap;
			}
			set
			{
				if (_wordWrap != value)
				{
					_wordWrap = value;
					ReapplyTheme();
				}
			}
		}

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			// Only the OuterText style is recoloured; returning false leaves other styles to the
			// caller.
			StyleColorSet styleColorSet = ((XStyleSet) ds.Owner).InputStyle.ColorSet;
			if (ds.Name == "OuterText")
			{
				if (!te.IsEnabled)
				{
					ds.ForeColor = styleColorSet[StyleColor.DisabledText];
				}
				else
				{
					ds.ForeColor = InputComponent.Style.GetForeColor(styleColorSet[StyleColor.Text]);
				}
				return true;
			}
			else
				return false;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			UpdateHW();
			_ = xss.InputStyle;
			CustomStyle inputStyle2 = InputComponent.Style;
			Style = inputStyle2.GetElementStyle(this, xss[XCoreStyles.SpreadContents]);
			Style s = inputStyle2.GetTextStyle(xss[XCoreStyles.OuterText], true);
			s.WordWrap = _wordWrap;
			s.HotkeyPrefix = _hotkeyPrefix;
			_textElement.Style = s;
		}

		private InputLabel InputLabel 
		{
			get { return (InputLabel) InputComponent; }
		}

		/// <summary>
		/// A label answers its mnemonic only while enabled and visible; Control.IsMnemonic matches
		/// the character after a single '&amp;' in Text.
		/// </summary>
		internal override bool WantsMnemonic(char charCode)
		{
			return (IsEnabled && IsVisible && Control.IsMnemonic(charCode, Text));
		}

		/// <summary>
		/// A label cannot take focus itself, so it tries the following sibling, then, for labels
		/// past the second position, the preceding one; it returns false when neither accepts
		/// focus.
		/// </summary>
		internal override bool ProcessMnemonic(char charCode)
		{
			ElementList siblings = Parent.Children;
			int index = siblings.IndexOf(this);
			if (index > -1)
			{
				XInputElement xie;
				if (index < (siblings.Count - 1))
				{
					xie = siblings[index + 1] as XInputElement;
					if (xie != null && xie.FocusIfAvailable(false))
					{
						return true;
					}
				}
				if (index > 1)
				{
					xie = siblings[index - 1] as XInputElement;
					if (xie != null && xie.FocusIfAvailable(false))
					{
						return true;
					}
				}
			}
			return false;
		}

		#region XTextElement

		private class InputLabelTextElement : TextElement
		{
			XInputLabel _owner;

			internal InputLabelTextElement(XInputLabel owner)
			{
				_owner = owner;
				HitTestable = true;
			}

			public override void OnClick(EventArgs e)
			{
				_owner.InputComponent.RaiseClick(true);
			}

			public override void RenderContent(Graphics g, Rectangle r)
			{
				string displayText = Text;
				Style style = RenderStyle;
				bool hasEllipsisToolTip = false;
				if (_owner.AutoEllipsis)
				{
					StringBuilder sb = new StringBuilder(displayText);
					int n = displayText.Length;
					// -1 asks for an unbounded single-line measure; with word wrap, the width is
					// fixed and only the height can overflow.
					int maxWidth = _owner.WordWrap ? ContentBounds.Width : -1;
					// Stops at n == 1, so at least one character, possibly just the ellipsis, is
					// always drawn.
					while (n > 1)
					{
						Rectangle measured = Rectangle.Empty;
						measured.Size = Measure(style, g, displayText, maxWidth);
						measured = style.Inflate(measured);
						if (measured.Height <= Height && (_owner.WordWrap || (measured.Width <= Width)))
						{
							break;
						}
						if (!hasEllipsisToolTip)
						{
							// Set once, on the first overflow, so the tooltip holds the full
							// untrimmed text.
							_owner.EllipsisToolTip = InputUtil.StringToToolTip(displayText);
							hasEllipsisToolTip = true;
						}
						--n;
						// Counts the '&' characters just before the new last character; an odd
						// count means an unpaired hotkey prefix. One more character is then
						// dropped so the '&' itself becomes the ellipsis. For "&AB": n goes from 3
						// to 2, sb[0] is '&', so n goes to 1 and the result is "…".
						bool even = true;
						for (int i = n - 2; i >= 0 && sb[i] == '&'; --i)
						{
							even = !even;
						}
						if (!even)
						{
							--n;
						}
						sb.Length = n;
						sb[n - 1] = '…';
						displayText = sb.ToString();
					}
				}
				if (!hasEllipsisToolTip)
				{
					// Clears a tooltip left over from an earlier render that did trim.
					_owner.EllipsisToolTip = string.Empty;
				}
				RenderContent(style, g, displayText, r);
			}
		}
		#endregion
	}
}
