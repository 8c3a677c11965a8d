/*
 * A FlowLayoutPanel whose child collection is a DashboardLayoutControlCollection bound to the
 * owning layout, and whose Dock can only ever become Fill.
 */
using System.ComponentModel;
using System.Windows.Forms;



namespace C1.Win.Layout
{
    class DashboardFlowLayoutControl : FlowLayoutPanel
    {
        ILayout _layout;

        public DashboardFlowLayoutControl(ILayout layout)
        {
            _layout = layout;
        }

        protected override ControlCollection CreateControlsInstance()
        {
            return new DashboardLayoutControlCollection(_layout);
        }

        [
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        ]
        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
                // Any assigned value is replaced by Fill; the attributes hide the property from
                // the designer and the editor.
                base.Dock = DockStyle.Fill;
            }
        }
    }
}
