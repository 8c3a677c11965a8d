/*
 * A render container whose CreateSame returns a fresh, empty RenderArea.
 */
using System.ComponentModel;

namespace C1.Win.Document
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class RenderArea : RenderContainer
  {
    public override object CreateSame()
    {
      return new RenderArea();
    }
  }
}
