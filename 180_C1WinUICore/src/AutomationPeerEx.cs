/*
 * Helpers for walking UI Automation peers. FromElement finds the peer for an element, GetParent
 * moves one level up through Navigate, and GetParents repeats that step to produce the chain of
 * ancestors, starting from the peer itself unless told otherwise.
 */
namespace C1.WinUI.Core
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Automation.Peers;

    // Automation Peers
    static internal class AutomationPeerEx
    {
        public static AutomationPeer FromElement(FrameworkElement element)
        {
            return FrameworkElementAutomationPeer.FromElement(element);
        }
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        internal static IEnumerable<AutomationPeer> GetParents(this AutomationPeer peer, bool includeSelf = true)
        {
            // The sequence is built lazily, so this check runs on the first MoveNext; a null peer
            // gives an empty sequence rather than an exception.
            if (peer == null)
            {
                yield break;
            }
            if (includeSelf)
            {
                yield return peer;
            }
            AutomationPeer p = peer;
            // Stops at the first step that returns null, which includes a Navigate result that is
            // not an AutomationPeer.
            while ((p = p.GetParent()) != null)
            {
                yield return p;
            }
        }
        internal static AutomationPeer GetParent(this AutomationPeer peer)
        {
            return peer.Navigate(AutomationNavigationDirection.Parent) as AutomationPeer;
        }
    }
}
