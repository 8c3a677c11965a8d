/*
 * Checkbox-style view that adds an IconPanel for the check glyph beside the inherited ContentView.
 * Appearance switches between a normal look (glyph plus text) and a button look, and CheckAlign
 * sets where the glyph docks and aligns. ApplyStyle builds a set of named styles from a
 * CheckBoxBaseStyles. GetActualStyle picks one of them from the enabled, pressed, checked, hot and
 * default states, and UpdateStyle copies it into dynamic styles named Button, Normal, BackIcon and
 * FrontIcon. SetIcon tags the layers of composite icons with the last two names, and derived types
 * supply Checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Utils;
using C1.Win.Themes;
using C1.Win.Input.Styles;
using System.Linq;

namespace C1.Win.Input.Base.Views
{
	internal abstract class CheckBoxBaseView : ButtonBaseView, ICheckBoxBaseView
	{
		private ContentAlignment _checkAlign;
		private Appearance _appearance;

		#region Object Model

		protected abstract bool Checked { get; }

		#endregion Object Model

		#region ctors
		/// <summary>
		/// The icon panel is inserted ahead of the ContentView, which the base constructor docked
		/// to fill. Its 2-pixel padding is rescaled on DPI changes.
		/// </summary>
		protected CheckBoxBaseView()
		{
			IconPanel = new StackPanel() { Style = new Style() { Padding = new Thickness(2) } };
			Children.Insert(0, IconPanel);
			SetDock(IconPanel, DockStyle.Left);
		}

		/// <summary>
		/// The IsDisposed guard turns repeated calls into no-ops. The icon children and the panel's
		/// own style are released before the base dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (IsDisposed)
				return;

			if (disposing)
			{
				IconPanel.ClearChildren();
				IconPanel.Style?.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion ctors

		protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
		{
			base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);

			// The padding is rebuilt from the unscaled value 2 each time instead of scaling the
			// current padding, so repeated DPI changes do not compound.
			IconPanel.Style.Padding = ScaleToDeviceDPI(new Thickness(2));
		}

		/// <summary>
		/// In button mode the base inset rectangle is used. With no text the focus rectangle
		/// surrounds the glyph. Otherwise it is the content bounds grown by one scaled pixel on
		/// every side.
		/// </summary>
		protected override Rectangle GetFocusRectangle()
		{
			if (Appearance == Appearance.Button)
				return base.GetFocusRectangle();

			if (String.IsNullOrEmpty(Text))
				return GetIconFocusRectangle();

			var contentBounds = ContentView.GetBounds(this, true, true);

			int borderWidth = ScaleToDeviceDPI(1);
			contentBounds.Inflate(borderWidth, borderWidth);

			return contentBounds;
		}

		#region View Elements
		#region IconPanel

		protected StackPanel IconPanel { get; private set; }

		#endregion IconPanel

		#endregion View Elements

		#region properties
		#region CheckAlign

		/// <summary>
		/// Acts only on change: it re-docks and realigns the glyph, then marks the layout dirty.
		/// </summary>
		public ContentAlignment CheckAlign
		{
			get
			{
				return _checkAlign;
			}
			set
			{
				if (_checkAlign != value)
				{
					_checkAlign = value;

					SetAlignmentLayout(value);
					SetDirty(true, true);
				}
			}
		}
		#endregion CheckAlign

		#region Appearance

		/// <summary>
		/// Runs even when the value is unchanged. The glyph panel is hidden unless the appearance
		/// is Normal, and the style name is switched so that GetActualStyle and UpdateStyle take
		/// the matching branch.
		/// </summary>
		public Appearance Appearance
		{
			get { return _appearance; }
			set
			{
				_appearance = value;

				// update: iconPanel
				IconPanel.Visible = _appearance == Appearance.Normal;
				if (Style != null)
				{
					Style.Name = Appearance == Appearance.Button ? "Button" : "Normal";
					Invalidate();
				}
			}
		}
		#endregion Appearance

		#endregion properties

		#region alignment methods
		/// <summary>
		/// The first switch picks the dock side and the second the glyph's alignment inside the
		/// panel. TopRight, for example, docks right with Near vertical and Far horizontal
		/// alignment, while MiddleCenter fills the view. Values outside these cases change nothing.
		/// </summary>
		private void SetAlignmentLayout(ContentAlignment alignment)
		{
			switch (alignment)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					SetDock(IconPanel, DockStyle.Left);
					break;
				case ContentAlignment.MiddleCenter:
					SetDock(IconPanel, DockStyle.Fill);
					break;
				case ContentAlignment.TopCenter:
					SetDock(IconPanel, DockStyle.Top);
					break;
				case ContentAlignment.BottomCenter:
					SetDock(IconPanel, DockStyle.Bottom);
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					SetDock(IconPanel, DockStyle.Right);
					break;
			}
			switch (alignment)
			{
				case ContentAlignment.TopLeft:
					IconPanel.Style.VerticalAlignment = Alignment.Near;
					IconPanel.Style.HorizontalAlignment = Alignment.Near;
					break;
				case ContentAlignment.TopRight:
					IconPanel.Style.VerticalAlignment = Alignment.Near;
					IconPanel.Style.HorizontalAlignment = Alignment.Far;
					break;
				case ContentAlignment.TopCenter:
					IconPanel.Style.VerticalAlignment = Alignment.Near;
					IconPanel.Style.HorizontalAlignment = Alignment.Center;
					break;
				case ContentAlignment.MiddleLeft:
					IconPanel.Style.VerticalAlignment = Alignment.Center;
					IconPanel.Style.HorizontalAlignment = Alignment.Near;
					break;
				case ContentAlignment.MiddleCenter:
					IconPanel.Style.VerticalAlignment = Alignment.Center;
					IconPanel.Style.HorizontalAlignment = Alignment.Center;
					break;
				case ContentAlignment.MiddleRight:
					IconPanel.Style.VerticalAlignment = Alignment.Center;
					IconPanel.Style.HorizontalAlignment = Alignment.Far;
					break;
				case ContentAlignment.BottomLeft:
					IconPanel.Style.VerticalAlignment = Alignment.Far;
					IconPanel.Style.HorizontalAlignment = Alignment.Near;
					break;
				case ContentAlignment.BottomRight:
					IconPanel.Style.VerticalAlignment = Alignment.Far;
					IconPanel.Style.HorizontalAlignment = Alignment.Far;
					break;
				case ContentAlignment.BottomCenter:
					IconPanel.Style.VerticalAlignment = Alignment.Far;
					IconPanel.Style.HorizontalAlignment = Alignment.Center;
					break;
			}
		}
		#endregion alignment methods

		#region Styles
		/// <summary>
		/// The style passed in must be a CheckBoxBaseStyles. Button mode takes the button border
		/// and corners and drops ContentStyle. Normal mode keeps square corners and creates a
		/// ContentStyle with 2 pixels of left padding between glyph and text.
		/// </summary>
		public override void ApplyStyle(BaseStyle style)
		{
			base.ApplyStyle(style);

			var baseStyle = style as CheckBoxBaseStyles;

			Style.Padding = baseStyle.Padding;
			Style.Margins = baseStyle.Margins;
			Style.Font = baseStyle.Font;
			Style.Corners = Corners.None;

			if (Appearance == Appearance.Button)
			{
				Style.Name = "Button";
				Style.Border = baseStyle.Button.Border;
				Style.Corners = baseStyle.Button.Corners;

				ContentStyle?.Dispose();
				ContentStyle = null;
			}
			else
			{
				Style.Name = "Normal";
				Style.Border = baseStyle.Normal.Border;

				if (ContentStyle == null)
					ContentStyle = new Style();
				ContentStyle.Name = "Content";
				ContentStyle.Padding = new Thickness(2, 0, 0, 0);
				ScaleToDeviceDPI(ContentStyle);
			}

			ScaleToDeviceDPI(Style);

			#region CreateStyles
			Style defaultStyle = CreateStyle("Default");
			baseStyle.Button.Default.ApplyToStyle(defaultStyle);
			defaultStyle.Border = baseStyle.Button.Border;
			ScaleToDeviceDPI(defaultStyle);

			Style hotStyle = CreateStyle("Hot");
			baseStyle.Button.Hot.ApplyToStyle(CreateStyle("Hot"));
			hotStyle.Border = baseStyle.Button.Border;
			ScaleToDeviceDPI(hotStyle);

			Style pressedStyle = CreateStyle("Pressed");
			baseStyle.Button.Pressed.ApplyToStyle(CreateStyle("Pressed"));
			pressedStyle.Border = baseStyle.Button.Border;
			ScaleToDeviceDPI(pressedStyle);

			Style hotPressedStyle = CreateStyle("HotPressed");
			baseStyle.Button.HotPressed.ApplyToStyle(CreateStyle("HotPressed"));
			hotPressedStyle.Border = baseStyle.Button.Border;
			ScaleToDeviceDPI(hotPressedStyle);

			Style disabledStyle = CreateStyle("Disabled");
			baseStyle.Button.Disabled.ApplyToStyle(CreateStyle("Disabled"));
			disabledStyle.Border = baseStyle.Button.Border;
			ScaleToDeviceDPI(disabledStyle);

			// Computed after Style was scaled, so each nonzero border side is the scaled width
			// plus one scaled pixel, drawn in the Hot style's border color.
			Style isDefaultStyle = CreateStyle("IsDefault");
			baseStyle.Button.Default.ApplyToStyle(isDefaultStyle);
			ScaleToDeviceDPI(isDefaultStyle);
			isDefaultStyle.Border = GetIsDefaultBorder(Style);
			isDefaultStyle.BorderColor = GetStyle("Hot").BorderColor;


			// Style text and glyph
			baseStyle.Normal.Text.Default.ApplyToStyle(CreateStyle("Text"));
			baseStyle.Normal.Text.Disabled.ApplyToStyle(CreateStyle("TextDisabled"));

			// Checked glyph styles have no prefix and unchecked ones use the prefix "Unchecked",
			// matching the names that GetActualStyle builds.
			baseStyle.Normal.Glyph.Checked.Default.ApplyToStyle(CreateStyle("Glyph"));
			baseStyle.Normal.Glyph.Checked.Hot.ApplyToStyle(CreateStyle("GlyphHot"));
			baseStyle.Normal.Glyph.Checked.Pressed.ApplyToStyle(CreateStyle("GlyphPressed"));
			baseStyle.Normal.Glyph.Checked.HotPressed.ApplyToStyle(CreateStyle("GlyphHotPressed"));
			baseStyle.Normal.Glyph.Checked.Disabled.ApplyToStyle(CreateStyle("GlyphDisabled"));

			baseStyle.Normal.Glyph.Unchecked.Default.ApplyToStyle(CreateStyle("UncheckedGlyph"));
			baseStyle.Normal.Glyph.Unchecked.Hot.ApplyToStyle(CreateStyle("UncheckedGlyphHot"));
			baseStyle.Normal.Glyph.Unchecked.Pressed.ApplyToStyle(CreateStyle("UncheckedGlyphPressed"));
			baseStyle.Normal.Glyph.Unchecked.HotPressed.ApplyToStyle(CreateStyle("UncheckedGlyphHotPressed"));
			baseStyle.Normal.Glyph.Unchecked.Disabled.ApplyToStyle(CreateStyle("UncheckedGlyphDisabled"));
			#endregion CreateStyles
		}

		/// <summary>
		/// Button precedence is disabled, then pressed or checked (HotPressed when hot), then hot,
		/// then IsDefault, then Default. An enabled, checked button without hover gets "Pressed",
		/// so a checked button looks held down.
		/// </summary>
		protected override Style GetActualStyle(string name)
		{
			if (name == "Button")
			{
				Style style = GetStyle("Default");
				if (!IsEnabled)
					style = GetStyle("Disabled");
				else if ((IsPressed || Checked))
					style = GetStyle(IsHot ? "HotPressed" : "Pressed");
				else if (IsHot)
					style = GetStyle("Hot");
				else if (IsDefault)
					style = GetStyle("IsDefault");

				return style;
			}
			else if (name == "Normal")
			{
				return GetStyle(IsEnabled ? "Text" : "TextDisabled");
			}
			else if (name == "BackIcon")
			{
				// Builds names such as "UncheckedGlyphHotPressed" for an unchecked, pressed,
				// hovered glyph. Here Checked picks only the prefix and does not count as pressed.
				var txt = Checked ? "" : "Unchecked";

				Style style = GetStyle(txt + "Glyph");
				if (!IsEnabled)
					style = GetStyle(txt + "GlyphDisabled");
				else if (IsPressed && IsHot)
					style = GetStyle(txt + "GlyphHotPressed");
				else if (IsPressed)
					style = GetStyle(txt + "GlyphPressed");
				else if (IsHot)
					style = GetStyle(txt + "GlyphHot");

				return style;
			}
			else if (name == "FrontIcon")
			{
				var txt = Checked ? "" : "Unchecked";

				Style style = GetStyle(txt + "Glyph");
				if (!IsEnabled)
					style = GetStyle(txt + "GlyphDisabled");
				else if (IsPressed && IsHot)
					style = GetStyle(txt + "GlyphHotPressed");
				else if (IsPressed)
					style = GetStyle(txt + "GlyphPressed");
				else if (IsHot)
					style = GetStyle(txt + "GlyphHot");

				return style;
			}

			// Unknown names yield null.
			return null;
		}

		/// <summary>
		/// BackIcon receives the glyph style's BackColor as its fore color, so the back layer of a
		/// composite icon is painted in that color, while FrontIcon uses ForeColor. Names not
		/// listed fall through to the base.
		/// </summary>
		protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, Element targetElement)
		{
			if (ds.Name == "Button" || ds.Name == "Normal")
			{
				Style st = GetActualStyle(ds.Name);
				ds.BackBrushProvider = st.BackBrushProvider;
				ds.Border = st.Border;
				ds.BorderBrush = st.BorderBrush;
				ds.ForeColor = st.ForeColor;
				ds.BackImage = HostControl?.BackgroundImage;
				return true;
			}
			else if (ds.Name == "BackIcon")
			{
				Style st = GetActualStyle(ds.Name);
				ds.ForeColor = st.BackColor;
				return true;
			}
			else if (ds.Name == "FrontIcon")
			{
				Style st = GetActualStyle(ds.Name);
				ds.ForeColor = st.ForeColor;
				return true;
			}

			return base.UpdateStyle(ds, targetElement);
		}

		/// <summary>
		/// Replaces any earlier glyph. For a composite icon every layer takes the composite's size,
		/// the first child element is styled BackIcon and the rest FrontIcon, so such an element
		/// must have at least one child.
		/// </summary>
		protected void SetIcon(C1Icon icon)
		{
			IconPanel.ClearChildren();

			var element = IconElement.CreateElement(icon);
			if (icon is C1CompositeIcon iconCompose)
			{
				foreach (C1Icon i in iconCompose.Icons)
				{
					i.Size = icon.Size;
				}
				element.Children[0].Style = new Style(element.Children[0]) { Name = "BackIcon" };
				foreach (var item in element.Children.Cast<Element>().Skip(1))
				{
					item.Style = new Style(item) { Name = "FrontIcon" };
				}
			}
			IconPanel.Children.Add(element);
		}
		/// <summary>
		/// Bounds of the glyph relative to Root, shrunk by two scaled pixels on each side. When
		/// there is no glyph it returns Rectangle.Empty, which RenderFocusRectangle skips.
		/// </summary>
		protected virtual Rectangle GetIconFocusRectangle()
		{
			if (IconPanel.HasChildren)
			{
				var iconBounds = IconPanel.Children[0].GetBounds(Root, true, true);
				int offset = ScaleToDeviceDPI(-2);
				iconBounds.Inflate(offset, offset);

				return iconBounds;
			}

			return Rectangle.Empty;
		}
		#endregion Styles

		#region IButtonBaseView
		/// <summary>
		/// Re-implemented here so that this class maps the interface members to its own element
		/// state.
		/// </summary>
		bool IButtonBaseView.IsPressed
		{
			get { return base.IsPressed; }
			set { base.IsPressed = value; }
		}

		bool IButtonBaseView.IsHot
		{
			get { return base.IsHot; }
			set { base.IsHot = value; }
		}

		void IButtonBaseView.Invalidate()
		{
			Invalidate();
		}
		#endregion IButtonBaseView
	}
}
