/*
 * Repeat button that steps its owner editor's value up with IncValue before the base click
 * handling runs.
 */
namespace C1.Win.DataFilter.View.FilterElements.RangeFilter
{
    internal class UpArrowButtonElement : ArrowButtonElement
    {
        public UpArrowButtonElement(EditorElement owner)
            : base(owner)
        {
        }

        protected override void OnClick()
        {
            Owner.IncValue();
            base.OnClick();
        }
    }
}
