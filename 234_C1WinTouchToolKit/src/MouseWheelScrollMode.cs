/*
 * Flag set edited with FlagEnumEditor; its implicit values 0, 1 and 2 let both wheel modes combine
 * as 3.
 */
namespace C1.Win.TouchToolKit {
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;

    [Flags, Editor(typeof(FlagEnumEditor), typeof(UITypeEditor))]
    public enum MouseWheelScrollMode {
        None,
        VerticalScrollByWheel,
        HorizontalScrollByShiftWheel,
    }
}
