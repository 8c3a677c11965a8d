/*
 * Declares a handler taking an object sender and PreviewAreaClickEventArgs.
 */
namespace GardeRel.Controls.PreviewControls
{
	public delegate void PreviewAreaClickEventHandler(object sender, PreviewAreaClickEventArgs e);
}
