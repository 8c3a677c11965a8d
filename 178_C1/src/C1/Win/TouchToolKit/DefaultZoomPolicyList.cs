/*
 * Builds the built-in set of zoom policies as an ordered list, one policy for each supported
 * Windows Forms control kind.
 */
namespace C1.Win.TouchToolKit
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal class DefaultZoomPolicyList : List<ZoomPolicy>
    {
        /// <summary>
        /// Instantiates a new instance of the DefaultZoomPolicyList class.
        /// </summary>
        public DefaultZoomPolicyList()
        {
            // Order matters when this list serves as a registry's default policies: FindPolicy
            // searches it with FindLast, so if two entries match the same type, the one added
            // later wins and ControlZoomPolicy, added first, loses any tie.
            this.Add(new ControlZoomPolicy());
            this.Add(new ComboBoxZoomPolicy());
            this.Add(new DataGridViewZoomPolicy());
            this.Add(new ListBoxZoomPolicy());
            this.Add(new TreeViewZoomPolicy());
            this.Add(new ListViewZoomPolicy());
            this.Add(new MonthCalendarZoomPolicy());
            this.Add(new TableLayoutPanelZoomPolicy());
            this.Add(new SplitContainerZoomPolicy());
            this.Add(new PictureBoxZoomPolicy());
            this.Add(new ToolStripZoomPolicy());
            this.Add(new PropertyGridZoomPolicy());
            this.Add(new ScrollableControlZoomPolicy());
            this.Add(new FlowLayoutPanelZoomPolicy());
            this.Add(new TabControlZoomPolicy());
        }
    }
}
