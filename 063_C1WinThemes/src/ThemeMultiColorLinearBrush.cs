/*
 * Linear gradient whose colors come from a ColorBlend of positioned stops instead of two end
 * colors. Each override runs the linear base first and then handles the ColorBlend, so the encoded
 * sequence is alias, gamma, angle, colors.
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
	public class ThemeMultiColorLinearBrush : ThemeLinearBrush
	{
		/// <summary>
		/// Null means no stops were set; it is skipped when writing properties and when building
		/// the brush.
		/// </summary>
		ColorBlend _interpolationColors;

		private const string c_propInterpolationColors = "InterpolationColors";

		protected override void SerializeReset()
		{
			// Reset clears the colors and lets the base restore gamma and angle.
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
			// Appended last, so DecodeValues must read it after the base has consumed gamma and
			// angle.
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
			ThemeMultiColorLinearBrush br = source as ThemeMultiColorLinearBrush;
			if (br != null)
			{
				// Copies the reference, so a clone shares one ColorBlend object with its source,
				// and changes to its arrays show in both.
				_interpolationColors = br._interpolationColors;
			}
		}

		public override Brush GetBrush(Rectangle brushRect)
		{
			// LinearGradientBrush rejects a rectangle with zero width or height, so null is
			// returned instead and the caller must handle it.
			if ((brushRect.Width == 0) || (brushRect.Height == 0))
				return null;
			// White and Black are placeholders that InterpolationColors replaces. A null
			// ColorBlend leaves the placeholders in place.
			LinearGradientBrush brush = new LinearGradientBrush(brushRect, Color.White, Color.Black, Angle)
			{
				GammaCorrection = GammaCorrection
			};
			if (_interpolationColors != null)
				brush.InterpolationColors = _interpolationColors;
			return brush;
		}

		/// <summary>
		/// Angle is truncated: gamma on with an angle of 45.7 gives 1 ^ 45 = 44.
		/// </summary>
		public override int GetHashCode()
		{
			// The ColorBlend is left out, because Equals compares its contents, not the instance.
			return (GammaCorrection ? 1 : 0) ^ (int)Angle;
		}

		/// <summary>
		/// Compares the stops by content through IsColorBlendEqual, and the angle exactly as a
		/// float.
		/// </summary>
		public override bool Equals(object obj)
		{
			ThemeMultiColorLinearBrush br = obj as ThemeMultiColorLinearBrush;
			return (br != null)
				&& (GammaCorrection == br.GammaCorrection)
				&& (Angle == br.Angle)
				&& Utils.Utils.IsColorBlendEqual(_interpolationColors, br._interpolationColors)
				;
		}

		public ColorBlend InterpolationColors
		{
			get { return _interpolationColors; }
			set { _interpolationColors = value; }
		}
	}
}
