/*
 * Presents a color picker to accessibility clients as a pane, named Color picker by default, whose
 * child elements come from the picker's View.
 */
using C1.Framework.Accessibility;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers.Accessibility
{
    internal class ColorPickerAccessibleObject : C1ControlAccessibleObject
    {
        private readonly IAccessibleElementsHolder _holder;

        public ColorPickerAccessibleObject(C1ColorPicker ownerControl)
            : base(ownerControl)
        {
            // Captured once at construction, so if the owner's View is replaced later,
            // ElementsHolder still returns this earlier instance.
            _holder = ownerControl.View;
        }

        protected override string DefaultName => "Color picker";

        public override AccessibleRole Role => AccessibleRole.Pane;

        public override IAccessibleElementsHolder ElementsHolder
        {
            get
            {
                return _holder;
            }
        }
    }
}
