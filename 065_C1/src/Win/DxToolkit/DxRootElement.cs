/*
 * Root element of a host control's element tree. It fills the host in both directions and starts
 * with the host's Enabled and Visible states copied into its flags. Its Enabled and Visible
 * setters do follow-up work only when SetFlags reports a change. A change of Enabled repaints
 * through the host while visible. Hiding releases device resources, and showing asks the host for
 * a new layout.
 */
using C1.Util.DX;
namespace C1.Win.DxToolkit
{
    internal class DxRootElement : DxContentElement
    {
        internal DxRootElement(IDxHostControl hostControl)
        {
            ClearFlags(24u);
            HorizontalAlignment = DxAlignment.Spread;
            VerticalAlignment = DxAlignment.Spread;
            SetFlags(98304u, hostControl.Enabled);
            SetFlags(12288u, hostControl.Visible);
            SetHostControl(hostControl);
        }
        public override bool Enabled
        {
            get { return GetFlags(FLAG_Enabled); }
            set
            {
                if (SetFlags(FLAG_Enabled, value))
                {
                    UpdateIsEnabled(value);
                    if (IsVisible)
                    {
                        // Children are invalidated and the host repainted only while visible,
                        // since a hidden root has nothing on screen to refresh.
                        InvalidateChildren();
                        HostControl.Invalidate();
                    }
                }
            }
        }
        public override bool Visible
        {
            get { return GetFlags(FLAG_Visible); }
            set
            {
                if (SetFlags(FLAG_Visible, value))
                {
                    if (!value)
                    {
                        // Device resources are discarded before UpdateIsVisible spreads the hidden
                        // state.
                        DiscardDeviceResources();
                    }

                    UpdateIsVisible(value);
                    if (value)
                    {
                        // Showing marks the element with flag 2 before the host re-runs layout.
                        SetFlags(2u);
                        HostControl.UpdateLayout(true);
                    }
                }
            }
        }
    }
}
