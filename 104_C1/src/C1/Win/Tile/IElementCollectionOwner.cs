/*
 * Lets an owner supply its template and element collection and request invalidation.
 */
namespace C1.Win.Tile
{
  internal interface IElementCollectionOwner
  {
    Template GetTemplate();
    ElementCollection GetElements();
    void Invalidate();
  }
}
