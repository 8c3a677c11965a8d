/*
 * Row panel that takes hit tests and asks its owning ribbon element to repaint its background when
 * hovering starts or stops.
 */
namespace C1.Win.Ribbon
{
    internal class HitTestableOuterPanel : C1.Framework.RowPanel
    {
        private XRibbonElement _owner;

        internal HitTestableOuterPanel(XRibbonElement owner)
        {
            _owner = owner;
            HitTestable = true;
        }

        protected override void OnStateChanged(C1.Framework.Element.ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            // Equality binds tighter than ^, so this is true only when the hot state differs from
            // before.
            if (IsHot ^ (oldFlags & C1.Framework.Element.ElementFlags.HotState) == C1.Framework.Element.ElementFlags.HotState)
                _owner.UpdateBackground(true);
        }
    }
}
