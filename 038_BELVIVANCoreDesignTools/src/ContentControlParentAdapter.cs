using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;

namespace BELVIVAN.Core.DesignTools
{
  public class ContentControlParentAdapter : ParentAdapter
  {
    // Controls for which content setting is allowed. This method is called continuously as the mouse is dragged within the parent's design area.
    public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId)
    {
      // Accepts only one child: once Content is set, further drops are refused.
      return !parent.Content.IsSet;  // Determines whether or not a control will accept a child object. True is returned if the content is not yet set.
    }

    // Updates changes in the view and the model when a drop occurs.
    public override void Parent(ModelItem newParent, ModelItem child)
    {
      if ((newParent != null) && (child != null))
      {
        // Checked again at drop time so an existing Content is never replaced.
        if (!newParent.Content.IsSet)
        {
          newParent.Content.SetValue(child);  // Sets the content.
        }
      }
    }

    // Changes activated on the design surface before the control is deleted from the XAML in the XAML editor. 
    public override void RemoveParent(ModelItem currentParent, ModelItem newParent, ModelItem child)
    {
      // Clears Content no matter which child is being removed.
      if (currentParent != null)
      {
        currentParent.Content.ClearValue();
      }
    }
  }
}
