namespace C1.Win.TouchToolKit {
    using System;

    /// <summary>
    /// Flags: which manipulations (translation, rails, rotation, scaling and their inertia) a
    /// control accepts. All allows every one of them; None allows none.
    /// </summary>
    [Flags]
    public enum ManipulationModes {
        None = 0,
        TranslateX = 1,
        TranslateY = 2,
        TranslateRailsX = 4,
        TranslateRailsY = 8,
        Rotate = 16,
        Scale = 32,
        TranslateInertia = 64,
        RotateInertia = 128,
        ScaleInertia = 256,
        All = 0xFFFF,
    }

    /// <summary>
    /// Common base of the tap, pointer and manipulation callbacks a control registers with the
    /// touch events processor.
    /// </summary>
    internal interface ITouchEvents {
    }
}
