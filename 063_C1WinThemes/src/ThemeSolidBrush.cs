/*
 * Single-color brush, the only brush here whose result does not depend on the rectangle it fills.
 * It persists one color, omitted from properties when it is the Transparent default, and draws
 * nothing for an empty or Transparent color.
 */
using C1.Win.Themes.Serialization;
using C1.Win.Themes.Utils;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeSolidBrush : ThemeBrushBase
	{
		private static readonly Color c_DefColor = Color.Transparent;

		private const string c_propColor = "Color";
		private Color _color = c_DefColor;

		public ThemeSolidBrush() { }

		/// <summary>
		/// Sets the color directly; the parameterless constructor leaves it Transparent.
		/// </summary>
		public ThemeSolidBrush(Color color)
		{
			_color = color;
		}

		protected override void SerializeReset()
		{
			_color = c_DefColor;
		}

		protected override void SerializeReadProp(Serializer serializer, string propName, System.Type type, string objectName)
		{
			if (propName == c_propColor)
				_color = serializer.ReadColor();
		}

		protected override void SerializeWrite(Serializer serializer)
		{
			// Only a non-default color is written. SerializeReset restores the default, so a
			// reused instance reads back the default color when the property is absent.
			if (_color != c_DefColor)
				serializer.WriteColorProp(c_propColor, _color);
		}

		private protected override void EncodeValues(ValuesStore store)
		{
			store.Add(Utils.Utils.ColorToString(_color));
		}

		private protected override bool DecodeValues(ValuesStore store)
		{
			if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _color))
				return false;
			return true;
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			ThemeSolidBrush br = source as ThemeSolidBrush;
			if (br != null)
				_color = br._color;
		}

		public override Brush GetBrush(Rectangle brushRect)
		{
			// Color equality also compares names, so only Color.Transparent itself is skipped
			// here, not other zero-alpha colors. Callers must handle the null.
			if ((_color.IsEmpty) || (_color == Color.Transparent))
				return null;
			// Each call creates a new SolidBrush.
			return new SolidBrush(Color);
		}

		public override bool DependOnRect()
		{
			return false;
		}

		public override int GetHashCode()
		{
			return _color.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			ThemeSolidBrush br = obj as ThemeSolidBrush;
			// Compares ARGB values, so a named color and an unnamed color with the same components
			// are equal.
			return (br != null) && (_color.ToArgb() == br._color.ToArgb());
		}

		public Color Color
		{
			get { return _color; }
			set { _color = value; }
		}
	}
}
