/*
 * Gives a newly placed scheduler its starting size on the design surface. The designer calls
 * InitializeDefaults with the new model item, which then gets a width of 480 and a height of 400.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.Util.Localization;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using DataFormats = System.Windows.DataFormats;

namespace BELVIVAN.Schedule.Design
{
    internal class C1SchedulerDefaults : DefaultInitializer
    {
        public C1SchedulerDefaults()
        {
        }
        public override void InitializeDefaults(ModelItem item)
        {
            // The d suffix boxes the values as double, which is the type of WPF Width and Height.
            item.Properties["Width"].SetValue(480d);
            item.Properties["Height"].SetValue(400d);
        }
    }
}
