/*
 * A HitTestDelegate maps a point to the ITouchDestination that receives its touch manipulations.
 */
namespace BELVIVAN.DxToolkit
{
	internal delegate ITouchDestination HitTestDelegate(int x, int y);

	public interface ITouchDestination
	{
		void StartManipulation(TouchManipulation mp);
		void ProcessManipulation(TouchManipulation mp);
	}
}
