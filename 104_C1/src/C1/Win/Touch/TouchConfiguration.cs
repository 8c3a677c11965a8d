/*
 * Exposes touch manipulation settings as properties. The manipulation set, rails and pivot read
 * and write straight through to the wrapped ManipulationProcessor, while the two deceleration
 * values are only stored here.
 */
namespace C1.Win.Touch
{
	internal partial class TouchConfiguration
	{
		private ManipulationProcessor _mp;
		/// <summary>
		/// Both start as NaN, meaning no value has been assigned yet.
		/// </summary>
		private float _translationDeceleration = float.NaN, _angularDeceleration = float.NaN;

		/// <summary>
		/// The processor is not null-checked here, but every forwarding property dereferences it.
		/// </summary>
		internal TouchConfiguration(ManipulationProcessor mp)
		{
			_mp = mp;
		}

		public Manipulations SupportedManipulations
		{
			// The processor works in plain ints, so values are cast to and from the Manipulations
			// enum.
			get { return (Manipulations)_mp.GetManipulations(); }
			set { _mp.SetManipulations((int)value); }
		}

		public bool UseRails
		{
			get { return _mp.Rails; }
			set { _mp.Rails = value; }
		}

		public float PivotX
		{
			get { return _mp.PivotX; }
			set { _mp.PivotX = value;}
		}

		public float PivotY
		{
			get { return _mp.PivotY; }
			set { _mp.PivotY = value; }
		}

		public float TranslationDeceleration
		{
			get { return _translationDeceleration; }
			set { _translationDeceleration = value; }
		}

		public float AngularDeceleration
		{
			get { return _angularDeceleration; }
			set { _angularDeceleration = value; }
		}
	}
}
