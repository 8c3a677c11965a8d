// Unit and UnitPoint of the print document engine (src/TalreNex), which no part holds, written from their callers:
// a Unit is a length of a render object (X, Y, Width, Height, line widths, ...) over a LengthBase (see Length.cs);
// Unit.Empty (no length) lets the object take its default. It converts from a LengthBase and from strings ("1in",
// "auto", "parent.width - 2mm") and is stored through the binary writer as its length.
using System;
using System.ComponentModel;
using System.Globalization;
using C1.TalreNex.NativeSerialization;

namespace C1.TalreNex
{
	internal struct Unit : IC1NativeSerializable
	{
		/// <summary>No length: the owner's default applies.</summary>
		public static readonly Unit Empty = new Unit();
		/// <summary>The width of a thin line (1 point).</summary>
		public static readonly Unit LineWidth = new Unit(1, UnitTypeEnum.Point);
		/// <summary>The width of a bold line (2 points).</summary>
		public static readonly Unit BoldLineWidth = new Unit(2, UnitTypeEnum.Point);
		/// <summary>The automatic length (the content decides).</summary>
		public static readonly Unit Auto = new Unit(LengthAuto.Value);

		private LengthBase _length;

		public Unit(LengthBase length)
		{
			_length = length;
		}

		public Unit(double value, UnitTypeEnum units)
		{
			_length = new LengthAbs(value, units);
		}

		public Unit(string s)
		{
			_length = LengthBase.Parse(s);
		}

		/// <summary>Builds a unit from a string, a number (in the default unit), a length or another unit.</summary>
		public Unit(object value)
		{
			if (value == null)
				throw new ArgumentNullException("value", Strings.Unit.Errors.CantBuildUnitFromNull);
			if (value is Unit)
				_length = ((Unit)value)._length;
			else if (value is LengthBase)
				_length = (LengthBase)value;
			else if (value is string)
				_length = LengthBase.Parse((string)value);
			else if (value is IConvertible)
				_length = new LengthAbs(Convert.ToDouble(value, CultureInfo.InvariantCulture), UnitTypeEnum.Default);
			else
				throw new ArgumentException(string.Format(Strings.Unit.Errors.CantBuildUnitFromType, value.GetType().Name));
		}

		/// <summary>The length this unit holds (null for Empty).</summary>
		public LengthBase AsUnit
		{
			get { return _length; }
		}

		public bool IsEmpty
		{
			get { return _length == null; }
		}

		public bool IsAuto
		{
			get { return _length is LengthAuto; }
		}

		/// <summary>Whether the unit is an absolute length (a value in a unit).</summary>
		public bool IsAbs
		{
			get { return _length is LengthAbs; }
		}

		/// <summary>The value of an absolute unit.</summary>
		public double Value
		{
			get
			{
				LengthAbs abs = _length as LengthAbs;
				if (abs == null)
					throw new InvalidOperationException(Strings.Unit.Errors.UnitIsNotAbs);
				return abs.Value;
			}
		}

		/// <summary>The unit type of an absolute unit.</summary>
		public UnitTypeEnum Units
		{
			get
			{
				LengthAbs abs = _length as LengthAbs;
				if (abs == null)
					throw new InvalidOperationException(Strings.Unit.Errors.UnitIsNotAbs);
				return abs.Units;
			}
		}

		/// <summary>The unit in points against <paramref name="resolver"/> (NaN for Empty and auto).</summary>
		internal double Resolve(LengthResolver resolver)
		{
			return _length == null ? double.NaN : _length.Resolve(resolver);
		}

		/// <summary>A length from its text, as the Unit(string) constructor reads it ("1in", "100%parent", "auto").</summary>
		public static implicit operator Unit(string s)
		{
			return new Unit(s);
		}

		public static implicit operator Unit(LengthAbs length)
		{
			return new Unit(length);
		}

		public static bool operator ==(Unit a, Unit b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(Unit a, Unit b)
		{
			return !a.Equals(b);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is Unit))
				return false;
			LengthBase other = ((Unit)obj)._length;
			if (_length == null || other == null)
				return _length == other;
			return ReferenceEquals(_length, other) || _length.Equals(other) || _length.ToString() == other.ToString();
		}

		public override int GetHashCode()
		{
			return _length == null ? 0 : _length.ToString().GetHashCode();
		}

		public override string ToString()
		{
			return _length == null ? string.Empty : _length.ToString();
		}

		private const int c_pidLength = 1;

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			if (_length == null)
				return;
			writer.WriteInt(c_pidLength);
			writer.WriteLength(_length);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				if (reader.PropId == c_pidLength)
					_length = reader.ReadLength();
			}
		}
	}

	/// <summary>A point of two units (the vertices of lines and polygons).</summary>
	internal struct UnitPoint : IC1NativeSerializable
	{
		private const int c_pidX = 1;
		private const int c_pidY = 2;

		private Unit _x;
		private Unit _y;

		public UnitPoint(Unit x, Unit y)
		{
			_x = x;
			_y = y;
		}

		public Unit X
		{
			get { return _x; }
			set { _x = value; }
		}

		public Unit Y
		{
			get { return _y; }
			set { _y = value; }
		}

		public override string ToString()
		{
			return _x.ToString() + "; " + _y.ToString();
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			writer.WriteStructProp(c_pidX, _x, Unit.Empty);
			writer.WriteStructProp(c_pidY, _y, Unit.Empty);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				switch (reader.PropId)
				{
					case c_pidX:
						reader.ReadStruct(ref _x);
						break;
					case c_pidY:
						reader.ReadStruct(ref _y);
						break;
				}
			}
		}
	}
}
