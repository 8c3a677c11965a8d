/*
 * Holds the angle and gamma correction shared by the linear gradient brushes and handles their
 * part of each persistence route. Derived brushes call these overrides before their own, so gamma
 * and angle lead both the serialized properties and the encoded value sequence.
 */
using C1.Win.Themes.Serialization;
using C1.Win.Themes.Utils;
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeLinearBrush : ThemeGradientBrush
	{
		private const bool c_DefGammaCorrection = true;
		bool _gammaCorrection = c_DefGammaCorrection;

		private const float c_DefAngle = 0;
		float _angle = c_DefAngle;

		private const string c_propGammaCorrection = "GammaCorrection";
		private const string c_propAngle = "Angle";

		/// <summary>
		/// Restoring defaults matters because SerializeWrite skips default values, so a property
		/// absent from the input must come back as its default.
		/// </summary>
		protected override void SerializeReset()
		{
			_gammaCorrection = c_DefGammaCorrection;
			_angle = c_DefAngle;
		}

		/// <summary>
		/// Unknown property names fall through and are ignored.
		/// </summary>
		protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propGammaCorrection:
					_gammaCorrection = serializer.ReadBool();
					break;
				case c_propAngle:
					_angle = serializer.ReadFloat();
					break;
			}
		}

		protected override void SerializeWrite(Serializer serializer)
		{
			if (_gammaCorrection != c_DefGammaCorrection)
				serializer.WriteBoolProp(c_propGammaCorrection, _gammaCorrection);
			if (_angle != c_DefAngle)
				serializer.WriteFloatProp(c_propAngle, _angle);
		}

		private protected override void EncodeValues(ValuesStore store)
		{
			store.Add(Utils.Utils.BoolToString(_gammaCorrection));
			// Invariant culture keeps the decimal point fixed, so an angle of 22.5 is written as
			// 22.5 in any locale. The order, gamma then angle, must match DecodeValues.
			store.Add(_angle.ToString(CultureInfo.InvariantCulture));
		}

		private protected override bool DecodeValues(ValuesStore store)
		{
			if (!store.Next() || !Utils.Utils.TryBoolFromString(store.Value, out _gammaCorrection))
				return false;
			if (!store.Next() || !float.TryParse(store.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out _angle))
				return false;
			return true;
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			// A source that is not a linear brush leaves both fields unchanged.
			ThemeLinearBrush br = source as ThemeLinearBrush;
			if (br != null)
			{
				_gammaCorrection = br._gammaCorrection;
				_angle = br._angle;
			}
		}

		public bool GammaCorrection
		{
			get { return _gammaCorrection; }
			set { _gammaCorrection = value; }
		}

		public float Angle
		{
			get { return _angle; }
			set { _angle = value; }
		}
	}
}
