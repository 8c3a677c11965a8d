/*
 * Delegate for handlers that receive a sender and TemplatePaintEventArgs.
 */
namespace C1.Win.Tile
{
  public delegate void TemplatePaintEventHandler(object sender, TemplatePaintEventArgs e);
}
