/*
 * Holds one manipulation step as public mutable fields for translation, scale, expansion and
 * rotation, filled by the internal constructor.
 */
namespace C1.Win.Touch
{
	internal class ManipulationTransform
	{
		/// <summary>
		/// Identity values: no translation, unit scale, no expansion and no rotation.
		/// </summary>
		static internal readonly ManipulationTransform NoTransform = new ManipulationTransform(0, 0, 1, 0, 0);

		public float	TranslationX;
		public float	TranslationY;
		public float	Scale;
		public float	Expansion;
		public float	Rotation;
	
		internal ManipulationTransform(float translationX, float translationY, float scale, float expansion, float rotation)
		{
			TranslationX = translationX;
			TranslationY = translationY;
			Scale = scale;
			Expansion = expansion;
			Rotation = rotation;
		}
	}
}
