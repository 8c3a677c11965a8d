/*
 * Fragment of a RenderSection that adds only a typed RenderObject accessor and a CreateSame that
 * returns a new fragment bound to the same section.
 */
namespace BELVIVAN.Document
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class RenderSectionFragment : RenderContainerFragment
  {
    public RenderSectionFragment(RenderSection renderObject)
      : base(renderObject)
    {
    }

    #region object model

    public new RenderSection RenderObject { get { return (RenderSection)base.RenderObject; } }
    #endregion

    #region public
    public override RenderFragment CreateSame()
    {
      return new RenderSectionFragment(RenderObject);
    }
    #endregion
  }
}
