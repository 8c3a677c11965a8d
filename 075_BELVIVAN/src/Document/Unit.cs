/*
 * Holds a length as a number paired with a measurement unit. It parses and prints the length as
 * text made of a number followed by a unit suffix, and converts lengths between units or to and
 * from pixel counts at a given DPI. Parsing splits the trailing letters off as the suffix and
 * looks them up in a dictionary. ToString writes the suffix from a name array indexed by the enum
 * value, so the two tables must list the same names. Every unit-to-unit conversion goes through
 * inches, and infinite values pass through unchanged, so PositiveInfinity stays infinite in any
 * unit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BELVIVAN.Document
{
    #region Unit

    /// <summary>
    /// Characterizes a measurement unit.
    /// </summary>
    public struct Unit
    {
        #region Constants

        /// <summary>
        /// Each constant is how many of that unit make one inch; conversions divide by it to reach
        /// inches and multiply by it to leave them, so changing one changes every conversion
        /// involving that unit.
        /// </summary>
        public const double MmPerInch = 25.4;
        public const double DocumentUnitsPerInch = 300;
        public const double PointsPerInch = 72;
        public const double TwipsPerInch = 1440;
        public const double PicaPerInch = 6;
        public const double CmPerInch = 2.54;
        public const double DisplayPerInch = 75;
        public const double DipPerInch = 96;

        public const float MmPerInchF = 25.4F;
        public const float DocumentUnitsPerInchF = 300F;
        public const float PointsPerInchF = 72F;
        public const float TwipsPerInchF = 1440F;
        public const float PicaPerInchF = 6F;
        public const float CmPerInchF = 2.54F;
        public const float DisplayPerInchF = 75F;
        #endregion

        #region Predefined values

        /// <summary>
        /// Represents the 0 value of the unit with a measurement.
        /// </summary>
        public static readonly Unit Zero = new Unit(0, UnitTypeEnum.Document);

        /// <summary>
        /// Represents a linewidth of one point.
        /// </summary>
        public static readonly Unit LineWidth = new Unit(1, UnitTypeEnum.Point);

        /// <summary>
        ///  Represents a linewidth of 2 points (Lineweight).
        /// </summary>
        public static readonly Unit BoldLineWidth = new Unit(2, UnitTypeEnum.Point);

        /// <summary>
        /// Represents the Maximum value of the 'Unit'.
        /// </summary>
        public static readonly Unit PositiveInfinity = new Unit(double.PositiveInfinity, UnitTypeEnum.Mm);
        #endregion

        /// <summary>
        /// Suffix names indexed by the numeric value of UnitTypeEnum, so their order must follow
        /// the enum order; UnitTypeToString reads this array, while parsing uses the dictionary
        /// below.
        /// </summary>
        private static readonly string[] s_UnitsNames = { "doc", "in", "mm", "pc", "pt", "tw", "inhs","dsp","cm" ,"dip"};
        private static readonly Dictionary<string, UnitTypeEnum> s_StringToUnit;

        /// <summary>
        /// Registers the same ten suffixes as s_UnitsNames; a new unit needs an entry here, one in
        /// that array at its enum position, and a case in each Convert switch.
        /// </summary>
        static Unit()
        {
            s_StringToUnit = new Dictionary<string, UnitTypeEnum>();
            s_StringToUnit.Add("doc", UnitTypeEnum.Document);
            s_StringToUnit.Add("in", UnitTypeEnum.Inch);
            s_StringToUnit.Add("mm", UnitTypeEnum.Mm);
            s_StringToUnit.Add("pc", UnitTypeEnum.Pica);
            s_StringToUnit.Add("pt", UnitTypeEnum.Point);
            s_StringToUnit.Add("tw", UnitTypeEnum.Twip);
            s_StringToUnit.Add("inhs", UnitTypeEnum.InHs);
            s_StringToUnit.Add("dsp", UnitTypeEnum.Display);
            s_StringToUnit.Add("cm", UnitTypeEnum.Cm);
            s_StringToUnit.Add("dip", UnitTypeEnum.Dip);
        }
        private double _value;
        private UnitTypeEnum _type;

        /// <summary>
        /// Throws a general Exception with the Strings.InvalidString message when TryParse rejects
        /// the text, which also makes the implicit string-to-Unit conversion throw on bad text.
        /// </summary>
        public Unit(string str)
        {
            if (!TryParse(str, out _value, out _type))
            {
                throw new Exception(string.Format(Strings.InvalidString, str, typeof(Unit)));
            }
        }
        public Unit(double value, UnitTypeEnum unitType)
        {
            _value = value;
            _type = unitType;
        }

        /// <summary>
        /// Formats with Utils.FloatFormatInfo, the same format info TryParse reads with, and
        /// appends the suffix with no space so the result parses back.
        /// </summary>
        public override string ToString()
        {
            return _value.ToString(Utils.FloatFormatInfo) + UnitTypeToString(_type);
        }

        public double Convert(UnitTypeEnum to)
        {
            return Convert(_value, _type, to);
        }

        /// <summary>
        /// Gets the value of the 'Unit'.
        /// </summary>
        public double Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets the type of measurement unit.
        /// </summary>
        public UnitTypeEnum Units
        {
            get { return _type; }
        }

        #region Static

        /// <summary>
        /// Matches case-insensitively by lowering the text first; null or empty returns false with
        /// value untouched, while an unknown suffix returns false with value reset to the enum
        /// default by TryGetValue.
        /// </summary>
        public static bool StringToUnitType(string s, ref UnitTypeEnum value)
        {
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            s = s.ToLower();
            return s_StringToUnit.TryGetValue(s, out value);
        }

        /// <summary>
        /// Indexes s_UnitsNames by the enum's numeric value, so a value past the array's ten
        /// entries throws IndexOutOfRangeException.
        /// </summary>
        public static string UnitTypeToString(UnitTypeEnum value)
        {
            return s_UnitsNames[(int)value];
        }

        public static implicit operator string(Unit value)
        {
            return value.ToString();
        }

        public static implicit operator Unit(string value)
        {
            return new Unit(value);
        }

        /// <summary>
        /// Scans backward from the end over letters to find where the suffix starts, then parses
        /// the part before it as the number. For "12.5mm" the scan stops at index 3, giving "12.5"
        /// and "mm". Text made only of letters leaves unitStart at -1 and fails, and a bare number
        /// such as "12" leaves an empty suffix, which StringToUnitType rejects, so a unit is always
        /// required.
        /// </summary>
        public static bool TryParse(string s, out double value, out UnitTypeEnum units)
        {
            value = 0;
            units = UnitTypeEnum.Document;

            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            int unitStart = s.Length - 1;
            for (; unitStart >= 0 && char.IsLetter(s, unitStart); unitStart--) { }

            if (unitStart < 0) { return false; }

            // NumberStyles.Any accepts trailing white space, so in "12 mm" the number part "12 "
            // still parses; both the number and the suffix must succeed.
            if (
                !double.TryParse(s.Substring(0, unitStart + 1), NumberStyles.Any, Utils.FloatFormatInfo, out value)
                || !StringToUnitType(s.Substring(unitStart + 1), ref units)
            )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// On failure the result is Unit.Zero, a zero length in Document units.
        /// </summary>
        public static bool TryParse(string s, out Unit unit)
        {
            double value;
            UnitTypeEnum type;

            if (TryParse(s, out value, out type))
            {
                unit = new Unit(value, type);
                return true;
            }

            unit = Unit.Zero;
            return false;
        }

        public static Unit Parse(string s)
        {
            Unit ret;
            if (TryParse(s, out ret))
            {
                return ret;
            }

            throw new Exception(string.Format(Strings.InvalidString, s, typeof(Unit)));
        }

        /// <summary>
        /// Treats value as a pixel count at fromDpi: value / fromDpi gives inches, times the target
        /// unit's per-inch count. For example 150 pixels at 300 DPI to Point gives 150 * 72 / 300 =
        /// 36. A zero fromDpi gives infinity or NaN, not an exception.
        /// </summary>
        public static double Convert(double value, double fromDpi, UnitTypeEnum to)
        {
            if (double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value)) return value;
            switch (to)
            {
                case UnitTypeEnum.Document:
                    return value * Unit.DocumentUnitsPerInch / fromDpi;
                case UnitTypeEnum.Inch:
                    return value / fromDpi;
                case UnitTypeEnum.InHs:
                    return value * 100 / fromDpi;
                case UnitTypeEnum.Mm:
                    return value * Unit.MmPerInch / fromDpi;
                case UnitTypeEnum.Pica:
                    return value * Unit.PicaPerInch / fromDpi;
                case UnitTypeEnum.Point:
                    return value * Unit.PointsPerInch / fromDpi;
                case UnitTypeEnum.Twip:
                    return value * Unit.TwipsPerInch / fromDpi;
                case UnitTypeEnum.Display:
                    return value * Unit.DisplayPerInch / fromDpi;
                case UnitTypeEnum.Cm:
                    return value * Unit.CmPerInch / fromDpi;
                case UnitTypeEnum.Dip:
                    return value * DipPerInch / fromDpi;
                // NinetiethsInch has no suffix in s_UnitsNames or the dictionary, so it can be
                // converted but not parsed from text.
                case UnitTypeEnum.NinetiethsInch:
                    return value * 90 / fromDpi;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Inverse of the previous overload, turning a length into pixels at toDpi; for example 36
        /// points at 96 DPI gives 36 / 72 * 96 = 48.
        /// </summary>
        public static double Convert(double value, UnitTypeEnum from, double toDpi)
        {
            if (double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value)) return value;
            switch (from)
            {
                case UnitTypeEnum.Document:
                    return value / Unit.DocumentUnitsPerInch * toDpi;
                case UnitTypeEnum.Inch:
                    return value * toDpi;
                case UnitTypeEnum.InHs:
                    return value / 100 * toDpi;
                case UnitTypeEnum.Mm:
                    return value / Unit.MmPerInch * toDpi;
                case UnitTypeEnum.Pica:
                    return value / Unit.PicaPerInch * toDpi;
                case UnitTypeEnum.Point:
                    return value / Unit.PointsPerInch * toDpi;
                case UnitTypeEnum.Twip:
                    return value / Unit.TwipsPerInch * toDpi;
                case UnitTypeEnum.Display:
                    return value / Unit.DisplayPerInch * toDpi;
                case UnitTypeEnum.Cm:
                    return value / Unit.CmPerInch * toDpi;
                case UnitTypeEnum.Dip:
                    return value / DipPerInch * toDpi;
                case UnitTypeEnum.NinetiethsInch:
                    return value / 90 * toDpi;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Equal units return the input with no rounding from a trip through inches; an enum value
        /// missing from the switches only throws when from and to differ.
        /// </summary>
        public static double Convert(double value, UnitTypeEnum from, UnitTypeEnum to)
        {
            if (from == to || double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value)) return value;

            // Normalizing to inches needs one case per unit here and one below rather than one per
            // pair; e.g. 25.4 mm becomes 1 inch, then 300 Document units.
            double inInch = 0.0;
            switch (from)
            {
                case UnitTypeEnum.Document:
                    inInch = value / Unit.DocumentUnitsPerInch;
                    break;
                case UnitTypeEnum.Inch:
                    inInch = value;
                    break;
                case UnitTypeEnum.InHs:
                    inInch = value / 100;
                    break;
                case UnitTypeEnum.Mm:
                    inInch = value / Unit.MmPerInch;
                    break;
                case UnitTypeEnum.Pica:
                    inInch = value / Unit.PicaPerInch;
                    break;
                case UnitTypeEnum.Point:
                    inInch = value / Unit.PointsPerInch;
                    break;
                case UnitTypeEnum.Twip:
                    inInch = value / Unit.TwipsPerInch;
                    break;
                case UnitTypeEnum.Display:
                    inInch = value / Unit.DisplayPerInch;
                    break;
                case UnitTypeEnum.Cm:
                    inInch = value / Unit.CmPerInch;
                    break;
                case UnitTypeEnum.Dip:
                    inInch = value / DipPerInch;
                    break;
                case UnitTypeEnum.NinetiethsInch:
                    inInch = value / 90;
                    break;
                default:
                    throw new ArgumentException();
            }

            switch (to)
            {
                case UnitTypeEnum.Document:
                    return inInch * Unit.DocumentUnitsPerInch;
                case UnitTypeEnum.Inch:
                    return inInch;
                case UnitTypeEnum.InHs:
                    return inInch * 100;
                case UnitTypeEnum.Mm:
                    return inInch * Unit.MmPerInch;
                case UnitTypeEnum.Pica:
                    return inInch * Unit.PicaPerInch;
                case UnitTypeEnum.Point:
                    return inInch * Unit.PointsPerInch;
                case UnitTypeEnum.Twip:
                    return inInch * Unit.TwipsPerInch;
                case UnitTypeEnum.Display:
                    return inInch * Unit.DisplayPerInch;
                case UnitTypeEnum.Cm:
                    return inInch * Unit.CmPerInch;
                case UnitTypeEnum.Dip:
                    return inInch * DipPerInch;
                case UnitTypeEnum.NinetiethsInch:
                    return inInch * 90;
                default:
                    throw new ArgumentException();
            }
        }
        #endregion
    }

    #endregion
}
