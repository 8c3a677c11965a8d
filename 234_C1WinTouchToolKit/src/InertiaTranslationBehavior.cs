using System;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Specifies the translation behavior during inertia.
	/// </summary>
	public sealed class InertiaTranslationBehavior
	{
		/// <summary>
		/// Initializes a new InertiaTranslationBehavior instance with the specified initial velocity.
		/// </summary>
		/// <param name="initialXVelocity">The initial velocity of a manipulation parallel to the X axis, in pixels per millisecond..</param>
		/// <param name="initialYVelocity">The initial velocity of a manipulation parallel to the Y axis, in pixels per millisecond.</param>
		internal InertiaTranslationBehavior(double initialXVelocity, double initialYVelocity)
		{
			_initialXVelocity = initialXVelocity;
			_initialYVelocity = initialYVelocity;
			XDeceleration = 0;
			YDeceleration = 0;
			// Overall speed is the magnitude of the two axis speeds; e.g. (3, 4) gives 5. It is
			// used to split deceleration between the axes.
			_velocity = Math.Sqrt(_initialXVelocity * _initialXVelocity + _initialYVelocity * _initialYVelocity);
		}

		double _initialXVelocity;
		double _initialYVelocity;
		double _velocity;
		double _desiredDeceleration = double.NaN;
		double _desiredDisplacement = double.NaN;
		double _decelerationInternal = double.NaN;


		/// <summary>
		/// Gets or sets deceleration rate, in pixels per millisecond per millisecond.
		/// </summary>
		public float DesiredDeceleration
		{
			get
			{
				return (float)_desiredDeceleration;
			}
			set
			{
				_desiredDeceleration = value;
				// Each setter recomputes the per-axis rates right away, so XDeceleration and
				// YDeceleration always follow the latest input.
				UpdateXYDecelerations();
			}
		}

		/// <summary>
		/// Gets or sets how much translation will occur before deceleration is achieved.
		/// </summary>
		public float DesiredDisplacement
		{
			get
			{
				return (float)_desiredDisplacement;
			}
			set
			{
				_desiredDisplacement = value;
				UpdateXYDecelerations();
			}
		}

		internal double DecelerationInternal
		{
			get
			{
				// The stored fallback applies only when neither desired value is set; once one is
				// set, DesiredDeceleration is returned even if it is NaN.
				return IsDefault ? _decelerationInternal : DesiredDeceleration;
			}
			set
			{
				_decelerationInternal = value;
				UpdateXYDecelerations();
			}
		}

		void UpdateXYDecelerations()
		{
			// Displacement wins: each axis gets v·|vAxis|/(2d). E.g. v = 5, vx = 3, vy = 4, d = 10
			// gives 0.75 and 1, so both axes stop together.
			if (!double.IsNaN(DesiredDisplacement) && DesiredDisplacement != 0)
			{
				// calculate DesiredDeceleration based on velocity and DesiredDisplacement
				XDeceleration = .5f * _velocity * Math.Abs(_initialXVelocity) / DesiredDisplacement;
				YDeceleration = .5f * _velocity * Math.Abs(_initialYVelocity) / DesiredDisplacement;
			}
			else if (!double.IsNaN(DecelerationInternal) && DecelerationInternal != 0)
			{
				// Splits the total deceleration in proportion to the axis speeds; e.g. a = 1, (3,
				// 4) gives 0.6 and 0.8. A zero _velocity gives NaN here.
				XDeceleration = DecelerationInternal * Math.Abs(_initialXVelocity) / _velocity;
				YDeceleration = DecelerationInternal * Math.Abs(_initialYVelocity) / _velocity;
			}
			else
			{
				// With no usable setting, both rates are zero, so neither axis slows down.
				XDeceleration = 0;
				YDeceleration = 0;
			}
		}

		internal double XDeceleration
		{
			get;
			private set;
		}

		internal double YDeceleration
		{
			get;
			private set;
		}

		internal InertiaTranslationBehavior Clone()
		{
			// The initializer sets deceleration before displacement, and each setter recalculates;
			// the final axis rates match the source, except the fallback is not copied.
			return new InertiaTranslationBehavior(_initialXVelocity, _initialYVelocity)
			{
				DesiredDeceleration = DesiredDeceleration,
				DesiredDisplacement = DesiredDisplacement,
			};
		}

		internal bool IsDefault
		{
			get
			{
				return double.IsNaN(DesiredDeceleration) && double.IsNaN(DesiredDisplacement);
			}
		}
	}
}
