/*
 * Builds the color picker's drop-down: a three-tab strip over two scrolling color lists and a
 * custom-colors panel, and only the panel for the selected tab is shown. Selection events from the
 * panels all go to SetColor. SetColor stores the color, pushes it back into all three panels so
 * they agree, and raises ColorChanged; assigning Color from outside takes the same path but raises
 * no event. GetPreferredSize sizes everything from the custom panel, so switching tabs does not
 * resize the drop-down. FinalizeUI detaches the handlers once.
 */
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Pickers.ColorPicker.Styles;
using C1.Win.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers.ColorPicker
{
	class ColorPickerDropDownElement : ColumnPanel, IStyledElement, IColorHolder, IShowTransparentOrEmpty, IFinalized, IAccessibleElementsHolder
	{
		/// <summary>
		/// Current color. It is compared by ARGB value only, so Color.Empty and a fully transparent
		/// black (both ARGB 0) count as equal here.
		/// </summary>
		private Color _color;
		private TabAreaElement _tabAreaElement;
		private TabElement _systemBtn;
		private TabElement _webBtn;
		private TabElement _customBtn;
		private ColorsListElement _systemColors;
		private ColorsListElement _webColors;
		private CustomColorsElement _customColors;

		public ColorPickerDropDownElement()
		{
			Style = new C1.Framework.Style();
			// The argument's static type picks the Subscribe overload, and so which event is
			// wired: list selection for the two lists, ColorChanged for the custom panel, tab
			// selection for the strip.
			Subscribe(_systemColors = new ColorsListElement());
			ColorHelper.Instance.SystemColors.ForEach(_systemColors.AddColor);

			Subscribe(_webColors = new ColorsListElement());
			ColorHelper.Instance.WebColors.ForEach(_webColors.AddColor);

			Subscribe(_customColors = new CustomColorsElement());

			Subscribe(_tabAreaElement = new TabAreaElement());
			_tabAreaElement.AddItemElement(_systemBtn = new TabElement("System"));
			_tabAreaElement.AddItemElement(_webBtn = new TabElement("Web"));
			_tabAreaElement.AddItemElement(_customBtn = new TabElement("Custom"));
			_tabAreaElement.SelectedElement = _systemBtn;

			Children.Add(_tabAreaElement);
			Children.Add(_systemColors);
			Children.Add(_webColors);
			Children.Add(_customColors);
		} 

		private void Subscribe(TabAreaElement e)
		{
			e.SelectionChanged += OnTabChanged;
		}

		private void Unsubscribe(TabAreaElement e)
		{
			e.SelectionChanged -= OnTabChanged;
		}

		private void Subscribe(ISelctableList e)
		{
			e.SelectionChanged += OnInnerColorChanged;
		}
		private void Unsubscribe(ISelctableList e)
		{
			e.SelectionChanged -= OnInnerColorChanged;
		}

		private void Subscribe(IColorHolder e)
		{
			e.ColorChanged += OnInnerColorChanged;
		}
		private void Unsubscribe(IColorHolder e)
		{
			e.ColorChanged -= OnInnerColorChanged;
		}

		/// <summary>
		/// Shows only the panel for the selected tab and hides the other two. A list that becomes
		/// visible is scrolled so its selected color is in view. If the selection matches none of
		/// the three tabs, visibility stays as it was.
		/// </summary>
		private void OnTabChanged(object sender, EventArgs e)
		{
			if (_tabAreaElement.SelectedElement == _systemBtn)
			{
				_systemColors.Visible = true;
				_systemColors.ScrollToSelectedItem();
				_webColors.Visible = false;
				_customColors.Visible = false;
				return;
			}

			if (_tabAreaElement.SelectedElement == _webBtn)
			{
				_systemColors.Visible = false;
				_webColors.Visible = true;
				_webColors.ScrollToSelectedItem();
				_customColors.Visible = false;
				return;
			}

			if (_tabAreaElement.SelectedElement == _customBtn)
			{
				_systemColors.Visible = false;
				_webColors.Visible = false;
				_customColors.Visible = true;
				return;
			}
		}

		/// <summary>
		/// The custom panel is laid out with its width and height reset to -1, and both lists then
		/// copy its size. The tab strip is stretched to the same width before it is measured.
		/// </summary>
		public Size GetPreferredSize(Size proposedSize)
		{
			SetDirty();
			_customColors.Width = -1;
			_customColors.Height = -1;
			_customColors.Layout();

			_systemColors.Size = _customColors.Size;
			_webColors.Size = _customColors.Size;

			_tabAreaElement.Width = _customColors.Width;
			_tabAreaElement.Height = -1;

			_tabAreaElement.Layout();
			this.Layout();

			// The custom panel's size is inflated by this element's style, and the strip's height
			// is added. For example, a 200 x 300 panel under a 24-pixel strip, with a style that
			// adds nothing, gives 200 x 324.
			Size size = Style.Inflate(_customColors.Size);
			size.Height += _tabAreaElement.Height;
			return size;
		}

		#region IColor

		public event EventHandler ColorChanged;

		public Color Color
		{
			get { return _color; }
			set
			{
				SetColor(value, false);
			}
		}

		/// <summary>
		/// Updates only when the ARGB value differs. _color is assigned before the panels are
		/// updated, so a child that echoes the same value back through OnInnerColorChanged fails
		/// the test and the call chain stops there. riseEvent is false for the public setter and
		/// true for changes coming from the panels.
		/// </summary>
		private void SetColor(Color color, bool riseEvent)
		{
			if (_color.ToArgb() != color.ToArgb())
			{
				_color = color;
				_systemColors.Color = color;
				_webColors.Color = color;
				_customColors.Color = color;

				if (riseEvent)
				{
					OnColorChanged(this, EventArgs.Empty);
				}
			}
		}

		private void OnColorChanged(object sender, EventArgs e)
		{
			ColorChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Shared handler for all three panels. The sender must implement IColor, or the cast
		/// throws InvalidCastException.
		/// </summary>
		private void OnInnerColorChanged(object sender, EventArgs e)
		{
			SetColor(((IColor)sender).Color, true);
		}


		public void ShowEmpty(bool show)
		{
			_systemColors.ShowEmpty(show);
			_webColors.ShowEmpty(show);
			_customColors.ShowEmpty(show);
		}

		public void ShowTransparent(bool show)
		{
			_systemColors.ShowTransparent(show);
			_webColors.ShowTransparent(show);
			_customColors.ShowTransparent(show);
		}
		#endregion
		#region IStyleElement

		/// <summary>
		/// The theme's drop-down style is copied first and its padding is then cleared. The
		/// drop-down padding is therefore applied once, by the custom panel's own ApplyStyle. The
		/// children are styled even when the style is not a ColorPickerStyles.
		/// </summary>
		public void ApplyStyle(Win.Themes.BaseStyle style, int dpi)
		{
			var colorPickerStyle = style as ColorPickerStyles;
			if (colorPickerStyle != null)
			{
				colorPickerStyle.DropDown.ApplyToStyle(Style);
				Style.Padding = Thickness.Empty;
				Style.ScaleToDPI( dpi);
			}

			_tabAreaElement.ApplyStyle(style, dpi);
			_systemColors.ApplyStyle(style, dpi);
			_webColors.ApplyStyle(style, dpi);
			_customColors.ApplyStyle(style, dpi);
		}
		#endregion
		#region Dispose
		public bool IsFinalized { get; private set; }

		/// <summary>
		/// Runs once; later calls do nothing. The casts choose the Unsubscribe overload that
		/// matches the event each child was wired to in the constructor. The base then finalizes
		/// the children, and the styles are disposed.
		/// </summary>
		protected override void FinalizeUI()
		{
			if (!IsFinalized)
			{
				IsFinalized = true;
				Unsubscribe(_tabAreaElement);
				Unsubscribe((ISelctableList)_systemColors);
				Unsubscribe((ISelctableList)_webColors);
				Unsubscribe((IColorHolder)_customColors);
				base.FinalizeUI();
				this.DisposeStyles();
			}
		}
		#endregion

		#region IAccessibleElementsHolder
		List<IAccessibleElement> IAccessibleElementsHolder.GetAccessibleElements()
		{
			return Children.GetAccessibleChildren();
		}
		#endregion

		#region IStyledElement
		Framework.Style IStyledElement.Style { get => Style; set => Style=value; }
		#endregion
	}
}
