/*
 * A render container type whose CreateSame returns a new, default-constructed RenderArea.
 */
namespace BELVIVAN.Document
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class RenderArea : RenderContainer
  {
    public override object CreateSame()
    {
      return new RenderArea();
    }
  }
}
