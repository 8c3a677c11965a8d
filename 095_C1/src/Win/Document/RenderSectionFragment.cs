/*
 * A fragment of a RenderSection that is laid out as a container fragment. RenderObject narrows the
 * base object to RenderSection, and CreateSame makes a new fragment bound to the same section.
 */
using System.ComponentModel;

namespace C1.Win.Document
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class RenderSectionFragment : RenderContainerFragment
  {
    // constructors & destructor
    public RenderSectionFragment(RenderSection renderObject)
      : base(renderObject)
    { }

    

    // public overrides
    public override RenderFragment CreateSame()
    {
      return new RenderSectionFragment(RenderObject);
    }

    #region ** auxiliary properties
    public new RenderSection RenderObject
    {
      get { return (RenderSection) base.RenderObject; }
    }
    #endregion
  }
}
