using System.Drawing;
using System.ComponentModel;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Contains velocity information for a manipulation process.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ManipulationVelocities
	{
		/// <summary>
		/// Creates a ManipulationVelocities with the specified velocities.
		/// This is used by Behaviors, when manipulation event is already fired.
		/// </summary>
		/// <param name="history">History info used to calculate velocities.</param>
		internal ManipulationVelocities(DeltaHistory history)
		{
			_history = history;
		}

		/// <summary>
		/// Creates a ManipulationVelocities with the specified velocities.
		/// This is only used by Manipulation listerner, which doesn't know anything about manipulation process.
		/// Or by the ManipulationInertiaStarting , which the velocity is used to calculate the inertia.
		/// </summary>
		/// <param name="translateX">Linear velocity on x axis.</param>
		/// <param name="translateY">Linear velocity on y axis.</param>
		/// <param name="angular">angular velocity .</param>
		/// <param name="expansion">Expansion velocity.</param>
		internal ManipulationVelocities(double translateX, double translateY, double angular, double expansion)
		{
			// Fixed values are narrowed to float, so the history is never read for this instance.
			_linear = new PointF((float)translateX, (float)translateY);
			_angular = (float)angular;
			_expansion = (float)expansion;
		}

		DeltaHistory _history;
		PointF? _linear;
		float? _angular;
		float? _expansion;

		/// <summary>
		/// Gets linear velocity.
		/// </summary>
		public PointF Linear
		{
			get
			{
				// Computed from the history on first read, then cached, so later history changes
				// do not affect it.
				if (!_linear.HasValue)
				{
					_linear = new PointF((float)_history.GetVelocity(DeltaMode.TranslateX), (float)_history.GetVelocity(DeltaMode.TranslateY));
				}
				return _linear.Value;
			}
		}

		/// <summary>
		/// Gets angular velocity.
		/// </summary>
		public float Angular
		{
			get
			{
				if (!_angular.HasValue)
				{
					// Cached after the first read, like Linear.
					_angular = (float)_history.GetVelocity(DeltaMode.Rotation);
				}

				return _angular.Value;
			}
		}

		/// <summary>
		/// Gets expansion velocity.
		/// </summary>
		public float Expansion
		{
			get
			{
				if (!_expansion.HasValue)
				{
					// Cached after the first read, like Linear.
					_expansion = (float)_history.GetVelocity(DeltaMode.Expansion);
				}

				return _expansion.Value;
			}
		}
	}
}
