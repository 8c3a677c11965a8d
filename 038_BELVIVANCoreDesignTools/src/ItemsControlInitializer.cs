using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.Core.DesignTools
{
  public class ItemsControlInitializer : DefaultInitializer
  {
    /// <summary>
    /// Gives new items controls a 200 by 100 size so they appear visible when dropped, instead of
    /// collapsing to their content.
    /// </summary>
    public override void InitializeDefaults(ModelItem item)
    {
      // Provides a way to initialize or specify the properties and content for a model item.
      base.InitializeDefaults(item);
      item.Properties["Height"].SetValue(100.0);   // Sets a default height.
      item.Properties["Width"].SetValue(200.0);    // Sets a default width.
    }
  }
}
