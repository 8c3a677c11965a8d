using System.Linq.Expressions;

namespace C1.Blazor.Core
{
	/// <summary>
	/// Describes the radius of a corner of a rectangle that is represented in (Horizontal/vertical) algebraic format.
	/// </summary>
	public struct C1CornerValue
	{
		/// <summary>
		/// Initializes a new instance of the  structure that has the specified uniform length on the corner.
		/// </summary>
		/// <param name="length">The radius of the corner.</param>
		public C1CornerValue(C1StyleLength length)
		: this(length, length) { }

		/// <summary>
		/// Initializes a new instance of the  structure that has the specified horizontal and vertical lengths on the corner.
		/// </summary>
		/// <param name="horizontal">The radius of the corner in the x axis.</param>
		/// <param name="vertical">The radius of the corner in the y axis.</param>
		public C1CornerValue(C1StyleLength horizontal, C1StyleLength vertical)
		{
			// The single-length constructor passes the same length to both axes, so 8px becomes
			// (8px, 8px).
			Horizontal = horizontal;
			Vertical = vertical;
		}

		/// <summary>
		/// Gets the horizontal value.
		/// </summary>
		public C1StyleLength Horizontal { get; }

		/// <summary>
		/// Gets the vertical value.
		/// </summary>
		public C1StyleLength Vertical { get; }

		/// <summary>
		/// Gets a <see cref="bool"/> that indicates whether the corner is zero (i.e. a square corner).
		/// </summary>
		/// <returns>true if the value is zero; otherwise false.</returns>
		public bool IsZero
		{
			get
			{
				// Both axes are compared with the int 0 through C1StyleLength's operators; a
				// nonzero value on either axis gives false.
				return Horizontal == 0 && Vertical == 0;
			}
		}

		/// <summary>
		/// Gets a <see cref="bool"/> that indicates whether the corner is a circle (i.e. totally rounded).
		/// </summary>
		/// <returns>true if the value is circle; otherwise false.</returns>
		public bool IsCircle
		{
			get
			{
				// Only axis equality is tested, not size: (5px, 5px) is true and (5px, 10px) is
				// false.
				return Horizontal == Vertical;
			}
		}

		/// <summary>
		/// Gets a <see cref="bool" /> value indicating whether an instance of <see cref="T:CornerValue" /> represents a specific corner radius case all absolute values.
		/// </summary>
		/// <returns>true if the instance represents a specific corner radius case all absolute values; otherwise, false.</returns>
		public bool IsAbsolute
		{
			get
			{
				// Both axes must be absolute; a relative value on either axis gives false.
				if (Horizontal.IsAbsolute)
				{
					return Vertical.IsAbsolute;
				}
				return false;
			}
		}

		/// <summary>
		/// Converts a uniform (corners have the same corner value) to its albebraic equivalent value.
		/// </summary>
		/// <param name="length">The uniform value associated with all 4 corners.</param>
		public static implicit operator C1CornerValue(double length)
		{
			// The double goes through the C1StyleLength conversion, then fills both axes.
			return new C1CornerValue((C1StyleLength)length);
		}

		/// <summary>
		/// Converts a uniform (corners have the same corner value) to its albebraic equivalent value.
		/// </summary>
		/// <param name="length">The uniform value <see cref="C1StyleLength" /> associated with all 4 corners.</param>
		public static implicit operator C1CornerValue(C1StyleLength length)
		{
			return new C1CornerValue(length);
		}

		/// <summary>
		/// Converts a tuple of <see cref="StyleLength" /> into <see cref="C1CornerValue" />.
		/// </summary>
		public static implicit operator C1CornerValue((C1StyleLength, C1StyleLength) cornerValue)
		{
			// Item1 is horizontal, Item2 vertical.
			return new C1CornerValue(cornerValue.Item1, cornerValue.Item2);
		}

		/// <summary>
		/// Compares two <see cref="CornerValue"/> instances for exact equality.
		/// </summary>
		/// <param name="c1">The first <see cref="CornerValue"/> to compare.</param>
		/// <param name="c2">The second <see cref="CornerValue"/> to compare.</param>
		/// <returns>true if the <see cref="CornerValue"/> instances are exactly equal; otherwise, false.</returns>
		public static bool operator ==(C1CornerValue c1, C1CornerValue c2)
		{
			// Exact comparison per axis with the C1StyleLength == operator; Equals applies the
			// same test.
			return c1.Horizontal == c2.Horizontal && c1.Vertical == c2.Vertical;
		}

		/// <summary>
		/// Compares two <see cref="CornerValue"/> instances for complete inequality.
		/// </summary>
		/// <param name="c1">The first <see cref="CornerValue"/> to compare.</param>
		/// <param name="c2">The second <see cref="CornerValue"/> to compare.</param>
		/// <returns>true if the instances are exactly different; false if the instances are the same.</returns>
		public static bool operator !=(C1CornerValue c1, C1CornerValue c2)
		{
			return !(c1 == c2);
		}

		/// <summary>
		/// Determines if the supplied object is a CornerValue and that it represents exactly the same value as the current instance of CornerValue.
		/// </summary>
		/// <param name="obj">The value to compare against.</param>
		/// <returns>true if the supplied object is a C1CornerValue and its value is equal; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (obj is C1CornerValue other)
			{
				if (other.Horizontal == Horizontal)
				{
					return other.Vertical == Vertical;
				}
				return false;
			}

			return false;
		}

		/// <summary>
		/// Generates a hash code for the current instance of <see cref="C1CornerValue"/>.
		/// </summary>
		/// <returns>A hash code for the current <see cref="C1CornerValue"/>.</returns>
		public override int GetHashCode()
		{
			// XOR is symmetric, so (a, b) and (b, a) hash alike.
			return Horizontal.GetHashCode() ^ Vertical.GetHashCode();
		}
	}
}
