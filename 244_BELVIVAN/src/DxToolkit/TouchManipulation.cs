/*
 * Describes one manipulation step to a consumer: configuration, transform, origin point and phase
 * flags, all fixed when the step is built. Start, Inertia and End each test one bit of the flags,
 * so more than one can be true at once. Only the overpan offsets are writable, and only while the
 * step is not an End step.
 */
using C1.Util.DX;

namespace BELVIVAN.DxToolkit
{
	public class TouchManipulation
	{
		private TouchConfiguration _config;
		private ManipulationTransform _transform;
		private TouchContext.ManipulationFlags _flags;

		private float _originX;
		private float _originY;

		private int _overpanOffsetX;
		private int _overpanOffsetY;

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
			get
			{
				return _config;
			}
		}

		public ManipulationTransform Transform
		{
			get
			{
				return _transform;
			}
		}

		public float OriginX
		{
			get
			{
				return _originX;
			}
		}

		public float OriginY
		{
			get
			{
				return _originY;
			}
		}

		public bool Start
		{
			get
			{
				return (_flags & TouchContext.ManipulationFlags.Start) != 0;
			}
		}

		public bool Inertia
		{
			get
			{
				return (_flags & TouchContext.ManipulationFlags.Inertia) != 0;
			}
		}

		public bool End
		{
			get
			{
				return (_flags & TouchContext.ManipulationFlags.End) != 0;
			}
		}

		/// <summary>
		/// True when either axis is nonzero, negative offsets included.
		/// </summary>
		public bool HasOverpan
		{
			get
			{
				return _overpanOffsetX != 0 || _overpanOffsetY != 0;
			}
		}

		public int OverpanOffsetX
		{
			get
			{
				return _overpanOffsetX;
			}
			set
			{
				// On an End step the assignment is ignored: setting OverpanOffsetX to 10 leaves it
				// 0 and HasOverpan false.
				if (!End)
				{
					_overpanOffsetX = value;
				}
			}
		}

		public int OverpanOffsetY
		{
			get
			{
				return _overpanOffsetY;
			}
			set
			{
				if (!End)
				{
					_overpanOffsetY = value;
				}
			}
		}
	}
}
