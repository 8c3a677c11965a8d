/*
 * Abstract parent adapter that treats a parent's Content as a collection: a dropped child is
 * appended and a removed child is taken out, with null arguments ignored.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;

namespace BELVIVAN.Core.DesignTools
{
  public abstract class ItemsControlParentAdapter : ParentAdapter
  {
    public override void Parent(ModelItem newParent, ModelItem child)
    {
      if ((newParent != null) && (child != null))
      {
        newParent.Content.Collection.Add(child);
      }
    }

    public override void RemoveParent(ModelItem currentParent, ModelItem newParent, ModelItem child)
    {
      if ((currentParent != null) && (child != null))
      {
        currentParent.Content.Collection.Remove(child);
      }
    }
  }
}
