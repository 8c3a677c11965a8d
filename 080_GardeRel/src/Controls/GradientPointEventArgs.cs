/*
 * Declares GradientPointEventHandler, whose sender is typed GradientPointsControl rather than
 * object.
 */
namespace GardeRel.Controls
{
	public delegate void GradientPointEventHandler(GradientPointsControl sender, GradientPointEventArgs e);
}
