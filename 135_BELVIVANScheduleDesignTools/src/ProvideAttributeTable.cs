using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;

namespace BELVIVAN.Schedule.DesignTools
{
    /// <summary>
    /// Attaches the Common quick-actions panel to the schedule control.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Builder.AddCustomAttributes("BELVIVAN.Schedule.C1Scheduler", new FeatureAttribute(typeof(ScheduleCommonSuggestedActionProvider)));
        }
    }
}
