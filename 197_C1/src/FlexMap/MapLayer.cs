/*
 * Abstract base for map layers. It keeps the owning map, the level-of-detail limits, a visibility
 * flag that starts as true, and a user tag. Hit testing reports nothing unless a subclass
 * overrides it.
 */
using System.ComponentModel;

namespace C1.FlexMap
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class MapLayer : IMapLayer
  {

    protected MapLayer(C1FlexMap map)
    {
      this.ParentMap = map;
    }

    public C1FlexMap ParentMap { get; private set; }

    public LOD Lod { get; set; }

    private bool _visible = true;
    public bool Visible
    {
      get { return _visible; }
      set { _visible = value; }
    }

    public object Tag { get; set; }

    public virtual HitTestInfo HitTest(IMapDevice device, C1.Win.Interop.Point point)
    {
      return null;
    }

  }
}
