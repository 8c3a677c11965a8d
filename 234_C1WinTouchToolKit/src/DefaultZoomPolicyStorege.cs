/*
 * Builds the built-in list of zoom policies, one per control type, in a fixed order.
 * ZoomPolicyStorege searches a list like this with FindLast for each ancestor type of a control,
 * so if two entries ever match the same type, the one added later wins.
 */
using System.Collections.Generic;

namespace C1.Win.TouchToolKit
{
    internal class DefaultZoomPolicyStorege : List<ZoomPolicy>
    {
        public DefaultZoomPolicyStorege()
        {
            Add(new ControlZoomPolicy());
            Add(new ComboBoxZoomPolicy());
            Add(new DataGridViewZoomPolicy());
            Add(new ListBoxZoomPolicy());
            Add(new TreeViewZoomPolicy());

            Add(new ListViewZoomPolicy());
            Add(new MonthCalendarZoomPolicy());
            Add(new TableLayoutPanelZoomPolicy());
            Add(new SplitContainerZoomPolicy());
            Add(new PictureBoxZoomPolicy());
            Add(new ToolStripZoomPolicy());
            Add(new PropertyGridZoomPolicy());
            Add(new ScrollableControlZoomPolicy());
            Add(new FlowLayoutPanelZoomPolicy());
            Add(new TabControlZoomPolicy());
        }
    }
}
