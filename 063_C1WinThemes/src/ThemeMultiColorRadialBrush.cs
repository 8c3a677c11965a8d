/*
 * Radial gradient whose colors come from a ColorBlend of positioned stops. The radial base stores
 * the center point and builds the elliptical PathGradientBrush. This class adds the stops after it
 * in every route, so the encoded sequence is alias, center, colors.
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
	public class ThemeMultiColorRadialBrush : ThemeRadialBrush
	{
		/// <summary>
		/// Null means no stops were set; the property is written only when it is not null.
		/// </summary>
		ColorBlend _interpolationColors;

		private const string c_propInterpolationColors = "InterpolationColors";

		protected override void SerializeReset()
		{
			// The base reset restores the Center; the colors reset here.
			base.SerializeReset();
			_interpolationColors = null;
		}

		protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			if (propName == c_propInterpolationColors)
				_interpolationColors = serializer.ReadColorBlend();
			else
				base.SerializeReadProp(serializer, propName, type, objectName);
		}

		protected override void SerializeWrite(Serializer serializer)
		{
			base.SerializeWrite(serializer);
			if (_interpolationColors != null)
				serializer.WriteColorBlendProp(c_propInterpolationColors, _interpolationColors);
		}

		private protected override void EncodeValues(ValuesStore store)
		{
			base.EncodeValues(store);
			// Appended after the center, in the order DecodeValues reads back.
			store.Add(Utils.Utils.ColorBlendToString(_interpolationColors));
		}

		private protected override bool DecodeValues(ValuesStore store)
		{
			if (!base.DecodeValues(store))
				return false;
			if (!store.Next() || !Utils.Utils.TryColorBlendFromString(store.Value, out _interpolationColors))
				return false;
			return true;
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			base.AssignFrom(source);
			ThemeMultiColorRadialBrush br = source as ThemeMultiColorRadialBrush;
			if (br != null)
			{
				// Copies the reference, so a clone and its source share one ColorBlend.
				_interpolationColors = br._interpolationColors;
			}
		}

		public override Brush GetBrush(Rectangle brushRect)
		{
			// A zero width or height returns null before any path or brush is built.
			if ((brushRect.Width == 0) || (brushRect.Height == 0))
				return null;
			// CreateBrush sets the ellipse and the center point; the stops then set the colors
			// along the radius.
			PathGradientBrush br = CreateBrush(brushRect);
			// A null ColorBlend is not assigned.
			if (_interpolationColors != null)
				br.InterpolationColors = _interpolationColors;
			return br;
		}

		public override bool Equals(object obj)
		{
			ThemeMultiColorRadialBrush br = obj as ThemeMultiColorRadialBrush;
			return (br != null)
				&& (Center == br.Center)
				&& Utils.Utils.IsColorBlendEqual(_interpolationColors, br._interpolationColors);
		}

		/// <summary>
		/// Example: Center (30, 70) gives 30 ^ 70 = 88, and the default (50, 50) gives 0.
		/// </summary>
		public override int GetHashCode()
		{
			// The ColorBlend is left out, because Equals compares its contents, not the instance.
			return Center.X ^ Center.Y;
		}

		public ColorBlend InterpolationColors
		{
			get { return _interpolationColors; }
			set { _interpolationColors = value; }
		}
	}
}
