/*
 * Custom-colors tab: a row with a transparent and an empty button, a palette of swatches, and an
 * RGBA editor with an Apply button. A button press, a palette selection or Apply commits a color
 * through SetColor. SetColor stores the color, syncs every part and raises ColorChanged. Live
 * edits in the RGBA fields only resync the buttons and the palette, without committing. Layout
 * widens the editor to the palette's width. ShowEmpty and ShowTransparent hide the matching button
 * and pass the flag on to the editor.
 */
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Pickers.ColorPicker.Styles;
using C1.Win.Util;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers.ColorPicker
{
	class CustomColorsElement : ColumnPanel, IStyledElement, IColorHolder, IShowTransparentOrEmpty, IFinalized, IAccessibleElement
	{
		/// <summary>
		/// Top padding before DPI scaling. It replaces the drop-down style's top padding.
		/// </summary>
		private const int c_topOffset = 2;
		private static readonly Size s_childSpacing = new Size(2, 2);

		private Color _color;
		private ColorButtonElement _transparent;
		private ColorButtonElement _empty;
		private PaletteElement _palette;
		private CustomizedColorElement _customColor;
		private RowPanel _btnPanel;

		public CustomColorsElement()
		{
			AccessibleObject = new ElementAccessibleObject(this);
			Style = new C1.Framework.Style();
			_btnPanel = new RowPanel() { Style = new Framework.Style() };
			_btnPanel.Children.Add(_transparent = new ColorButtonElement(Color.Transparent));
			_btnPanel.Children.Add(_empty = new ColorButtonElement(Color.Empty));

			Children.Add(_btnPanel);
			Children.Add(_palette = new PaletteElement());
			Children.Add(_customColor = new CustomizedColorElement());
			Subscribe();
		}

		private void Subscribe()
		{
			_transparent.Pressed += OnInnerColorChanged;
			_empty.Pressed += OnInnerColorChanged;
			_palette.SelectionChanged += OnInnerColorChanged;
			_customColor.ColorChanged += OnInnerColorChanged;
			_customColor.CurrentColorChanged += OnCustomizedColorChanged;
		}

		private void Unsubscribe()
		{
			_transparent.Pressed -= OnInnerColorChanged;
			_empty.Pressed -= OnInnerColorChanged;
			_palette.SelectionChanged -= OnInnerColorChanged;
			_customColor.ColorChanged -= OnInnerColorChanged;
			_customColor.CurrentColorChanged -= OnCustomizedColorChanged;
		}

		/// <summary>
		/// After the base lays out the children, the editor is matched to the palette's width by
		/// resizing its last column. For example, a 180-pixel palette and a 160-pixel editor add 20
		/// pixels to that column, and the editor is laid out again.
		/// </summary>
		protected override void LayoutChildren(Graphics g)
		{
			if (IsDirty)
			{
				base.LayoutChildren(g);
				if (_customColor.Width != _palette.Width)
				{
					_customColor.ExtendLastColumn(_palette.Width);
					_customColor.Layout(g);
				}
			}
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
		/// Empty and transparent black both have ARGB 0, so IsEmpty is compared as well; without
		/// it, a switch between them would not register. Assigning _color before the children makes
		/// any echoed value a no-op.
		/// </summary>
		private void SetColor(Color color, bool riseEvent)
		{
			if (_color.ToArgb() != color.ToArgb() ||
				_color.IsEmpty != color.IsEmpty)
			{
				_color = color;
				// The two buttons' pressed state is derived from the color each time, not kept as
				// state of their own.
				_transparent.IsPressed = ColorExt.IsTransparent(color);
				_empty.IsPressed = color.IsEmpty;
				_palette.Color = color;
				_customColor.Color = color;

				if (riseEvent)
				{
					OnColorChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Handles uncommitted edits in the RGBA fields: the buttons and the palette follow the
		/// edited value, but _color is unchanged and ColorChanged is not raised until Apply.
		/// _customColor is not assigned here, since that would rewrite its fields and its
		/// initial-color preview.
		/// </summary>
		private void OnCustomizedColorChanged(object sender, EventArgs e)
		{
			var color = ((IColor)sender).Color;
			_transparent.IsPressed = ColorExt.IsTransparent(color);
			_empty.IsPressed = color.IsEmpty;
			_palette.Color = color;
		}

		protected void OnColorChanged(object sender, EventArgs e)
		{
			ColorChanged?.Invoke(this, e);
		}

		private void OnInnerColorChanged(object sender, EventArgs e)
		{
			SetColor(((IColor)sender).Color, true);
		}
		#endregion
		#region IShowTransparentOrEmpty

		public void ShowEmpty(bool show)
		{
			_empty.Visible = show;
			_customColor.ShowEmpty(show);
		}

		public void ShowTransparent(bool show)
		{
			_transparent.Visible = show;
			_customColor.ShowTransparent(show);
		}

		#endregion
		#region IStyleElement

		/// <summary>
		/// Padding comes from the drop-down style with its top replaced by c_topOffset. Padding and
		/// button-row spacing are both rebuilt from unscaled values before each ScaleToDPI call.
		/// </summary>
		public void ApplyStyle(Win.Themes.BaseStyle style, int dpi)
		{
			var colorStyle = style as ColorPickerStyles;
			if (colorStyle != null)
			{
				var thickness = colorStyle.DropDown.Padding;
				Style.Padding = new Thickness(thickness.Left, c_topOffset, thickness.Right, thickness.Bottom);
				Style.ScaleToDPI( dpi);
			}

			_transparent.ApplyStyle(style, dpi);
			_empty.ApplyStyle(style, dpi);
			_palette.ApplyStyle(style, dpi);
			_customColor.ApplyStyle(style, dpi);

			_btnPanel.Style.ChildSpacing = s_childSpacing;
			_btnPanel.Style.ScaleToDPI( dpi);
		}
		#endregion
		#region Dispose
		public bool IsFinalized { get; private set; }

		/// <summary>
		/// Runs once. The handlers are detached before the base finalizes the children.
		/// </summary>
		protected override void FinalizeUI()
		{
			if (!IsFinalized)
			{
				IsFinalized = true;
				Unsubscribe();
				base.FinalizeUI();
				this.DisposeStyles();
			}
		}
		#endregion
		#region IAccessibleElement

		Element IAccessibleElement.Element => this;

		public AccessibleObject AccessibleObject { get; }

		AccessibleRole IAccessibleElement.Role => AccessibleRole.Pane;

		string IAccessibleElement.Name => "Custom colors panel";

		string IAccessibleElement.Value { get; set; }

		AccessibleStates IAccessibleElement.State => AccessibleStates.None;

		/// <summary>
		/// Lists the button row's accessible children, followed by the palette and the editor.
		/// </summary>
		System.Collections.Generic.List<IAccessibleElement> IAccessibleElement.Children
		{
			get
			{
				var result = new System.Collections.Generic.List<IAccessibleElement>();
				result.AddRange(_btnPanel.Children.GetAccessibleChildren());
				result.Add(_palette);
				result.Add(_customColor);
				return result;
			}
		}

		string IAccessibleElement.DefaultAction => string.Empty;

		void IAccessibleElement.DoDefaultAction() { }

		void IAccessibleElement.Focus() { }

		#endregion
		#region IStyledElement
		Style IStyledElement.Style { get => Style; set => Style = value; }
		#endregion
	}
}
