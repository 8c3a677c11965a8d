/*
 * Radial gradient from a center color to a surround color over the ellipse built by the radial
 * base, with an optional Blend for the falloff. Each override runs the radial base first, so the
 * encoded sequence is alias, center point, center color, surround color, blend.
 */
using C1.Win.Themes.Serialization;
using C1.Win.Themes.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeTwoColorRadialBrush : ThemeRadialBrush
	{
		/// <summary>
		/// Null means no Blend was set; writing and brush building both skip it.
		/// </summary>
		Blend _blend;

		private static readonly Color c_DefCenterColor = Color.Transparent;
		Color _centerColor = c_DefCenterColor;
		
		private static readonly Color c_DefSurroundColor = Color.Transparent;
		Color _surroundColor = c_DefSurroundColor;

		private const string c_propCenterColor = "CenterColor";
		private const string c_propSurroundColor = "SurroundColor";
		private const string c_propBlend = "Blend";

		/// <summary>
		/// The base reset first restores the center point; then the colors and the Blend return to
		/// their defaults.
		/// </summary>
		protected override void SerializeReset()
		{
			base.SerializeReset();
			_centerColor = c_DefCenterColor;
			_surroundColor = c_DefSurroundColor;
			_blend = null;
		}

		/// <summary>
		/// Names not handled here, such as Center, go to the base.
		/// </summary>
		protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propCenterColor:
					_centerColor = serializer.ReadColor();
					break;
				case c_propSurroundColor:
					_surroundColor = serializer.ReadColor();
					break;
				case c_propBlend:
					_blend = serializer.ReadBlend();
					break;
				default:
					base.SerializeReadProp(serializer, propName, type, objectName);
					break;
			}
		}

		protected override void SerializeWrite(Serializer serializer)
		{
			base.SerializeWrite(serializer);
			if (_centerColor != c_DefCenterColor)
				serializer.WriteColorProp(c_propCenterColor, _centerColor);
			if (_surroundColor != c_DefSurroundColor)
				serializer.WriteColorProp(c_propSurroundColor, _surroundColor);
			if (_blend != null)
				serializer.WriteBlendProp(c_propBlend, _blend);
		}

		private protected override void EncodeValues(ValuesStore store)
		{
			base.EncodeValues(store);
			store.Add(Utils.Utils.ColorToString(_centerColor));
			store.Add(Utils.Utils.ColorToString(_surroundColor));
			store.Add(Utils.Utils.BlendToString(_blend));
		}

		private protected override bool DecodeValues(ValuesStore store)
		{
			if (!base.DecodeValues(store))
				return false;
			if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _centerColor))
				return false;
			if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _surroundColor))
				return false;
			// Blend is read last, matching the order EncodeValues wrote it.
			if (!store.Next() || !Utils.Utils.TryBlendFromString(store.Value, out _blend))
				return false;
			return true;
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			base.AssignFrom(source);
			ThemeTwoColorRadialBrush br = source as ThemeTwoColorRadialBrush;
			if (br != null)
			{
				_centerColor = br._centerColor;
				_surroundColor = br._surroundColor;
				// The Blend reference is shared with the source.
				_blend = br._blend;
			}
		}

		public override Brush GetBrush(Rectangle brushRect)
		{
			// A zero width or height returns null before CreateBrush runs.
			if ((brushRect.Width == 0) || (brushRect.Height == 0))
				return null;
			PathGradientBrush br = CreateBrush(brushRect);
			// CenterColor is painted at the CenterPoint placed by CreateBrush.
			br.CenterColor = _centerColor;
			// With a one-element array, GDI+ uses that color for every point of the ellipse
			// boundary.
			br.SurroundColors = new Color[] { _surroundColor };
			if (_blend != null)
				br.Blend = _blend;
			return br;
		}

		public override bool Equals(object obj)
		{
			ThemeTwoColorRadialBrush br = obj as ThemeTwoColorRadialBrush;
			return (br != null)
				&& (Center == br.Center)
				&& (_centerColor.ToArgb() == br._centerColor.ToArgb())
				&& (_surroundColor.ToArgb() == br._surroundColor.ToArgb())
				&& Utils.Utils.IsBlendEqual(_blend, br._blend);
		}

		public override int GetHashCode()
		{
			// Example: the default center (50, 50) cancels to 0, leaving the XOR of the two ARGB
			// values. The Blend is left out because Equals compares it by content.
			return Center.X ^ Center.Y ^ _centerColor.ToArgb() ^ _surroundColor.ToArgb();
		}

		public Color CenterColor
		{
			get { return _centerColor; }
			set { _centerColor = value; }
		}

		public Color SurroundColor
		{
			get { return _surroundColor; }
			set { _surroundColor = value; }
		}

		public Blend Blend
		{
			get { return _blend; }
			set { _blend = value; }
		}
	}
}
