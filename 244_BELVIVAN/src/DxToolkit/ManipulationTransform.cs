/*
 * Holds one manipulation's translation, scale, expansion and rotation as public fields that
 * callers can change.
 */
namespace BELVIVAN.DxToolkit
{
	public class ManipulationTransform
	{
		public float TranslationX;
		public float TranslationY;
		public float Scale;
		public float Expansion;
		public float Rotation;

		/// <summary>
		/// Identity values: no translation, expansion or rotation, and a scale of 1.
		/// </summary>
		internal static readonly ManipulationTransform NoTransform = new ManipulationTransform(0f, 0f, 1f, 0f, 0f);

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
