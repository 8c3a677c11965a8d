/*
 * Linear gradient between a start and an end color, with an optional Blend that shapes how the
 * colors mix along the line. Each override runs the linear base first, so the encoded sequence is
 * alias, gamma, angle, start color, end color, blend, and DecodeValues reads them back in that
 * order.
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
	public class ThemeTwoColorLinearBrush : ThemeLinearBrush
	{
		/// <summary>
		/// Transparent defaults are not treated as empty: GetBrush still builds a gradient from
		/// them.
		/// </summary>
		private static readonly Color c_DefStartColor = Color.Transparent;
		Color _startColor = c_DefStartColor;

		private static readonly Color c_DefEndColor = Color.Transparent;
		Color _endColor = c_DefEndColor;

		/// <summary>
		/// Null means no Blend was set; it is skipped when writing properties and when building the
		/// brush.
		/// </summary>
		Blend _blend;

		private const string c_propStartColor = "StartColor";
		private const string c_propEndColor = "EndColor";
		private const string c_propBlend = "Blend";

		/// <summary>
		/// The base reset runs first, and together the two restore every field, so properties
		/// omitted by SerializeWrite read back as defaults.
		/// </summary>
		protected override void SerializeReset()
		{
			base.SerializeReset();
			_startColor = c_DefStartColor;
			_endColor = c_DefEndColor;
			_blend = null;
		}

		protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propStartColor:
					_startColor = serializer.ReadColor();
					break;
				case c_propEndColor:
					_endColor = serializer.ReadColor();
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
			// Color inequality compares names too, so a color whose ARGB matches Transparent but
			// which is not the named value is still written.
			if (_startColor != c_DefStartColor)
				serializer.WriteColorProp(c_propStartColor, _startColor);
			if (_endColor != c_DefEndColor)
				serializer.WriteColorProp(c_propEndColor, _endColor);
			if (_blend != null)
				serializer.WriteBlendProp(c_propBlend, _blend);
		}

		private protected override void EncodeValues(ValuesStore store)
		{
			base.EncodeValues(store);
			store.Add(Utils.Utils.ColorToString(_startColor));
			store.Add(Utils.Utils.ColorToString(_endColor));
			store.Add(Utils.Utils.BlendToString(_blend));
		}

		private protected override bool DecodeValues(ValuesStore store)
		{
			if (!base.DecodeValues(store))
				return false;
			if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _startColor))
				return false;
			if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _endColor))
				return false;
			if (!store.Next() || !Utils.Utils.TryBlendFromString(store.Value, out _blend))
				return false;
			return true;
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			base.AssignFrom(source);
			ThemeTwoColorLinearBrush br = source as ThemeTwoColorLinearBrush;
			if (br != null)
			{
				_startColor = br._startColor;
				_endColor = br._endColor;
				// The Blend reference is shared with the source, not copied.
				_blend = br._blend;
			}
		}

		public override Brush GetBrush(Rectangle brushRect)
		{
			// LinearGradientBrush rejects a zero width or height, so null is returned instead.
			if ((brushRect.Width == 0) || (brushRect.Height == 0))
				return null;
			// LinearGradientBrush takes the angle in degrees, measured clockwise from the x-axis.
			LinearGradientBrush br = new LinearGradientBrush(brushRect, _startColor, _endColor, Angle);
			br.GammaCorrection = GammaCorrection;
			if (_blend != null)
				br.Blend = _blend;
			return br;
		}

		public override int GetHashCode()
		{
			// Example: angle 90, gamma on, start 0xFFFF0000 and end 0xFF0000FF give 91 ^
			// 0x00FF00FF = 0x00FF00A4. The Blend is left out because Equals compares it by
			// content.
			return (int)Angle ^ (GammaCorrection ? 1 : 0) ^ _startColor.ToArgb() ^ _endColor.ToArgb();
		}

		public override bool Equals(object obj)
		{
			ThemeTwoColorLinearBrush br = obj as ThemeTwoColorLinearBrush;
			return (br != null)
				&& (GammaCorrection == br.GammaCorrection)
				&& (Angle == br.Angle)
				&& (_startColor.ToArgb() == br._startColor.ToArgb())
				&& (_endColor.ToArgb() == br._endColor.ToArgb())
				&& Utils.Utils.IsBlendEqual(_blend, br._blend);
		}

		public Color StartColor
		{
			get { return _startColor; }
			set { _startColor = value; }
		}

		public Color EndColor
		{
			get { return _endColor; }
			set { _endColor = value; }
		}

		public Blend Blend
		{
			get { return _blend; }
			set { _blend = value; }
		}
	}
}
