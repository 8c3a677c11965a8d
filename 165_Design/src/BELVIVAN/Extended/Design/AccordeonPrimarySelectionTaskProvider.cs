using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using System.Windows.Controls;

namespace BELVIVAN.Extended.Design
{
    /// <summary>
    /// PrimarySelectionTaskProvider for C1Accordion.
    /// </summary>
    public class AccordeonPrimarySelectionTaskProvider : PrimarySelectionTaskProvider
    {
        /// <summary>
        /// Activates the provider for the given ModelItem.
        /// </summary>
        /// <param name="item"></param>
        protected override void Activate(ModelItem item)
        {
            // Only delegates to the base provider; this type exists so it can be registered as a
            // feature for C1Accordion.
            base.Activate(item);
        }
    }
}
