/*
 * Repeat button that steps its owner editor's value down with DecValue before the base click
 * handling runs.
 */
namespace C1.Win.DataFilter.View.FilterElements.RangeFilter
{
    internal class DownArrowButtonElement : ArrowButtonElement
    {
        public DownArrowButtonElement(EditorElement owner) : base(owner)
        {
        }

        protected override void OnClick()
        {
            Owner.DecValue();
            base.OnClick();
        }
    }
}
