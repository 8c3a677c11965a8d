namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies the pattern type.
    /// </summary>
    internal enum RtfPatternType {
        /// <summary>
        /// The automatic.
        /// </summary>
        Automatic,
        /// <summary>
        /// The solid.
        /// </summary>
        Solid,
        /// <summary>
        /// The percent5.
        /// </summary>
        Percent5,
        /// <summary>
        /// The percent10.
        /// </summary>
        Percent10,
        /// <summary>
        /// The percent20.
        /// </summary>
        Percent20,
        /// <summary>
        /// The percent25.
        /// </summary>
        Percent25,
        /// <summary>
        /// The percent30.
        /// </summary>
        Percent30,
        /// <summary>
        /// The percent40.
        /// </summary>
        Percent40,
        /// <summary>
        /// The percent50.
        /// </summary>
        Percent50,
        /// <summary>
        /// The percent60.
        /// </summary>
        Percent60,
        /// <summary>
        /// The percent70.
        /// </summary>
        Percent70,
        /// <summary>
        /// The percent75.
        /// </summary>
        Percent75,
        /// <summary>
        /// The percent80.
        /// </summary>
        Percent80,
        /// <summary>
        /// The percent90.
        /// </summary>
        Percent90,
        /// <summary>
        /// The dark horizontal.
        /// </summary>
        DarkHorizontal,
        /// <summary>
        /// The dark vertical.
        /// </summary>
        DarkVertical,
        /// <summary>
        /// The dark forward diagonal.
        /// </summary>
        DarkForwardDiagonal,
        /// <summary>
        /// The dark backward diagonal.
        /// </summary>
        DarkBackwardDiagonal,
        /// <summary>
        /// The dark cross.
        /// </summary>
        DarkCross,
        /// <summary>
        /// The dark diagonal cross.
        /// </summary>
        DarkDiagonalCross,
        /// <summary>
        /// The horizontal.
        /// </summary>
        Horizontal,
        /// <summary>
        /// The vertical.
        /// </summary>
        Vertical,
        /// <summary>
        /// The forward diagonal.
        /// </summary>
        ForwardDiagonal,
        /// <summary>
        /// The backward diagonal.
        /// </summary>
        BackwardDiagonal,
        /// <summary>
        /// The cross.
        /// </summary>
        Cross,
        /// <summary>
        /// The diagonal cross.
        /// </summary>
        DiagonalCross,
        /// <summary>
        /// The percent2 5.
        /// </summary>
        Percent2_5=35,
        /// <summary>
        /// The percent7 5.
        /// </summary>
        Percent7_5,
        /// <summary>
        /// The percent12 5.
        /// </summary>
        Percent12_5,
        /// <summary>
        /// The percent15.
        /// </summary>
        Percent15,
        /// <summary>
        /// The percent17 5.
        /// </summary>
        Percent17_5,
        /// <summary>
        /// The percent22 5.
        /// </summary>
        Percent22_5,
        /// <summary>
        /// The percent27 5.
        /// </summary>
        Percent27_5,
        /// <summary>
        /// The percent32 5.
        /// </summary>
        Percent32_5,
        /// <summary>
        /// The percent35.
        /// </summary>
        Percent35,
        /// <summary>
        /// The percent37 5.
        /// </summary>
        Percent37_5,
        /// <summary>
        /// The percent42 5.
        /// </summary>
        Percent42_5,
        /// <summary>
        /// The percent45.
        /// </summary>
        Percent45,
        /// <summary>
        /// The percent47 5.
        /// </summary>
        Percent47_5,
        /// <summary>
        /// The percent52 5.
        /// </summary>
        Percent52_5,
        /// <summary>
        /// The percent55.
        /// </summary>
        Percent55,
        /// <summary>
        /// The percent57 5.
        /// </summary>
        Percent57_5,
        /// <summary>
        /// The percent62 5.
        /// </summary>
        Percent62_5,
        /// <summary>
        /// The percent65.
        /// </summary>
        Percent65,
        /// <summary>
        /// The percent67 5.
        /// </summary>
        Percent67_5,
        /// <summary>
        /// The percent72 5.
        /// </summary>
        Percent72_5,
        /// <summary>
        /// The percent77 5.
        /// </summary>
        Percent77_5,
        /// <summary>
        /// The percent82 5.
        /// </summary>
        Percent82_5,
        /// <summary>
        /// The percent85.
        /// </summary>
        Percent85,
        /// <summary>
        /// The percent87 5.
        /// </summary>
        Percent87_5,
        /// <summary>
        /// The percent92 5.
        /// </summary>
        Percent92_5,
        /// <summary>
        /// The percent95.
        /// </summary>
        Percent95,
        /// <summary>
        /// The percent97 5.
        /// </summary>
        Percent97_5,
        // Added: the export filters' name for no pattern, the model's Automatic.
        Transparent = Automatic,
    }
}
