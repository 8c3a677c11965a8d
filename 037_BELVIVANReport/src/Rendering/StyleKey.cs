/*
 * Shares Style objects between bricks whose visual settings compare equal. StyleCache.BuildStyle
 * looks up the key. On a miss it creates a Style owned by the collection, lets the key fill it in
 * and caches it. Either way the result is left in the Style property for the caller to read next.
 * ResetStyle clears that current style without emptying the cache.
 */
using System.Collections.Generic;
using BELVIVAN.Document;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Report.Rendering
{
	abstract class StyleKeyBase
	{
		public abstract void BuildStyle(Style style);

		/// <summary>
		/// Strikeout and Underline are combined as flags, so a font with both gets both
		/// decorations.
		/// </summary>
		protected static void ApplyFont(BELVIVAN.Document.Util.Font font, Style style)
		{
			style.FontName = font.Name;
			style.FontStyle = font.Italic ? C1FontStyle.Italic : C1FontStyle.Normal;
			style.FontWeight = font.Bold ? C1FontWeight.Bold : C1FontWeight.Normal;
			C1TextDecoration textDecoration = C1TextDecoration.None;
			if (font.Strikeout)
				textDecoration |= C1TextDecoration.Strikethrough;
			if (font.Underline)
				textDecoration |= C1TextDecoration.Underline;
			style.TextDecoration = textDecoration;
			style.FontSize = font.Size;
		}
	}

	class StyleKey : StyleKeyBase
	{
		public Border Border;
		public C1Brush Background;

		public override int GetHashCode()
		{
			return Border.GetHashCodeInt() & Background.GetHashCodeInt();
		}

		public override bool Equals(object obj)
		{
			var other = obj as StyleKey;
			if (other == null)
				return false;

			// Two keys are equal when both their border and their background compare equal through
			// VisualPrimitive.Compare.
			return VisualPrimitive.Compare(Border, other.Border) && VisualPrimitive.Compare(Background, other.Background);
		}

		public override void BuildStyle(Style style)
		{
			// The key replaces its own border and background with clones before handing them to
			// the style.
			Border = (Border)Border.Clone();
			Background = (C1Brush)Background.Clone();

			style.Borders = Border;
			// A solid brush is stored only as BackColor; any other brush is assigned as Brush.
			var solidBrush = Background as C1SolidBrush;
			if (solidBrush != null)
			{
				style.BackColor = solidBrush.Color;
			}
			else
				style.Brush = Background;
		}
	}

	class StyleCache
	{
		Style _style;

		Dictionary<StyleKeyBase, Style> _items = new Dictionary<StyleKeyBase,Style>();
		StyleCollection _styleCollection;

		public StyleCache(StyleCollection styleCollection)
		{
			_styleCollection = styleCollection;
		}

		public void ResetStyle()
		{
			_style = null;
		}

		public void BuildStyle(StyleKeyBase key)
		{
			// On a cache hit, TryGetValue writes the cached style straight into _style.
			if (_items.TryGetValue(key, out _style))
				return;

			_style = new Style { Owner = _styleCollection };
			key.BuildStyle(_style);

			_items.Add(key, _style);
		}

		public Style Style => _style;
	}
}
