namespace BELVIVAN.DxToolkit
{
    // The modifier keys of a pointer event as DxKeys, which the scroll bar and scroll viewer (read from 065) test;
    // this edition keeps them as the message's MK_ flags (see ShiftModifier, ControlModifier).
    internal partial class DxPointerEventArgs
    {
        public DxKeys KeyModifiers
        {
            get
            {
                DxKeys keys = DxKeys.None;
                if (ShiftModifier)
                    keys |= DxKeys.Shift;
                if (ControlModifier)
                    keys |= DxKeys.Control;
                return keys;
            }
        }
    }
}
