/*
 * A split container whose Dock always becomes Fill, whatever value is assigned. Dock is hidden
 * from the editor and the property grid, and the about box comes from the licensing provider.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Layout.Styles;
using C1.Win.SplitContainer;
using C1.Util.Licensing;

namespace C1.Win.Layout
{
    class DashboardSplitContainer : C1SplitContainer
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
                // Any value, None included, is replaced by Fill.
                base.Dock = DockStyle.Fill;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }
    }
}
