/*
 * Exposes the touch settings for one ManipulationProcessor. Supported manipulations, rails and the
 * pivot point read and write straight through to the processor. Rails displacement, both
 * decelerations, the minimum scale-rotate radius and the two panning flags are only stored here,
 * starting from the field initializers. No setter checks its value's range.
 */
using C1.Util.DX;

namespace BELVIVAN.DxToolkit
{
	public class TouchConfiguration
	{
		private ManipulationProcessor _mp;

		private bool _allowPanningFeedback;
		private bool _panningAnimateBack;

		private float _railsDisplacement = 8f;
		/// <summary>
		/// Both decelerations start as NaN until a value is assigned.
		/// </summary>
		private float _translationDeceleration = float.NaN;
		private float _angularDeceleration = float.NaN;
		private float _minimumScaleRotateRadius = 20f;

		internal TouchConfiguration(ManipulationProcessor mp)
		{
			_mp = mp;
		}

		/// <summary>
		/// The enum's numeric value passes to and from the processor's integer form unchanged, so
		/// both must use the same bit values.
		/// </summary>
		public Manipulations SupportedManipulations
		{
			get
			{
				return (Manipulations)_mp.GetManipulations();
			}
			set
			{
				_mp.SetManipulations((int)value);
			}
		}

		public bool UseRails
		{
			get
			{
				return _mp.Rails;
			}
			set
			{
				_mp.Rails = value;
			}
		}

		/// <summary>
		/// Kept locally; setting it does not touch the processor, unlike UseRails.
		/// </summary>
		public float RailsDisplacement
		{
			get
			{
				return _railsDisplacement;
			}
			set
			{
				_railsDisplacement = value;
			}
		}

		public float PivotX
		{
			get
			{
				return _mp.PivotX;
			}
			set
			{
				_mp.PivotX = value;
			}
		}

		public float PivotY
		{
			get
			{
				return _mp.PivotY;
			}
			set
			{
				_mp.PivotY = value;
			}
		}

		public float TranslationDeceleration
		{
			get
			{
				return _translationDeceleration;
			}
			set
			{
				_translationDeceleration = value;
			}
		}

		public float AngularDeceleration
		{
			get
			{
				return _angularDeceleration;
			}
			set
			{
				_angularDeceleration = value;
			}
		}

		public float MinimumScaleRotateRadius
		{
			get
			{
				return _minimumScaleRotateRadius;
			}
			set
			{
				_minimumScaleRotateRadius = value;
			}
		}

		public bool AllowPanningFeedback
		{
			get
			{
				return _allowPanningFeedback;
			}
			set
			{
				_allowPanningFeedback = value;
			}
		}

		public bool PanningAnimateBack
		{
			get
			{
				return _panningAnimateBack;
			}
			set
			{
				_panningAnimateBack = value;
			}
		}
	}
}
