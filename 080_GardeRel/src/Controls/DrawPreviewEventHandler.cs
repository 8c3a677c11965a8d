/*
 * Declares a handler taking an object sender and DrawPreviewEventArgs.
 */
namespace GardeRel.Controls
{
	public delegate void DrawPreviewEventHandler(object sender, DrawPreviewEventArgs e);
}
