namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Specifies the expansion behavior during inertia.
	/// </summary>
	public sealed class InertiaExpansionBehavior
	{
		double _initialVelocity;
		double _decelerationInternal;
		/// <summary>
		/// Both desired values start as NaN, meaning not set, so IsDefault is true until a caller
		/// assigns one.
		/// </summary>
		internal InertiaExpansionBehavior(double initialVelocity)
		{
			DesiredDeceleration = float.NaN;
			DesiredExpansion = float.NaN;
			this._initialVelocity = initialVelocity;
		}

		internal double DecelerationInternal
		{
			get
			{
				// Expansion takes priority: a = v²/(2d); e.g. v = 2, d = 4 gives 0.5. A zero
				// distance is skipped to avoid dividing by zero.
				if (!float.IsNaN(DesiredExpansion) && DesiredExpansion != 0)
				{
					// calculate DesiredDeceleration based on velocity and DesiredExpansion
					return .5 * _initialVelocity * _initialVelocity / DesiredExpansion;
				}
				// Used only when no nonzero DesiredExpansion is set; otherwise the shared value
				// from the setter applies.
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
		/// Gets or sets deceleration rate, in pixels per second second (milliinch per millisecond per millisecond).
		/// </summary>
		public float DesiredDeceleration
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets how much expansion will occur during inertia.
		/// </summary>
		public float DesiredExpansion
		{
			get;
			set;
		}

		internal InertiaExpansionBehavior Clone()
		{
			// The clone copies only the desired values; DecelerationInternal's stored fallback is
			// not carried over.
			return new InertiaExpansionBehavior(_initialVelocity)
			 {
				 DesiredDeceleration = DesiredDeceleration,
				 DesiredExpansion = DesiredExpansion,
			 };
		}

		internal bool IsDefault
		{
			get
			{
				return float.IsNaN(DesiredDeceleration) && float.IsNaN(DesiredExpansion);
			}
		}
	}
}
