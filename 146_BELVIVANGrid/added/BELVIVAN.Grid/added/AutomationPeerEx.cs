// Written for the build: the automation-peer helpers 163's peers call (the WinUI core's AutomationPeerEx, 180's, finds
// a peer's parents by WinUI's Navigate, which WPF's AutomationPeer lacks; WPF gives a peer's parent by GetParent).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;

namespace BELVIVAN.Grid.Automation
{
    internal static class AutomationPeerEx
    {
        /// <summary>
        /// Gets the peer of an element, or null when it has none yet.
        /// </summary>
        public static AutomationPeer FromElement(FrameworkElement element)
        {
            return FrameworkElementAutomationPeer.FromElement(element);
        }

        /// <summary>
        /// Gets the peer's parents, nearest first (and the peer itself first when asked).
        /// </summary>
        internal static IEnumerable<AutomationPeer> GetParents(this AutomationPeer peer, bool includeSelf = true)
        {
            if (peer == null)
            {
                yield break;
            }
            if (includeSelf)
            {
                yield return peer;
            }
            AutomationPeer p = peer;
            while ((p = p.GetParent()) != null)
            {
                yield return p;
            }
        }
    }
}
