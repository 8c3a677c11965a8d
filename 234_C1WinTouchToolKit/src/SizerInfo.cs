using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Snapshot of one control taken before zooming: its starting font size, bounds and client
    /// rectangle, plus one child entry for each child the zoom policy returns, built recursively.
    /// </summary>
    internal class SizerInfo
    {
        internal Control _ctl;
        internal System.Collections.Hashtable _children;
        internal float _ctlFontSize;
        internal Rectangle _ctlBounds;
        internal Rectangle _ctlNetClient;
        private Dictionary<Control, AnchorStyles> _anchorStyleCache = new Dictionary<Control, AnchorStyles>();
        private ZoomSizeHelper _gcSizer;

        internal SizerInfo(Control ctl, ZoomSizeHelper gcSizer)
        {
            _gcSizer = gcSizer;

            // The scaling done here would fight WinForms' own auto-scaling, so container controls
            // are switched to AutoScaleMode.None.
            if (ctl is ContainerControl)
            {
                // we want to handle scaling by ourselves only, so set AutoScaleMode to None
                (ctl as ContainerControl).AutoScaleMode = AutoScaleMode.None;
            }

            _ctl = ctl;

            _ctlFontSize = ctl.Font.Size;
            _ctlNetClient = Util.GetNetClient(ctl);

            // Initialize
            Initialize();

            // Get the control's bounds. Need to handle the special case that there is an outstanding size cache for it.
            if (gcSizer.ContainsCacheSize(ctl))
            {
                _ctlBounds = gcSizer.GetCachedBounds(ctl);
                gcSizer.ClearCache(ctl);
            }
            else
            {
                _ctlBounds = ctl.Bounds;
            }

            // Also remove anchoring stuff. We'll restore it at the end
            if (_ctl.Anchor != (AnchorStyles.Top | AnchorStyles.Left))
            {
                _anchorStyleCache.Add(_ctl, _ctl.Anchor);
                _ctl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }

            _children = new Hashtable();
            ZoomPolicy policy;
            // Falls back to DefaultZoomPolicy when the type has no registered policy or the policy
            // is disabled.
            if (!_gcSizer.ZoomPolicyStorege.TryGetValue(_ctl.GetType(), out policy) || !policy.Enabled)
                policy = new DefaultZoomPolicy();

            foreach (Control child in policy.GetChildren(_ctl))
            {
                // Can't zoom MdiClient. In fact, there is no need since the underlying control isn't linked to MdiChild. So don't bother.
                if (child is MdiClient)
                {
                    try
                    {
                        // Giving the MdiClient its own Font instance is best effort; any failure
                        // is swallowed and the child is still skipped.
                        child.Font = child.Font.Clone() as Font;
                    }
                    catch
                    {
                    }
                    continue;
                }

                // Register the entry
                SizerInfo sizerInfo = new SizerInfo(child, gcSizer);
                // Hashtable.Add throws if the same child is returned twice by the policy.
                _children.Add(child, sizerInfo);
            }
        }

        internal void Initialize()
        {
            ZoomPolicy policy;
            if (_gcSizer.ZoomPolicyStorege.TryGetValue(this._ctl.GetType(), out policy) && policy.Enabled)
                policy.Initialize(this._ctl);
        }

        /// <summary>
        /// Children are terminated first, then this control's policy, and only then is the anchor
        /// restored.
        /// </summary>
        internal void Terminate()
        {
            foreach (object child in _children.Values)
            {
                SizerInfo sizerInfo = child as SizerInfo;
                if (sizerInfo != null)
                {
                    sizerInfo.Terminate();
                }
            }

            ZoomPolicy policy;
            if (_gcSizer.ZoomPolicyStorege.TryGetValue(this._ctl.GetType(), out policy) && policy.Enabled)
                policy.Terminate(this._ctl);

            // Restore anchoring stuff
            foreach (var pair in _anchorStyleCache)
                pair.Key.Anchor = pair.Value;
            _anchorStyleCache.Clear();
        }
    }

    internal class Util
    {
        internal static Rectangle GetNetClient(Control ctl)
        {
            return ctl.ClientRectangle;
        }
    }
}
