namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Provides data specific to the ManipulationInertiaStarting events.
	/// </summary>
	public class ManipulationInertiaStartingEventArgs : TouchRoutedEventArgs
	{
		ManipulationDelta _cumulative;
		ManipulationDelta _delta;
		PointerDeviceType _pointerDeviceType;
		ManipulationVelocities _velocities;
		InertiaExpansionBehavior _expansionBehavior;
		InertiaRotationBehavior _rotationBehavior;
		InertiaTranslationBehavior _translationBehavior;

		/// <summary>
		/// The behavior objects are stored as passed, not copied, so changes through the setters
		/// affect the same instances the caller holds.
		/// </summary>
		internal ManipulationInertiaStartingEventArgs(ManipulationDelta cumulative,
			ManipulationDelta delta,
			PointerDeviceType pointerDeviceType,
			ManipulationVelocities velocities,
			InertiaExpansionBehavior expansionBehavior,
			InertiaRotationBehavior rotationBehavior,
			InertiaTranslationBehavior translationBehavior)
		{
			_cumulative = cumulative;
			_delta = delta;
			_pointerDeviceType = pointerDeviceType;
			_velocities = velocities;
			_expansionBehavior = expansionBehavior;
			_rotationBehavior = rotationBehavior;
			_translationBehavior = translationBehavior;
		}

		/// <summary>
		/// Gets the total manipulation change over the manipulation 
		/// (including any inertia so far).
		/// </summary>
		public ManipulationDelta Cumulative
		{
			get
			{
				return _cumulative;
			}
		}

		/// <summary>
		/// Gets the change in manipulation since the last ManipulationDelta event.
		/// </summary>
		public ManipulationDelta Delta
		{
			get
			{
				return _delta;
			}
		}

		/// <summary>
		/// Gets the device type that processes pointer input.
		/// </summary>
		public PointerDeviceType PointerDeviceType
		{
			get
			{
				return _pointerDeviceType;
			}
		}

		/// <summary>
		/// Gets a value that represents the velocities of this event.
		/// </summary>
		public ManipulationVelocities Velocities
		{
			get
			{
				return _velocities;
			}
		}

		/// <summary>
		/// Gets the expansion inertia the system uses after the pointers are lifted from the screen.
		/// </summary>
		public InertiaExpansionBehavior ExpansionBehavior
		{
			get
			{
				return _expansionBehavior;
			}
			// Only internal code can replace the behavior object; public callers adjust inertia
			// through the object's own desired values.
			internal set
			{
				_expansionBehavior = value;
			}
		}

		/// <summary>
		/// Gets the rotation inertia the system uses after the pointers are lifted away from the screen.
		/// </summary>
		public InertiaRotationBehavior RotationBehavior
		{
			get
			{
				return _rotationBehavior;
			}
			// Same rule as ExpansionBehavior: the reference is replaced only internally, public
			// code tunes the existing object.
			internal set
			{
				_rotationBehavior = value;
			}
		}

		/// <summary>
		/// Gets the translation inertia the system uses after the pointers are lifted away from the screen.
		/// </summary>
		public InertiaTranslationBehavior TranslationBehavior
		{
			get
			{
				return _translationBehavior;
			}
			// Same rule as ExpansionBehavior: the reference is replaced only internally, public
			// code tunes the existing object.
			internal set
			{
				_translationBehavior = value;
			}
		}
	 }
}
