namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Specifies the rotation behavior during inertia.
	/// </summary>
	public sealed class InertiaRotationBehavior
	{
		double _initialVelocity;
		double _decelerationInternal;
		/// <summary>
		/// NaN marks each desired value as unset; IsDefault depends on this.
		/// </summary>
		internal InertiaRotationBehavior(double initialVelocity)
		{
			DesiredDeceleration = float.NaN;
			DesiredRotation = float.NaN;
			_initialVelocity = initialVelocity;
		}

		internal double DecelerationInternal
		{
			get
			{
				// Rotation takes priority: a = v²/(2θ); e.g. v = 0.01, θ = 1 gives 0.00005. Zero
				// rotation falls through to avoid dividing by zero.
				if (!float.IsNaN(DesiredRotation) && DesiredRotation != 0)
				{
					// calculate DesiredDeceleration based on velocity and DesiredRotation
					return .5 * _initialVelocity * _initialVelocity / DesiredRotation;
				}
				if (!float.IsNaN(DesiredDeceleration))
				{
					return DesiredDeceleration;
				}
				else
				{
					//Calculated from common deceleration
					return _decelerationInternal;
				}
			}
			set { _decelerationInternal = value; }
		}

		/// <summary>
		/// Gets or sets deceleration rate, in radians per millisecond per millisecond.
		/// </summary>
		public float DesiredDeceleration
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets how much rotation will occur before deceleration achieved.
		/// </summary>
		public float DesiredRotation
		{
			get;
			set;
		}

		internal InertiaRotationBehavior Clone()
		{
			// Only the desired values are copied; the fallback deceleration stays at its default
			// in the clone.
			return new InertiaRotationBehavior(_initialVelocity)
			 {
				 DesiredDeceleration = DesiredDeceleration,
				 DesiredRotation = DesiredRotation,
			 };
		}

		internal bool IsDefault
		{
			get
			{
				return float.IsNaN(DesiredDeceleration) && float.IsNaN(DesiredRotation);
			}
		}
	}
}
