using C1.Framework.Accessibility;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers.Accessibility
{
    internal class FontPickerAccessibleObject : C1ControlAccessibleObject
    {
        private readonly IAccessibleElementsHolder _holder;

        public FontPickerAccessibleObject(C1FontPicker ownerControl)
            : base(ownerControl)
        {
            _holder = ownerControl.View;
        }

        protected override string DefaultName => "Font picker";

        public override AccessibleRole Role => AccessibleRole.DropList;

        public override IAccessibleElementsHolder ElementsHolder
        {
            get
            {
                return _holder;
            }
        }
    }
}
