/*
 * Holds one touch point's identifier and coordinates.
 */
namespace C1.Win.Touch
{
	internal struct Manipulator
	{
		public int ID;
		public float X;
		public float Y;

		public Manipulator(int id, float x, float y)
		{
			ID = id;
			X = x;
			Y = y;
		}
	}
}
