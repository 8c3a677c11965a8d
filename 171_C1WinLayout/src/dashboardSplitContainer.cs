/*
 * A split container that always fills its parent, hides Dock from the designer and editor, and
 * shows its about box through ProviderInfo.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1SplitContainer;
using C1.Util.Licensing;

namespace C1.Win.Layout
{
  [C1AboutName("C1.Win.Layout.DashboardSplitContainer")]
  internal class DashboardSplitContainer : C1SplitContainer.C1SplitContainer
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
        // The assigned value is discarded; Fill is always stored.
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
