/*
 * Describes one manipulation event: its configuration, transform, origin point, and flags decoded
 * into the Start, Inertia and End properties. A handler may record overpan offsets, but only while
 * the End flag is absent.
 */
namespace C1.Win.Touch
{
	internal class TouchManipulation
	{
		private TouchConfiguration	_config;
		private ManipulationTransform	_transform;
		private TouchContext.ManipulationFlags _flags;
		private float _originX, _originY;
		private float _overpanOffsetX, _overpanOffsetY;
		/// <summary>
		/// Latches true on the first nonzero offset and is never cleared, so setting an offset back
		/// to 0 leaves HasOverpan true.
		/// </summary>
		private bool _hasOverpan;

		internal TouchManipulation(TouchConfiguration config, ManipulationTransform transform, TouchContext.ManipulationFlags flags, float originX, float originY)
		{
			_config = config;
			_transform = transform;
			_flags = flags;
			_originX = originX;
			_originY = originY;
		}

		public TouchConfiguration Configuration
		{
			get { return _config; }
		}

		public ManipulationTransform Transform
		{
			get { return _transform;}
		}

		public float OriginX
		{
			get { return _originX; }
		}

		public float OriginY
		{
			get { return _originY; }
		}

		public bool Start
		{
			// True when the Start bit is set, even if other bits are also set.
			get { return (_flags & TouchContext.ManipulationFlags.Start) != 0; }
		}

		public bool Inertia
		{
			get { return (_flags & TouchContext.ManipulationFlags.Inertia) != 0; }
		}

		public bool End
		{
			get { return (_flags & TouchContext.ManipulationFlags.End) != 0; }
		}

		public bool HasOverpan
		{
			get { return _hasOverpan; }
		}

		public float OverpanOffsetX
		{
			get { return _overpanOffsetX; }
			// On an End event the assignment is silently dropped: setting 5 leaves the offset at
			// its earlier value and HasOverpan unchanged.
			set { if (!End) { _overpanOffsetX = value; if (value != 0) _hasOverpan = true; } }
		}

		public float OverpanOffsetY
		{
			get { return _overpanOffsetY; }
			set { if (!End) { _overpanOffsetY = value; if (value != 0) _hasOverpan = true; } }
		}

	}
}
