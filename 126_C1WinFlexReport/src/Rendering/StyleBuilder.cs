/*
 * Turns border and background settings into shared Style objects. StyleKey compares by value
 * through VisualPrimitive.Compare, and StyleCache returns the stored Style for an equal key or
 * builds and stores a new one. The result is exposed through Style until ResetStyle clears it.
 */
using C1.Win.C1Document;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.FlexReport.Rendering
{
	// We use the concept of StyleKey from .NET (like a string in .NET).
	// Build StyleKey/Style via StyleCache: StyleCache simply puts the newly created StyleKey in a hash container
	// If similar StyleKey exists StyleCache returns existed Style instead of creating of a new one.
	internal abstract class StyleKeyBase
	{
		public abstract void BuildStyle(Style style);

		/// <summary>
		/// Copies a System.Drawing Font into the style. Strikeout and underline combine as flags,
		/// so a font with both gets LineThrough | Underline, and one with neither gets None.
		/// </summary>
		protected static void ApplyFont(Font font, Style style)
		{
			style.FontName = font.Name;
			style.FontStyle = font.Italic ? C1FontStyle.Italic : C1FontStyle.Normal;
			style.FontWeight = font.Bold ? C1FontWeight.Bold : C1FontWeight.Normal;

			C1TextDecoration fontDecoration = C1TextDecoration.None;
			if (font.Strikeout)
				fontDecoration |= C1TextDecoration.LineThrough;
			if (font.Underline)
				fontDecoration |= C1TextDecoration.Underline;

			style.TextDecoration = fontDecoration;

			style.FontSize = font.Size;
		}
	}

	internal class StyleKey : StyleKeyBase
	{
		public Border Border;
		public C1Brush Background;

		public override int GetHashCode()
		{
			return Border.GetHashCodeInt() & Background.GetHashCodeInt();
		}

		public override bool Equals(object obj)
		{
			StyleKey key = obj as StyleKey;
			if (key == null) return false;

			return VisualPrimitive.Compare(Border, key.Border) && VisualPrimitive.Compare(Background, key.Background);
		}

		public override void BuildStyle(Style style)
		{
			// Clones are assigned to the key's own fields before the style receives them, so the
			// style and the key share these copies.
			Border = (Border)Border.Clone();
			Background = (C1Brush)Background.Clone();

			style.Borders = Border;

			// A solid brush is stored as BackColor only; any other brush goes to Brush.
			C1SolidBrush solidBrush = Background as C1SolidBrush;
			if (solidBrush != null)
			{
				style.BackColor = solidBrush.Color;
			}
			else
			{
				style.Brush = Background;
			}
		}
	}

	internal class StyleCache
	{
		private Style _style;
		private StyleCollection _styleCollection;
		private Dictionary<StyleKeyBase,Style> _items = new Dictionary<StyleKeyBase, Style>();

		public StyleCache(StyleCollection styleCollection)
		{
			this._styleCollection = styleCollection;
		}

		public void ResetStyle()
		{
			this._style = null;
		}

		/// <summary>
		/// Afterwards Style holds either the cached style for an equal key or a new one. A new
		/// style is owned by the style collection, built by the key and stored under that key.
		/// </summary>
		public void BuildStyle(StyleKeyBase key)
		{
			if (!_items.TryGetValue(key, out _style))
			{
				_style = new Style();
				_style.Owner = _styleCollection;
				key.BuildStyle(_style);
				_items.Add(key, _style);
			}
		}

		public Style Style
		{
			get { return _style; }
		}
	}
}
